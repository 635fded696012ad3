/*
 * Shared base for the dismantle-device notices. Each subclass supplies a title, and this class
 * keeps the instigating army and the device position read-only after construction.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventDismantleDeviceUpdate : GameEvent
{
	public EventDismantleDeviceUpdate(Cyrotor.Unity.Game.Empire empire, Army instigator, WorldPosition devicePosition, Cyrotor.StaticString title)
		: base(empire, title)
	{
		Instigator = instigator;
		DevicePosition = devicePosition;
	}

	public Army Instigator { get; private set; }

	public WorldPosition DevicePosition { get; private set; }
}
