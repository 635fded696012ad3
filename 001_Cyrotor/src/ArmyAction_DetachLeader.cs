using System.Collections.Generic;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;

[TransferUnitWorldPlacementCursorAttribute]
public class ArmyAction_DetachLeader : ArmyAction
{
	public ArmyAction_DetachLeader() : base()
	{
	}
	/// <summary>
	/// Returns true as soon as one of the six neighbouring tiles can take the hero: a city tile
	/// whose city has no hero, a friendly army with no hero that is not solitary, or an empty tile
	/// the army can stop on.
	/// </summary>
	public override bool CanExecute(Army army, ref List<global::Cyrotor.StaticString> failureFlags, params object[] parameters)
	{
	if (!base.CanExecute(army, ref failureFlags, parameters))
	{
		return false;
	}
	// This action takes no parameters, so any argument rejects it.
	if (parameters.Length > 0)
	{
		failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
		return false;
	}
	if (army.Hero == null || army.StandardUnits.Count <= 0)
	{
		failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
		return false;
	}
	if (army.Hero.GetPropertyValue(SimulationProperties.Movement) == 0f)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughMovementToTransfer);
		return false;
	}
	bool flag = DepartmentOfEducation.CanAssignHero(army.Hero);
	if (!flag)
	{
		failureFlags.Add(ArmyAction_ToggleInfiltration.NoCanDoWhileHeroLocked);
		return false;
	}
	IGameService service = Services.GetService<global::Cyrotor.Unity.Game.IGameService>();
	IWorldPositionningService service2 = service.Game.Services.GetService<IWorldPositionningService>();
	IPathfindingService service3 = service.Game.Services.GetService<IPathfindingService>();
	bool result = false;
	bool result2 = false;
	// One pass per neighbouring orientation, at a distance of one tile.
	for (int i = 0; i < 6; i++)
	{
		bool tileContainsCity = false;
		WorldPosition neighbourTile = service2.GetNeighbourTile(army.WorldPosition, (WorldOrientation)i, 1);
		// Tiles the army cannot enter or stop on are skipped, with other armies ignored for the
		// stop check.
		if (!service3.IsTilePassable(neighbourTile, army, PathfindingFlags.None, null) || !service3.IsTransitionPassable(army.WorldPosition, neighbourTile, army, PathfindingFlags.None, null) || !service3.IsTileStopable(neighbourTile, army, PathfindingFlags.IgnoreArmies, null))
		{
			continue;
		}
		Region region = service2.GetRegion(neighbourTile);
		if (region.City != null)
		{
			for (int j = 0; j < region.City.Districts.Count; j++)
			{
				if (region.City.Districts[j].Type != DistrictType.Exploitation && neighbourTile == region.City.Districts[j].WorldPosition)
				{
					// A city tile whose city has no hero takes the leader at once. If the city
					// already has a hero, only the slot failure is recorded.
					if (region.City.Hero == null)
					{
						return true;
					}
					result = true;
					tileContainsCity = true;
					break;
				}
			}
		}
		Army armyAtPosition = service2.GetArmyAtPosition(neighbourTile);
		if (armyAtPosition != null && armyAtPosition.Empire == army.Empire)
		{
			if (armyAtPosition.Hero == null && !armyAtPosition.IsSolitary)
			{
				return true;
			}
			result2 = true;
		}
		else if (!tileContainsCity && armyAtPosition == null && service3.IsTileStopable(neighbourTile, army, PathfindingFlags.None, null))
		{
			return true;
		}
	}
	// The slot flags for neighbouring cities and armies are added once, after every neighbour
	// has been rejected.
	if (result)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringGarrisonForTransfer);
	}
	if (result2)
	{
		failureFlags.Add(ArmyAction_TransferUnits.NotEnoughSlotsInNeighbouringArmyForTransfer);
	}
	return false;
	}
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
	ticket = null;
	}
}
