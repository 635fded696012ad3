using System.Collections.Generic;
using System.Linq;
using Cyrotor.Xml.Serialization;

/// <summary>
/// The AI that plays an empire: its entity and its blackboard. Each turn, the blackboard's
/// messages age, then the entity evaluates its needs. Its blackboard is saved with the game.
/// </summary>
public class AIPlayer : IXmlSerializable
{
	private readonly List<AIEntity> entities = new List<AIEntity>();

	public AIPlayer(Empire empire)
	{
		this.Empire = empire;
		this.Blackboard = new Blackboard();
		this.entities.Add(new AIEntity_Empire(this));
	}

	public Empire Empire { get; private set; }

	public Blackboard Blackboard { get; private set; }

	public T GetEntity<T>() where T : AIEntity
	{
		return this.entities.OfType<T>().FirstOrDefault();
	}

	public void BeginTurn()
	{
		this.Blackboard.Update();
		foreach (AIEntity entity in this.entities)
		{
			entity.EvaluateNeeds();
		}
	}

	public void Release()
	{
		foreach (AIEntity entity in this.entities)
		{
			entity.Release();
		}
	}

	public void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		reader.ReadStartElement("AIPlayer");
		Blackboard blackboard = this.Blackboard;
		reader.ReadElementSerializable(ref blackboard);
	}

	public void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("EmpireIndex", this.Empire.Index);
		IXmlSerializable blackboard = this.Blackboard;
		writer.WriteElementSerializable(ref blackboard);
	}
}
