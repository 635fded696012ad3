using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The kind of a map boost: what it gives the army that takes it.
/// </summary>
public class MapBoostDefinition : ConstructibleElement
{
	/// <summary>
	/// Gives the descriptors that the boost gives an army of the empire.
	/// </summary>
	public void GetValidDescriptors(Empire empire, out List<SimulationDescriptorReference> validDescriptors)
	{
		validDescriptors = (base.SimulationDescriptorReferences ?? new SimulationDescriptorReference[0]).ToList();
	}
}
