/*
 * Game event for an empire recording a season vote with its orb cost and a Silent flag.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventCastSeasonVote : GameEvent
{
    public EventCastSeasonVote(Cyrotor.Unity.Game.Empire empire, SeasonEffect seasonEffect, int orbCost, bool silent) : base(empire, EventCastSeasonVote.Name, new object[0])
    {
        // Only the definition name is kept as a string; the SeasonEffect object itself is not
        // stored.
        this.SeasonEffectName = (string)seasonEffect.SeasonEffectDefinition.Name;
        this.OrbCost = orbCost;
        this.Silent = silent;
    }

    public static StaticString Name = "EventCastSeasonVote";

    public string SeasonEffectName { get; set; }

    public int OrbCost { get; set; }

    public bool Silent { get; private set; }
}
