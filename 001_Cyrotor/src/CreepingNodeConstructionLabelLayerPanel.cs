/*
 * Places a label over each culled-visible creeping node and keeps it tracking the camera. OnLoad
 * creates a reusable filteredList that RefreshLayerLabel refills on each call, so a refresh needs
 * OnLoad to have run first. Game unload empties the list and OnUnload drops it. RefreshLayerLabel
 * sizes the labels table to the list, runs RefreshWorldEntityBinding on each entry and hides the
 * rest. Each binding call hides, rebinds or repositions one label, and redraws its content on a
 * new node or every tenth counter value.
 */
using Cyrotor.Unity.Gui;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Cyrotor.Unity.Game;
using System.Collections;
using System.Collections.ObjectModel;

public class CreepingNodeConstructionLabelLayerPanel : LabelLayerPanel<CreepingNodeConstructionLabelLayer>
{
	#region Fields
	List<IWorldEntityWithCulling> filteredList;

	#endregion

	#region Construtors

	public CreepingNodeConstructionLabelLayerPanel()
	{ }

	#endregion

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();

		this.filteredList = new List<IWorldEntityWithCulling>();
	}

	protected override void OnUnload()
	{
		this.filteredList.Clear();
		this.filteredList = null;

		base.OnUnload();
	}

	protected override void OnUnloadGame(IGame game)
	{
		this.filteredList.Clear();

		base.OnUnloadGame(game);
	}

	protected override void RefreshWorldEntityBinding(AgeTransform tableitem, IWorldEntityWithCulling worldEntity, int index)
	{
		WorldCreepingNode worldCreepingNode = worldEntity as WorldCreepingNode;

		CreepingNodeConstructionLabel creepingNodeConstructionLabel = tableitem.GetComponent<CreepingNodeConstructionLabel>();

		// Nodes owned by the panel's empire always show; any other node is hidden and unbound when
		// its position is not visible to that empire.
		if (worldCreepingNode.CreepingNode.Empire != this.Empire && this.VisibilityService != null && !this.VisibilityService.IsWorldPositionVisibleFor(worldCreepingNode.WorldPosition, this.Empire))
		{
			if (creepingNodeConstructionLabel.Node != null)
			{
				creepingNodeConstructionLabel.Unbind();
			}

			tableitem.Visible = false;
			return;
		}

		bool refreshContent = this.Counter % 10 == 0;

		if (creepingNodeConstructionLabel.Node != worldCreepingNode.CreepingNode)
		{
			creepingNodeConstructionLabel.Bind(this.Empire, worldCreepingNode.CreepingNode, this.GuiService);
			tableitem.Visible = true;
			refreshContent = true;
		}

		//Get Position
		Vector3 position = worldCreepingNode.AnchorPosition;

		var screenPosition = this.cameraController.Camera.WorldToScreenPoint(position);

		// Centers the label horizontally over the anchor with its bottom edge on it, flipping y
		// because screen y grows upward. For example, a screen x of 600 and a width of 80 give X
		// 560.
		Vector2 frameScreenPosition = new Vector3(screenPosition.x - creepingNodeConstructionLabel.Width * 0.5f, Screen.height - screenPosition.y - creepingNodeConstructionLabel.Height);

		// PositionOffset is a per-label shift applied after centering.
		frameScreenPosition += creepingNodeConstructionLabel.PositionOffset;

		creepingNodeConstructionLabel.AgeTransform.X = frameScreenPosition.x;
		creepingNodeConstructionLabel.AgeTransform.Y = frameScreenPosition.y;

		if (refreshContent)
		{
			creepingNodeConstructionLabel.RefreshContent();
		}
	}

	protected override void RefreshLayerLabel()
	{
		// A hidden panel skips the whole refresh, including the opacity update.
		if (!this.IsVisible)
		{
			return;
		}

		if (this.WorldEntityCullingService != null)
		{
			this.filteredList.Clear();

			ReadOnlyCollection<IWorldEntityWithCulling> visibleEntities;

			if (this.WorldEntityCullingService.TryGetVisibleEntities<global::WorldCreepingNode>(out visibleEntities))
			{
				for (int i = 0; i < visibleEntities.Count; i++)
				{
					WorldCreepingNode worldCreepingNode = visibleEntities[i] as WorldCreepingNode;

					// Entries with no CreepingNode are dropped before counting, so the table size
					// matches the number of labels that get bound.
					if (worldCreepingNode != null && worldCreepingNode.CreepingNode != null)
					{
						this.filteredList.Add(worldCreepingNode);
					}
				}

				this.LabelsTable.ReserveChildren(this.filteredList.Count, this.LabelPrefab, "CreepingNodeLabel");
				this.LabelsTable.RefreshChildrenIList(this.filteredList, this.refreshWorldEntityBinding, true, false);

				// This runs only when the lookup succeeds; otherwise existing labels are left as
				// they were.
				this.UnbindAndHideLabels(this.filteredList.Count);
			}
		}

		if (this.LabelLayer != null)
		{
			this.AgeTransform.Alpha = this.LabelLayer.Opacity;
		}
	}
	protected override void UnbindAndHideLabels(int startIndex = 0)
	{
		for (int i = startIndex; i < this.LabelsTable.GetChildren().Count; i++)
		{
			this.LabelsTable.GetChildren()[i].GetComponent<CreepingNodeConstructionLabel>().Unbind();

			this.LabelsTable.GetChildren()[i].Visible = false;
		}
	}

	public override void Show(params object[] parameters)
	{
		// Showing is suppressed while the battle meta panel is current.
		if (!(this.GuiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel is MetaPanelBattle))
		{
			base.Show(parameters);
		}
	}
}
