/*
 * Binary-serializable, clonable construction cost for one resource. It is valued with no context,
 * with a simulation object or with an interpreter context, and carries two instant flags.
 */
using Cyrotor;
using Cyrotor.IO;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

public
interface IConstructionCost : IBinarySerializable
{
    bool Instant { get; }

    bool InstantOnCompletion { get; }

    StaticString ResourceName { get; }

    IConstructionCost Clone();

    float GetValue();

    float GetValue(SimulationObject context);

    float GetValue(InterpreterContext context);
}
