/*
 * Game event for an empire carrying a started booster; a null booster throws before logging or
 * storing.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBoosterStarted : GameEvent
{
    public EventBoosterStarted(Cyrotor.Unity.Game.Empire empire, Booster booster) : base(empire, EventBoosterStarted.Name, new object[0])
    {
        if (booster == null)
        {
            throw new ArgumentNullException("booster");
        }

		// Reads BoosterDefinition.Name, so the booster's definition must be set too.
		Diagnostics.Log("EventBoosterStarted! (booster definition name: '{0}').", new object[] {
			(object)booster.BoosterDefinition.Name
		});
		
        this.Booster = booster;
    }

    public static StaticString Name = "EventBoosterStarted";

    public Booster Booster { get; private set; }
}
