using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// An empire's journal of its quests: each quest as it was last written, and the one the player
/// follows.
/// </summary>
public class QuestJournal
{
	private readonly List<Quest> quests = new List<Quest>();

	private Quest activeQuest;

	public event EventHandler<QuestJournalChangeEventArgs> Change;

	public event EventHandler<QuestJournalChangeEventArgs> ActiveQuestChange;

	public Quest ActiveQuest
	{
		get
		{
			return this.activeQuest;
		}
		set
		{
			if (this.activeQuest != value)
			{
				this.activeQuest = value;
				if (this.ActiveQuestChange != null)
				{
					this.ActiveQuestChange(this, new QuestJournalChangeEventArgs(value));
				}
			}
		}
	}

	/// <summary>
	/// Gets the quests of the journal that are in that state.
	/// </summary>
	public ReadOnlyCollection<Quest> Read(QuestState questState)
	{
		return this.quests.Where((Quest quest) => quest.QuestState == questState).ToList().AsReadOnly();
	}

	/// <summary>
	/// Writes a quest, new or changed, in the journal; the change is told to the listeners.
	/// </summary>
	public void Write(Quest quest)
	{
		if (!this.quests.Contains(quest))
		{
			this.quests.Add(quest);
		}
		if (this.Change != null)
		{
			this.Change(this, new QuestJournalChangeEventArgs(quest));
		}
	}
}
