/*
 * Decides whether a spy hero's army may start or stop infiltrating a foreign city, and posts the
 * order that flips that state. CanExecute and Execute pick the target city the same way: from the
 * first District among the parameters, or, with no parameters, from the region the army stands in.
 * The action counts as toggled when the empire's intelligence department reports that stopping
 * infiltration is valid for that hero and city, so Execute sends the inverse of that state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Gui;


public class ArmyAction_ToggleInfiltration : ArmyAction, IArmyActionWithToggle
{
	/// <summary>
	/// Cleared at the start of every CanExecute call; FormatDescription passes it to string.Format
	/// only when it is non-empty.
	/// </summary>
	private Cyrotor.StaticString lastSpyCostDescription;

	public ArmyAction_ToggleInfiltration()
	{
		return;
	}

	public static readonly StaticString NoCanDoWhileHeroLocked = new StaticString("NoCanDoWhileHeroLocked");

	public static readonly StaticString NoCanDoWhileGarrisonInfiltrated = new StaticString("NoCanDoWhileGarrisonInfiltrated");

	public bool IsToggled(Army army)
	{
		if (army == null)
		{
			return false;
		}
		// Looks up the city of the region under the army, not a district that may be passed to
		// CanExecute or Execute.
		return IsToggledInRegion(army, GetRegion(army));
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
	/// Checks run in order and stop at the first failure. The null hero check must come before the
	/// ability and lock checks, because those read army.Hero.
	/// </summary>
	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		lastSpyCostDescription = (StaticString)string.Empty;
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}
		if (army.Hero == null)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (!army.Hero.CheckUnitAbility(UnitAbility.ReadonlySpy, -1))
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (DepartmentOfEducation.IsLocked(army.Hero))
		{
			failureFlags.Add(NoCanDoWhileHeroLocked);
			return false;
		}
		if (army.IsInEncounter)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
			return false;
		}
		if (army.IsNaval)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		// With parameters, only the first District counts. A list with no District, or whose
		// District belongs to the army's empire, is rejected with NoCanDoWhileHidden.
		if (parameters != null && parameters.Length > 0)
		{
			District district = null;
			for (int index = 0; index < parameters.Length; index++)
			{
				if (parameters[index] is District)
				{
					district = parameters[index] as District;
					break;
				}
			}
			if (district != null && district.Empire != army.Empire)
			{
				if (army.IsInEncounter)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
					return false;
				}
				// A city besieged by another empire blocks the action, and this branch returns
				// false without adding any flag.
				if (district.City.BesiegingEmpire != null && district.City.BesiegingEmpire != army.Empire)
				{
					return false;
				}
				if (district.City.Empire == army.Empire)
				{
					failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
					return false;
				}
				// Another infiltration of the same garrison blocks only starting. When this hero
				// can already stop infiltrating here, the toggle-off stays allowed.
				if (!IsToggledInRegion(army, district.City.Region) && DepartmentOfIntelligence.IsGarrisonAlreadyUnderInfiltrationProcessus(district.City.GUID, army.Empire))
				{
					failureFlags.Add(NoCanDoWhileGarrisonInfiltrated);
					return false;
				}
				return true;
			}
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		Region region = GetRegion(army);
		if (region.City == null)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (region.City.Empire == army.Empire)
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (region.City.BesiegingEmpire != null && region.City.BesiegingEmpire != army.Empire)
		{
			return false;
		}
		// Without a district parameter, the army must stand exactly on one of the city's district
		// tiles, not merely somewhere in the region.
		if (!region.City.Districts.Any((District match) => match.WorldPosition == army.WorldPosition))
		{
			failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
			return false;
		}
		if (!IsToggledInRegion(army, region) && DepartmentOfIntelligence.IsGarrisonAlreadyUnderInfiltrationProcessus(region.City.GUID, army.Empire))
		{
			failureFlags.Add(NoCanDoWhileGarrisonInfiltrated);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The ticket stays null and no order is posted when the army, controller or hero is missing,
	/// or when no foreign city is resolved.
	/// </summary>
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, System.EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
		ticket = null;
		if (army == null || playerController == null || army.Hero == null)
		{
			return;
		}
		City city = null;
		if (parameters != null && parameters.Length > 0)
		{
			District district = null;
			for (int index = 0; index < parameters.Length; index++)
			{
				if (parameters[index] is District)
				{
					district = parameters[index] as District;
					break;
				}
			}
			if (district != null && district.Empire != army.Empire)
			{
				city = district.City;
			}
		}
		else
		{
			Region region = GetRegion(army);
			city = region.City;
		}
		if (city != null)
		{
			bool isToggled = IsToggledInRegion(army, city.Region);
			// The last argument is the new state: it is false when stopping is currently valid,
			// and true otherwise, which starts infiltrating.
			OrderToggleInfiltration order = new OrderToggleInfiltration(army.Empire.Index, army.Hero.GUID, city.GUID, true, !isToggled);
			playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
		}
	}

	public override bool IsConcernedByEvent(Cyrotor.Unity.Event.Event gameEvent, Army army)
	{
		if (army == null || army.Empire == null)
		{
			return false;
		}
		// A city swap involving the army's own empire always concerns this action; all other
		// events fall back to the base rule.
		EventSwapCity eventSwapCity = gameEvent as EventSwapCity;
		if (eventSwapCity != null && eventSwapCity.Empire == army.Empire)
		{
			return true;
		}
		return base.IsConcernedByEvent(gameEvent, army);
	}

	public override string FormatDescription(string description)
	{
		description = AgeLocalizer.Instance.LocalizeString(description);
		if (!string.IsNullOrEmpty((string)lastSpyCostDescription))
		{
			description = string.Format(description, lastSpyCostDescription);
		}
		return description;
	}

	private Region GetRegion(Army army)
	{
		IGameService gameService = Services.GetService<IGameService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		return worldPositionningService.GetRegion(army.WorldPosition);
	}

	/// <summary>
	/// Without a DepartmentOfIntelligence agency on the army's empire, the army counts as not
	/// toggled.
	/// </summary>
	private bool IsToggledInRegion(Army army, Region region)
	{
		DepartmentOfIntelligence departmentOfIntelligence = army.Empire.GetAgency<DepartmentOfIntelligence>();
		return departmentOfIntelligence != null && departmentOfIntelligence.IsStopInfiltrationValid(army.Hero, region.City);
	}
}
