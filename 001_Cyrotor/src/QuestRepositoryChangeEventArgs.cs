using System;

/// <summary>
/// A change to the quest repository.
/// </summary>
public class QuestRepositoryChangeEventArgs : EventArgs
{
}
