using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// A hero as the GUI shows it: the title and portrait of its profile's GUI element.
/// </summary>
public class GuiHero
{
	private readonly GuiElement guiElement;

	public GuiHero(Unit unit, Empire observer)
	{
		this.Unit = unit;
		Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(unit.UnitDesign.Name, out this.guiElement);
	}

	public Unit Unit { get; private set; }

	/// <summary>
	/// Gets the hero's title: its profile's, or the profile's name when it has no GUI element.
	/// </summary>
	public string Title
	{
		get
		{
			return (this.guiElement == null) ? (string)this.Unit.UnitDesign.Name : AgeLocalizer.Instance.LocalizeString(this.guiElement.Title);
		}
	}

	public Texture2D GetPortraitTexture(Cyrotor.StaticString size)
	{
		Texture2D texture;
		Services.GetService<IGuiService>().GuiPanelHelper.TryGetTextureFromIcon(this.guiElement, size, out texture);
		return texture;
	}
}
