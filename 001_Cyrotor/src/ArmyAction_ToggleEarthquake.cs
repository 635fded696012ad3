/*
 * Lets an army switch earthquake mode on or off against a foreign city in the region where it
 * stands. The toggle state is read from the army itself. Eligibility is handed to
 * DepartmentOfDefense.CanPerformEarthquake together with this action's AllowInfectedCities
 * setting. Execute posts OrderToggleEarthquake when the army's empire may attack that city, and
 * otherwise opens the war declaration panel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

public class ArmyAction_ToggleEarthquake : ArmyAction, IArmyActionWithToggle
{
	public static readonly StaticString NoCanDoWhileCityIsInfected = "ArmyActionCityIsInfected";

	public static readonly StaticString NoCanDoWhileNotAtWar = "ArmyActionNotAtWar";

    /// <summary>
    /// Set to true in the constructor and passed to the eligibility check in CanExecute.
    /// </summary>
    [XmlAttribute("AllowInfectedCities")]
    public bool AllowInfectedCities { get; private set; }

    [XmlElement]
	public StaticString ToggledOffDescriptionOverride { get; private set; }

    [XmlElement]
    public StaticString ToggledOnDescriptionOverride { get; private set; }

    /// <summary>
    /// These defaults apply before XML deserialization sets the properties. The action is kept off
    /// the modal panel.
    /// </summary>
    public ArmyAction_ToggleEarthquake() : base()
	{
        this.AllowInfectedCities = true;
        this.ShowInModalPanel = false;
	}

	/// <summary>
	/// The toggle state lives on the army, so the action keeps no state of its own. A null army
	/// reads as off.
	/// </summary>
	public bool IsToggled(Army army)
	{
        if (army == null)
        {
	        return false;
        }

        return army.IsEarthquaker;
	}

	public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
	{
		if (!base.CanExecute(army, ref failureFlags, parameters))
		{
			return false;
		}

        if (!DepartmentOfDefense.CanPerformEarthquake(army, AllowInfectedCities, ref failureFlags))
        {
            return false;
        }

		return true;
	}

	/// <summary>
	/// Returns with a null ticket and no order when the army, the player controller, the region or
	/// the region's city is missing. It does the same when the city belongs to the army's own
	/// empire.
	/// </summary>
	public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
	{
        ticket = null;

        if (army == null || playerController == null)
        {
            return;
        }

        IGameService gameService = Services.GetService<IGameService>();
        Diagnostics.Assert(gameService != null);
        IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
        Diagnostics.Assert(worldPositionningService != null);

        Region region = worldPositionningService.GetRegion(army.WorldPosition);

        if (region == null)
	    {
            return;
	    }

        City city = region.City;

	    if (city == null || city.Empire.Index == army.Empire.Index)
	    {
	        return;
	    }

        DepartmentOfForeignAffairs departmentOfForeignAffairs = army.Empire.GetAgency<DepartmentOfForeignAffairs>();

        // When attacking the city is not allowed, no order is sent. The player is instead shown
        // the war declaration panel for the city's owner, with "ToggleEarthquake" passed as the
        // second argument.
        if (departmentOfForeignAffairs.CanAttack(city))
        {
            OrderToggleEarthquake orderToggleEarthquake = new OrderToggleEarthquake(army, city, this.Name);

            playerController.PostOrder(orderToggleEarthquake, out ticket, ticketRaisedEventHandler);
        }
        else
        {
            IGuiService guiService = Services.GetService<IGuiService>();
			guiService.GetGuiPanel<WarDeclarationModalPanel>().Show(city.Empire, "ToggleEarthquake");
        }
	}
}
