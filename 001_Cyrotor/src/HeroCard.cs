using UnityEngine;

/// <summary>
/// The card of a hero: its portrait and title, a toggle that selects it and a button that
/// inspects it. The toggle tells its client.
/// </summary>
public class HeroCard : MonoBehaviour
{
	public AgePrimitiveImage Portrait;

	public AgePrimitiveLabel HeroName;

	public AgeControlToggle HeroToggle;

	public AgeControlButton HeroInspectionButton;

	public GuiHero GuiHero { get; private set; }

	public Unit Hero
	{
		get
		{
			return (this.GuiHero == null) ? null : this.GuiHero.Unit;
		}
	}

	public void Bind(GuiHero guiHero, Empire observer, GameObject client)
	{
		this.GuiHero = guiHero;
		this.HeroToggle.OnSwitchObject = client;
		this.HeroToggle.OnSwitchMethod = "OnHeroToggle";
	}

	public void Unbind()
	{
		this.GuiHero = null;
		this.HeroToggle.OnSwitchObject = null;
	}

	public void RefreshContent(bool showLevel, bool showHealth)
	{
		this.HeroName.Text = (this.GuiHero == null) ? string.Empty : this.GuiHero.Title;
		this.Portrait.Image = (this.GuiHero == null) ? null : this.GuiHero.GetPortraitTexture(GuiPanel.IconSize.Large);
	}
}
