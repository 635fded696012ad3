/*
 * Lets a land army start pillaging a point of interest or stop its current pillage, and lists the
 * valid targets for selection. The army's PillageTarget is the toggle state: a valid target means
 * pillaging is on. CanExecute and FillTargets both fill the PointsOfInterest list inherited from
 * the base class, then prune it through FilterPointOfInterests, which keeps only the entries that
 * pass CanStartPillageWithInformation. Execute resolves one point from the first parameter and
 * posts an OrderTogglePillage. It uses the form without a target when the army already pillages
 * that point, and otherwise the form carrying the new point's GUID.
 */
using Cyrotor;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;


[ArmyActionWorldCursor(typeof(ArmyActionTargetSelectionWorldCursor))]
public class ArmyAction_TogglePillage : ArmyAction_BasePointOfInterest, IArmyActionWithTargetSelection, IArmyActionWithToggle
{
	public static readonly StaticString POIAlreadyPillaging;

	public static readonly StaticString NoValidPOIPillaging;

	static ArmyAction_TogglePillage()
	{
		POIAlreadyPillaging = new StaticString("ArmyActionPOIAlreadyPillaging");
		NoValidPOIPillaging = new StaticString("ArmyActionNoValidPOIPillaging");
	}

	public ArmyAction_TogglePillage()
	{
		return;
	}

	public bool IsToggled(Army army)
	{
		if (army == null)
		{
			return false;
		}
		return army.PillageTarget.IsValid;
	}

	[XmlElement]
	public StaticString ToggledOffDescriptionOverride
	{
		get;
		set;
	}

	[XmlElement]
	public StaticString ToggledOnDescriptionOverride
	{
		get;
		set;
	}

	/// <summary>
	/// Returns false at the first blocking state. The sieging, aspirating and dismantling flags are
	/// added only if not already present, so repeated checks on the same list leave one copy of
	/// each.
	/// </summary>
	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		if (army.IsNaval)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName))
		{
			if (!failureFlags.Contains(ArmyAction.NoCanDoWhileSieging))
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileSieging);
			}
			// When a target was passed, NoCanDoWhileHidden is added alongside the sieging flag.
			if (parameters.Length != 0)
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			}
			return false;
		}
		if (army.IsAspirating)
		{
			if (!failureFlags.Contains(ArmyAction.NoCanDoWhileAspirating))
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileAspirating);
			}
			return false;
		}
		if (army.IsDismantlingDevice)
		{
			if (!failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingDevice))
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingDevice);
			}
			return false;
		}
		// While the army dismantles a creeping node, a target standing on that node's tile gets
		// NoCanDoWhileHidden; every other case reports only the dismantling flag.
		if (army.IsDismantlingCreepingNode)
		{
			if (parameters != null)
			{
				IGameService gameService = Services.GetService<IGameService>();
				IGameEntityRepositoryService gameEntityRepositoryService = ((Cyrotor.Unity.Framework.IServiceProvider)gameService.Game.Services).GetService<IGameEntityRepositoryService>();
				CreepingNode creepingNode = null;
				if (gameEntityRepositoryService.TryGetValue<CreepingNode>(army.DismantlingCreepingNodeTarget, out creepingNode))
				{
					for (int index = 0; index < parameters.Length; index++)
					{
						if (parameters[index] is IGameEntityWithWorldPosition)
						{
							IGameEntityWithWorldPosition gameEntityWithWorldPosition = parameters[index] as IGameEntityWithWorldPosition;
							if (gameEntityWithWorldPosition.WorldPosition == creepingNode.WorldPosition)
							{
								failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
								return false;
							}
						}
					}
				}
			}
			if (!failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingCreepingNode))
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingCreepingNode);
			}
			return false;
		}
		if (army.IsEarthquaker)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileEarthquaking);
			return false;
		}
		// With no parameters the action can only act on an existing pillage: it succeeds when the
		// army already has a valid pillage target and is not in battle.
		if (parameters.Length == 0)
		{
			if (army.PillageTarget.IsValid)
			{
				if (army.IsInEncounter)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
					return false;
				}
				return true;
			}
			failureFlags.Add(NoValidPOIPillaging);
		}
		else
		{
			// A Village adds its point of interest. Any other game entity is cast to
			// PointOfInterest, giving null if it is not one, and a list adds each entry cast the
			// same way. The filter below removes the nulls.
			bool available = false;
			PointsOfInterest.Clear();
			for (int index = 0; index < parameters.Length; index++)
			{
				if (parameters[index] is Village)
				{
					PointsOfInterest.Add((parameters[index] as Village).PointOfInterest);
				}
				else if (parameters[index] is IGameEntity)
				{
					PointsOfInterest.Add(parameters[index] as PointOfInterest);
				}
				else if (parameters[index] is List<IGameEntity>)
				{
					List<IGameEntity> entities = parameters[index] as List<IGameEntity>;
					for (int entityIndex = 0; entityIndex < entities.Count; entityIndex++)
					{
						PointsOfInterest.Add(entities[entityIndex] as PointOfInterest);
					}
					// A single empty list as the only parameter means the selection held nothing
					// to pillage.
					if (entities.Count == 0 && parameters.Length == 1)
					{
						failureFlags.Add(NoValidPOIPillaging);
						return false;
					}
				}
			}
			// available turns true when any candidate passes the static type checks, even if
			// DepartmentOfDefense.CanStartPillage then rejects it. So an emptied list with
			// available true reports NoValidPOIPillaging rather than NoCanDoWhileHidden.
			FilterPointOfInterests(army, ref available);
			if (available)
			{
				if (army.IsInEncounter)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
					return false;
				}
				if (army.PillageTarget.IsValid)
				{
					return true;
				}
				// Starting a new pillage also needs enough action points, checked through the base
				// class; an army already pillaging returned true above and skips this check.
				if (PointsOfInterest.Count > 0)
				{
					if (!CheckActionPointsPrerequisites(army))
					{
						failureFlags.Add(ArmyAction.NoCanDoWhileNotEnoughActionPointsLeft);
						return false;
					}
					return true;
				}
				failureFlags.Add(NoValidPOIPillaging);
			}
			else
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			}
		}
		return false;
	}

	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		PointOfInterest pointOfInterest = null;
		// Only parameters[0] is read; inside a list, the first Village or PointOfInterest wins.
		if (parameters != null && parameters.Length != 0)
		{
			if (parameters[0] is Village)
			{
				pointOfInterest = (parameters[0] as Village).PointOfInterest;
			}
			else if (parameters[0] is PointOfInterest)
			{
				pointOfInterest = parameters[0] as PointOfInterest;
			}
			else if (parameters[0] is List<IGameEntity>)
			{
				List<IGameEntity> entities = parameters[0] as List<IGameEntity>;
				for (int index = 0; index < entities.Count; index++)
				{
					if (entities[index] is Village)
					{
						pointOfInterest = (entities[index] as Village).PointOfInterest;
						break;
					}
					if (entities[index] is PointOfInterest)
					{
						pointOfInterest = entities[index] as PointOfInterest;
						break;
					}
				}
			}
		}
		OrderTogglePillage order = null;
		// When the army already pillages and either no point was given or the point is its current
		// target, the order is built without a target GUID.
		if (army.PillageTarget.IsValid && (pointOfInterest == null || pointOfInterest.GUID == army.PillageTarget))
		{
			order = new OrderTogglePillage(army.Empire.Index, army.GUID);
		}
		else
		{
			// Before starting a new pillage, the shared static FailureFlags list is cleared. If no
			// point was resolved, no order is posted and the ticket stays null.
			ArmyAction.FailureFlags.Clear();
			if (pointOfInterest != null)
			{
				order = new OrderTogglePillage(army.Empire.Index, army.GUID, true, pointOfInterest.GUID);
			}
		}
		if (order != null)
		{
			Cyrotor.Diagnostics.Assert(playerController != null);
			playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
		}
	}

	/// <summary>
	/// While the army pillages, only its current target is offered, so the selection can pick just
	/// that point; otherwise every filtered nearby point is added.
	/// </summary>
	public void FillTargets(Army army, List<IGameEntity> targets, ref List<StaticString> failureFlags)
	{
		ListNearbyPointsOfInterestOfType(army, null);
		bool available = false;
		FilterPointOfInterests(army, ref available);
		for (int index = 0; index < PointsOfInterest.Count; index++)
		{
			if (!army.PillageTarget.IsValid || PointsOfInterest[index].GUID == army.PillageTarget)
			{
				targets.Add(PointsOfInterest[index]);
			}
		}
	}

	public override bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		if (army == null || army.Empire == null)
		{
			return false;
		}
		return base.IsConcernedByEvent(gameEvent, army);
	}

	/// <summary>
	/// Walks the list backwards so that RemoveAt does not skip entries. If the game service or game
	/// is missing, it returns early, leaving the list unfiltered and available unchanged.
	/// </summary>
	private void FilterPointOfInterests(Army army, ref bool available)
	{
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService == null)
		{
			return;
		}
		Game game = gameService.Game as Game;
		if (game == null)
		{
			return;
		}
		available = false;
		for (int index = PointsOfInterest.Count - 1; index >= 0; index--)
		{
			if (!CanStartPillageWithInformation(army, PointsOfInterest[index], ref available))
			{
				PointsOfInterest.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Rejects nulls, points without an improvement, points in a region with no city, quest
	/// locations, villages not tagged PacifiedVillage, and points on a creeping node. available is
	/// set just before the final DepartmentOfDefense check, so it reflects only these static
	/// checks.
	/// </summary>
	private bool CanStartPillageWithInformation(Army army, PointOfInterest pointOfInterest, ref bool available)
	{
		if (pointOfInterest == null)
		{
			return false;
		}
		if (pointOfInterest.PointOfInterestImprovement == null)
		{
			return false;
		}
		if (pointOfInterest.Region.City == null)
		{
			return false;
		}
		if (pointOfInterest.Type == (StaticString)"QuestLocation" || pointOfInterest.Type == (StaticString)"NavalQuestLocation")
		{
			return false;
		}
		if (pointOfInterest.Type == (StaticString)"Village" && !pointOfInterest.SimulationObject.Tags.Contains((StaticString)"PacifiedVillage"))
		{
			return false;
		}
		if (pointOfInterest.CreepingNodeGUID != GameEntityGUID.Zero)
		{
			return false;
		}
		available = true;
		return DepartmentOfDefense.CanStartPillage(army, pointOfInterest, false);
	}
}
