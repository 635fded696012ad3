using System;

/// <summary>
/// A change to the player repository.
/// </summary>
public class PlayerRepositoryChangeEventArgs : EventArgs
{
}
