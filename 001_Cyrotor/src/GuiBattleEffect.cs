using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// An entry of a battle unit's effects, as the GUI shows it: the title, description and image of
/// its GUI element.
/// </summary>
public abstract class GuiBattleEffect
{
	private readonly GuiElement guiElement;

	protected GuiBattleEffect(StaticString guiElementName)
	{
		Services.GetService<IGuiService>().GuiPanelHelper.TryGetGuiElement(guiElementName, out this.guiElement);
	}

	public virtual string Title
	{
		get
		{
			return (this.guiElement == null) ? string.Empty : this.guiElement.Title;
		}
	}

	public string Description
	{
		get
		{
			return (this.guiElement == null) ? string.Empty : this.guiElement.Description;
		}
	}

	/// <summary>
	/// Gives the icon of that size of the entry's GUI element, or null.
	/// </summary>
	public Texture2D GetImageTexture(StaticString size)
	{
		Texture2D texture;
		return Services.GetService<IGuiService>().GuiPanelHelper.TryGetTextureFromIcon(this.guiElement, size, out texture) ? texture : null;
	}
}
