using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Simulation;

/// <summary>
/// The definition of a map boost: its name and the descriptors that an army standing on it
/// takes.
/// </summary>
public class MapBoostDefinition
{
	public string Name { get; set; }

	public SimulationDescriptorReference[] SimulationDescriptorReferences { get; set; }

	/// <summary>
	/// Gives the descriptors that the boost gives an army of the empire.
	/// </summary>
	public void GetValidDescriptors(Empire empire, out List<SimulationDescriptorReference> validDescriptors)
	{
		validDescriptors = (this.SimulationDescriptorReferences ?? new SimulationDescriptorReference[0]).ToList();
	}
}
