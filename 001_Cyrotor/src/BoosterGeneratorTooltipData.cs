/*
 * Supplies tooltip descriptors for a booster generator: the constructible's own descriptors,
 * followed by those of the booster it produces, which is looked up by name in the booster
 * database.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyrotor;
using Cyrotor.Unity;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;

public class BoosterGeneratorTooltipData : ConstructibleTooltipData
{
    public BoosterGeneratorTooltipData(Empire empire, SimulationObjectWrapper context, ConstructibleElement constructibleElement) : base(empire, context, constructibleElement)
    {
    }

    public override IEnumerable<SimulationDescriptor> GetDescriptors()
    {
        if(Constructible == null)
        {
            return null;
        }

        var boosterGeneratorDefinition = Constructible as BoosterGeneratorDefinition;
        // Constructibles of other kinds, and boosters whose name is not in the database, fall back
        // to the plain descriptor list without any booster effects.
        if(boosterGeneratorDefinition == null)
        {
            return this.Constructible.Descriptors;
        }

        BoosterDefinition boosterDefinition;
        var database = Databases.GetDatabase<BoosterDefinition>(false);
        if(!database.TryGetValue(boosterGeneratorDefinition.BoosterDefinitionName, out boosterDefinition))
        {
            return this.Constructible.Descriptors;
        }

        var descriptors = new List<SimulationDescriptor>();
        descriptors.AddRange(Constructible.Descriptors);

        // Wrapping the booster definition in a GuiStackedBooster lets its effects be read through
        // the same descriptor-provider interface the tooltip uses.
        var boosterEffect = new GuiStackedBooster(boosterDefinition);
        descriptors.AddRange(((IDescriptorEffectProvider)boosterEffect).GetDescriptors());

        return descriptors;
    }

    public override string ToString()
    {
        return Constructible == null ? base.ToString() : ("BoosterGeneratorTooltipData: " + Constructible.Name);
    }
}
