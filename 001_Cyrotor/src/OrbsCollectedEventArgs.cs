using System;

/// <summary>
/// Orbs collected by an army.
/// </summary>
public class OrbsCollectedEventArgs : EventArgs
{
}
