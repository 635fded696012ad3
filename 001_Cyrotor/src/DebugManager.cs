using UnityEngine;

/// <summary>
/// Empty subclass of the Cyrotor debug manager, adding no members.
/// </summary>
public class DebugManager : Cyrotor.Unity.Debug.DebugManager
{
}
