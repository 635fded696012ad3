using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation.Advanced;

/// <summary>
/// The empire's army movements: an army ordered to go somewhere follows its path, a turn's
/// movement points at a time, and does what its order says on arrival; an army teleports, or
/// travels fast between the nodes of the fast-travel network that its empire may use.
/// </summary>
public class DepartmentOfTransportation : Agency
{
	/// <summary>
	/// Set when the game is loaded: its saved turn begins again, and the armies keep the movement
	/// and action points they were saved with.
	/// </summary>
	private bool gameLoaded;

	public DepartmentOfTransportation(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
		this.ArmiesWithPendingGoToInstructions = new List<ArmyGoToInstruction>();
	}

	public List<ArmyGoToInstruction> ArmiesWithPendingGoToInstructions { get; private set; }

	/// <summary>
	/// A loaded game's armies go on along the paths they were saved with, from the tile they
	/// stand on.
	/// </summary>
	protected override IEnumerator OnLoadGame(Cyrotor.Unity.Game.Game game)
	{
		yield return base.OnLoadGame(game);
		this.gameLoaded = true;
		foreach (Army army in base.Empire.GetAgency<DepartmentOfDefense>().Armies)
		{
			int pathIndex = (army.WorldPath == null) ? -1 : System.Array.IndexOf(army.WorldPath.WorldPositions, army.WorldPosition);
			if (pathIndex >= 0 && pathIndex < army.WorldPath.Length - 1)
			{
				OrderGoTo order = new OrderGoTo(base.Empire.Index, army.GUID, army.WorldPath.Destination)
				{
					WorldPath = army.WorldPath
				};
				this.ArmiesWithPendingGoToInstructions.Add(new ArmyGoToInstruction(order)
				{
					PathIndex = pathIndex
				});
			}
		}
	}

	/// <summary>
	/// Gives the armies and their units their movement points, and the units their action
	/// points, for the turn (not again for the turn a game was saved at), and moves on those
	/// still under way.
	/// </summary>
	private IEnumerator GameClientState_Turn_Begin_MoveArmies(string context, string name)
	{
		if (!this.gameLoaded)
		{
			foreach (Army army in base.Empire.GetAgency<DepartmentOfDefense>().Armies)
			{
				this.SetMovement(army, army.GetPropertyValue(SimulationProperties.MaximumMovement));
				foreach (Unit unit in army.Units)
				{
					unit.SetPropertyBaseValue(SimulationProperties.ActionPointsSpent, 0f);
				}
				army.Refresh(false);
			}
		}
		this.gameLoaded = false;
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

	/// <summary>
	/// The nodes that the army may enter the network at: those its empire may use, whose
	/// entrance is the army's tile and which meet the prerequisites.
	/// </summary>
	public IFastTravelNodeGameEntity[] GetEntryTravelNodesFor(Army army, Prerequisite[] prerequisites)
	{
		return this.GetTravelNodesFor(army, prerequisites).Where((IFastTravelNodeGameEntity node) => node.GetTravelEntrancePositions().Contains(army.WorldPosition)).ToArray();
	}

	/// <summary>
	/// The nodes that the army may leave the network at: those its empire may use, with an exit,
	/// and which meet the prerequisites.
	/// </summary>
	public IFastTravelNodeGameEntity[] GetExitTravelNodesFor(Army army, Prerequisite[] prerequisites)
	{
		return this.GetTravelNodesFor(army, prerequisites).Where((IFastTravelNodeGameEntity node) => node.GetTravelExitPositions().Length > 0).ToArray();
	}

	/// <summary>
	/// An army of the empire at an entry node may travel to an exit node, if it has the action
	/// points: the server picks the exit tile it may stop on.
	/// </summary>
	private bool FastTravelPreprocessor(OrderFastTravel order)
	{
		Army army;
		IFastTravelNodeGameEntity node;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGUID, out army) || army.Empire != base.Empire || !army.HasEnoughActionPoint(order.ActionPointsCost) || !base.GameService.Game.Services.GetService<IFastTravelNodeRepositoryService>().TryGetNode(order.DestinationNodeGUID, out node) || !this.GetExitTravelNodesFor(army, null).Contains(node) || this.GetEntryTravelNodesFor(army, null).Length == 0)
		{
			return false;
		}
		WorldPosition[] exits = node.GetTravelExitPositions().Where((WorldPosition exit) => base.WorldPositionningService.GetArmyAtPosition(exit) == null && base.PathfindingService.IsTileStopable(exit, army, PathfindingFlags.None, null)).ToArray();
		if (exits.Length == 0)
		{
			return false;
		}
		order.ValidatedDestination = exits[0];
		return true;
	}

	private void FastTravelProcessor(OrderFastTravel order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGUID];
		this.ArmiesWithPendingGoToInstructions.RemoveAll((ArmyGoToInstruction match) => match.ArmyGUID == army.GUID);
		army.SetWorldPositionAndTeleport(order.ValidatedDestination, true);
		ArmyAction.SpendSomeNumberOfActionPoints(army, order.ActionPointsCost);
	}

	/// <summary>
	/// An army of the empire may teleport by its action to a tile the action lets it reach, if
	/// it has the action points and the action has cooled down.
	/// </summary>
	private bool TeleportArmyPreprocessor(OrderTeleportArmy order)
	{
		Army army;
		ArmyAction_TeleportInRange armyAction = Databases.GetDatabase<ArmyAction>(true).GetValue(order.ArmyActionName) as ArmyAction_TeleportInRange;
		List<StaticString> failureFlags = new List<StaticString>();
		return base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGUID, out army) && army.Empire == base.Empire && armyAction != null && armyAction.CanExecute(army, ref failureFlags) && armyAction.CanTeleportTo(army, order.Destination);
	}

	/// <summary>
	/// The army appears on the tile, spends the action's points and the action cools down.
	/// </summary>
	private void TeleportArmyProcessor(OrderTeleportArmy order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGUID];
		this.ArmiesWithPendingGoToInstructions.RemoveAll((ArmyGoToInstruction match) => match.ArmyGUID == army.GUID);
		army.SetWorldPositionAndTeleport(order.Destination, true);
		ArmyAction.SpendSomeNumberOfActionPoints(army, order.NumberOfActionPointsToSpend);
		GarrisonActionWithCooldown.ApplyCooldown(army, order.ArmyActionCooldownDuration);
	}

	internal bool GoToAndSettleKaijuPreprocessor(OrderGoToAndSettleKaiju order)
	{
		KaijuArmy kaijuArmy;
		return base.GameEntityRepositoryService.TryGetValue<KaijuArmy>(order.GameEntityGUID, out kaijuArmy) && KaijuCouncil.IsPositionValidForSettleKaiju(order.Destination, kaijuArmy.Kaiju) && this.GoToPreprocessor(order);
	}

	internal void GoToAndSettleKaijuProcessor(OrderGoToAndSettleKaiju order)
	{
		this.GoToProcessor(order);
	}

	private bool GoToAndResettlePreprocessor(OrderGoToAndResettle order)
	{
		return base.Empire.GetAgency<DepartmentOfTheInterior>().CanColonizeRegion(order.Destination, null, true) && this.GoToPreprocessor(order);
	}

	private void GoToAndResettleProcessor(OrderGoToAndResettle order)
	{
		this.GoToProcessor(order);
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
	/// army stops it. It collects the orbs and takes the map boost of each tile it enters. Once
	/// there, the army attacks if its order says so.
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
			IOrbService orbService = base.GameService.Game.Services.GetService<IOrbService>();
			IMapBoostService mapBoostService = base.GameService.Game.Services.GetService<IMapBoostService>();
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
					orbService.CollectOrbsAtPosition(next, army, (Empire)base.Empire);
					MapBoost mapBoost = mapBoostService.GetMapBoostAtPosition(next);
					if (mapBoost != null)
					{
						mapBoostService.ApplyBoostToArmy(army, mapBoost);
					}
				}
			}
			this.SetMovement(army, movement);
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
		OrderGoToAndResettle orderGoToAndResettle = instruction.Order as OrderGoToAndResettle;
		if (orderGoToAndResettle != null && instruction.HasArrived)
		{
			((Empire)base.Empire).PlayerControllers.Client.PostOrder(new OrderResettle(base.Empire.Index, army.GUID, orderGoToAndResettle.ArmyActionName));
		}
		KaijuArmy kaijuArmy = army as KaijuArmy;
		if (instruction.Order is OrderGoToAndSettleKaiju && instruction.HasArrived && kaijuArmy != null)
		{
			((Empire)base.Empire).PlayerControllers.Client.PostOrder(new OrderKaijuChangeMode(kaijuArmy.Kaiju, true, false, true));
		}
	}

	/// <summary>
	/// The army and its units have that movement left.
	/// </summary>
	private void SetMovement(Army army, float movement)
	{
		army.SetPropertyBaseValue(SimulationProperties.Movement, movement);
		foreach (Unit unit in army.Units)
		{
			unit.SetPropertyBaseValue(SimulationProperties.Movement, movement);
		}
	}

	/// <summary>
	/// The nodes of the fast-travel network that the army's empire may use and that meet the
	/// prerequisites (none when null).
	/// </summary>
	private IEnumerable<IFastTravelNodeGameEntity> GetTravelNodesFor(Army army, Prerequisite[] prerequisites)
	{
		IFastTravelNodeRepositoryService fastTravelNodeRepositoryService = base.GameService.Game.Services.GetService<IFastTravelNodeRepositoryService>();
		return fastTravelNodeRepositoryService.Nodes.Where((IFastTravelNodeGameEntity node) => (node.TravelAllowedBitsMask & army.Empire.Bits) != 0 && (prerequisites ?? new Prerequisite[0]).All((Prerequisite prerequisite) => prerequisite.Check(node.GetTravelNodeContext())));
	}
}
