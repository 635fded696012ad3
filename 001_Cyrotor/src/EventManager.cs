using Cyrotor.Unity.Event;

/// <summary>
/// Empty subclass of the Cyrotor event manager, adding no members.
/// </summary>
public class EventManager : Cyrotor.Unity.Event.EventManager
{
}
