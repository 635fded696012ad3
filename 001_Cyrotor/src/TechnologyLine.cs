/*
 * Shows one technology as a selectable row in a list panel, with a single static selection shared
 * by all rows. RefreshContent must run first: it stores the technology and parent panel, fills in
 * the name, era numeral, icon and tooltip, and sets the toggle from the shared selection. The
 * click handlers then update that shared field and notify the parent panel.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class TechnologyLine : MonoBehaviour
{
	/// <summary>
	/// Shared by every row, so a pick made in one row shows in the other rows' toggles when they
	/// are next refreshed.
	/// </summary>
	public static ConstructibleElement CurrentTechnology;

	public DepartmentOfScience.ConstructibleElement Technology { get; private set; }

	public System.IComparable Comparable { get; set; }

	public AgeTransform AgeTransform
	{
		get
		{
	    	AgeTransform ageTransform = this.GetComponent<AgeTransform>();
			Diagnostics.Assert(ageTransform != null, "The TechnologyLine does not contain a AgeTransform component");
            return ageTransform;
		}
	}

	public bool ReadOnly
	{
		get;
		set;
	}

	public AgePrimitiveLabel TechnologyNameLabel;

	public AgePrimitiveImage TechnologyImage;

	public AgePrimitiveLabel EraLabel;

	public AgeControlButton DoubleClickButton;

	public AgeControlToggle SelectionToggle;

	private TechnologyListPanel parent;

	public void RefreshContent(DepartmentOfScience.ConstructibleElement technology, IGuiPanelHelper guiPanelHelper, TechnologyListPanel parent, Empire empire)
	{
		this.Technology = technology;
		// The as-cast yields null for other element kinds, and that value is still passed to the
		// static helpers below.
		TechnologyDefinition technologyDefinition = this.Technology as TechnologyDefinition;
		this.parent = parent;
		this.AgeTransform.Enable = true;
		this.AgeTransform.StopSearchingForTooltips = false;
		// Cleared so text from a previously shown technology does not linger before the tooltip is
		// rebuilt.
		this.AgeTransform.AgeTooltip.Content = string.Empty;
		GuiElement guiElement;
		if (TechnologyNameLabel != null && guiPanelHelper.TryGetGuiElement(this.Technology.Name, out guiElement))
		{
			TechnologyNameLabel.Text = guiElement.Title;
		}
		if (EraLabel != null)
		{
			EraLabel.Text = string.Format(AgeLocalizer.Instance.LocalizeString("%NotificationSimpleEraNumberFormat"), AgeUtils.ToRoman(DepartmentOfScience.GetTechnologyEraNumber(technologyDefinition)));
		}
		if (TechnologyImage != null)
		{
			TechnologyImage.Image = DepartmentOfScience.GetTechnologyImage(technologyDefinition, GuiPanel.IconSize.Small);
		}
		DepartmentOfScience.BuildTechnologyTooltip(technologyDefinition, empire, this.AgeTransform.AgeTooltip, MultipleConstructibleTooltipData.TechnologyState.Normal);
		// The toggle marks the row of the current pick.
		this.SelectionToggle.State = this.Technology == TechnologyLine.CurrentTechnology;
	}

	/// <summary>
	/// Unlike OnSwitchLine, a double-click always selects this row and never clears it.
	/// </summary>
	private void OnDoubleClickLineCB(GameObject obj)
	{
		CurrentTechnology = Technology;
		this.SelectionToggle.State = true;
		if (this.parent != null)
		{
			this.parent.OnDoubleClickLine();
		}
	}

	private void OnSwitchLine(GameObject obj)
	{
        // Clicking the row that is already selected sets the selection to null; clicking any other
        // row makes it the selection.
        if (Technology != CurrentTechnology)
        {
            CurrentTechnology = Technology;
            this.SelectionToggle.State = true;
        }
        else
        {
            CurrentTechnology = null;
            this.SelectionToggle.State = false;
        }
		if (this.parent != null)
		{
			this.parent.OnToggleLine();
		}
	}
}
