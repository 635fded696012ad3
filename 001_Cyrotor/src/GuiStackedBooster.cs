using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A booster as the GUI shows it, its activations stacked: the effects of its definition.
/// </summary>
public class GuiStackedBooster : IDescriptorEffectProvider
{
	public GuiStackedBooster(BoosterDefinition boosterDefinition)
	{
		this.BoosterDefinition = boosterDefinition;
	}

	public BoosterDefinition BoosterDefinition { get; private set; }

	StaticString IDescriptorEffectProvider.DefaultClass
	{
		get
		{
			return this.BoosterDefinition.DefaultClass;
		}
	}

	IEnumerable<SimulationDescriptor> IDescriptorEffectProvider.GetDescriptors()
	{
		return this.BoosterDefinition.Descriptors;
	}
}
