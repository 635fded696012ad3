using System.Collections;

/// <summary>
/// A panel that the world screen shows for a selection (a city, a kaiju, a battle...): showing it
/// binds it to the selection, the show's parameters, and makes it the world screen's current meta
/// panel in place of the previous one. While it is current, the world's tooltips are anchored
/// where it says.
/// </summary>
public abstract class MetaPanel : GuiPanel
{
	public virtual void Bind(params object[] parameters)
	{
	}

	public virtual void Unbind()
	{
	}

	public virtual AgeTransform GetTooltipAnchor()
	{
		return null;
	}

	public virtual AgeTooltipAnchorMode GetTooltipAnchorMode()
	{
		return default(AgeTooltipAnchorMode);
	}

	public override void Show(params object[] parameters)
	{
		GameWorldScreen gameWorldScreen = base.GuiService.GetGuiPanel<GameWorldScreen>();
		if (gameWorldScreen.CurrentMetaPanel != null && gameWorldScreen.CurrentMetaPanel != this)
		{
			gameWorldScreen.CurrentMetaPanel.Hide(true);
		}
		gameWorldScreen.CurrentMetaPanel = this;
		this.Bind(parameters);
		base.Show(parameters);
	}

	protected override IEnumerator OnHide(bool instant)
	{
		GameWorldScreen gameWorldScreen = base.GuiService.GetGuiPanel<GameWorldScreen>();
		if (gameWorldScreen.CurrentMetaPanel == this)
		{
			gameWorldScreen.CurrentMetaPanel = null;
		}
		yield return base.OnHide(instant);
	}
}
