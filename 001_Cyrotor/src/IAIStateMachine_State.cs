/*
 * Contract for a named, XML-serializable AI state machine state, with lifecycle hooks, its
 * definition, and a check that can name the next state.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Xml.Serialization;

public interface IAIStateMachine_State<TStateDefinition> : IXmlSerializable
{
	StaticString Name { get; }

	TStateDefinition GetStateDefinition();

	void Initialize(AIEntity empireEntity);

	bool NeedToChangeTheCurrentState(out StaticString nextStateName);

	void Begin();

	void End();

	void Update();

	void Release();
}
