using System;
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

	/// <summary>
	/// The type of the point of interest that a fortress stands on.
	/// </summary>
	public static readonly StaticString Citadel = new StaticString("Citadel");

	private Empire occupant;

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

	public event EventHandler OccupantChange;

	/// <summary>
	/// Gets or sets the empire that occupies the fortress, or null; a change is told to the
	/// listeners.
	/// </summary>
	public Empire Occupant
	{
		get
		{
			return this.occupant;
		}
		set
		{
			if (this.occupant != value)
			{
				this.occupant = value;
				if (this.OccupantChange != null)
				{
					this.OccupantChange(this, EventArgs.Empty);
				}
			}
		}
	}

	public bool IsOccupied
	{
		get
		{
			return this.Occupant != null;
		}
	}
}
