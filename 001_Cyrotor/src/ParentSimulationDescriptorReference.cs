using Cyrotor.Unity.Simulation;

/// <summary>
/// A descriptor named by a constructible, which goes to its target's parent.
/// </summary>
public class ParentSimulationDescriptorReference : SimulationDescriptorReference
{
}
