using System;

/// <summary>
/// A change to the orbs on the map.
/// </summary>
public class OrbChangeEventArgs : EventArgs
{
}
