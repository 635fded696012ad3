/*
 * Gives per-level abilities, descriptors and parent descriptor references, along with a level
 * count and a default class.
 */
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Simulation;

public interface ILevelDescriptorEffectProvider
{
	StaticString DefaultClass { get; }

	int LevelCount { get; }

	IEnumerable<UnitAbilityReference> GetAbilitiesForLevel(int levelIndex);

	IEnumerable<SimulationDescriptor> GetDescriptorsForLevel(int levelIndex);

	IEnumerable<ParentSimulationDescriptorReference> GetParentDescriptorsForLevel(int levelIndex);
}
