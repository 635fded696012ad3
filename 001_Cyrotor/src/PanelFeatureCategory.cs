/*
 * Fills a category tooltip's title label and icon from a resolved GUI element, appends a sub
 * category's title in parentheses when one resolves, and then hands over to the base OnShow.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using UnityEngine;

public class PanelFeatureCategory : GuiPanelFeature
{
	public override StaticString InternalName
	{
		get
		{
			return "Category"; 
		}
		protected set
		{
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.format = string.Empty;
		GuiElement guiElement = null;
		// Lookup order is the provider's Category, then the context's own Gui, then the base
		// content key; if none resolves, the content key itself is localized as the text.
		if (!(this.context is ICategoryProvider) || !base.GuiService.GuiPanelHelper.TryGetGuiElement((this.context as ICategoryProvider).Category, out guiElement))
		{
			if (this.context != null && this.context is IGuiEntity)
			{
				guiElement = (this.context as IGuiEntity).Gui;
			}
			else if (!base.GuiService.GuiPanelHelper.TryGetGuiElement(this.content, out guiElement))
			{
			}
		}
		if (guiElement != null)
		{
			this.format = AgeLocalizer.Instance.LocalizeString(guiElement.Title);
			Texture2D icon;
			if (base.GuiService.GuiPanelHelper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out icon))
			{
				this.Icon.Image = icon;
			}
		}
		else
		{
			this.format = AgeLocalizer.Instance.LocalizeString(this.content);
		}
		// Cleared so the category element found above is not mistaken for a resolved sub category.
		guiElement = null;
		if (this.context is ICategoryProvider)
		{
			string subCategory = (string)(this.context as ICategoryProvider).SubCategory;
			// An empty sub category adds nothing; a non-empty one that cannot be resolved is
			// logged and also adds nothing.
			if (!string.IsNullOrEmpty(subCategory) && !base.GuiService.GuiPanelHelper.TryGetGuiElement(subCategory, out guiElement))
			{
				Diagnostics.LogError("Cannot found a sub category.");
			}
		}
		if (guiElement != null)
		{
			PanelFeatureCategory panelFeatureCategory = this;
			panelFeatureCategory.format += " (" + AgeLocalizer.Instance.LocalizeString(guiElement.Title) + ")";
		}
		this.Title.Text = this.format;

		yield return base.OnShow(parameters);
		yield break;
	}

	public AgePrimitiveImage Icon;

	public AgePrimitiveLabel Title;

	private string format = string.Empty;
}
