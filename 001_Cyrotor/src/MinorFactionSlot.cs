/*
 * Fills a slot's title and image from a minor faction's GUI element, and Cleanup empties them
 * again so the slot can show another faction.
 */
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A minor faction as a slot shows it: its title and image, as an empire sees it.
/// </summary>
public class MinorFactionSlot : MonoBehaviour
{
	public AgePrimitiveLabel FactionTitle;

	public AgePrimitiveImage FactionImage;

	public MinorFaction MinorFaction { get; private set; }

	public void SetupFactionSlot(MinorFaction minorFaction, int index, GameObject client, Empire observer)
	{
		this.MinorFaction = minorFaction;
		IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
		GuiElement guiElement;
		// Without a GUI element of the faction's name, the title falls back to the faction's
		// localized name.
		this.FactionTitle.Text = guiPanelHelper.TryGetGuiElement(minorFaction.Name, out guiElement) ? guiElement.Title : minorFaction.LocalizedName;
		Texture2D texture;
		// The image is set to null when no small icon texture is found, so a previous faction's
		// image does not stay.
		this.FactionImage.Image = guiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture) ? texture : null;
	}

	public void Cleanup()
	{
		this.MinorFaction = null;
		this.FactionTitle.Text = string.Empty;
		this.FactionImage.Image = null;
	}
}
