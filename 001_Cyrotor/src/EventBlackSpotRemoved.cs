/*
 * Game event sent to one empire, passed separately from both parties, naming the empire that
 * placed a black spot and the victim whose black spot was removed.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBlackSpotRemoved : GameEvent
{
    public EventBlackSpotRemoved(Cyrotor.Unity.Game.Empire empire, Cyrotor.Unity.Game.Empire initiator, Cyrotor.Unity.Game.Empire blackSpotVictim) : base(empire, EventBlackSpotRemoved.Name, new object[0])
    {
        BlackSpotInitiator = initiator;
        BlackSpotVictim = blackSpotVictim;
    }

    public static StaticString Name = "EventBlackSpotRemoved";

    public Cyrotor.Unity.Game.Empire BlackSpotInitiator { get; private set; }

    public Cyrotor.Unity.Game.Empire BlackSpotVictim { get; private set; }
}
