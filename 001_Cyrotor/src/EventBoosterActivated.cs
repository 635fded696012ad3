/*
 * Game event for an empire carrying an activated booster; a null booster throws, otherwise its
 * definition name is logged before storing.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventBoosterActivated : GameEvent
{
    public EventBoosterActivated(Cyrotor.Unity.Game.Empire empire, Booster booster) : base(empire, EventBoosterActivated.Name, new object[0])
    {
        if (booster == null)
        {
            throw new ArgumentNullException("booster");
        }
        
		// Reads BoosterDefinition.Name, so the booster's definition must be set too.
		Diagnostics.Log("EventBoosterActivated! (booster definition name: '{0}').",
			new object[]{(object)booster.BoosterDefinition.Name});
		
        this.Booster = booster;
    }

    public static StaticString Name = "EventBoosterActivated";

    public Booster Booster { get; private set; }
}
