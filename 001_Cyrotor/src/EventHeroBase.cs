/*
 * Base for hero notices. It throws ArgumentNullException on a null unit, then keeps only the
 * unit's GUID and not the unit reference itself.
 */
using System;
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventHeroBase : GameEvent
{
	public EventHeroBase(Cyrotor.Unity.Game.Empire empire, Unit unit, StaticString name)
		: base(empire, name)
	{
		if (unit == null)
		{
			throw new ArgumentNullException("unit");
		}

		GameEntityGUID = unit.GUID;
	}

	public GameEntityGUID GameEntityGUID { get; private set; }
}
