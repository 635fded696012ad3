/*
 * Tracks the empire's creeping nodes by listening, from initialization on, to the game entity
 * repository. An added entity that is a creeping node of this empire joins the list, and a removed
 * one leaves it; each change is raised as a collection event. Orders to destroy a node or buy out
 * its construction are checked by preprocessors and carried out by processors. Both look the node
 * up in the repository and act only on a node that belongs to the empire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// The empire's creeping nodes: its game entities of that kind, which it follows as they are
/// registered and unregistered.
/// </summary>
public class DepartmentOfCreepingNodes : Agency
{
	private readonly List<CreepingNode> nodes = new List<CreepingNode>();

	public DepartmentOfCreepingNodes(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	public event CollectionChangeEventHandler CollectionChanged;

	public event EventHandler OnNodeBuyout;

	public List<CreepingNode> Nodes
	{
		get
		{
			return this.nodes;
		}
	}

	/// <summary>
	/// Gets the empire's creeping node of that GUID, or null.
	/// </summary>
	public CreepingNode GetNodeByGUID(GameEntityGUID guid)
	{
		IGameEntity gameEntity;
		CreepingNode creepingNode = base.GameEntityRepositoryService.TryGetValue(guid, out gameEntity) ? (gameEntity as CreepingNode) : null;
		// An entity of another empire or of another type gives null, so the orders below act only
		// on this empire's nodes.
		return (creepingNode != null && creepingNode.Empire == base.Empire) ? creepingNode : null;
	}

	public CreepingNode[] GetNodesUnderConstruction()
	{
		return this.nodes.Where((CreepingNode node) => node.IsUnderConstruction).ToArray();
	}

	private bool DestroyCreepingNodePreprocessor(OrderDestroyCreepingNode order)
	{
		return this.GetNodeByGUID(order.NodeGUID) != null;
	}

	private void DestroyCreepingNodeProcessor(OrderDestroyCreepingNode order)
	{
		CreepingNode node = this.GetNodeByGUID(order.NodeGUID);
		// Clears the point of interest's link to the node before the node is unregistered.
		node.PointOfInterest.CreepingNodeGUID = GameEntityGUID.Zero;
		base.GameEntityRepositoryService.Unregister(node);
	}

	/// <summary>
	/// A node under construction may be bought out when the empire can pay its buyout cost.
	/// </summary>
	private bool BuyoutCreepingNodePreprocessor(OrderBuyoutCreepingNode order)
	{
		CreepingNode node = this.GetNodeByGUID(order.NodeGUID);
		if (node == null || !node.IsUnderConstruction)
		{
			return false;
		}
		// The cost goes in negated, as a withdrawal; for a buyout cost of 30, the transfer checked
		// is -30.
		float cost = -node.GetBuyoutCost();
		return base.Empire.GetAgency<DepartmentOfTheTreasury>().IsTransferOfResourcePossible((Empire)base.Empire, node.NodeDefinition.BuyoutCost.ResourceName, ref cost);
	}

	private void BuyoutCreepingNodeProcessor(OrderBuyoutCreepingNode order)
	{
		CreepingNode node = this.GetNodeByGUID(order.NodeGUID);
		base.Empire.GetAgency<DepartmentOfTheTreasury>().AddResource(node.NodeDefinition.BuyoutCost.ResourceName, -node.GetBuyoutCost());
		// A buyout counts as one upgrade, which raises the times upgraded above 0 and so ends
		// IsUnderConstruction.
		node.Upgrade();
		if (this.OnNodeBuyout != null)
		{
			this.OnNodeBuyout(this, EventArgs.Empty);
		}
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		// Without a repository service, the department never follows any node.
		if (base.GameEntityRepositoryService != null)
		{
			base.GameEntityRepositoryService.GameEntityRepositoryChange += this.GameEntityRepositoryService_GameEntityRepositoryChange;
		}
	}

	private void GameEntityRepositoryService_GameEntityRepositoryChange(object sender, GameEntityRepositoryChangeEventArgs e)
	{
		CreepingNode node = null;
		if (e.Action == GameEntityRepositoryChangeAction.Add)
		{
			node = this.GetNodeByGUID(e.GameEntityGuid);
			if (node == null)
			{
				return;
			}
			this.nodes.Add(node);
		}
		else
		{
			// A removal is matched by GUID against the list itself, so entities that never joined
			// it are ignored and raise no event.
			node = this.nodes.FirstOrDefault((CreepingNode item) => item.GUID == e.GameEntityGuid);
			if (node == null)
			{
				return;
			}
			this.nodes.Remove(node);
		}
		if (this.CollectionChanged != null)
		{
			this.CollectionChanged(this, new CollectionChangeEventArgs((e.Action == GameEntityRepositoryChangeAction.Add) ? CollectionChangeAction.Add : CollectionChangeAction.Remove, node));
		}
	}
}
