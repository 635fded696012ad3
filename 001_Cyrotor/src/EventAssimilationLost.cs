/*
 * Game event for an empire naming the minor faction whose assimilation was lost; that property
 * stays publicly settable.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventAssimilationLost : GameEvent
{
    public EventAssimilationLost(Cyrotor.Unity.Game.Empire empire, MinorFaction minorFaction) : base(empire, EventAssimilationLost.Name, new object[0])
    {
        this.MinorFaction = minorFaction;
    }

    public static StaticString Name = "EventAssimilationLost";

    public MinorFaction MinorFaction { get; set; }
}
