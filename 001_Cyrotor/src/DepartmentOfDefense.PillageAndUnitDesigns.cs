/*
 * Handles two jobs for an empire: its armies' pillaging of points of interest, and its database of
 * unit designs. StartPillage stores the army's GUID on the point of interest and the target's GUID
 * on the army, and the GetRemainingTurnToPillage overloads resolve those GUIDs back to entities.
 * Unit designs are kept in three lists: available, hidden and outdated. AddUnitDesign places a
 * clone in the list for its state and may give it a context unit in the temporary garrison. At
 * turn end, outdated designs that are flagged and no longer referenced anywhere are passed to
 * DeleteUnitDesign, which removes the design and disposes its context unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public partial class DepartmentOfDefense : Agency, IXmlSerializable, IUnitDesignDatabase
{
        /// <summary>
        /// Performs the necessary operations when an army starts pillaging
        /// </summary>
        /// <param name="army">The army that start to pillage.</param>
        /// <param name="pointOfInterest">The pillaged point of interest.</param>
        private void StartPillage(Army army, PointOfInterest pointOfInterest)
        {
            // CanStartPillage is called with true as its third argument, and any failed check
            // leaves both the army and the point of interest untouched.
            if (CanStartPillage(army, pointOfInterest, true) == false)
            {
                return;
            }
            // Store locally the army pillaging and register its guid in the target.
            pointOfInterest.SetArmyPillaging(army.GUID);
            // The two links are set together: the point-of-interest overload of
            // GetRemainingTurnToPillage follows ArmyPillaging, and the army overload follows
            // PillageTarget.
            army.SetPillageTarget(pointOfInterest.GUID);
            // Notify EventStartPillage
            if (this.EventService != null && pointOfInterest.Region.City != null)
            {
                // The event is raised with the empire that owns the city of the pillaged region as
                // sender, so points of interest in regions without a city raise no event.
                Empire sender = pointOfInterest.Region.City.Empire;
                this.EventService.Notify(new EventPillageStarted(sender, army, pointOfInterest));
            }

        }

    /// <summary>Gets the remaining turn to pillage.</summary>
    /// <returns>The number of turn needed to destroy the given pointofinterest.</returns>
    public static int GetRemainingTurnToPillage(Army army, PointOfInterest pointOfInterest)
    {
      float pillageDefense = pointOfInterest.GetPropertyValue(SimulationProperties.PillageDefense);
      float pillagePower = army.GetPropertyValue(SimulationProperties.PillagePower);
      int remainingTurns = -1;
      if (pillagePower > 0.0f)
      {
        // Turns are rounded up, so a partial turn counts as a whole one. For example, defense 10
        // and power 3 give 10 / 3 = 3.33, which becomes 4 turns. When power is zero or negative
        // the result stays -1.
        remainingTurns = Mathf.CeilToInt(pillageDefense / pillagePower);
      }
      return remainingTurns;
    }

    /// <summary>
    /// Gets the remaining turn to pillage that an army need to destroy its target.
    /// </summary>
    /// <returns>The number of turn needed to destroy the target.</returns>
    public int GetRemainingTurnToPillage(Army army)
    {
        IGameEntity gameEntity;
        // When the army's target GUID doesn't resolve to a PointOfInterest, the result is 0 rather
        // than the -1 the static overload returns for zero power.
        if (this.GameEntityRepositoryService.TryGetValue(army.PillageTarget, out gameEntity))
        {
            PointOfInterest pointOfInterest = gameEntity as PointOfInterest;
            if (pointOfInterest != null)
            {
                return DepartmentOfDefense.GetRemainingTurnToPillage(army, pointOfInterest);
            }
        }
        return 0;
    }

    /// <summary>
    /// Gets the remaining turn to pillage of a pointofinterest by an army.
    /// </summary>
    public int GetRemainingTurnToPillage(PointOfInterest pointOfInterest)
    {
        IGameEntity gameEntity;
        // This mirrors the army overload from the target's side, and also returns 0 when the
        // stored army GUID doesn't resolve to an Army.
        if (this.GameEntityRepositoryService.TryGetValue(pointOfInterest.ArmyPillaging, out gameEntity))
        {
            Army army = gameEntity as Army;
            if (army != null)
            {
                return DepartmentOfDefense.GetRemainingTurnToPillage(army, pointOfInterest);
            }
        }
        return 0;
    }

    /// <summary>
    /// Checks whether the specified unit can be retrofitted with the given costs where it stands.
    /// </summary>
    public DepartmentOfDefense.CheckRetrofitPrerequisitesResult CheckRetrofitPrerequisites(Unit unit, IConstructionCost[] costs)
    {
      // With no costs at all, the unit passes without any of the location, siege or army checks
      // below.
      if (costs == null || costs.Length == 0)
        return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.Ok;
      UnitProfile unitProfile = unit.UnitDesign as UnitProfile;
      if (unitProfile != null && unitProfile.IsHero)
      {
        DepartmentOfIntelligence departmentOfIntelligence = base.Empire.GetAgency<DepartmentOfIntelligence>();
        IGarrison spyGarrison;
        InfiltrationProcessus.InfiltrationState infiltrationState;
        // A hero working as a spy is refused while its infiltration is ongoing or complete, even
        // if its position would otherwise qualify.
        if (departmentOfIntelligence != null && departmentOfIntelligence.TryGetGarrisonForSpy(unit.GUID, out spyGarrison, out infiltrationState))
        {
          if (infiltrationState == InfiltrationProcessus.InfiltrationState.OnGoing || infiltrationState == InfiltrationProcessus.InfiltrationState.Infiltrated)
            return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.RegionDoesntBelongToUs;
        }
        // A hero that isn't in a garrison can always be retrofitted once the spy check has passed.
        if (unit.Garrison == null)
          return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.Ok;
      }
      IWorldPositionable worldPositionable = unit.Garrison as IWorldPositionable;
      if (worldPositionable != null)
      {
        if (!worldPositionable.WorldPosition.IsValid)
          return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.WorldPositionIsNotValid;
        Fortress fortress = unit.Garrison as Fortress;
        // A fortress occupied by this empire is enough by itself. Anywhere else, the region must
        // belong to the empire, unless the unit has the rapid mutation ability.
        if (fortress == null || fortress.Occupant.Index != base.Empire.Index)
        {
          Region region = this.WorldPositionningService.GetRegion(worldPositionable.WorldPosition);
          if (region == null || (!region.BelongToEmpire(base.Empire as Empire) && !unit.CheckUnitAbility((StaticString) UnitAbility.ReadonlyRapidMutation, -1)))
          {
            Army army = unit.Garrison as Army;
            // As a last resort, an army whose hero has the portable forge ability and has the
            // forge active may retrofit outside owned land.
            if (army == null || army.Hero == null || !army.Hero.CheckUnitAbility((StaticString) UnitAbility.ReadonlyPortableForge, -1) || !army.PortableForgeActive)
              return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.RegionDoesntBelongToUs;
          }
        }
      }
      if (unit.Garrison != null)
      {
        City city = unit.Garrison as City;
        if (city != null)
        {
          // A negative BesiegingEmpireIndex means no siege. Any index of 0 or more marks the city
          // as besieged.
          if (city.BesiegingEmpireIndex >= 0)
          {
            // A besieged city can only pay the retrofit with money.
            for (int index = 0; index < costs.Length; ++index)
            {
              // One cost in any resource other than EmpireMoney is enough to refuse the retrofit.
              if (costs[index].ResourceName != DepartmentOfTheTreasury.Resources.EmpireMoney)
                return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.GarrisonCityIsUnderSiege;
            }
          }
        }
        else
        {
          Army army = unit.Garrison as Army;
          if (army != null)
          {
            // A locked army is checked before the encounter state, so an army that is both locked
            // and in an encounter reports GarrisonArmyIsLocked.
            if (army.IsLocked)
              return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.GarrisonArmyIsLocked;
            if (army.IsInEncounter)
              return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.GarrisonArmyIsInEncounter;
          }
        }
      }
      return DepartmentOfDefense.CheckRetrofitPrerequisitesResult.Ok;
    }

    /// <summary>
    /// Checks whether the specified <see cref="UnitDesign"/> is outdated or not.
    /// </summary>
    /// <param name="unitDesign">Represents the unit design to check.</param>
    /// <returns><c>True</c> is the specified <see cref="UnitDesign"/> is outdated, <c>False</c> otherwise.</returns>
    public bool CheckWhetherUnitDesignIsOutdated(UnitDesign unitDesign)
    {
      // Only the first available design with the same model is compared. For example, a design at
      // revision 2 against an available revision 3 is outdated. With no design of that model
      // available, the result is false.
      foreach (UnitDesign search in ((IUnitDesignDatabase) this).GetAvailableUnitDesignsAsEnumerable())
      {
        if (search.Model == unitDesign.Model)
          return unitDesign.ModelRevision < search.ModelRevision;
      }
      return false;
    }

    /// <summary>Determines whether the specified unit body equipment set is ok as an unit design.</summary>
    /// <returns>Returns <c>true</c>, if the current unit body equipment set is ok for the unit design.</returns>
    public bool CheckWhetherUnitDesignMatchUnitBodyEquipmentSet(UnitDesign unitDesign)
    {
      // Uses the design's own body and equipment set; a null body or equipment set makes the
      // overload below throw.
      return this.CheckWhetherUnitDesignMatchUnitBodyEquipmentSet(unitDesign.UnitBodyDefinition, unitDesign.UnitEquipmentSet);
    }

    /// <summary>Determines whether the specified unit body equipment set is ok as an unit design.</summary>
    /// <returns>Returns <c>true</c>, if the current unit body equipment set is ok for the unit design.</returns>
    public bool CheckWhetherUnitDesignMatchUnitBodyEquipmentSet(UnitBodyDefinition unitBodyDefinition, UnitEquipmentSet unitEquipmentSet)
    {
      if (unitBodyDefinition == null)
        throw new ArgumentNullException("unitBodyDefinition");
      if (unitEquipmentSet == null)
        throw new ArgumentNullException("unitEquipmentSet");
      if (unitBodyDefinition.UnitEquipmentSet == null)
      {
        Diagnostics.LogError("The unit body has no unit equipment set.");
        return false;
      }
      // Slots are compared by position as well as by name, so the same names in a different order
      // don't match. A longer equipment set also fails the final length test.
      if (unitEquipmentSet.Slots != null && unitBodyDefinition.UnitEquipmentSet.Slots != null)
      {
        for (int index = 0; index < unitBodyDefinition.UnitEquipmentSet.Slots.Length; ++index)
        {
          if (index >= unitEquipmentSet.Slots.Length || unitEquipmentSet.Slots[index].Name != unitBodyDefinition.UnitEquipmentSet.Slots[index].Name)
            return false;
        }
        return unitBodyDefinition.UnitEquipmentSet.Slots.Length == unitEquipmentSet.Slots.Length;
      }
      // When either side has no slot array, the result is true only when both are null.
      return unitBodyDefinition.UnitEquipmentSet.Slots == unitEquipmentSet.Slots;
    }


    /// <summary>
    /// Fills the empty slots of newEquipmentSet with the items the default set holds in slots of
    /// the same name. Slots that already hold an item are never changed, and defaultEquipmentSet is
    /// only read.
    /// </summary>
    public void GenerateUnitEquipmentDefault(UnitEquipmentSet defaultEquipmentSet, UnitEquipmentSet newEquipmentSet)
    {
      // Check if we are allowed to add more equipment.
      for (int index = 0; index < newEquipmentSet.Slots.Length; index += 1)
      {
        // Get the item name that's equipped in the actual slot.
        StaticString itemName = newEquipmentSet.Slots[index].ItemName;

          // Skip when we already have something.
        if (!StaticString.IsNullOrEmpty(itemName))
          continue;

        // Check if the default unit equipment set has an entry for the actual slot.
        UnitEquipmentSet.Slot slotDefaultEquipmentSet = defaultEquipmentSet.Slots.FirstOrDefault(match => match.Name == newEquipmentSet.Slots[index].Name);

        // Check if the default unit equipment set says, there is something in this slot.
        if (StaticString.IsNullOrEmpty(slotDefaultEquipmentSet.ItemName))
          continue;

        // From here on the default and new sets are paired by slot index, not by slot name, while
        // the lookup above matched by name.
        itemName = slotDefaultEquipmentSet.ItemName;

        // Check if the item is also used in the actual default unit equipment set.
        // If yes, we will not add this default item right now.
        bool canAdd = true;
        // An item that fills several slots in the default set is placed only if none of its other
        // slots is already taken in the new set. Slots past the end of the new set are ignored in
        // this check.
        for (int j = 0; j < defaultEquipmentSet.Slots.Length; j++)
        {
          // Omit the index we work for.
          if (j == index)
            continue;

          // Compare the stuff, from default, do not go past the defined slot length.
          if (defaultEquipmentSet.Slots[j].ItemName == itemName && j < newEquipmentSet.Slots.Length && !StaticString.IsNullOrEmpty(newEquipmentSet.Slots[j].ItemName))
          {
            canAdd = false;
            break;
          }
        }

        // When the item is added, it is written to every slot the default set gives it within the
        // new set's length, so a multi-slot item lands in all its slots at once.
        if (canAdd)
        {
          // Set the item in every slot where the default unit equipment set has it.
          for (int j = 0; j < defaultEquipmentSet.Slots.Length; j++)
          {
            if (defaultEquipmentSet.Slots[j].ItemName == itemName && j < newEquipmentSet.Slots.Length)
            {
              newEquipmentSet.Slots[j].ItemName = itemName;
            }
          }
        }
      }
    }

    /// <summary>Gets the cost of the retrofit.</summary>
    public ConstructionCost[] GetRetrofitCosts(Unit[] units)
    {
      // The costs of every qualifying unit are requested into this one list and returned together
      // as a single array.
      List<ConstructionCost> constructionCostList = new List<ConstructionCost>();
      for (int index = 0; index < units.Length; ++index)
      {
        Unit unit = units[index];
        if (unit != null)
        {
          Diagnostics.Assert(unit.UnitDesign != null);
          // Only the first user-defined design with the unit's model is considered, and a cost is
          // requested only when its revision is strictly newer than the unit's own design. Null
          // entries in units are skipped.
          UnitDesign newestUnitDesign = this.UnitDesignDatabase.UserDefinedUnitDesigns.FirstOrDefault(design => design.Model == unit.UnitDesign.Model);
          if (newestUnitDesign != null && newestUnitDesign.ModelRevision > unit.UnitDesign.ModelRevision)
            this.GetRetrofitCosts(unit, newestUnitDesign, ref constructionCostList);
        }
      }
      return constructionCostList.ToArray();
    }

    /// <summary>Gets the cost of the retrofit.</summary>
    public ConstructionCost[] GetRetrofitCosts(Unit unit, UnitDesign newestUnitDesign)
    {
      List<ConstructionCost> constructionCostList = new List<ConstructionCost>();
      // No revision check is made here, so the caller chooses the target design.
      this.GetRetrofitCosts(unit, newestUnitDesign, ref constructionCostList);
      return constructionCostList.ToArray();
    }

    /// <summary>
    /// Gets the embarked design of a standard or hero unit.
    /// </summary>
    /// <returns>The embarked unit design of the specified unit.</returns>
    public UnitDesign GetEmbarkedUnitDesignFor(Unit unit)
    {
      UnitDesign embarkedUnitDesign;
      if (unit.IsHero())
      {
        // The vessel designs are looked up by exact name among the hidden designs only. If no
        // design with that name is present, null is returned.
        embarkedUnitDesign = this.hiddenUnitDesigns.FirstOrDefault(unitDesign => "UnitDesignEmbarkedHeroVessel#1".Equals((string) unitDesign.Name));
      }
      else
      {
        embarkedUnitDesign = this.hiddenUnitDesigns.FirstOrDefault(unitDesign => "UnitDesignEmbarkedUnitVessel#1".Equals((string) unitDesign.Name));
      }
      return embarkedUnitDesign;
    }

    /// <summary>
    /// Determines if the current equipment set is valid for the given unit body.
    /// </summary>
    public bool IsUnitEquipmentSetValid(UnitBodyDefinition unitBodyDefinition, UnitEquipmentSet unitEquipmentSet)
    {
      // The slot layout must first match the body exactly, by name, order and count, before the
      // stance attachments are looked at.
      if (!this.CheckWhetherUnitDesignMatchUnitBodyEquipmentSet(unitBodyDefinition, unitEquipmentSet))
        return false;
      // The set is valid when at least one stance has attachments and each of that stance's
      // attachment slots holds a non-empty item. For example, a stance with two attachments needs
      // both slots filled. Stances without attachments never make the set valid.
      for (int stanceIndex = 0; stanceIndex < unitBodyDefinition.UnitBodyStances.Length; ++stanceIndex)
      {
        if (unitBodyDefinition.UnitBodyStances[stanceIndex].Attachments != null && unitBodyDefinition.UnitBodyStances[stanceIndex].Attachments.Length != 0)
        {
          int equippedAttachmentCount = 0;
          for (int attachmentIndex = 0; attachmentIndex < unitBodyDefinition.UnitBodyStances[stanceIndex].Attachments.Length; ++attachmentIndex)
          {
            if (unitEquipmentSet.Slots.Any(match => match.Name == (StaticString) unitBodyDefinition.UnitBodyStances[stanceIndex].Attachments[attachmentIndex].Slot && !StaticString.IsNullOrEmpty(match.ItemName)))
              ++equippedAttachmentCount;
          }
          if (equippedAttachmentCount > 0 && equippedAttachmentCount == unitBodyDefinition.UnitBodyStances[stanceIndex].Attachments.Length)
            return true;
        }
      }
      return false;
    }

    private void AddUnitBodyDefinition(UnitBodyDefinition unitBodyDefinition)
    {
      // Bodies are kept unique by name: adding a second body with an existing name does nothing
      // and raises no event.
      if (this.availableUnitBodyDefinitions.Any(body => body.Name == unitBodyDefinition.Name))
        return;
      this.availableUnitBodyDefinitions.Add(unitBodyDefinition);
      if (this.availableUnitBodyChanged == null)
        return;
      this.availableUnitBodyChanged(this, new ConstructibleElementEventArgs(unitBodyDefinition));
    }

    /// <summary>
    /// Adds a new unit design to the database.
    /// </summary>
    /// <param name="unitDesign">The unit design to add.</param>
    /// <param name="modelId">The id of the model.</param>
    /// <param name="unitDesignState">The state of the new unit design.</param>
    private UnitDesign AddUnitDesign(UnitDesign unitDesign, uint modelId, UnitDesignState unitDesignState)
    {
      if (unitDesign == null)
        throw new ArgumentNullException("unitDesign");
      // Keeps the next free model id above every id that has been added. For example, adding id 7
      // while the next id is 5 moves it to 8, and adding id 3 leaves it unchanged.
      if (modelId >= this.nextAvailableUnitDesignModelId)
        this.nextAvailableUnitDesignModelId = modelId + 1U;
      // A design that is hidden, or tagged as mercenary, converted village unit or undead, is
      // never made available. A request for Available is turned into Hidden, with a warning.
      if (unitDesignState == UnitDesignState.Available)
      {
        if (unitDesign.Hidden)
        {
          Diagnostics.LogWarning("Unit design '{0}' cannot be added with state 'Available' because it is 'Hidden'. Changing state to 'Hidden'.", unitDesign.Name);
          unitDesignState = UnitDesignState.Hidden;
        }
        else if (unitDesign.Tags.Contains(TradableUnit.ReadOnlyMercenary))
        {
          Diagnostics.LogWarning("Unit design '{0}' cannot be added with state 'Available' because it has the 'Mercenay' tag. Changing state to 'Hidden'.", unitDesign.Name);
          unitDesignState = UnitDesignState.Hidden;
        }
        else if (unitDesign.Tags.Contains(DepartmentOfTheInterior.TagConvertedVillageUnit))
        {
          Diagnostics.LogWarning("Unit design '{0}' cannot be added with state 'Available' because it has the 'ConvertedVillageUnit' tag. Changing state to 'Hidden'.", unitDesign.Name);
          unitDesignState = UnitDesignState.Hidden;
        }
        else if (unitDesign.Tags.Contains(DepartmentOfDefense.TagUndead))
        {
          Diagnostics.LogWarning("Unit design '{0}' cannot be added with state 'Available' because it has the 'Undead' tag. Changing state to 'Hidden'.", unitDesign.Name);
          unitDesignState = UnitDesignState.Hidden;
        }
      }
      UnitDesign addedUnitDesign = null;
      switch (unitDesignState)
      {
        case UnitDesignState.Available:
          Diagnostics.Assert(this.availableUnitDesigns != null);
          // An available design replaces any design of the same model, whether available or
          // hidden. If that design's revision is the same or higher, it is returned and nothing is
          // added.
          UnitDesign existingUnitDesign = this.availableUnitDesigns.Find(match => match.Model == unitDesign.Model);
          if (existingUnitDesign == null)
            existingUnitDesign = this.hiddenUnitDesigns.Find(match => match.Model == unitDesign.Model);
          if (existingUnitDesign != null)
          {
            if (existingUnitDesign.ModelRevision >= unitDesign.ModelRevision)
              return existingUnitDesign;
            this.RemoveUnitDesign(existingUnitDesign.Model, existingUnitDesign.ModelRevision);
          }
          // The stored design is a clone that takes modelId as its model, so the caller's object
          // is never placed in a list.
          addedUnitDesign = (UnitDesign) unitDesign.Clone();
          addedUnitDesign.Model = modelId;
          Diagnostics.Assert(this.availableUnitDesigns != null);
          this.availableUnitDesigns.Add(addedUnitDesign);
          // Each available design gets its own unit, held in the temporary garrison and named
          // after the design's full name and the unit's GUID, and stored as the design's Context.
          Unit unit = DepartmentOfDefense.CreateUnitByDesign(this.GameEntityRepositoryService.GenerateGUID(), addedUnitDesign);
          Diagnostics.Assert(unit != null);
          unit.Rename((StaticString) string.Concat((string) addedUnitDesign.FullName, "#", unit.GUID));
          unit.SimulationObject.ModifierForward = Cyrotor.Path.ModifierForwardType.Body;
          this.temporaryGarrison.AddChild(unit);
          addedUnitDesign.Context = unit;
          this.NotifyUnitDesignDatabaseChange(addedUnitDesign, UnitDesignDatabaseChangeEventArgs.UnitDesignDatabaseChangeAction.MoveToAvailable);
          break;
        case UnitDesignState.Hidden:
          Diagnostics.Assert(this.hiddenUnitDesigns != null);
          // Hidden and outdated designs are deduplicated on both model and revision, so several
          // revisions of one model can coexist in these lists.
          UnitDesign existingHiddenUnitDesign = this.hiddenUnitDesigns.Find(match => match.Model == unitDesign.Model && match.ModelRevision == unitDesign.ModelRevision);
          if (existingHiddenUnitDesign != null)
            return existingHiddenUnitDesign;
          addedUnitDesign = (UnitDesign) unitDesign.Clone();
          addedUnitDesign.Model = modelId;
          this.hiddenUnitDesigns.Add(addedUnitDesign);
          this.NotifyUnitDesignDatabaseChange(addedUnitDesign, UnitDesignDatabaseChangeEventArgs.UnitDesignDatabaseChangeAction.MoveToHidden);
          break;
        case UnitDesignState.Outdated:
          Diagnostics.Assert(this.outdatedUnitDesigns != null);
          UnitDesign existingOutdatedUnitDesign = this.outdatedUnitDesigns.Find(match => match.Model == unitDesign.Model && match.ModelRevision == unitDesign.ModelRevision);
          if (existingOutdatedUnitDesign != null)
            return existingOutdatedUnitDesign;
          addedUnitDesign = (UnitDesign) unitDesign.Clone();
          addedUnitDesign.Model = modelId;
          this.outdatedUnitDesigns.Add(addedUnitDesign);
          // The context unit is created only when the clone has no Context, and it is named from
          // the design name and GUID without a separator.
          if (addedUnitDesign.Context == null)
          {
            Unit outdatedUnit = DepartmentOfDefense.CreateUnitByDesign(this.GameEntityRepositoryService.GenerateGUID(), addedUnitDesign);
            Diagnostics.Assert(outdatedUnit != null);
            outdatedUnit.Rename((StaticString) ((string) addedUnitDesign.Name + outdatedUnit.GUID));
            outdatedUnit.SimulationObject.ModifierForward = Cyrotor.Path.ModifierForwardType.Body;
            this.temporaryGarrison.AddChild(outdatedUnit);
            addedUnitDesign.Context = outdatedUnit;
          }
          this.NotifyUnitDesignDatabaseChange(addedUnitDesign, UnitDesignDatabaseChangeEventArgs.UnitDesignDatabaseChangeAction.MoveToObsolet);
          break;
      }
      // The change event is raised for a design added in any of the three states. When an existing
      // design is returned instead, no event is raised.
      if (addedUnitDesign != null && this.availableUnitDesignChanged != null)
        this.availableUnitDesignChanged(this, new ConstructibleElementEventArgs(addedUnitDesign));
      return addedUnitDesign;
    }

    /// <summary>
    /// Compares the items of newEquipmentSet with oldEquipedItems by each item's prefix before the
    /// first ItemSeparators character. Prefixes found in the old list are removed from it, so what
    /// is left there are items no longer equipped. Prefixes that are missing are added to newStuff.
    /// </summary>
    private void ComputeNewEquipement(UnitEquipmentSet newEquipmentSet, ref List<StaticString> oldEquipedItems, ref List<StaticString> newStuff)
    {
      List<StaticString> staticStringList = new List<StaticString>();
      for (int index = 0; index < newEquipmentSet.Slots.Length; ++index)
      {
        if (newEquipmentSet.Slots[index].ItemName != (StaticString) null)
        {
          // Deduplication is on the full item name, so two different names with the same prefix
          // each go through the prefix step.
          if (staticStringList.Contains(newEquipmentSet.Slots[index].ItemName))
          {
            continue;
          }
          staticStringList.Add(newEquipmentSet.Slots[index].ItemName);
          string key = newEquipmentSet.Slots[index].ItemName.ToString().Split(DepartmentOfDefense.ItemSeparators)[0];
          if (oldEquipedItems.Contains((StaticString) key))
            oldEquipedItems.Remove((StaticString) key);
          else
            newStuff.Add((StaticString) key);
        }
      }
    }

    private void DeleteUnitDesign(uint unitDesignModel, uint unitDesignModelRevision)
    {
      // Only outdated designs can be deleted. A model and revision found in the available or
      // hidden lists is reported as an error and left alone.
      UnitDesign unitDesign = this.GetOutdatedUnitDesignsAsEnumerable().FirstOrDefault<UnitDesign>((Func<UnitDesign, bool>) (match => (int) match.Model == (int) unitDesignModel && (int) match.ModelRevision == (int) unitDesignModelRevision));
      if (unitDesign == null)
      {
        Diagnostics.LogError("Can't delete unit design {0}.{1} because it does not exist or is not outdated.", unitDesignModel, unitDesignModelRevision);
      }
      else
      {
        Diagnostics.Assert(this.outdatedUnitDesigns != null);
        this.outdatedUnitDesigns.Remove(unitDesign);
        // Listeners are notified after the design has left the list but before its context unit is
        // detached and disposed.
        this.NotifyUnitDesignDatabaseChange(unitDesign, UnitDesignDatabaseChangeEventArgs.UnitDesignDatabaseChangeAction.Destroyed);
        Unit unit = unitDesign.Context as Unit;
        unitDesign.Context = (IGameEntity) null;
        Diagnostics.Assert(this.temporaryGarrison != null);
        this.temporaryGarrison.RemoveChild((SimulationObjectWrapper) unit);
        unit.Dispose();
      }
    }

    /// <summary>
    /// Removes the outdated unit designs with no reference to keep the database clean and lighten saves.
    /// </summary>
    private IEnumerator GameClientState_Turn_End_CleanUnitDesignDatabase(string context, string name)
    {
      Diagnostics.Assert(this.outdatedUnitDesigns != null);
      // The loop runs backwards because DeleteUnitDesign removes entries from this list, which
      // would shift the items not yet visited in a forward loop.
      for (int i = this.outdatedUnitDesigns.Count - 1; i >= 0; i--)
      {
        UnitDesign unitDesign = this.outdatedUnitDesigns[i];

        // Only designs flagged with RemoveOutdated are candidates. The checks that follow keep any
        // design still used by armies, city construction queues, city garrisons, converted
        // villages, colossus spawn commands, owned fortresses, camp garrisons or kaiju garrisons.
        if (!unitDesign.RemoveOutdated)
        {
          continue;
        }
        
        if (this.IsUnitDesignModelExistInArmies(unitDesign))
        {
          continue;
        }
        if (this.IsUnitDesignModelExistInCityConstructionQueue(unitDesign))
        {
          continue;
        }
        if (this.IsUnitDesignModelExistInCityGarrison(unitDesign))
        {
          continue;
        }
        if (this.IsUnitModelDesignExistInConvertedVillage(unitDesign))
        {
          continue;
        }
        if (this.IsUnitModelDeisgnExistInColossusSpawnCommand(unitDesign))
        {
          continue;
        }
        if (this.IsUnitModelDesignExistInOwnedFortresses(unitDesign))
        {
          continue;
        }
        if (this.IsUnitDesignModelExistInCampGarrison(unitDesign))
        {
          continue;
        }
        if (this.IsUnitDesignModelExistInKaijuGarrison(unitDesign))
        {
          continue;
        }
        
        this.DeleteUnitDesign(unitDesign.Model, unitDesign.ModelRevision);
      }
      // The method ends with yield break and never yields a value, so all the cleanup runs on the
      // first step of the enumerator.
      yield break;
    }
}
