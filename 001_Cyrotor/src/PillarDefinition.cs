using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Unity.Xml;

/// <summary>
/// The definition of a pillar, read from a database: the world effects it gives the tiles around
/// it, and for how many turns (a formula on the empire that places it).
/// </summary>
public class PillarDefinition : ConstructibleElement, IWorldEffectProvider
{
	[XmlAttribute("Duration")]
	public string Duration { get; set; }

	[XmlElement("WorldEffectDefinitionReference")]
	public XmlNamedReference[] WorldEffectDefinitionReferences { get; set; }

	public float GetDuration(Empire empire)
	{
		object duration = string.IsNullOrEmpty(this.Duration) ? null : Interpreter.Execute(Interpreter.InfixTransform(this.Duration), new InterpreterContext(empire.SimulationObject));
		return (duration == null) ? 0f : (float)duration;
	}

	public IEnumerable<WorldEffectDefinition> GetWorldEffects()
	{
		IDatabase<WorldEffectDefinition> database = Databases.GetDatabase<WorldEffectDefinition>(false);
		if (database == null || this.WorldEffectDefinitionReferences == null)
		{
			return new WorldEffectDefinition[0];
		}
		return this.WorldEffectDefinitionReferences.Select((XmlNamedReference reference) => database.GetValue(reference.Name)).Where((WorldEffectDefinition worldEffectDefinition) => worldEffectDefinition != null);
	}
}
