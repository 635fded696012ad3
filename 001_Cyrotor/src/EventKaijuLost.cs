/*
 * Reports a major empire losing its kaiju. The last owner is both the base owner and LastOwner.
 * Other empires are referred to by integer index, not by object.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventKaijuLost : GameEvent
{
	public static Cyrotor.StaticString Name = "EventKaijuLost";

	/// <summary>
	/// Note the parameter order: the reason comes before takenFromEmpire, and both follow the
	/// instigator index.
	/// </summary>
	public EventKaijuLost(MajorEmpire lastOwner, Kaiju kaiju, int instigatorEmpireIndex, KaijuLostReason kaijuLostReason, int takenFromEmpire) : base(lastOwner, Name)
	{
		LastOwner = lastOwner;

		Kaiju = kaiju;

		InstigatorEmpireIndex = instigatorEmpireIndex;

		TakenFromEmpire = takenFromEmpire;

		LostReason = kaijuLostReason;
	}

	public enum KaijuLostReason
	{
		STUN,
		FREE
	}

	public int InstigatorEmpireIndex { get; private set; }

	public Kaiju Kaiju { get; private set; }

	public MajorEmpire LastOwner { get; private set; }

	public KaijuLostReason LostReason { get; private set; }

	public int TakenFromEmpire { get; private set; }
}
