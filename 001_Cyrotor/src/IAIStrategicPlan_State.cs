/*
 * Contract for a named, XML-serializable strategic plan state of an empire entity, with lifecycle
 * hooks, its begin turn, its current plan definition and a next-state check.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml.Serialization;

public interface IAIStrategicPlan_State : IXmlSerializable
{
	StaticString Name { get; }

	int BeginTurn { get; }

	AIStrategicPlanDefinition GetCurrentAIStrategicPlanDefinition();

	void Initialize(AIEntity_Empire empireEntity);

	bool NeedToChangeTheCurrentState(out StaticString nextStateName);

	void Begin();

	void End();

	void Update();

	void Release();
}
