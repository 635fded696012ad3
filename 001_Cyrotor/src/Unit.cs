using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A unit: its design's descriptors make its simulation object; it gains experience and levels.
/// </summary>
public class Unit : SimulationObjectWrapper, IGameEntity, IPathfindingContextProvider
{
	public static readonly StaticString ResourceNameActionPoint = new StaticString("ActionPoint");

	public static readonly StaticString ReadOnlySettler = new StaticString("UnitClassSettler");

	public static readonly StaticString ReadOnlyEmbarked = new StaticString("UnitStatusEmbarked");

	public static readonly StaticString ReadOnlyShifter = new StaticString("UnitAbilityShifter");

	public static readonly StaticString ReadOnlyShiftedForm = new StaticString("UnitStatusShifted");

	/// <summary>
	/// The experience that beating a unit is worth, per level.
	/// </summary>
	private const float ExperienceRewardPerLevel = 10f;

	private readonly List<UnitAbilityReferenceCount> unitAbilities = new List<UnitAbilityReferenceCount>();

	public Unit(GameEntityGUID guid, UnitDesign unitDesign) : base("Unit#" + guid)
	{
		this.GUID = guid;
		this.UnitDesign = unitDesign;
		this.AppliedBoosts = new List<StaticString>();
		// The unit has the abilities of its design.
		foreach (StaticString ability in unitDesign.UnitAbilityReferences ?? Enumerable.Empty<Cyrotor.Unity.Xml.XmlNamedReference>())
		{
			UnitAbilityReferenceCount unitAbilityReferenceCount;
			this.AddUnitAbility(new UnitAbilityReference(ability), out unitAbilityReferenceCount);
		}
	}

	public GameEntityGUID GUID { get; private set; }

	public UnitDesign UnitDesign { get; set; }

	/// <summary>
	/// Gets whether the unit travels in its vessel on water.
	/// </summary>
	public bool IsEmbarked { get; private set; }

	public Garrison Garrison { get; set; }

	public int Level
	{
		get
		{
			return (int)this.GetPropertyBaseValue(SimulationProperties.Level);
		}
	}

	public List<StaticString> AppliedBoosts { get; private set; }

	public bool HasMapBoost
	{
		get
		{
			return this.AppliedBoosts.Count > 0;
		}
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString("UnitDesign", this.UnitDesign.Name);
		base.WriteXml(writer);
	}

	public bool IsHero()
	{
		return this.UnitDesign is UnitProfile && ((UnitProfile)this.UnitDesign).IsHero;
	}

	/// <summary>
	/// Puts the unit in its vessel to travel on water, or takes it out: embarked, it holds the
	/// embarked descriptor.
	/// </summary>
	public void SwitchToEmbarkedUnit(bool embarked)
	{
		this.IsEmbarked = embarked;
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
		SimulationDescriptor descriptor;
		if (database != null && database.TryGetValue(Unit.ReadOnlyEmbarked, out descriptor))
		{
			if (embarked)
			{
				this.AddDescriptor(descriptor, true);
			}
			else
			{
				this.RemoveDescriptor(descriptor);
			}
		}
		this.Refresh(false);
	}

	/// <summary>
	/// Sets the experience that beating the unit is worth to another empire: its level's.
	/// </summary>
	public void UpdateExperienceReward(Empire empire)
	{
		this.SetPropertyBaseValue(SimulationProperties.UnitExperienceReward, (this.Level + 1) * Unit.ExperienceRewardPerLevel);
	}

	/// <summary>
	/// A shape-shifting unit takes the form of the season: its winter form while winter holds.
	/// </summary>
	public void UpdateShiftingForm()
	{
		if (!this.SimulationObject.Tags.Contains(Unit.ReadOnlyShifter))
		{
			return;
		}
		if (SimulationGlobal.GlobalTagsContains(Season.ReadOnlyWinter))
		{
			this.SimulationObject.Tags.AddTag(Unit.ReadOnlyShiftedForm);
		}
		else
		{
			this.SimulationObject.Tags.RemoveTag(Unit.ReadOnlyShiftedForm);
		}
	}

	public void Rename(StaticString name)
	{
		this.Name = name;
	}

	/// <summary>
	/// Adds experience; each time the experience reaches the next level's threshold, the unit
	/// gains a level. Unless silent, the unit is refreshed.
	/// </summary>
	public void GainXp(float experience, bool silent = false, bool levelUp = true)
	{
		float accumulated = this.GetPropertyBaseValue(SimulationProperties.UnitAccumulatedExperience) + experience;
		this.SetPropertyBaseValue(SimulationProperties.UnitAccumulatedExperience, accumulated);
		while (levelUp && this.GetPropertyValue(SimulationProperties.UnitNextLevelExperience) > 0f && accumulated >= this.GetPropertyValue(SimulationProperties.UnitNextLevelExperience))
		{
			this.SetPropertyBaseValue(SimulationProperties.Level, this.Level + 1);
		}
		if (!silent)
		{
			this.Refresh(false);
		}
	}

	public void AddUnitAbility(UnitAbilityReference ability, out UnitAbilityReferenceCount unitAbilityReferenceCount)
	{
		unitAbilityReferenceCount = this.unitAbilities.FirstOrDefault((UnitAbilityReferenceCount item) => item.Reference.Name == ability.Name);
		if (unitAbilityReferenceCount == null)
		{
			unitAbilityReferenceCount = new UnitAbilityReferenceCount(ability);
			this.unitAbilities.Add(unitAbilityReferenceCount);
		}
		unitAbilityReferenceCount.Count++;
	}

	public void RemoveUnitAbility(UnitAbilityReference ability)
	{
		UnitAbilityReferenceCount unitAbilityReferenceCount = this.unitAbilities.FirstOrDefault((UnitAbilityReferenceCount item) => item.Reference.Name == ability.Name);
		if (unitAbilityReferenceCount != null && --unitAbilityReferenceCount.Count <= 0)
		{
			this.unitAbilities.Remove(unitAbilityReferenceCount);
		}
	}

	/// <summary>
	/// Whether the unit has an enabled ability, at least at the given level (-1: any level).
	/// </summary>
	public bool CheckUnitAbility(StaticString unitAbilityName, int level = -1)
	{
		return this.unitAbilities.Any((UnitAbilityReferenceCount item) => !item.Disabled && item.Reference.Name == unitAbilityName && item.Reference.Level >= level);
	}

	/// <summary>
	/// A simulation object that holds the unit's property values as they are now, as its base
	/// values: a battle changes it and not the unit.
	/// </summary>
	public SimulationObject DuplicateSimulationObject()
	{
		SimulationObject simulationObject = new SimulationObject(base.Name);
		foreach (SimulationProperty property in base.SimulationObject.Properties.ToArray())
		{
			simulationObject.SetPropertyBaseValue(property.Name, this.GetPropertyValue(property.Name));
		}
		return simulationObject;
	}

	/// <summary>
	/// A unit goes as its own movement capacities let it, for its garrison's empire.
	/// </summary>
	public PathfindingContext GenerateContext()
	{
		return new PathfindingContext(this.GUID, (this.Garrison == null) ? null : this.Garrison.Empire, new Unit[] { this });
	}
}
