/*
 * Shows one selectable improvement for a creeping node at a point of interest. Bind writes the
 * point and the improvement into CreepingNodeInfo, hands that object to the selection button as
 * its data with client as the activation target, sets the icon from the GUI element named after
 * the improvement, and fills the tooltip with constructible data for the empire. Unbind clears the
 * pair and the database reference, and it also runs on destroy.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class CreepingNodeImprovementLabel : MonoBehaviour
{
	#region Fields

	public AgeTransform AgeTransform;
	public AgeControlButton SelectionButton;
	public AgePrimitiveImage ConstructibleIcon;
	public AgeTransform Foreground;

	/// <summary>
	/// One instance is reused across binds, so the button's data object keeps referring to it and
	/// reflects each rebind and each Unbind.
	/// </summary>
	public CreepingNodePair CreepingNodeInfo = new CreepingNodePair();

	private IDatabase<SimulationDescriptor> simulationDescriptorDatabase;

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

	#endregion

	#region Methods

	public void Bind(PointOfInterest pointOfInterest, CreepingNodeImprovementDefinition improvement, Empire empire, GameObject client, IGuiPanelHelper helper)
	{
		// Rebinding unbinds first only when a point of interest is already set.
		if (this.CreepingNodeInfo.PointOfInterest != null)
		{
			this.Unbind();
		}

		this.simulationDescriptorDatabase = Databases.GetDatabase<SimulationDescriptor>(false);

		this.CreepingNodeInfo.PointOfInterest = pointOfInterest;

		this.CreepingNodeInfo.CreepingNodeImprovementDefinition = improvement;

		this.SelectionButton.OnActivateObject = client;

		this.SelectionButton.OnActivateDataObject = this.CreepingNodeInfo;

		GuiElement guiElement;
		// If the GUI element or its small icon is missing, the previous image stays.
		if (helper.TryGetGuiElement(this.CreepingNodeInfo.CreepingNodeImprovementDefinition.Name, out guiElement))
		{
			Texture2D texture2D;
			if (helper.TryGetTextureFromIcon(guiElement, GuiPanel.IconSize.Small, out texture2D))
			{
				this.ConstructibleIcon.Image = texture2D;
			}
		}

		AgeTooltip ageTooltip = this.AgeTransform.AgeTooltip;

		ageTooltip.Class = improvement.TooltipClass;
		ageTooltip.Content = improvement.Name;
		// The same empire is passed for both constructor arguments.
		ageTooltip.ClientData = new ConstructibleTooltipData(empire, empire, improvement);
	}

	public void Unbind()
	{
		this.CreepingNodeInfo.PointOfInterest = null;
		this.CreepingNodeInfo.CreepingNodeImprovementDefinition = null;
		this.simulationDescriptorDatabase = null;
	}

	public void RefreshContent()
	{ }

	private void OnDestroy()
	{
		this.Unbind();
	}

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
	#endregion

	#region Classes

	public class CreepingNodePair
	{
		public PointOfInterest PointOfInterest;
		public CreepingNodeImprovementDefinition CreepingNodeImprovementDefinition;
	}
	#endregion
}
