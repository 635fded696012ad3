/*
 * Panel feature that lists attitude modifier names from an IModifierNamesFeatureProvider context,
 * with one row for each distinct GUI title. RefreshModifierName is the per-row callback, created
 * on load, and each call adds its row's height to the container's height. The container height
 * therefore has to start at 0 before the refresh. A height still at 0 afterwards switches the
 * title to the no-modifiers text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class PanelFeatureAttitudeModifiers : GuiPanelFeature
{
	public Transform AttitudeModifierPrefab;

	public AgePrimitiveLabel Title;

	public AgeTransform ModifiersContainer;

	private AgeTransform.RefreshTableItem<StaticString> refreshModifierNameDelegate;

	public override StaticString InternalName
	{
		get
		{
			return "AttitudeModifiers";
		}

		protected set
		{
		}
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.refreshModifierNameDelegate = new AgeTransform.RefreshTableItem<StaticString>(this.RefreshModifierName);
		this.Enable();
		yield break;
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		this.ModifiersContainer.Height = 0f;
		if (this.context is IModifierNamesFeatureProvider)
		{
			HashSet<StaticString> guiElements = new HashSet<StaticString>();
			// Drops a name when a GUI element with the same title was already kept; names with no
			// GUI element are always kept, even when repeated. Example: if two modifiers both have
			// the title X, only the first is listed.
			List<StaticString> modifierNames = (this.context as IModifierNamesFeatureProvider).ModifierNames.Where((StaticString modifierName) =>
				{
					GuiElement guiElement;
					if (base.GuiService.GuiPanelHelper.TryGetGuiElement(modifierName, out guiElement))
					{
						if (guiElements.Contains(guiElement.Title))
						{
							return false;
						}
						guiElements.Add(guiElement.Title);
						return true;
					}
					return true;
				}).ToList<StaticString>();
			this.ModifiersContainer.Height = 0f;
			// Provides one child per name from the prefab before the refresh fills the children.
			this.ModifiersContainer.ReserveChildren(modifierNames.Count, this.AttitudeModifierPrefab, "Item");
			this.ModifiersContainer.RefreshChildrenIList<StaticString>(modifierNames, this.refreshModifierNameDelegate, true, false);
			this.ModifiersContainer.ArrangeChildren();
		}
		// Panel height adds the container's offsets and margins to its accumulated height.
		base.AgeTransform.Height = this.ModifiersContainer.PixelOffsetTop + this.ModifiersContainer.PixelMarginTop + this.ModifiersContainer.Height + this.ModifiersContainer.PixelMarginBottom + this.ModifiersContainer.PixelOffsetBottom;
		// Stays 0 when the context is not a provider or no row was added.
		if (this.ModifiersContainer.Height == 0f)
		{
			this.Title.Text = AgeLocalizer.Instance.LocalizeString("%FeatureNoAttitudeModifiersTitle");
		}
		else
		{
			this.Title.Text = AgeLocalizer.Instance.LocalizeString("%FeatureAttitudeModifiersTitle");
		}
		yield return base.OnShow(parameters);
		yield break;
	}

	private void RefreshModifierName(AgeTransform tableItem, StaticString modifierName, int index)
	{
		tableItem.Width = this.ModifiersContainer.Width;
		// The height is reset before the text is set; the value read below is whatever the label
		// leaves there.
		tableItem.Height = 0f;
		AgePrimitiveLabel label = tableItem.GetComponent<AgePrimitiveLabel>();
		GuiElement guiElement;
		if (base.GuiService.GuiPanelHelper.TryGetGuiElement(modifierName, out guiElement))
		{
			label.ForceText(AgeLocalizer.Instance.LocalizeString(guiElement.Title));
		}
		else
		{
			label.ForceText(modifierName);
		}
		// Each row is placed below the rows added so far, with one spacing step, and the container
		// grows by the row height plus that spacing.
		tableItem.Y = this.ModifiersContainer.Height + this.ModifiersContainer.VerticalSpacing;
		this.ModifiersContainer.Height += tableItem.Height + this.ModifiersContainer.VerticalSpacing;
		// Example: a row height of 15 gives floor(7.5) = 7, and 14 differs from 15, so the
		// container gains 1 extra pixel; a height of 16 adds nothing.
		float halfHeight = Mathf.Floor(tableItem.Height * 0.5f);
		if (halfHeight * 2f != tableItem.Height)
		{
			this.ModifiersContainer.Height += 1f;
		}
	}
}
