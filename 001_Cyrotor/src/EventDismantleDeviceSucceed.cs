/*
 * Dismantle-success notice built on the device update base. It supplies its own Name as the title,
 * alongside the army and device position.
 */
using Cyrotor.Unity.Game;

public class EventDismantleDeviceSucceed : EventDismantleDeviceUpdate
{
	public static readonly Cyrotor.StaticString Name = "EventDismantleDeviceSucceed";

	public EventDismantleDeviceSucceed(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition devicePosition) : base(empire, instigator, devicePosition, Name)
	{
	}
}
