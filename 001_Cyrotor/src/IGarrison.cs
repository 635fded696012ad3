/*
 * Contract for a garrison entity that holds a hero and standard units for an empire. It joins
 * encounters as a contender or a spectator and is cleaned and updated after an encounter, and
 * events report changes to the hero, the encounter and the units.
 */
using System;
using System.Collections.Generic;
using Cyrotor;
using UnityEngine;

public
interface IGarrison : IGameEntity
{
    event EventHandler<HeroChangeEventArgs> HeroChange;

    event EventHandler<EventArgs> EncounterChange;

    event System.ComponentModel.CollectionChangeEventHandler StandardUnitCollectionChange;

    int CurrentUnitSlot { get; }

    Encounter Encounter { get; }

    List<Encounter> ExternalEncounters { get; }

    Empire Empire { get; }

    bool InjureHeroOnClean { get; }

    bool IsEmpty { get; }

    bool IsInEncounter { get; }
    
    bool IsSettler { get; }

    Unit Hero { get; }

    int MaximumUnitSlot { get; }

    /// <summary>
    /// Read-only collection of the standard units, exposed separately from the Units enumerable.
    /// </summary>
    System.Collections.ObjectModel.ReadOnlyCollection<Unit> StandardUnits { get; }

    IEnumerable<Unit> Units { get; }

    int UnitsCount { get; }

    string LocalizedName { get; }

    void AddUnit(Unit unit);

    void CleanAfterEncounter(Encounter encounter);

    void ClearUnits();

    /// <summary>
    /// ContainsUnit and RemoveUnit each have one overload that takes a Unit and one that takes a
    /// GUID.
    /// </summary>
    bool ContainsUnit(Unit unit);

    bool ContainsUnit(GameEntityGUID unitGuid);

    /// <summary>
    /// The color and the localized name both depend on which empire is looking.
    /// </summary>
    Color GetEmpireColor(Empire empireLooking);

    string GetLocalizedName(Empire empireLooking);

    float GetPropertyValue(StaticString propertyName);

    bool HasOnlySeafaringUnits(bool includeHero);

    bool HasSeafaringUnits();

    /// <summary>
    /// Returns the decision as a bool and the reason as an out enum value.
    /// </summary>
    bool IsAcceptingHeroAssignments(out Garrison.IsAcceptingHeroAssignmentReasonsEnum reason);

    void JoinEncounterAsContender(Encounter encounter);

    void JoinEncounterAsSpectator(Encounter encounter);

    void LeaveEncounterAsSpectator(Encounter encounter);

    bool RemoveUnit(Unit unit);

    bool RemoveUnit(GameEntityGUID guid);

    void SetHero(Unit hero);

    void UpdateLifeAfterEncounter(Encounter encounter);
    
    bool HasTag(StaticString tag);
}
