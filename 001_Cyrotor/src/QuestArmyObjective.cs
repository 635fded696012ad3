using System.IO;
using Cyrotor;

/// <summary>
/// What a quest asks of an army: the quest it serves.
/// </summary>
public class QuestArmyObjective
{
	public QuestArmyObjective()
	{
		this.QuestName = StaticString.Empty;
	}

	public StaticString QuestName { get; set; }

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(this.QuestName.ToString());
	}

	public void Deserialize(BinaryReader reader)
	{
		this.QuestName = reader.ReadString();
	}

	public override string ToString()
	{
		return this.QuestName.ToString();
	}
}
