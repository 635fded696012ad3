/*
 * Dismantle notice titled with its own Name. Its data is the same as the started and succeed
 * variants: army and device position.
 */
using Cyrotor.Unity.Game;

public class EventDismantleDeviceSuffered : EventDismantleDeviceUpdate
{
	public static readonly Cyrotor.StaticString Name = "EventDismantleDeviceSuffered";

	public EventDismantleDeviceSuffered(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition devicePosition) : base(empire, instigator, devicePosition, Name)
	{
	}
}
