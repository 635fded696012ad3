using System.Collections;
using System.Collections.Generic;
using Cyrotor;

/// <summary>
/// The empire's army movements: an army ordered to go somewhere follows its path, a turn's
/// movement points at a time, and does what its order says on arrival.
/// </summary>
public class DepartmentOfTransportation : Agency
{
	public DepartmentOfTransportation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.ArmiesWithPendingGoToInstructions = new List<ArmyGoToInstruction>();
	}

	public List<ArmyGoToInstruction> ArmiesWithPendingGoToInstructions { get; private set; }

	/// <summary>
	/// Gives the armies their movement points for the turn, and moves on those still under way.
	/// </summary>
	private IEnumerator GameClientState_Turn_Begin_MoveArmies(string context, string name)
	{
		foreach (Army army in base.Empire.GetAgency<DepartmentOfDefense>().Armies)
		{
			army.SetPropertyBaseValue(SimulationProperties.Movement, army.GetPropertyValue(SimulationProperties.MaximumMovement));
			army.Refresh(false);
		}
		foreach (ArmyGoToInstruction instruction in this.ArmiesWithPendingGoToInstructions.ToArray())
		{
			this.Move(instruction);
		}
		yield break;
	}

	/// <summary>
	/// An army of the empire may go to a tile it can stop on, along a path that the server finds.
	/// </summary>
	private bool GoToPreprocessor(OrderGoTo order)
	{
		Army army;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.GameEntityGUID, out army) || army.Empire != base.Empire)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) is not one of the empire's.", order.GameEntityGUID);
			return false;
		}
		if (!army.IsAbleToMove)
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) is locked.", order.GameEntityGUID);
			return false;
		}
		PathfindingResult pathfindingResult = base.PathfindingService.FindPath(army, army.WorldPosition, order.Destination, PathfindingManager.RequestMode.Default, null, order.Flags, null);
		if (pathfindingResult == null || !base.PathfindingService.IsTileStopable(order.Destination, army, PathfindingFlags.None, null))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the army (guid = {0:X8}) finds no path to {1}.", order.GameEntityGUID, order.Destination);
			return false;
		}
		order.WorldPath = pathfindingResult.WorldPath;
		return true;
	}

	/// <summary>
	/// The army's new move replaces the one it had, and starts at once.
	/// </summary>
	private void GoToProcessor(OrderGoTo order)
	{
		Army army;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.GameEntityGUID, out army))
		{
			return;
		}
		this.ArmiesWithPendingGoToInstructions.RemoveAll((ArmyGoToInstruction match) => match.ArmyGUID == army.GUID);
		ArmyGoToInstruction instruction = new ArmyGoToInstruction(order);
		this.ArmiesWithPendingGoToInstructions.Add(instruction);
		army.SetWorldPathWithEstimatedTimeOfArrival(order.WorldPath, Game.Time);
		this.Move(instruction);
	}

	private bool GoToAndAttackPreprocessor(OrderGoToAndAttack order)
	{
		if (!base.GameEntityRepositoryService.Contains(order.DefenderGUID))
		{
			Diagnostics.LogWarning("Order preprocessing failed because the defender is not referenced (guid = {0:X8}).", order.DefenderGUID);
			return false;
		}
		return this.GoToPreprocessor(order);
	}

	private void GoToAndAttackProcessor(OrderGoToAndAttack order)
	{
		this.GoToProcessor(order);
	}

	/// <summary>
	/// Moves an army along its path as far as its movement points go; a tile taken by another
	/// army stops it. Once there, the army attacks if its order says so.
	/// </summary>
	private void Move(ArmyGoToInstruction instruction)
	{
		Army army;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(instruction.ArmyGUID, out army))
		{
			instruction.Cancel(true);
		}
		else
		{
			WorldPosition[] path = instruction.Order.WorldPath.WorldPositions;
			float movement = army.GetPropertyValue(SimulationProperties.Movement);
			while (!instruction.IsCancelled && !instruction.HasArrived)
			{
				WorldPosition next = path[instruction.PathIndex + 1];
				float cost = base.PathfindingService.GetTransitionCost(army.WorldPosition, next, army, PathfindingFlags.None, null);
				if (!base.PathfindingService.IsTilePassable(next, army, PathfindingFlags.None, null))
				{
					instruction.Cancel(false);
				}
				else if (cost > movement)
				{
					break;
				}
				else
				{
					movement -= cost;
					army.SetWorldPositionWithEstimatedTimeOfArrival(next, Game.Time);
					instruction.PathIndex++;
				}
			}
			army.SetPropertyBaseValue(SimulationProperties.Movement, movement);
			army.Refresh(false);
		}
		if (!instruction.IsCancelled && !instruction.HasArrived)
		{
			return;
		}
		this.ArmiesWithPendingGoToInstructions.Remove(instruction);
		if (army == null)
		{
			return;
		}
		army.OnMoveStop();
		OrderGoToAndAttack orderGoToAndAttack = instruction.Order as OrderGoToAndAttack;
		if (orderGoToAndAttack != null && instruction.HasArrived)
		{
			((Empire)base.Empire).PlayerControllers.Client.PostOrder(new OrderAttack(base.Empire.Index, army.GUID, orderGoToAndAttack.DefenderGUID));
		}
	}
}
