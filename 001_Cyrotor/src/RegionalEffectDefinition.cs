/*
 * Describes a regional effect: which empires it targets, as combinable flags, and which area it
 * covers. Its prerequisites are split by flag into those checked against the constructor and those
 * checked against each target.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Simulation.Advanced;

public class RegionalEffectDefinition : ConstructibleElement
{
	public static readonly StaticString ConstructionPrerequisiteFlag = "Constructor";
	public static readonly StaticString TargetPrerequisiteFlag = "Target";

	public RegionalEffectDefinition()
	{
		// Defaults target every empire and only the region itself.
		this.TargetEmpire = RegionalEffectDefinition.TargetEmpires.Any;
		this.TargetArea = RegionalEffectDefinition.TargetAreas.Self;
	}

    /// <summary>
    /// Powers of two so that values combine; RegionEffects tests Nobody first, then Any, then the
    /// remaining bits.
    /// </summary>
    [Flags]
    public enum TargetEmpires
    {
        Invalid = 0,
        Nobody = 1,
        Any = 2,
        Owner = 4,
        NotOwner = 8,
        Alliance = 16,
        ColdWar = 32,
        Peace = 64,
        Truce = 128,
        War = 256,
        Unknown = 512
    }

    public enum TargetAreas
    {
        Self,
        Neighbours,
        NeighboursSelfIncluded
    }

	[XmlAttribute("TargetArea")]
	public RegionalEffectDefinition.TargetAreas TargetArea { get; private set; }


	[XmlAttribute("TargetEmpire")]
	public RegionalEffectDefinition.TargetEmpires TargetEmpire { get; private set; }

	public bool CheckPrerequisites(SimulationObjectWrapper context, bool isEffectTarget)
	{
		// With no prerequisites at all the check passes. When some exist but none carry the
		// requested flag, nothing can reject and it also passes.
		if (this.Prerequisites == null || this.Prerequisites.Length == 0)
		{
			return true;
		}
		Prerequisite[] flaggedPrerequisites = this.GetFlaggedPrerequisites((!isEffectTarget) ? RegionalEffectDefinition.ConstructionPrerequisiteFlag : RegionalEffectDefinition.TargetPrerequisiteFlag);
		foreach (Prerequisite prerequisite in flaggedPrerequisites)
		{
			if (!prerequisite.Check(context))
			{
                return false;
			}
		}
		return true;
	}

	private Prerequisite[] GetFlaggedPrerequisites(StaticString flag)
	{
		List<Prerequisite> flaggedPrerequisites = new List<Prerequisite>();
		for (int i = 0; i < this.Prerequisites.Length; i++)
		{
			foreach (StaticString prerequisiteFlag in this.Prerequisites[i].Flags)
			{
				if (prerequisiteFlag.Equals(flag))
				{
					flaggedPrerequisites.Add(this.Prerequisites[i]);
					// Stops after the first match, so a prerequisite that carries the flag twice
					// is added only once.
					break;
				}
			}
		}
		return flaggedPrerequisites.ToArray();
	}
}
