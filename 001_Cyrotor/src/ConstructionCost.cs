/*
 * A flat amount of one resource: every GetValue overload ignores its context and returns Value,
 * and the four fields round-trip through a binary stream.
 */
using System.IO;
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

/// <summary>
/// An amount of one resource that something costs.
/// </summary>
public class ConstructionCost : IConstructionCost
{
	/// <summary>
	/// Leaves every field at its default for Deserialize to fill.
	/// </summary>
	public ConstructionCost()
	{
	}

	public ConstructionCost(StaticString resourceName, float value, bool instant, bool instantOnCompletion)
	{
		this.ResourceName = resourceName;
		this.Value = value;
		this.Instant = instant;
		this.InstantOnCompletion = instantOnCompletion;
	}

	public StaticString ResourceName { get; private set; }

	public float Value { get; set; }

	public bool Instant { get; private set; }

	public bool InstantOnCompletion { get; private set; }

	/// <summary>
	/// Copies the four values into a new instance, so changing the clone's Value leaves this one as
	/// it is.
	/// </summary>
	public IConstructionCost Clone()
	{
		return new ConstructionCost(this.ResourceName, this.Value, this.Instant, this.InstantOnCompletion);
	}

	public float GetValue()
	{
		return this.Value;
	}

	public float GetValue(SimulationObject context)
	{
		return this.Value;
	}

	public float GetValue(InterpreterContext context)
	{
		return this.Value;
	}

	public void Serialize(BinaryWriter writer)
	{
		// Deserialize reads in this same order (name, amount, then the two flags), so the two
		// methods must change together.
		writer.Write(this.ResourceName);
		writer.Write(this.Value);
		writer.Write(this.Instant);
		writer.Write(this.InstantOnCompletion);
	}

	public void Deserialize(BinaryReader reader)
	{
		this.ResourceName = reader.ReadString();
		this.Value = reader.ReadSingle();
		this.Instant = reader.ReadBoolean();
		this.InstantOnCompletion = reader.ReadBoolean();
	}
}
