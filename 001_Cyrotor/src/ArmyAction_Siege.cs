/*
 * Lets an army start or stop besieging a foreign city as a toggle. The toggle is on when the city
 * of the army's region is besieged by the army's own empire. CanExecute works in two modes: with
 * parameters it targets the city of the first District among them, and without parameters it
 * targets the city of the region under the army, on one of whose districts the army must stand.
 * Execute resolves the same city and either posts an order that flips the current siege state or
 * opens the war declaration panel. IsConcernedByEvent names the diplomatic and city events that
 * can change the answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Simulation;

public class ArmyAction_Siege : ArmyAction, IArmyActionWithToggle
{
    /// <summary>
    /// Failure flag names this action adds to failureFlags alongside the shared ArmyAction flags.
    /// </summary>
    public static readonly StaticString SiegeCannotStart = new StaticString("ArmyActionSiegeCannotStart");
    public static readonly StaticString InvalidDiplomaticAbilities = new StaticString("ArmyActionSiegeInvalidDiplomaticAbilities");
    public static readonly StaticString CanNeverDeclareWar = new StaticString("ArmyActionSiegeCanNeverDeclareWar");

    public ArmyAction_Siege()
        : base()
    {
    }

    /// <summary>
    /// A null army reads as off. Otherwise the toggle is on when the city of the army's current
    /// region is besieged by the army's own empire.
    /// </summary>
    public bool IsToggled(Army army)
    {
        if (army == null)
        {
            return false;
        }

        Region region = this.GetRegion(army);
        return this.IsActive(army, region);
    }

    /// <summary>
    /// Read as an XML element when the action definition is deserialized with XmlSerializer.
    /// </summary>
    [XmlElement]
    public StaticString ToggledOffDescriptionOverride { get; set; }

    [XmlElement]
    public StaticString ToggledOnDescriptionOverride { get; set; }

    public override bool CanExecute(Army army, ref List<StaticString> failureFlags, params object[] parameters)
    {
        if (!base.CanExecute(army, ref failureFlags, parameters))
        {
            return false;
        }

        // Blocking army states are tested first, in this order, and only the first matching state
        // adds its flag. The Contains checks stop a flag from being added twice when the list
        // already holds it.
        if (army.IsPillaging)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }
        else if (army.IsDismantlingDevice)
        {
            if (!failureFlags.Contains(ArmyAction.NoCanDoWhileDismantlingDevice))
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileDismantlingDevice);
            }

            return false;
        }
        else if (army.IsDismantlingCreepingNode)
        {
            // While the army dismantles a creeping node, a target parameter standing on that
            // node's tile gives the hidden flag. In every other case, including a node that is not
            // found in the repository, the dismantling flag is added instead.
            if (parameters != null)
            {
                IGameService gameService = Services.GetService<IGameService>();
                IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
                CreepingNode creepingNode = null;

                if (gameEntityRepositoryService.TryGetValue<CreepingNode>(army.DismantlingCreepingNodeTarget, out creepingNode))
                {
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if ((parameters[i] as IGameEntityWithWorldPosition) is IGameEntityWithWorldPosition)
                        {
                            IGameEntityWithWorldPosition parentGE = parameters[i] as IGameEntityWithWorldPosition;

                            if (parentGE.WorldPosition == creepingNode.WorldPosition)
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
        else if (army.IsAspirating)
        {
            if (!failureFlags.Contains(ArmyAction.NoCanDoWhileAspirating))
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileAspirating);
            }

            return false;
        }
        else if (army.IsNaval)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }

        // Parameter mode: the first District among the parameters names the target, and other
        // parameter types are ignored. With no District, or one owned by the army's empire, the
        // action is hidden.
        if (parameters != null && parameters.Length > 0)
        {
            District district = null;

            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] as District != null)
                {
                    district = parameters[i] as District;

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
                else if (district.City.BesiegingEmpire != null && district.City.BesiegingEmpire != army.Empire)
                {
                    return false;
                }
                else if (district.City.Empire == army.Empire)
                {
                    failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
                    return false;
                }

                // A siege that is not yet running needs DepartmentOfDefense.CanBesiegeCity to
                // allow it. Lifting an active siege only requires the army to be out of battle.
                if (!this.IsActive(army, district.City.Region))
                {
                    DepartmentOfDefense departmentOfDefense = army.Empire.GetAgency<DepartmentOfDefense>();

                    if (departmentOfDefense != null)
                    {
                        if (departmentOfDefense.CanBesiegeCity(army, district.City, false, true))
                        {
                            if (army.IsInEncounter)
                            {
                                failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                                return false;
                            }

                            return true;
                        }
                        else
                        {
                            failureFlags.Add(SiegeCannotStart);
                            return false;
                        }
                    }
                    else
                    {
                        failureFlags.Add(ArmyAction.NoCanDoWhileSystemError);
                        return false;
                    }
                }
                else
                {
                    if (army.IsInEncounter)
                    {
                        failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                        return false;
                    }

                    return true;
                }
            }
            else
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
                return false;
            }
        }

        // Automatic mode: the city of the region under the army is the target. That city must
        // exist, belong to another empire, not be besieged by a third empire, and have a district
        // on the army's exact tile.
        Region autoTargetRegion = this.GetRegion(army);

        if (autoTargetRegion.City == null)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }
        else if (autoTargetRegion.City.Empire == army.Empire)
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }
        else if (autoTargetRegion.City.BesiegingEmpire != null && autoTargetRegion.City.BesiegingEmpire != army.Empire)
        {
            return false;
        }
        else if (!autoTargetRegion.City.Districts.Any(delegate (District match)
        {
            return match.WorldPosition == army.WorldPosition;
        }))
        {
            failureFlags.Add(ArmyAction.NoCanDoWhileHidden);
            return false;
        }

        if (!this.IsActive(army, autoTargetRegion))
        {
            DepartmentOfDefense departmentOfDefense = army.Empire.GetAgency<DepartmentOfDefense>();

            if (departmentOfDefense != null)
            {
                if (departmentOfDefense.CanBesiegeCity(army, autoTargetRegion.City, false, true))
                {
                    DepartmentOfForeignAffairs departmentOfForeignAffairs = army.Empire.GetAgency<DepartmentOfForeignAffairs>();
                    Diagnostics.Assert(departmentOfForeignAffairs != null);

                    // Privateers count as able to attack whatever the diplomatic state.
                    bool isValidDiplomaticAbility = departmentOfForeignAffairs.CanAttack(autoTargetRegion.City) || army.IsPrivateers;

                    // Only an empire that can neither attack the city nor ever declare war is
                    // refused here. One that cannot attack but may declare war still gets true,
                    // and Execute then opens the war declaration panel when foreign affairs
                    // refuses the siege.
                    if (!isValidDiplomaticAbility && DepartmentOfTheInterior.CanNeverDeclareWar(army.Empire))
                    {
                        failureFlags.Add(ArmyAction_Siege.CanNeverDeclareWar);
                        return false;
                    }
                    else
                    {
                        if (army.IsInEncounter)
                        {
                            failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                            return false;
                        }

                        return true;
                    }
                }
                else
                {
                    // When the siege cannot start, battle takes precedence, so exactly one of the
                    // two flags is added.
                    if (army.IsInEncounter)
                    {
                        failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                    }
                    else
                    {
                        failureFlags.Add(ArmyAction_Siege.SiegeCannotStart);
                    }

                    return false;
                }
            }
            else
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileSystemError);
                return false;
            }
        }
        else
        {
            // An active siege can be toggled off unless the army is in battle.
            if (army.IsInEncounter)
            {
                failureFlags.Add(ArmyAction.NoCanDoWhileLockedInBattle);
                return false;
            }
        }

        return true;
    }

    public override void Execute(Army army, PlayerController playerController, out Ticket ticket, EventHandler<TicketRaisedEventArgs> ticketRaisedEventHandler, params object[] parameters)
    {
        ticket = null;

        // A null army or controller posts nothing and leaves the ticket null.
        if (army == null || playerController == null)
        {
            return;
        }

        City city = null;

        // Mirrors CanExecute's target choice. Parameters without a foreign District leave city
        // null, so nothing is posted.
        if (parameters != null && parameters.Length > 0)
        {
            District district = null;

            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] as District != null)
                {
                    district = parameters[i] as District;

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
            Region region = this.GetRegion(army);
            city = region.City;
        }

        if (city != null)
        {
            // The order carries !active. It starts a siege when the army's empire is not besieging
            // the city, and lifts the siege otherwise.
            bool active = this.IsActive(army, city.Region);
            DepartmentOfForeignAffairs departmentOfForeignAffairs = army.Empire.GetAgency<DepartmentOfForeignAffairs>();
            // Privateers skip the diplomatic check. Otherwise, when foreign affairs refuses, no
            // order is posted and the ticket stays null. The war declaration panel then opens with
            // the city's owner and the "ToggleSiege" argument.
            if (departmentOfForeignAffairs.CanBesiegeCity(city) || army.IsPrivateers)
            {
                OrderToggleSiege order = new OrderToggleSiege(army.Empire.Index, city.GUID, army.GUID, !active);
                playerController.PostOrder(order, out ticket, ticketRaisedEventHandler);
            }
            else
            {
                IGuiService guiService = Services.GetService<IGuiService>();
                guiService.GetGuiPanel<WarDeclarationModalPanel>().Show(new object[]
                {
                    city.Empire,
                    "ToggleSiege"
                });
            }
        }
    }

    /// <summary>
    /// Only empires tagged FactionTraitAffinityStrategic go on to the checks below; every other
    /// empire returns false without consulting the base. For a tagged empire, true is returned for
    /// its own relation state change to anything but Unknown, a signed contract it proposed or
    /// received, or a city swap it made. Any other event goes to the base.
    /// </summary>
    public override bool IsConcernedByEvent(Event gameEvent, Army army)
    {
        if (army == null || army.Empire == null)
        {
            return false;
        }

        if (!army.Empire.SimulationObject.Tags.Contains("FactionTraitAffinityStrategic"))
        {
            return false;
        }

        EventDiplomaticRelationStateChange eventDiplomaticRelationStateChange = gameEvent as EventDiplomaticRelationStateChange;

        if (eventDiplomaticRelationStateChange != null && eventDiplomaticRelationStateChange.Empire.Index == army.Empire.Index && eventDiplomaticRelationStateChange.DiplomaticRelationStateName != DiplomaticRelationState.Names.Unknown)
        {
            return true;
        }

        EventDiplomaticContractStateChange eventDiplomaticContractStateChange = gameEvent as EventDiplomaticContractStateChange;
        if (eventDiplomaticContractStateChange != null && eventDiplomaticContractStateChange.DiplomaticContract != null)
        {
            if (eventDiplomaticContractStateChange.DiplomaticContract.EmpireWhichProposes.Index == army.Empire.Index || eventDiplomaticContractStateChange.DiplomaticContract.EmpireWhichReceives.Index == army.Empire.Index)
            {
                if (eventDiplomaticContractStateChange.DiplomaticContract.State == DiplomaticContractState.Signed)
                {
                    return true;
                }
            }
        }

        EventSwapCity eventSwapCity = gameEvent as EventSwapCity;
        if (eventSwapCity != null && eventSwapCity.Empire == army.Empire)
        {
            return true;
        }

        return base.IsConcernedByEvent(gameEvent, army);
    }

    /// <summary>
    /// Looks up the region at the army's position through the game's world positioning service on
    /// every call; nothing is cached.
    /// </summary>
    private Region GetRegion(Army army)
    {
        IGameService gameService = Services.GetService<IGameService>();
        IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
        return worldPositionningService.GetRegion(army.WorldPosition);
    }

    /// <summary>
    /// Active means the region has a city and the army's own empire is the one besieging it.
    /// Another empire's siege counts as inactive.
    /// </summary>
    private bool IsActive(Army army, Region region)
    {
        return region.City != null && region.City.BesiegingEmpire == army.Empire;
    }
}
