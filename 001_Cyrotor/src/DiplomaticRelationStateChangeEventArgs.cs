using System;

/// <summary>
/// A change of the state of an empire's relation with another.
/// </summary>
public class DiplomaticRelationStateChangeEventArgs : EventArgs
{
}
