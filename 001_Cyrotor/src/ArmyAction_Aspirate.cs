/*
 * Aspirating toggles an army's extraction from a resource deposit under it. CanExecute refuses
 * with a deduplicated failure key when the army is busy or the local point of interest is
 * unusable, and Execute posts an OrderToggleAspirate through the player controller. IsToggled
 * reports the army's current aspirating state.
 */
using Cyrotor;
using Cyrotor.Unity.Game.Orders;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

public class ArmyAction_Aspirate : ArmyAction_BasePointOfInterest, IArmyActionWithToggle
{
	public static readonly StaticString NoValidPOIAspirating = "ArmyActionNoValidPOIAspirating";

	public static readonly StaticString NeedResourceDeposit = "ArmyActionNeedResourceDeposit";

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
	/// A null army counts as not toggled.
	/// </summary>
	public bool IsToggled(Army army)
	{
		bool result;
		if (army == null)
		{
			result = false;
		}
		else
		{
			result = army.IsAspirating;
		}
		return result;
	}

	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		bool result;
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			result = false;
		}
		else
		{
			// The action takes no parameters, so any parameter hides it.
			if (parameters.Length != 0)
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
				result = false;
			}
			else
			{
				if (army.IsInEncounter)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
					result = false;
				}
				else
				{
					// Most keys below are added only if not already present, so the shared list
					// holds each key at most once.
					if (army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName))
					{
						if (!failureFlags.Contains(ArmyAction.NoCanDoWhileSieging))
						{
							failureFlags.Add(ArmyAction.NoCanDoWhileSieging);
						}
						result = false;
					}
					else
					{
						if (army.IsPillaging)
						{
							if (!failureFlags.Contains(ArmyAction.NoCanDoWhilePillaging))
							{
								failureFlags.Add(ArmyAction.NoCanDoWhilePillaging);
							}
							result = false;
						}
						else
						{
							if (army.IsDismantlingDevice)
							{
								if (!failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingDevice))
								{
									failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingDevice);
								}
								result = false;
							}
							else
							{
								if (army.IsDismantlingCreepingNode)
								{
									if (!failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingCreepingNode))
									{
										failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingCreepingNode);
									}
									result = false;
								}
								else
								{
									// Looks up the local point of interest for this army through
									// the inherited helper; no point of interest means no deposit.
									PointOfInterest localPointsOfInterestOfType = this.GetLocalPointsOfInterestOfType(army, null);
									if (localPointsOfInterestOfType == null)
									{
										if (!failureFlags.Contains(ArmyAction_Aspirate.NeedResourceDeposit))
										{
											failureFlags.Add(ArmyAction_Aspirate.NeedResourceDeposit);
										}
										result = false;
									}
									else
									{
										if (!this.IsAResourceDeposit(localPointsOfInterestOfType))
										{
											if (!failureFlags.Contains(ArmyAction_Aspirate.NoValidPOIAspirating))
											{
												failureFlags.Add(ArmyAction_Aspirate.NoValidPOIAspirating);
											}
											result = false;
										}
										else
										{
											// An invisible deposit fails without adding any key.
											if (!this.CanSeeResourceDeposit(army, localPointsOfInterestOfType))
											{
												result = false;
											}
											else
											{
												// A deposit tagged as exploited inside a region that
												// has a city is refused with the same key as a
												// missing deposit.
												if (localPointsOfInterestOfType.Region.City != null && localPointsOfInterestOfType.SimulationObject.Tags.Contains("ExploitedPointOfInterest"))
												{
													if (!failureFlags.Contains(ArmyAction_Aspirate.NeedResourceDeposit))
													{
														failureFlags.Add(ArmyAction_Aspirate.NeedResourceDeposit);
													}
													result = false;
												}
												else
												{
													result = true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Repeats the exploited-in-a-city test, so in that case, or when there is no local point of
	/// interest, no order is posted and ticket stays null.
	/// </summary>
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		PointOfInterest localPointsOfInterestOfType = this.GetLocalPointsOfInterestOfType(army, null);
		if (localPointsOfInterestOfType != null)
		{
			if (!(localPointsOfInterestOfType.Region.City != null && localPointsOfInterestOfType.SimulationObject.Tags.Contains("ExploitedPointOfInterest")))
			{
				OrderToggleAspirate orderToggleAspirate = null;
				// When the army is already aspirating, the order is built without the boolean
				// argument; otherwise true is passed and the shared failure list is cleared first.
				if (army.IsAspirating)
				{
					orderToggleAspirate = new OrderToggleAspirate(army.Empire.Index, army.GUID, localPointsOfInterestOfType.GUID);
				}
				else
				{
					ArmyAction.FailureFlags.Clear();
					orderToggleAspirate = new OrderToggleAspirate(army.Empire.Index, army.GUID, true, localPointsOfInterestOfType.GUID);
				}
				if (orderToggleAspirate != null)
				{
					Cyrotor.Diagnostics.Assert(playerController != null);
					playerController.PostOrder(orderToggleAspirate, out ticket, ticketRaisedEventHandler);
				}
			}
		}
		
	}

	public override bool IsConcernedByEvent(global::Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		bool result;
		if (army != null && army.Empire != null)
		{
			// The base is consulted only when the army has an empire.
			result = base.IsConcernedByEvent(gameEvent, army);
		}
		else
		{
			result = false;
		}
		return result;
	}

	private bool IsAResourceDeposit(PointOfInterest pointOfInterest)
	{
		string type;
		// Needs a Type entry equal to "ResourceDeposit"; a missing entry fails.
		bool typeMissing = !pointOfInterest.PointOfInterestDefinition.TryGetValue("Type", out type);
		return !typeMissing && !(type != "ResourceDeposit");
	}

	/// <summary>
	/// Visible only when the definition names a visibility technology and the empire has researched
	/// it. A missing science department logs an error and returns false.
	/// </summary>
	private bool CanSeeResourceDeposit(Army army, PointOfInterest pointOfInterest)
	{
		DepartmentOfScience departmentOfScience = army.Empire.GetAgency<DepartmentOfScience>();
		bool result;
		if (departmentOfScience == null)
		{
			Cyrotor.Diagnostics.LogError("DepartmentOfScience can't be null.");
			result = false;
		}
		else
		{
			string visibilityTechnology;
			if (!pointOfInterest.PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out visibilityTechnology))
			{
				result = false;
			}
			else
			{
				result = (departmentOfScience.GetTechnologyState(visibilityTechnology) == DepartmentOfScience.ConstructibleElement.State.Researched);
			}
		}
		return result;
	}
}
