using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// An effect of a battle action, as its definition says: for its duration in rounds, each unit
/// that it reaches holds its simulation descriptor and is healed by its health at each round's
/// end. An effect that is not cumulable is not applied twice to a unit: its duration starts over.
/// </summary>
public class BattleEffect
{
	public enum State
	{
		InProgress,
		Finished
	}

	[XmlAttribute("Name")]
	public string XmlSerializableName { get; set; }

	[XmlIgnore]
	public StaticString Name
	{
		get
		{
			return this.XmlSerializableName;
		}
	}

	[XmlAttribute]
	public int Duration { get; set; }

	[XmlAttribute]
	public bool IsCumulable { get; set; }

	[XmlAttribute]
	public float Health { get; set; }

	[XmlElement]
	public SimulationDescriptorReference SimulationDescriptorReference { get; set; }
}
