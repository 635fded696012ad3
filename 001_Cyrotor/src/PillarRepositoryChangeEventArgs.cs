using System;

/// <summary>
/// A change to the pillar repository.
/// </summary>
public class PillarRepositoryChangeEventArgs : EventArgs
{
}
