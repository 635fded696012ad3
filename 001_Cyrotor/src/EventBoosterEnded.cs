/*
 * Game event for an empire holding the definition of a booster that ended; a null definition
 * throws ArgumentNullException before anything is stored.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBoosterEnded : GameEvent
{
    public EventBoosterEnded(Cyrotor.Unity.Game.Empire empire, BoosterDefinition boosterDefinition) : base(empire, EventBoosterEnded.Name, new object[0])
    {
        if (boosterDefinition == null)
        {
            throw new ArgumentNullException("booster");
        }

        this.BoosterDefinition = boosterDefinition;
    }

    public static StaticString Name = "EventBoosterEnded";

    public BoosterDefinition BoosterDefinition { get; private set; }
}
