/*
 * Dismantle-start notice. It passes its own fixed Name as the title, so the base class stores the
 * army and the device position.
 */
using Cyrotor.Unity.Game;

public class EventDismantleDeviceStarted : EventDismantleDeviceUpdate
{
	public static readonly Cyrotor.StaticString Name = "EventDismantleDeviceStarted";

	public EventDismantleDeviceStarted(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition devicePosition) : base(empire, instigator, devicePosition, Name)
	{
	}
}
