/*
 * Plain event, not tied to any empire, carrying the number of the turn that begins.
 */
using Cyrotor;
using Cyrotor.Unity.Event;

public class EventBeginTurn : Event
{
    public EventBeginTurn(int turn) : base(EventBeginTurn.Name, new object[0])
    {
        this.Turn = turn;
    }

    public static StaticString Name = "EventBeginTurn";

    public int Turn { get; private set; }
}
