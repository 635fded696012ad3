using System;

/// <summary>
/// The quest of a journal that changed.
/// </summary>
public class QuestJournalChangeEventArgs : EventArgs
{
	public QuestJournalChangeEventArgs(Quest quest)
	{
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
