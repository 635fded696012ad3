/*
 * Reports a fortress changing occupants, keeping the fortress with the new and the old occupant.
 * Both constructors store the same three fields and differ only in what reaches the base.
 * OldOccupant alone has a public setter.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventFortressOccupantSwapped : GameEvent
{
	public static Cyrotor.StaticString Name = "EventFortressOccupantSwapped";

	public EventFortressOccupantSwapped(Cyrotor.Unity.Game.Empire empire, Fortress fortress, Empire newOccupant, Empire oldOccupant) : base(empire, Name)
	{
		Fortress = fortress;
		NewOccupant = newOccupant;
		OldOccupant = oldOccupant;
	}

	/// <summary>
	/// Forwards the extra params arguments to the GameEvent base along with Name. The fields are
	/// then set exactly as in the first constructor.
	/// </summary>
	public EventFortressOccupantSwapped(Cyrotor.Unity.Game.Empire empire, Fortress fortress, Empire newOccupant, Empire oldOccupant, params object[] parameters)
		: base(empire, Name, parameters)
	{
		Fortress = fortress;
		NewOccupant = newOccupant;
		OldOccupant = oldOccupant;
	}

	public Fortress Fortress { get; private set; }

	public Empire NewOccupant { get; private set; }

	public Empire OldOccupant { get; set; }
}
