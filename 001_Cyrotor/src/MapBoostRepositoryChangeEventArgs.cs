using System;

/// <summary>
/// A change to the map boost repository.
/// </summary>
public class MapBoostRepositoryChangeEventArgs : EventArgs
{
}
