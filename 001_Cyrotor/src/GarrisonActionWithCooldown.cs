/*
 * Adds turn-based cooldowns to garrison actions, stored per unit in the game's cooldown service.
 * ApplyCooldown records a duration against every unit's GUID, CheckCooldownPrerequisites blocks
 * the action while any unit has an entry, and ComputeRemainingCooldownDuration reports the longest
 * wait left. ComputeCooldownDuration derives the length from the configured duration, the empire's
 * game speed multiplier and a reduction. Begin-turn events are marked as concerning these actions.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml.Serialization;
using System;
using System.Linq;
using System.Xml.Serialization;

public abstract class GarrisonActionWithCooldown : GarrisonAction
{
    /// <summary>
    /// Failure key added while a unit of the garrison still has a cooldown entry.
    /// </summary>
    public static readonly StaticString NoCanDoWhileCooldownInProgress = "GarrisonActionCooldownInProgress";

    protected GarrisonActionWithCooldown()
    {
    }

    [XmlElement]
    public float CooldownDuration { get; set; }

    /// <summary>
    /// Gives each unit of the garrison the same cooldown. A null garrison, a duration of zero or
    /// less, or a missing game or service does nothing.
    /// </summary>
    public static void ApplyCooldown(Garrison garrison, float cooldownDuration)
    {
        if (garrison != null && cooldownDuration > 0f)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null)
            {
                ICooldownManagementService cooldownManagementService = gameService.Game.Services.GetService<ICooldownManagementService>();
                if (cooldownManagementService != null)
                {
                    foreach (Unit current in garrison.Units)
                    {
                        cooldownManagementService.AddCooldown(current.GUID, cooldownDuration);
                    }
                }
            }
        }
    }

    public bool CooldownPrerequisites(Garrison garrison)
    {
        return this.CheckCooldownPrerequisites(garrison);
    }

    /// <summary>
    /// Scales the configured duration by the game speed multiplier, adds the reduction (zero or
    /// negative), floors the result and clamps it at zero. For example, 3 turns at a multiplier of
    /// 1.5 gives 4.5; a reduction of -1 makes 3.5, which floors to 3. A configured duration of zero
    /// or less gives 0.
    /// </summary>
    public float ComputeCooldownDuration(Garrison garrison)
    {
        if (this.CooldownDuration > 0f)
        {
            float cooldownDuration = this.CooldownDuration;
            float gameSpeedMultiplier = garrison.Empire.GetPropertyValue(SimulationProperties.GameSpeedMultiplier);
            cooldownDuration *= gameSpeedMultiplier;
            if (garrison != null)
            {
                cooldownDuration += this.GetCooldownDurationReduction(garrison);
            }
            return Math.Max(0f, (float)Math.Floor((double)cooldownDuration));
        }
        return 0f;
    }

    /// <summary>
    /// Longest wait over all units, computed as the start turn plus the duration minus the current
    /// turn: a cooldown started on turn 10 for 3 turns gives 2 on turn 11. Starting from 0 means
    /// expired or missing entries give 0.
    /// </summary>
    public float ComputeRemainingCooldownDuration(Garrison garrison)
    {
        float remainingCooldownDuration = 0f;
        if (garrison != null)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null)
            {
                ICooldownManagementService cooldownManagementService = gameService.Game.Services.GetService<ICooldownManagementService>();
                if (cooldownManagementService != null)
                {
                    foreach (Unit current in garrison.Units)
                    {
                        Cooldown cooldown;
                        if (cooldownManagementService.TryGetCooldown(current.GUID, out cooldown))
                        {
                            float unitRemainingCooldownDuration = cooldown.TurnWhenStarted + cooldown.Duration - (gameService.Game as Game).Turn;
                            if (unitRemainingCooldownDuration > remainingCooldownDuration)
                            {
                                remainingCooldownDuration = unitRemainingCooldownDuration;
                            }
                        }
                    }
                }
            }
        }
        return remainingCooldownDuration;
    }

    /// <summary>
    /// Uses the garrison's own reduction property when it exists; otherwise every unit must have
    /// it, or the result is 0. Taking the minimum with 0 keeps only negative values, and among
    /// units the most negative wins: -1 and -2 give -2.
    /// </summary>
    public float GetCooldownDurationReduction(Garrison garrison)
    {
        float result = 0f;
        SimulationProperty property = garrison.SimulationObject.GetProperty(SimulationProperties.CooldownReduction);
        if (property == null)
        {
            foreach (Unit current in garrison.Units)
            {
                property = current.SimulationObject.GetProperty(SimulationProperties.CooldownReduction);
                if (property == null)
                {
                    return 0f;
                }
                result = Math.Min(result, property.Value);
            }
        }
        else
        {
            result = Math.Min(result, property.Value);
        }
        return result;
    }

    public override bool IsConcernedByEvent(Event gameEvent, Garrison garrison)
    {
        // Begin-turn events concern this action, along with whatever the base class accepts.
        return gameEvent != null && gameEvent.EventName == EventBeginTurn.Name || base.IsConcernedByEvent(gameEvent, garrison);
    }

    /// <summary>
    /// Any unit with a cooldown entry blocks the action, however many turns remain; a null garrison
    /// or a missing service passes.
    /// </summary>
    protected virtual bool CheckCooldownPrerequisites(Garrison garrison)
    {
        if (garrison != null)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null)
            {
                ICooldownManagementService cooldownManagementService = gameService.Game.Services.GetService<ICooldownManagementService>();
                if (cooldownManagementService != null)
                {
                    foreach (Unit current in garrison.Units)
                    {
                        Cooldown cooldown;
                        if (cooldownManagementService.TryGetCooldown(current.GUID, out cooldown))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
}
