/*
 * Shows one targeting strategy as a toggle with an icon and a tooltip. Switching the toggle calls
 * the given method on the client, passing the strategy as data. Engage animates the icon, and
 * Reset stops that animation and restores full icon alpha.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.View;
using UnityEngine;

[Diagnostics.Tag("Gui")]
public class BattleStrategyGroup : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgeControlToggle Toggle;

	public AgePrimitiveImage StrategyIcon;

	public AgeModifierAlpha IconModifier;

	public void SetupStrategy(StaticString targettingStrategy, GameObject client, string method)
	{
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		Diagnostics.Assert(guiPanelHelper != null, "Unable to access GuiPanelHelper");
		this.Toggle.OnSwitchObject = client;
		this.Toggle.OnSwitchMethod = method;
		this.Toggle.OnSwitchData = targettingStrategy;
		Cyrotor.Unity.Gui.GuiElement guiElement;
		// The tooltip and icon are set only when the strategy has a GUI element; the icon also
		// needs a small texture.
		if (guiPanelHelper.TryGetGuiElement(targettingStrategy, out guiElement))
		{
			this.AgeTransform.AgeTooltip.Content = guiElement.Description;
			Texture2D texture2D;
			if (guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture2D))
			{
				this.StrategyIcon.Image = texture2D;
			}
		}
	}

	public void Engage()
	{
		this.IconModifier.StartAnimation();
	}

	public void Reset()
	{
		this.IconModifier.Reset();
		this.StrategyIcon.AgeTransform.Alpha = 1f;
	}

	protected void OnDestroy()
	{
		this.Toggle.OnSwitchObject = null;
	}
}
