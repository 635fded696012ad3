/*
 * Game-wide notice with no empire and no payload beyond Name.
 */
using Cyrotor.Unity.Event;

public class EventGameEnded : Event
{
	public static Cyrotor.StaticString Name = "EventGameEnded";

	public EventGameEnded() : base(Name)
	{
	}
}
