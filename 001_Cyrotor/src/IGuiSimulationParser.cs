/*
 * Declares the GUI parser that turns simulation descriptors, property modifiers and world effect
 * definitions into EffectDescription entries, which go into a list the caller passes in.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Gui.SimulationEffect;
using Cyrotor.Unity.Simulation;

public interface IGuiSimulationParser
{
	List<StaticString> LocalDescriptorTypeException { get; set; }

	/// <summary>
	/// GetScope hands its result back through the out string rather than as a return value.
	/// </summary>
	void GetScope(SimulationPath path, out string to);

	/// <summary>
	/// The three ParseSimulationDescriptor overloads start from a provider, a descriptor object or
	/// a descriptor name. Only the provider form lacks defaultClass, and only the object form has
	/// displayEmptyDescriptors.
	/// </summary>
	void ParseSimulationDescriptor(IDescriptorEffectProvider descriptorEffectProvider, List<EffectDescription> effectDescriptions, SimulationObject source = null, bool forceOn = false, bool parseTitle = false);

	void ParseSimulationDescriptor(SimulationDescriptor descriptor, List<EffectDescription> effectDescriptions, StaticString defaultClass, bool displayEmptyDescriptors = false, SimulationObject context = null, bool contextIsTheSource = true, bool forceOn = false, bool parseTitle = false);

	void ParseSimulationDescriptor(StaticString descriptorName, List<EffectDescription> effectDescriptions, StaticString defaultClass, SimulationObject source = null, bool isContextTheSource = true, bool isForceOn = false, bool parseTitle = false);

	void ParseSimulationPropertyModifiers(SimulationObject propertySource, StaticString propertyName, List<EffectDescription> effectDescriptions, bool invertOperation = false);

	void ParseWorldEffectDefinition(WorldEffectDefinition worldEffectDefinition, List<EffectDescription> effectDescriptions, StaticString defaultClass);
}
