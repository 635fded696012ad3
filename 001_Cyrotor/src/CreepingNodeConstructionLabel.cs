/*
 * Shows a ring gauge, a turn count and a tooltip for a creeping node that is being built or
 * dismantled. Bind stores the node, the viewing empire and the cursor service. The layer panel
 * then calls RefreshContent, which reads the node's state and sets icon visibility, tint colors,
 * sector angles, the duration text and a tooltip key. The select button is enabled only for the
 * owner's empire and switches the cursor to target a district of the owner's main city. Unbind
 * clears all three references and also runs on destroy.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.View;
using UnityEngine;

public class CreepingNodeConstructionLabel : MonoBehaviour
{
	#region Fields

	public AgeTransform AgeTransform;
	public AgeTransform LabelGroup;
	public AgePrimitiveLabel DurationLabel;

	public AgePrimitiveImage ChargingIcon;
	public AgePrimitiveImage DismantlingIcon;

	public AgePrimitiveSector ChargesGauge;
	public AgePrimitiveSector ChargesProgress;
	public AgePrimitiveSector ChargesIncrement;

	public AgePrimitiveArc CoverCircle;
	public AgeControlButton SelectButton;

	public Color ChargingColor = Color.green;
	public Color DismantlingColor = Color.red;
	public Color GrayColor = new Color(178, 178, 178);

	public Vector2 PositionOffset = Vector2.zero;

	private string tooltip = string.Empty;

	private float buttonsOffset = 5f;

	private ICursorService cursorService;

	#endregion

	#region Propertuies

	public float Height
	{
		get
		{
			return this.AgeTransform.Height;
		}
	}

	public float Width
	{
		get
		{
			return this.AgeTransform.Width;
		}
	}

	public float LeftOffset
	{
		get
		{
			// Half the width, used to center the label horizontally over its anchor.
			return Width * 0.5f;
		}
	}

	public CreepingNode Node { get; private set; }

	private Empire Empire { get; set; }
	#endregion

	#region Methods

	public void Bind(Empire empire, CreepingNode node, IGuiService guiService)
	{
		this.Node = node;

		this.Empire = empire;

		this.cursorService = Services.GetService<ICursorService>();
		Diagnostics.Assert(this.cursorService != null);
	}

	public void Unbind()
	{
		this.Node = null;
		this.Empire = null;
		this.cursorService = null;
	}

	public void RefreshContent()
	{
		if (this.Node == null)
		{
			this.LabelGroup.Visible = false;
			this.LabelGroup.AgeTooltip.Content = string.Empty;
			return;
		}

		// The group is hidden and its tooltip cleared on every call, so a node that is neither
		// building nor being dismantled ends up with no label.
		this.LabelGroup.Visible = false;
		this.LabelGroup.AgeTooltip.Content = string.Empty;

		bool updateTooltip = true;

		if (!this.Node.IsUnderConstruction && !this.Node.DismantlingArmyGUID.IsValid)
		{
			return;
		}

		this.LabelGroup.Visible = true;

		//color depend on node owner
		Color colorOwner = Color.gray;

		if (this.Node.Empire != null)
		{
			colorOwner = this.Node.Empire.Color;
		}

		this.CoverCircle.TintColor = colorOwner;

		this.ChargesGauge.TintColor = colorOwner;

		float spriteCircleMaxLife = 0;
		float spriteCircleMaxCharges = 0;
		float spriteCircleCharges = 0;
		float spriteCircleModifiedCharges = 0;

		// Dismantling is checked first, so it takes precedence when the node is also under
		// construction.
		if (this.Node.DismantlingArmyGUID.IsValid)
		{
			spriteCircleCharges = this.Node.Life;
			spriteCircleMaxCharges = this.Node.MaxLife;

			// A zero maximum becomes 1, so the ratios below never divide by zero.
			if (spriteCircleMaxCharges == 0)
			{
				spriteCircleMaxCharges = 1;
			}

			spriteCircleModifiedCharges = spriteCircleCharges;
			// The increment previews this turn's loss. Example: Life 10, MaxLife 20 and dismantle
			// power 4 give ratios of 0.5 and 0.3, so the progress sector ends at 180 degrees and
			// the increment runs to 252.
			spriteCircleModifiedCharges -= this.Node.DismantlingArmy.GetPropertyValue(SimulationProperties.CreepingNodeDismantlePower);

			// Privateer dismantlers get gray sectors; any other dismantler takes its empire's
			// color.
			if (this.Node.DismantlingArmy.IsPrivateers)
			{
				this.ChargesProgress.TintColor = this.GrayColor;
				this.ChargesIncrement.TintColor = this.GrayColor;
			}
			else
			{
				this.ChargesProgress.TintColor = this.Node.DismantlingArmy.Empire.Color;
				this.ChargesIncrement.TintColor = this.Node.DismantlingArmy.Empire.Color;
			}

			this.ChargingIcon.AgeTransform.Visible = false;
			this.DismantlingIcon.AgeTransform.Visible = true;

			this.DurationLabel.Text = this.Node.TurnsToDeactivate().ToString() + "\\7708\\";

			this.tooltip = "%CreepingLabelDismantlingDescription";

			this.ChargesProgress.AgeTransform.Visible = true;
			this.ChargesIncrement.AgeTransform.Visible = true;
		}
		else if (this.Node.IsUnderConstruction)
		{
			// Charges are the remaining turns, and the increment previews one more turn. Example:
			// 5 construction turns with a counter of 2 give 3 of 5, so progress ends at 144
			// degrees and the increment runs to 216.
			spriteCircleCharges = (this.Node.ConstructionTurns - this.Node.TurnsCounter);
			spriteCircleMaxCharges = this.Node.ConstructionTurns;

			if (spriteCircleMaxCharges == 0)
			{
				spriteCircleMaxCharges = 1;
			}

			spriteCircleModifiedCharges = spriteCircleCharges;
			spriteCircleModifiedCharges -= 1;

			this.ChargesProgress.TintColor = this.GrayColor;
			this.ChargesIncrement.TintColor = this.GrayColor;
			this.DismantlingIcon.AgeTransform.Visible = false;
			this.ChargingIcon.AgeTransform.Visible = true;

			if (!this.Node.IsConstructionPaused())
			{
				this.DurationLabel.Text = (this.Node.ConstructionTurns - this.Node.TurnsCounter).ToString() + "\\7708\\";
				this.tooltip = "%CreepingNodeUnderConstructionDescription";
			}
			else
			{
				this.DurationLabel.Text = "\\8734\\";
				this.tooltip = "%CreepingNodeConstructionPausedDescription";
				// Clearing this flag sets the gauge's min angles to 0 below, and the progress and
				// increment sectors are hidden while the build is paused.
				updateTooltip = false;
			}

			this.ChargesProgress.AgeTransform.Visible = !this.Node.IsConstructionPaused();
			this.ChargesIncrement.AgeTransform.Visible = !this.Node.IsConstructionPaused();
		}

		// Clamping keeps each ratio within 0..1, so the angles stay within 0..360 and grow as
		// charges run out.
		this.ChargesProgress.MaxAngle = Mathf.Round((1.0f - Mathf.Clamp(spriteCircleCharges / spriteCircleMaxCharges, 0f, 1f)) * 360);
		this.ChargesIncrement.MinAngle = Mathf.Round((1.0f - Mathf.Clamp(spriteCircleCharges / spriteCircleMaxCharges, 0f, 1f)) * 360);

		var sector = this.ChargesIncrement.GetComponent<AgeModifierSector>();

		sector.StartMaxAngle = this.ChargesIncrement.MinAngle;
		sector.EndMaxAngle = Mathf.Round((1.0f - Mathf.Clamp(spriteCircleModifiedCharges / spriteCircleMaxCharges, 0f, 1f)) * 360);

		sector = this.ChargesGauge.GetComponent<AgeModifierSector>();

		// The increment starts where progress ends, and the gauge's modifier takes the same span
		// except while construction is paused.
		sector.StartMinAngle = updateTooltip ? this.ChargesIncrement.MinAngle : 0;
		sector.EndMinAngle = updateTooltip ? Mathf.Round((1.0f - Mathf.Clamp(spriteCircleModifiedCharges / spriteCircleMaxCharges, 0f, 1f)) * 360) : 0;

		if (this.LabelGroup.AgeTooltip != null)
		{
			this.LabelGroup.AgeTooltip.Content = this.tooltip;
		}

		// Only the node owner's empire can use the select button; this assumes the viewing empire
		// is set.
		this.SelectButton.AgeTransform.Enable = this.Node.Empire != null && this.Empire.Index == this.Node.Empire.Index;
	}

	private void OnDestroy()
	{
		this.Unbind();
	}

	/// <summary>
	/// Adds a key named after this component's runtime type; OnMouseLeaveCB removes the same
	/// string, so the two must stay paired.
	/// </summary>
	private void OnMouseEnterCB()
	{
		IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
		Diagnostics.Assert(mouseCursorService != null);
		mouseCursorService.AddKey(base.GetType().ToString());
	}

	private void OnMouseLeaveCB()
	{
		IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
		Diagnostics.Assert(mouseCursorService != null);
		mouseCursorService.RemoveKey(base.GetType().ToString());
	}

	private void SeasonService_SeasonChange(object sender, SeasonChangeEventArgs e)
	{
		this.RefreshContent();
	}

	/// <summary>
	/// The target city comes from the node owner's DepartmentOfTheInterior; with no department or
	/// no main city, nothing happens.
	/// </summary>
	private void OnSelectCreepingNodeCB(GameObject obj)
	{
		var departmentOfTheInterior = this.Node.Empire.GetAgency<DepartmentOfTheInterior>();

		if (departmentOfTheInterior == null || departmentOfTheInterior.MainCity == null)
		{
			return;
		}

		// After Unbind the cursor service is null, so an unbound label does not change the cursor.
		if (this.cursorService != null)
		{
			this.cursorService.ChangeCursor(typeof(DistrictWorldCursor), this, departmentOfTheInterior.MainCity.GetValidDistrictToTarget(), departmentOfTheInterior.MainCity);
		}
	}
	#endregion
}
