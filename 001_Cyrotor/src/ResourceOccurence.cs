using System;
using UnityEngine;

/// <summary>
/// A resource deposit in the list of a region's resources: its resource's name, dimmed while the
/// deposit is not exploited. Deposits are ordered by resource name.
/// </summary>
public class ResourceOccurence : MonoBehaviour, IComparable<ResourceOccurence>
{
	public AgePrimitiveLabel ResourceName;

	public PointOfInterest PointOfInterest { get; private set; }

	public AgeTransform AgeTransform
	{
		get
		{
			return base.GetComponent<AgeTransform>();
		}
	}

	public void RefreshContent(PointOfInterest pointOfInterest, bool exploited, Empire empire, City city)
	{
		this.PointOfInterest = pointOfInterest;
		string resourceName;
		this.ResourceName.Text = pointOfInterest.PointOfInterestDefinition.TryGetValue("ResourceName", out resourceName) ? resourceName : string.Empty;
		this.AgeTransform.Alpha = exploited ? 1f : 0.5f;
	}

	public int CompareTo(ResourceOccurence other)
	{
		return string.CompareOrdinal(this.ResourceName.Text, other.ResourceName.Text);
	}
}
