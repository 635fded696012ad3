/*
 * Game-wide notice with no empire, carrying the number of the turn that is ending.
 */
using Cyrotor.Unity.Event;

public class EventEndTurn : Event
{
	public static Cyrotor.StaticString Name = "EventEndTurn";

	public EventEndTurn(int turn) : base(Name)
	{
		Turn = turn;
	}

	public int Turn { get; private set; }
}
