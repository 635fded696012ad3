/*
 * Reports a force shift for an empire. It holds a count of shifting units, which stays writable,
 * and a Silent flag fixed at construction.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventForceShift : GameEvent
{
	public static Cyrotor.StaticString Name = "EventForceShift";

	public EventForceShift(Cyrotor.Unity.Game.Empire empire, int shiftingUnitCount, bool silent) : base(empire, Name)
	{
		ShiftingUnitCount = shiftingUnitCount;
		Silent = silent;
	}

	public int ShiftingUnitCount { get; set; }

	public bool Silent { get; private set; }
}
