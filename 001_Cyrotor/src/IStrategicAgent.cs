/*
 * Declares a strategic agent with a name and initial and current float values. It is initialized
 * from a network and an agent definition, and has a Load method.
 */
using Cyrotor;

public interface IStrategicAgent
{
	float InitialValue { get; }

	StaticString Name { get; }

	float Value { get; }

	void Initialize(StrategicNetwork network, StrategicAgentDefinition agentDefinition);

	void Load();
}
