using System;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using UnityEngine;

/// <summary>
/// A creeping node an empire grows on a point of interest; the empire's armies travel fast from
/// node to node.
/// </summary>
public class CreepingNode : SimulationObjectWrapper, IFastTravelNodeGameEntity, IGameEntityWithEmpire
{
	public CreepingNode(GameEntityGUID guid, Empire empire, PointOfInterest pointOfInterest) : base("CreepingNode#" + guid)
	{
		this.GUID = guid;
		this.Empire = empire;
		this.PointOfInterest = pointOfInterest;
	}

	private GameEntityGUID dismantlingArmyGUID;

	private CreepingNodeImprovementDefinition nodeDefinition;

	/// <summary>
	/// Raised when an upgrade of the node is complete.
	/// </summary>
	public event EventHandler OnUpgradeComplete;

	/// <summary>
	/// Raised when an army starts or stops dismantling the node.
	/// </summary>
	public event Action<bool> DismantleStatusChanged;

	public GameEntityGUID GUID { get; private set; }

	/// <summary>
	/// Gets or sets the improvement that the node grows; the node holds its descriptors.
	/// </summary>
	public CreepingNodeImprovementDefinition NodeDefinition
	{
		get
		{
			return this.nodeDefinition;
		}
		set
		{
			this.nodeDefinition = value;
			foreach (SimulationDescriptor descriptor in value.Descriptors)
			{
				base.AddDescriptor(descriptor, true);
			}
			base.Refresh(false);
		}
	}

	/// <summary>
	/// Gets whether the node is still being built: it has never been upgraded.
	/// </summary>
	public bool IsUnderConstruction
	{
		get
		{
			return base.GetPropertyValue(SimulationProperties.CreepingNodeTimesUpgraded) == 0f;
		}
	}

	/// <summary>
	/// Gets or sets the army that dismantles the node, or the zero GUID; a change of status is told
	/// to the listeners.
	/// </summary>
	public GameEntityGUID DismantlingArmyGUID
	{
		get
		{
			return this.dismantlingArmyGUID;
		}
		set
		{
			bool wasDismantling = this.dismantlingArmyGUID.IsValid;
			this.dismantlingArmyGUID = value;
			if (wasDismantling != value.IsValid && this.DismantleStatusChanged != null)
			{
				this.DismantleStatusChanged(value.IsValid);
			}
		}
	}

	/// <summary>
	/// Gets the army that dismantles the node, or null.
	/// </summary>
	public Army DismantlingArmy
	{
		get
		{
			IGameEntity army;
			IGameEntityRepositoryService repository = Services.GetService<IGameService>().Game.Services.GetService<IGameEntityRepositoryService>();
			return (this.dismantlingArmyGUID.IsValid && repository.TryGetValue(this.dismantlingArmyGUID, out army)) ? (army as Army) : null;
		}
	}

	/// <summary>
	/// Gets or sets what is left of the node while an army dismantles it.
	/// </summary>
	public float Life { get; set; }

	public float MaxLife { get; set; }

	/// <summary>
	/// Gets the turns that the node's construction takes: its improvement's.
	/// </summary>
	public int ConstructionTurns
	{
		get
		{
			return this.NodeDefinition.ConstructionTurns;
		}
	}

	/// <summary>
	/// Gets or sets the turns that the node has been under construction.
	/// </summary>
	public int TurnsCounter { get; set; }

	/// <summary>
	/// The construction waits while an army dismantles the node.
	/// </summary>
	public bool IsConstructionPaused()
	{
		return this.dismantlingArmyGUID.IsValid;
	}

	/// <summary>
	/// Gets the turns left before the dismantling army has taken all the node's life; none when
	/// no army dismantles it.
	/// </summary>
	public int TurnsToDeactivate()
	{
		Army army = this.DismantlingArmy;
		float power = (army == null) ? 0f : army.GetPropertyValue(SimulationProperties.CreepingNodeDismantlePower);
		return (power > 0f) ? Mathf.CeilToInt(this.Life / power) : 0;
	}

	/// <summary>
	/// Gets what buying the node's construction out costs its empire: its improvement's buyout
	/// cost.
	/// </summary>
	public float GetBuyoutCost()
	{
		return this.NodeDefinition.BuyoutCost.GetValue(this.Empire.SimulationObject);
	}

	/// <summary>
	/// Completes an upgrade of the node: it has been upgraded once more.
	/// </summary>
	public void Upgrade()
	{
		base.SetPropertyBaseValue(SimulationProperties.CreepingNodeTimesUpgraded, base.GetPropertyBaseValue(SimulationProperties.CreepingNodeTimesUpgraded) + 1f);
		base.Refresh(false);
		if (this.OnUpgradeComplete != null)
		{
			this.OnUpgradeComplete(this, EventArgs.Empty);
		}
	}

	public Empire Empire { get; private set; }

	public PointOfInterest PointOfInterest { get; private set; }

	public WorldPosition WorldPosition
	{
		get
		{
			return this.PointOfInterest.WorldPosition;
		}
	}

	/// <summary>
	/// Gets the bits of the empires whose armies may travel through the node: its empire's.
	/// </summary>
	public int TravelAllowedBitsMask
	{
		get
		{
			return (this.Empire == null) ? 0 : this.Empire.Bits;
		}
	}

	public WorldPosition[] GetTravelEntrancePositions()
	{
		return new WorldPosition[] { this.WorldPosition };
	}

	public WorldPosition[] GetTravelExitPositions()
	{
		return new WorldPosition[] { this.WorldPosition };
	}

	public SimulationObject GetTravelNodeContext()
	{
		return base.SimulationObject;
	}
}
