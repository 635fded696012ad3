using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Labels over the points of interest of the world view, one for each visible point, placed
/// over its world entity; a point that is pillaged, or being pillaged, shows its badge. The
/// labels come from the panel's point of interest label prefab, and follow the view at each of
/// its culling updates while the panel shows.
/// </summary>
public class PointOfInterestLayerPanel : LabelLayerPanel<PointOfInterestLabelLayer>
{
	public PointOfInterestLabel PointOfInterestLabelPrefab;

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		this.PointOfInterestLabelPrefab.gameObject.SetActive(false);
		this.LabelPrefab = this.PointOfInterestLabelPrefab.transform;
	}

	public override void RefreshContent()
	{
		base.RefreshContent();
		this.RefreshLayerLabel();
	}

	protected override void RefreshLayerLabel()
	{
		if (this.WorldEntityCullingService != null)
		{
			int childCount = 0;
			ReadOnlyCollection<IWorldEntityWithCulling> visibleEntities;
			if (this.WorldEntityCullingService.TryGetVisibleEntities<WorldPointOfInterest>(out visibleEntities))
			{
				List<IWorldEntityWithCulling> pointsOfInterest = visibleEntities.Where((IWorldEntityWithCulling entity) => ((WorldPointOfInterest)entity).PointOfInterest != null).ToList();
				this.LabelsTable.ReserveChildren(pointsOfInterest.Count, this.LabelPrefab, "PointOfInterestLabel");
				this.LabelsTable.RefreshChildrenIList(pointsOfInterest, this.refreshWorldEntityBinding, true, false);
				childCount = pointsOfInterest.Count;
			}
			this.UnbindAndHideLabels(childCount);
		}
		if (this.LabelLayer != null)
		{
			base.AgeTransform.Alpha = this.LabelLayer.Opacity;
		}
	}

	/// <summary>
	/// The label stands above its point's anchor, centred on it; screen y grows downward.
	/// </summary>
	protected override void RefreshWorldEntityBinding(AgeTransform tableitem, IWorldEntityWithCulling worldEntity, int index)
	{
		WorldPointOfInterest worldPointOfInterest = (WorldPointOfInterest)worldEntity;
		PointOfInterestLabel pointOfInterestLabel = tableitem.GetComponent<PointOfInterestLabel>();
		if (pointOfInterestLabel.PointOfInterest != worldPointOfInterest.PointOfInterest)
		{
			pointOfInterestLabel.Bind(worldPointOfInterest.PointOfInterest, base.GuiService);
		}
		Vector3 screenPosition = this.cameraController.Camera.WorldToScreenPoint(((IWorldEntityWithInterfaceConstraintCulling)worldPointOfInterest).AnchorPosition);
		pointOfInterestLabel.AgeTransform.X = screenPosition.x - pointOfInterestLabel.LeftOffset;
		pointOfInterestLabel.AgeTransform.Y = Screen.height - screenPosition.y - pointOfInterestLabel.Height;
		pointOfInterestLabel.RefreshContent();
	}

	protected override void UnbindAndHideLabels(int startIndex = 0)
	{
		for (int i = startIndex; i < this.LabelsTable.GetChildren().Count; i++)
		{
			this.LabelsTable.GetChildren()[i].GetComponent<PointOfInterestLabel>().Unbind();
			this.LabelsTable.GetChildren()[i].Visible = false;
		}
	}
}
