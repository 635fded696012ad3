/*
 * Draws one screen-space label per visible city and keeps each label following the camera. Bind
 * resolves the empire's DepartmentOfTheInterior and subscribes to its city-collection event, which
 * runs RefreshLayerLabel while the panel is visible. RefreshLayerLabel filters the culling
 * service's visible districts, sizes the labels table and runs RefreshWorldEntityBinding on each
 * entry, then hides the surplus labels. Each binding call hides, rebinds or repositions one label,
 * and redraws its content only on a new city or every tenth counter value. Unbind clears the
 * department before the base unbinds, which detaches the event handler.
 */
using Cyrotor.Unity.Gui;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Cyrotor.Unity.Game;
using System.Collections.ObjectModel;

public class CityLabelLayerPanel : LabelLayerPanel<CityLabelLayer>
{
	#region Fields

	private DepartmentOfTheInterior departmentOfTheInterior;

	#endregion

	#region Construtors

	public CityLabelLayerPanel()
	{ }

	#endregion

	#region Properties

	/// <summary>
	/// Swapping the department moves the CitiesCollectionChanged subscription: the old handler is
	/// detached before the new one is attached, so assigning null leaves no handler behind.
	/// </summary>
	private DepartmentOfTheInterior DepartmentOfTheInterior
	{
		get
		{
			return this.departmentOfTheInterior;
		}
		set
		{
			if (this.departmentOfTheInterior != null)
			{
				this.departmentOfTheInterior.CitiesCollectionChanged -= this.DepartmentOfTheInterior_CitiesCollectionChanged;
			}

			this.departmentOfTheInterior = value;

			if (this.departmentOfTheInterior != null)
			{
				this.departmentOfTheInterior.CitiesCollectionChanged += this.DepartmentOfTheInterior_CitiesCollectionChanged;
			}
		}
	}

	#endregion
	#region Methods

	public override void Bind(Empire empire)
	{
		// Base binding runs first because the agency lookup below reads this.Empire.
		base.Bind(empire);

		this.DepartmentOfTheInterior = this.Empire.GetAgency<DepartmentOfTheInterior>();
	}

	public override void Unbind()
	{
		this.DepartmentOfTheInterior = null;

		base.Unbind();
	}

	protected override IEnumerator OnHide(bool instant)
	{
		// Labels are unbound and hidden before the base hide, so none stays bound to a city while
		// the panel is hidden.
		this.UnbindAndHideLabels();

		yield return base.OnHide(instant);
	}

	protected override void RefreshLayerLabel()
	{
		IWorldEntityCullingService worldEntityCullingService = this.WorldEntityCullingService;

		if (worldEntityCullingService != null)
		{
			int childCount = 0;
			ReadOnlyCollection<IWorldEntityWithCulling> visibleEntities;
			if (worldEntityCullingService.TryGetVisibleEntities<global::WorldDistrict>(out visibleEntities))
			{
				// Keeps only districts sitting exactly at their city's world position, so a city's
				// districts at any other position get no label.
				var filteredList = visibleEntities.Where(
					delegate (IWorldEntityWithCulling entity)
					{
						return (entity as WorldEntity) != null && (entity as WorldEntity).GameEntity != null 
							&& ((entity as WorldDistrict).District.WorldPosition == ((entity as WorldDistrict).District.City.WorldPosition));
					}).ToList();

				this.LabelsTable.ReserveChildren(filteredList.Count, this.LabelPrefab, "CityLabel");
				this.LabelsTable.RefreshChildrenIList(filteredList, this.refreshWorldEntityBinding, true, false);

				childCount = filteredList.Count;
			}

			// Hides every label from childCount onward; when the lookup fails, childCount stays 0
			// and all labels are hidden.
			this.UnbindAndHideLabels(childCount);
		}

		if (this.LabelLayer != null)
		{
			this.AgeTransform.Alpha = this.LabelLayer.Opacity;
		}
	}

	protected override void RefreshWorldEntityBinding(AgeTransform tableitem, IWorldEntityWithCulling worldEntity, int index)
	{
		WorldDistrict worldDistrict = worldEntity as WorldDistrict;

		if (worldDistrict == null)
		{
			tableitem.Visible = false;
			return;
		}

		if (worldDistrict.District == null || worldDistrict.District.City == null)
		{
			tableitem.Visible = false;
			return;
		}

		var cityLabel = tableitem.GetComponent<CityLabel>();

		// While the city meta panel is open, the label is unbound and hidden.
		if (this.GuiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel is MetaPanelCity)
		{
			if (cityLabel.City != null)
			{
				cityLabel.Unbind();
			}

			tableitem.Visible = false;

			return;
		}


		if (this.VisibilityService != null && !this.VisibilityService.IsWorldPositionVisibleFor(worldDistrict.WorldPosition, this.Empire))
		{
			if (cityLabel.City != null)
			{
				cityLabel.Unbind();
			}

			tableitem.Visible = false;
			return;
		}

		// Content redraws on every tenth counter value, unless the label is rebound below. For
		// example, Counter 20 redraws and Counter 21 does not.
		bool refreshContent = this.Counter % 10 == 0;

		if (cityLabel.City != worldDistrict.District.City)
		{
			cityLabel.Bind(worldDistrict.District.City, this.GuiService.GuiPanelHelper);
			tableitem.Visible = true;
			refreshContent = true;
		}

		Vector3 position = worldDistrict.AnchorPosition;

		var screenPosition = this.cameraController.Camera.WorldToScreenPoint(position);

		var captoScreenPosition = this.cameraController.Camera.WorldToScreenPoint(worldDistrict.Transform.position);

		// Screen y grows upward while the label's Y is measured from the top, hence the flip.
		// Example: a screen height of 1080, an anchor at y 400 and a label height of 50 give Y
		// 630, which puts the label's bottom edge on the anchor.
		Vector2 frameScreenPosition = new Vector3(
			screenPosition.x - cityLabel.LeftOffset,
			Screen.height - screenPosition.y - cityLabel.Height);

		cityLabel.AgeTransform.X = frameScreenPosition.x;
		cityLabel.AgeTransform.Y = frameScreenPosition.y;

		// The pin spans from the anchor down to the district's transform. For example, an anchor
		// at y 400 and a transform at y 340 give a 60-pixel line.
		cityLabel.PinLine.AgeTransform.Height = screenPosition.y - captoScreenPosition.y;	
		
		if (refreshContent)
		{
			cityLabel.RefreshContent();
		}
	}

	protected override void UnbindAndHideLabels(int startIndex = 0)
	{
		for (int i = startIndex; i < this.LabelsTable.GetChildren().Count; i++)
		{
			this.LabelsTable.GetChildren()[i].GetComponent<CityLabel>().Unbind();

			this.LabelsTable.GetChildren()[i].Visible = false;
		}
	}

	private void DepartmentOfTheInterior_CitiesCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
	{
		if (this.IsVisible)
		{
			this.RefreshLayerLabel();
		}
	}

	public override void Show(params object[] parameters)
	{
		// The layer stays hidden while the battle meta panel is current.
		if (!(this.GuiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel is MetaPanelBattle))
		{
			base.Show(parameters);
		}
	}

	#endregion
}
