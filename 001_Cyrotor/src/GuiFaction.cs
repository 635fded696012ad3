using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A faction as the GUI shows it: its images are the icons of the faction's GUI element.
/// </summary>
public class GuiFaction
{
	public GuiFaction(Faction faction)
	{
		this.Faction = faction;
	}

	public Faction Faction { get; private set; }

	/// <summary>
	/// Gets the faction's symbol, as a text key that the localizer turns into its glyph.
	/// </summary>
	public string Icon
	{
		get
		{
			return (this.Faction == null) ? string.Empty : ("%" + this.Faction.Name + "Symbol");
		}
	}

	/// <summary>
	/// Gives the faction's image of that size, kept loaded when it is permanent; null when the
	/// faction's GUI element has none.
	/// </summary>
	public Texture2D GetImageTexture(Cyrotor.StaticString size, bool permanent)
	{
		GuiElement guiElement;
		if (this.Faction == null || !Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(this.Faction.Name, out guiElement) || guiElement.Icons == null)
		{
			return null;
		}
		GuiElementIcon icon = guiElement.Icons.FirstOrDefault((GuiElementIcon item) => item.Size == (string)size);
		return (icon == null) ? null : AgeManager.Instance.FindDynamicTexture(icon.Path, permanent);
	}
}
