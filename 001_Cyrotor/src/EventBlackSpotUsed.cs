/*
 * Game event for a receiving empire naming, as separate values, the empire that used a black spot
 * and the empire it was used on.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBlackSpotUsed : GameEvent
{
    public EventBlackSpotUsed(Cyrotor.Unity.Game.Empire empire, Cyrotor.Unity.Game.Empire initiator, Cyrotor.Unity.Game.Empire blackSpotVictim) : base(empire, EventBlackSpotUsed.Name, new object[0])
    {
        BlackSpotInitiator = initiator;
        BlackSpotVictim = blackSpotVictim;
    }

    public static StaticString Name = "EventBlackSpotUsed";

    public Cyrotor.Unity.Game.Empire BlackSpotInitiator { get; private set; }

    public Cyrotor.Unity.Game.Empire BlackSpotVictim { get; private set; }
}
