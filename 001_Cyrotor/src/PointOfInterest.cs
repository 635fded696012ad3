using System;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A point of interest of a region (a resource deposit, a village, a ruin...): its definition
/// says what it is; an improvement may be built on it.
/// </summary>
public class PointOfInterest : SimulationObjectWrapper, IGameEntityWithWorldPosition, IXmlSerializable, IPropertyEffectFeatureProvider
{
	public PointOfInterest()
	{
	}

	public PointOfInterest(GameEntityGUID guid, PointOfInterestDefinition pointOfInterestDefinition) : base("PointOfInterest#" + guid)
	{
		this.GUID = guid;
		this.PointOfInterestDefinition = pointOfInterestDefinition;
	}

	public GameEntityGUID GUID { get; private set; }

	public PointOfInterestDefinition PointOfInterestDefinition { get; private set; }

	public WorldPosition WorldPosition
	{
		get
		{
			return this.PointOfInterestDefinition.WorldPosition;
		}
	}

	public Region Region { get; set; }

	public Empire Empire { get; set; }

	public GameEntityGUID CreepingNodeGUID { get; set; }

	public GameEntityGUID ArmyPillaging { get; private set; }

	/// <summary>
	/// Gets what the empires did with the point: the bits of those that interacted with it.
	/// </summary>
	public PointOfInterest.InteractionData Interaction { get; private set; } = new PointOfInterest.InteractionData();

	public ConstructibleElement PointOfInterestImprovement { get; set; }

	/// <summary>
	/// Gets or sets the improvement of the creeping node that grows on the point of interest, or
	/// null.
	/// </summary>
	public CreepingNodeImprovementDefinition CreepingNodeImprovement { get; set; }

	public event EventHandler<EventArgs> OnUntappedDustDepositsChange;

	private bool untappedDustDeposits;

	/// <summary>
	/// Gets or sets whether the point of interest holds dust that no one has tapped; a change is
	/// told to the listeners.
	/// </summary>
	public bool UntappedDustDeposits
	{
		get
		{
			return this.untappedDustDeposits;
		}
		set
		{
			if (this.untappedDustDeposits != value)
			{
				this.untappedDustDeposits = value;
				if (this.OnUntappedDustDepositsChange != null)
				{
					this.OnUntappedDustDepositsChange(this, EventArgs.Empty);
				}
			}
		}
	}

	public void SetArmyPillaging(GameEntityGUID armyGuid)
	{
		this.ArmyPillaging = armyGuid;
	}

	/// <summary>
	/// Gets its type, as its template says.
	/// </summary>
	public StaticString Type
	{
		get
		{
			string type;
			return this.PointOfInterestDefinition.TryGetValue("Type", out type) ? new StaticString(type) : StaticString.Empty;
		}
	}

	/// <summary>
	/// Whether it is a deposit of a resource, as its template's type says.
	/// </summary>
	public bool IsResourceDeposit()
	{
		string type;
		return this.PointOfInterestDefinition.TryGetValue("Type", out type) && type == "ResourceDeposit";
	}

	public override void ReadXml(XmlReader reader)
	{
		this.GUID = reader.GetAttribute<ulong>("GUID");
		this.Name = "PointOfInterest#" + this.GUID;
		this.ArmyPillaging = reader.GetAttribute<ulong>("ArmyPillaging");
		this.CreepingNodeGUID = reader.GetAttribute<ulong>("CreepingNodeGUID");
		this.PointOfInterestDefinition = new PointOfInterestDefinition
		{
			WorldPosition = new WorldPosition(reader.GetAttribute<short>("Row"), reader.GetAttribute<short>("Column"))
		};
		string improvement = reader.GetAttribute("Improvement");
		this.PointOfInterestImprovement = string.IsNullOrEmpty(improvement) ? null : Databases.GetDatabase<DepartmentOfIndustry.ConstructibleElement>(true).GetValue(improvement);
		base.ReadXml(reader);
	}

	public override void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString<ulong>("ArmyPillaging", this.ArmyPillaging);
		writer.WriteAttributeString<ulong>("CreepingNodeGUID", this.CreepingNodeGUID);
		writer.WriteAttributeString<short>("Row", this.WorldPosition.Row);
		writer.WriteAttributeString<short>("Column", this.WorldPosition.Column);
		if (this.PointOfInterestImprovement != null)
		{
			writer.WriteAttributeString("Improvement", this.PointOfInterestImprovement.Name);
		}
		base.WriteXml(writer);
	}

	SimulationObject IPropertyEffectFeatureProvider.GetSimulationObject()
	{
		return base.SimulationObject;
	}

	/// <summary>
	/// The empires that interacted with a point of interest.
	/// </summary>
	public class InteractionData
	{
		public int Bits { get; set; }
	}
}
