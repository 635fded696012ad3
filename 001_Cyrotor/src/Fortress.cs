using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// A sea fortress: its garrison, the facilities around it and the empire that occupies it.
/// </summary>
public class Fortress : Garrison, IGameEntityWithWorldPosition
{
	/// <summary>
	/// The type of the points of interest that are a fortress's facilities.
	/// </summary>
	public static readonly StaticString Facility = new StaticString("Facility");

	private readonly GameEntityGUID guid;

	public Fortress(GameEntityGUID guid, PointOfInterest pointOfInterest) : base("Fortress#" + guid)
	{
		this.guid = guid;
		this.PointOfInterest = pointOfInterest;
		this.Facilities = new List<PointOfInterest>();
	}

	public override GameEntityGUID GUID
	{
		get
		{
			return this.guid;
		}
	}

	public PointOfInterest PointOfInterest { get; private set; }

	public List<PointOfInterest> Facilities { get; private set; }

	public WorldPosition WorldPosition
	{
		get
		{
			return this.PointOfInterest.WorldPosition;
		}
	}

	public Region Region
	{
		get
		{
			return this.PointOfInterest.Region;
		}
	}

	public Empire Occupant { get; set; }

	public bool IsOccupied
	{
		get
		{
			return this.Occupant != null;
		}
	}
}
