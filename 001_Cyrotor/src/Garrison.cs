/*
 * Holds a garrison's units as an ordered list of standard units plus at most one hero, kept apart
 * so slot counts and saves treat them differently, while Units and the Contains checks see both.
 * Adding or removing a unit, or setting a hero, also sets the unit's Garrison back-reference and
 * its simulation child link, then raises the matching event. It tracks one encounter it fights in
 * and any it watches, and saves and loads its standard units as XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A group of units with an optional hero: the base of armies, city garrisons, militias, camps
/// and fortresses. Its units are children of it in the simulation.
/// </summary>
public abstract class Garrison : SimulationObjectWrapper, IGarrison, IXmlSerializable
{
	/// <summary>
	/// Standard units only; the hero sits apart, so CurrentUnitSlot counts slots without it.
	/// </summary>
	private readonly List<Unit> standardUnits = new List<Unit>();

	private Unit hero;

	protected Garrison(StaticString name) : base(name)
	{
		this.ExternalEncounters = new List<Encounter>();
	}

	protected Garrison()
	{
		this.ExternalEncounters = new List<Encounter>();
	}

	/// <summary>
	/// Why a garrison does not take a hero.
	/// </summary>
	public enum IsAcceptingHeroAssignmentReasonsEnum
	{
		None,
		IsCatspaw,
		IsKaiju,
		NoTechnologyShip,
	}

	public event EventHandler<HeroChangeEventArgs> HeroChange;

	public event EventHandler<EventArgs> EncounterChange;

	public event CollectionChangeEventHandler StandardUnitCollectionChange;

	public abstract GameEntityGUID GUID { get; }

	public virtual Empire Empire { get; set; }

	public Encounter Encounter { get; private set; }

	public List<Encounter> ExternalEncounters { get; private set; }

	public bool IsInEncounter
	{
		get
		{
			return this.Encounter != null;
		}
	}

	public virtual bool InjureHeroOnClean
	{
		get
		{
			return true;
		}
	}

	public bool IsEmpty
	{
		get
		{
			// Counts the hero too, so a garrison holding only a hero is not empty.
			return this.UnitsCount == 0;
		}
	}

	public bool IsSettler
	{
		get
		{
			return this.Units.Any((Unit unit) => unit.SimulationObject.Tags.Contains(Unit.ReadOnlySettler));
		}
	}

	public Unit Hero
	{
		get
		{
			return this.hero;
		}
	}

	public int CurrentUnitSlot
	{
		get
		{
			return this.standardUnits.Count;
		}
	}

	public int MaximumUnitSlot
	{
		get
		{
			// The simulation property is cast to int, so a fractional value such as 3.7 gives 3
			// slots.
			return (int)this.GetPropertyValue(SimulationProperties.MaximumUnitSlotCount);
		}
	}

	public ReadOnlyCollection<Unit> StandardUnits
	{
		get
		{
			return this.standardUnits.AsReadOnly();
		}
	}

	public Unit[] StandardUnitsAsArray
	{
		get
		{
			return this.standardUnits.ToArray();
		}
	}

	/// <summary>
	/// Gets the hero, if any, then the standard units.
	/// </summary>
	public IEnumerable<Unit> Units
	{
		get
		{
			if (this.hero != null)
			{
				yield return this.hero;
			}
			foreach (Unit unit in this.standardUnits)
			{
				yield return unit;
			}
		}
	}

	public int UnitsCount
	{
		get
		{
			return this.standardUnits.Count + ((this.hero == null) ? 0 : 1);
		}
	}

	public virtual string LocalizedName
	{
		get
		{
			return this.Name;
		}
	}

	public virtual void AddUnit(Unit unit)
	{
		// A unit belongs to one garrison, so it leaves its previous one first; if that is this
		// garrison, the unit moves to the end of the list.
		if (unit.Garrison != null)
		{
			unit.Garrison.RemoveUnit(unit);
		}
		this.standardUnits.Add(unit);
		unit.Garrison = this;
		base.AddChild(unit);
		this.OnStandardUnitCollectionChange(CollectionChangeAction.Add, unit);
	}

	public virtual bool RemoveUnit(Unit unit)
	{
		// Only standard units are found here; passing the hero returns false, leaves it in place
		// and raises nothing.
		if (!this.standardUnits.Remove(unit))
		{
			return false;
		}
		unit.Garrison = null;
		base.RemoveChild(unit);
		this.OnStandardUnitCollectionChange(CollectionChangeAction.Remove, unit);
		return true;
	}

	public virtual bool RemoveUnit(GameEntityGUID guid)
	{
		Unit unit = this.standardUnits.FirstOrDefault((Unit item) => item.GUID == guid);
		return unit != null && this.RemoveUnit(unit);
	}

	public void ClearUnits()
	{
		// Iterates a copy because RemoveUnit changes the list; enumerating the list itself would
		// throw once the first unit goes.
		foreach (Unit unit in this.standardUnits.ToArray())
		{
			this.RemoveUnit(unit);
		}
	}

	public bool ContainsUnit(Unit unit)
	{
		return this.Units.Contains(unit);
	}

	public bool ContainsUnit(GameEntityGUID unitGuid)
	{
		return this.Units.Any((Unit unit) => unit.GUID == unitGuid);
	}

	public virtual void SetHero(Unit hero)
	{
		Unit lastHero = this.hero;
		// Setting the same hero again does nothing and raises no event; null only detaches the
		// current one.
		if (lastHero == hero)
		{
			return;
		}
		if (lastHero != null)
		{
			lastHero.Garrison = null;
			base.RemoveChild(lastHero);
		}
		this.hero = hero;
		if (hero != null)
		{
			// A hero coming from another garrison's standard units is taken out of them before
			// joining here.
			if (hero.Garrison != null)
			{
				hero.Garrison.RemoveUnit(hero);
			}
			hero.Garrison = this;
			base.AddChild(hero);
		}
		if (this.HeroChange != null)
		{
			// Subscribers get the previous and the new hero, either of which may be null.
			this.HeroChange(this, new HeroChangeEventArgs(lastHero, hero));
		}
	}

	public virtual bool IsAcceptingHeroAssignments(out IsAcceptingHeroAssignmentReasonsEnum reason)
	{
		reason = IsAcceptingHeroAssignmentReasonsEnum.None;
		return true;
	}

	public virtual Color GetEmpireColor(Empire empireLooking)
	{
		// The looking empire is not used here: an unowned garrison is white.
		return (this.Empire == null) ? Color.white : this.Empire.Color;
	}

	public virtual string GetLocalizedName(Empire empireLooking)
	{
		return this.LocalizedName;
	}

	public bool HasOnlySeafaringUnits(bool includeHero)
	{
		IEnumerable<Unit> units = includeHero ? this.Units : this.standardUnits;
		// Any() makes an empty set false, where All alone would be true; a garrison with only a
		// hero gives false when includeHero is false.
		return units.Any() && units.All((Unit unit) => unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit));
	}

	public bool HasSeafaringUnits()
	{
		return this.Units.Any((Unit unit) => unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit));
	}

	public bool HasTag(StaticString tag)
	{
		return base.SimulationObject.Tags.Contains(tag);
	}

	public void JoinEncounterAsContender(Encounter encounter)
	{
		// Replaces any current encounter and raises EncounterChange; spectator joins raise nothing
		// and may add the same encounter twice.
		this.Encounter = encounter;
		this.OnEncounterChange();
	}

	public void JoinEncounterAsSpectator(Encounter encounter)
	{
		this.ExternalEncounters.Add(encounter);
	}

	public void LeaveEncounterAsSpectator(Encounter encounter)
	{
		this.ExternalEncounters.Remove(encounter);
	}

	public void LeaveEncounter()
	{
		this.Encounter = null;
		this.OnEncounterChange();
	}

	/// <summary>
	/// After an encounter, the defence department works out the units' health again and takes the
	/// dead ones out of the game; then the garrison leaves the encounter.
	/// </summary>
	public virtual void CleanAfterEncounter(Encounter encounter)
	{
		// Needs Empire set; health is updated before the dead are cleaned, then leaving the
		// encounter raises EncounterChange.
		DepartmentOfDefense departmentOfDefense = this.Empire.GetAgency<DepartmentOfDefense>();
		departmentOfDefense.UpdateLifeAfterEncounter(this);
		departmentOfDefense.CleanGarrisonAfterEncounter(this);
		this.LeaveEncounter();
	}

	/// <summary>
	/// Works out the units' health again after an encounter.
	/// </summary>
	public void UpdateLifeAfterEncounter(Encounter encounter)
	{
		// The encounter argument is not used.
		this.Refresh(false);
	}

	/// <summary>
	/// Reads the garrison's simulation object, then its units, each registered in the game under
	/// its saved GUID with its saved design.
	/// </summary>
	public override void ReadXml(XmlReader reader)
	{
		// The name attribute is read before base.ReadXml moves the reader on.
		this.Name = reader.GetAttribute("Name");
		base.ReadXml(reader);
		IGameEntityRepositoryService repository = Services.GetService<IGameService>().Game.Services.GetService<IGameEntityRepositoryService>();
		IDatabase<UnitDesign> unitDesigns = Databases.GetDatabase<UnitDesign>(true);
		// Count must equal the number of unit elements; each unit is built from its GUID and
		// design attributes, filled in, added, then registered.
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("Units");
		for (int index = 0; index < count; index++)
		{
			Unit unit = new Unit(reader.GetAttribute<ulong>("GUID"), unitDesigns.GetValue(reader.GetAttribute("UnitDesign")));
			reader.ReadElementSerializable(ref unit);
			this.AddUnit(unit);
			repository.Register(unit);
		}
		reader.ReadEndElement("Units");
	}

	public override void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString("Name", this.Name);
		base.WriteXml(writer);
		writer.WriteStartElement("Units");
		// Only standard units are written, with Count first so ReadXml knows how many to read.
		writer.WriteAttributeString<int>("Count", this.standardUnits.Count);
		foreach (Unit unit in this.standardUnits)
		{
			Unit value = unit;
			writer.WriteElementSerializable(ref value);
		}
		writer.WriteEndElement();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Only drops the references: units keep their Garrison link and no events are raised.
			this.standardUnits.Clear();
			this.hero = null;
		}
		base.Dispose(disposing);
	}

	private void OnEncounterChange()
	{
		if (this.EncounterChange != null)
		{
			this.EncounterChange(this, EventArgs.Empty);
		}
	}

	private void OnStandardUnitCollectionChange(CollectionChangeAction action, Unit unit)
	{
		if (this.StandardUnitCollectionChange != null)
		{
			this.StandardUnitCollectionChange(this, new CollectionChangeEventArgs(action, unit));
		}
	}
}
