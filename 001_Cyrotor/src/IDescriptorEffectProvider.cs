/*
 * Contract for sources of simulation descriptors that also name a default class.
 */
using System.Collections.Generic;

using Cyrotor;
using Cyrotor.Unity.Simulation;

public
interface IDescriptorEffectProvider
{
    StaticString DefaultClass { get; }

    IEnumerable<SimulationDescriptor> GetDescriptors();
}
