using Cyrotor;
using Cyrotor.Unity.Game.Orders;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

/// <summary>
/// Toggle action: while the army is aspirating it counts as toggled on, and Execute posts an order
/// that flips the state on the local point of interest.
/// </summary>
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

	public bool IsToggled(Army army)
	{
		bool flag = army == null;
		bool result;
		if (flag)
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
		bool flag = !base.CanExecute(army, ref failureFlags, parameters);
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			// This action takes no parameters. Any parameter hides it rather than reporting a
			// specific reason.
			bool flag2 = parameters.Length != 0;
			if (flag2)
			{
				failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
				result = false;
			}
			else
			{
				bool isInEncounter = army.IsInEncounter;
				if (isInEncounter)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
					result = false;
				}
				else
				{
					bool flag3 = army.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName);
					if (flag3)
					{
						// Each flag is added only if absent, so repeated checks into the same list
						// do not duplicate entries.
						bool flag4 = !failureFlags.Contains(ArmyAction.NoCanDoWhileSieging);
						if (flag4)
						{
							failureFlags.Add(ArmyAction.NoCanDoWhileSieging);
						}
						result = false;
					}
					else
					{
						bool isPillaging = army.IsPillaging;
						if (isPillaging)
						{
							bool flag5 = !failureFlags.Contains(ArmyAction.NoCanDoWhilePillaging);
							if (flag5)
							{
								failureFlags.Add(ArmyAction.NoCanDoWhilePillaging);
							}
							result = false;
						}
						else
						{
							bool isDismantlingDevice = army.IsDismantlingDevice;
							if (isDismantlingDevice)
							{
								bool flag6 = !failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingDevice);
								if (flag6)
								{
									failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingDevice);
								}
								result = false;
							}
							else
							{
								bool isDismantlingCreepingNode = army.IsDismantlingCreepingNode;
								if (isDismantlingCreepingNode)
								{
									bool flag7 = !failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingCreepingNode);
									if (flag7)
									{
										failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingCreepingNode);
									}
									result = false;
								}
								else
								{
									PointOfInterest localPointsOfInterestOfType = this.GetLocalPointsOfInterestOfType(army, null);
									bool flag8 = localPointsOfInterestOfType == null;
									if (flag8)
									{
										bool flag9 = !failureFlags.Contains(ArmyAction_Aspirate.NeedResourceDeposit);
										if (flag9)
										{
											failureFlags.Add(ArmyAction_Aspirate.NeedResourceDeposit);
										}
										result = false;
									}
									else
									{
										bool flag10 = !this.IsAResourceDeposit(localPointsOfInterestOfType);
										if (flag10)
										{
											bool flag11 = !failureFlags.Contains(ArmyAction_Aspirate.NoValidPOIAspirating);
											if (flag11)
											{
												failureFlags.Add(ArmyAction_Aspirate.NoValidPOIAspirating);
											}
											result = false;
										}
										else
										{
											// An unseen deposit fails without adding a flag, so
											// the reason stays hidden from the player.
											bool flag12 = !this.CanSeeResourceDeposit(army, localPointsOfInterestOfType);
											if (flag12)
											{
												result = false;
											}
											else
											{
												// A point of interest tagged as exploited in a
												// region that has a city counts as unavailable and
												// is reported as needing a deposit.
												bool flag13 = localPointsOfInterestOfType.Region.City != null && localPointsOfInterestOfType.SimulationObject.Tags.Contains("ExploitedPointOfInterest");
												if (flag13)
												{
													bool flag14 = !failureFlags.Contains(ArmyAction_Aspirate.NeedResourceDeposit);
													if (flag14)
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
	/// Execute repeats only the point-of-interest and exploited checks. The other conditions are
	/// checked in CanExecute.
	/// </summary>
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		PointOfInterest localPointsOfInterestOfType = this.GetLocalPointsOfInterestOfType(army, null);
		bool flag = localPointsOfInterestOfType == null;
		if (!flag)
		{
			bool flag2 = localPointsOfInterestOfType.Region.City != null && localPointsOfInterestOfType.SimulationObject.Tags.Contains("ExploitedPointOfInterest");
			if (!flag2)
			{
				OrderToggleAspirate orderToggleAspirate = null;
				bool isAspirating = army.IsAspirating;
				// An aspirating army posts the order built without the boolean argument. Otherwise
				// the order is built with true, after the shared failure list is cleared.
				if (isAspirating)
				{
					orderToggleAspirate = new OrderToggleAspirate(army.Empire.Index, army.GUID, localPointsOfInterestOfType.GUID);
				}
				else
				{
					ArmyAction.FailureFlags.Clear();
					orderToggleAspirate = new OrderToggleAspirate(army.Empire.Index, army.GUID, true, localPointsOfInterestOfType.GUID);
				}
				bool flag3 = orderToggleAspirate != null;
				if (flag3)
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
		string text;
		bool flag = !pointOfInterest.PointOfInterestDefinition.TryGetValue("Type", out text);
		// A definition with no "Type" entry is not a deposit. Only the exact value
		// "ResourceDeposit" qualifies.
		return !flag && !(text != "ResourceDeposit");
	}

	private bool CanSeeResourceDeposit(Army army, PointOfInterest pointOfInterest)
	{
		DepartmentOfScience agency = army.Empire.GetAgency<DepartmentOfScience>();
		bool flag = agency == null;
		bool result;
		if (flag)
		{
			Cyrotor.Diagnostics.LogError("DepartmentOfScience can't be null.");
			result = false;
		}
		else
		{
			string visibilityTechnology;
			// A deposit with no "VisibilityTechnology" entry is never visible. Otherwise that
			// technology must be fully Researched.
			bool flag2 = !pointOfInterest.PointOfInterestDefinition.TryGetValue("VisibilityTechnology", out visibilityTechnology);
			if (flag2)
			{
				result = false;
			}
			else
			{
				result = (agency.GetTechnologyState(visibilityTechnology) == DepartmentOfScience.ConstructibleElement.State.Researched);
			}
		}
		return result;
	}
}
