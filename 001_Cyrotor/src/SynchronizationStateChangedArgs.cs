using System;

/// <summary>
/// A change of the game's synchronization state.
/// </summary>
public class SynchronizationStateChangedArgs : EventArgs
{
}
