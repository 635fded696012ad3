/*
 * Contract that supplies an empire, a simulation context wrapper and a constructible element
 * together.
 */
using Cyrotor.Unity.Simulation;

public
interface ICostFeatureProvider
{
    Empire Empire { get; }

    SimulationObjectWrapper Context { get; }

    ConstructibleElement Constructible { get; }
}
