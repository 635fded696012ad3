/*
 * Saves and loads a defense agency's unit designs, armies, delayed solitary-unit spawn commands,
 * turn counters and kaiju armies as versioned XML. It also checks attack orders before turning
 * them into encounter orders. WriteXml and ReadXml must walk the same sequence of elements, and
 * ReadXml uses the stored version to skip the sections that older saves lack. AttackPreprocessor
 * checks the attacker, defender, action points, adjacency, diplomacy and pathing in turn, cancels
 * the attacker's moving go-to instruction, then posts a city-assault or an ordinary encounter
 * order to the server player controller. GetAvailablePositionsForArmyCreation is a standalone
 * static helper that lists free land tiles around a garrison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity;
using Cyrotor.Unity.Collections;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Runtime;
using Cyrotor.Unity.Serialization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;

using Cyrotor.Xml.Serialization;
using UnityEngine;

public partial class DepartmentOfDefense : Agency, IXmlSerializable, IUnitDesignDatabase
{
    /// <summary>
    /// Reads the agency state in exactly the order WriteXml writes it. Each version check lets
    /// older saves load, and fields those saves lack keep their current values, except
    /// LandUnitBuildOrPurchased, which is reset to false.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
        int version = reader.ReadVersionAttribute();
        base.ReadXml(reader);

        // The design lists must already exist because AddUnitDesign fills them; only the available
        // and outdated lists are asserted here.
        Diagnostics.Assert(availableUnitDesigns != null && outdatedUnitDesigns != null);

        if (version >= 3)
        {
            // This attribute sits on the UnitDesigns start element, so it must be read before
            // ReadStartElement consumes that element; when the attribute is absent, the current
            // counter is passed as the default.
            nextAvailableUnitDesignModelId = reader.GetAttribute<uint>("NextAvailableUnitDesignModelId", nextAvailableUnitDesignModelId);
        }

        // Load unit designs
        reader.ReadStartElement("UnitDesigns");

        // Count is an attribute of the Available element and is read before entering it; it alone
        // decides how many designs are deserialized, so it must match the number of child elements
        // for the following reads to stay aligned.
        int numberAvailable = reader.GetAttribute<int>("Count");
        reader.ReadStartElement("Available");
        var serializationService = Services.GetService<ISerializationService>();
        // UnitProfile is passed as an extra known type so that profile designs stored among plain
        // designs deserialize too.
        var xmlSerializer = serializationService.GetXmlSerializer<UnitDesign>(new Type[] {typeof(UnitProfile)});
        for (int i = 0; i < numberAvailable; i++)
        {
            // The as-cast turns anything that is not a UnitDesign into null; such an entry is
            // still consumed from the reader but is not registered.
            UnitDesign unitDesign = xmlSerializer.Deserialize(reader.Reader) as UnitDesign;
            if (unitDesign != null)
            {
                // A design tagged Colossus but lacking Solitary gets the Solitary tag added, so
                // after loading every Colossus design in the Available list carries both tags.
                if (unitDesign.Tags.Contains(DownloadableContent9.TagColossus) && !unitDesign.Tags.Contains(DownloadableContent9.TagSolitary))
                {
                    unitDesign.Tags.AddTag(DownloadableContent9.TagSolitary);
                }

                // Profiles found in the Available list are registered as Hidden; only plain
                // designs are registered as Available.
                if (unitDesign is UnitProfile)
                {
                    AddUnitDesign(unitDesign, unitDesign.Model, UnitDesignState.Hidden);
                }
                else
                {
                    AddUnitDesign(unitDesign, unitDesign.Model, UnitDesignState.Available);
                }
            }
        }

        reader.ReadEndElement("Available");

        int numberOutdated = reader.GetAttribute<int>("Count");
        reader.ReadStartElement("Outdated");
        var outDatedXmlSerializer = Services.GetService<ISerializationService>().GetXmlSerializer<UnitDesign>(new Type[] { typeof(UnitProfile) });
        for (int i = 0; i < numberOutdated; i++)
        {
            UnitDesign unitDesign = outDatedXmlSerializer.Deserialize(reader.Reader) as UnitDesign;
            if (unitDesign != null)
            {
                // Profiles found in the Outdated list are read and then dropped, and only plain
                // designs are registered as Outdated.
                if (unitDesign is UnitProfile)
                {
                    continue;
                }
                else
                {
                    AddUnitDesign(unitDesign, unitDesign.Model, UnitDesignState.Outdated);
                }
            }
        }

        reader.ReadEndElement("Outdated");

        int numberHidden = reader.GetAttribute<int>("Count");
        reader.ReadStartElement("Hidden");
        var hiddenXmlSerializer = Services.GetService<ISerializationService>().GetXmlSerializer<UnitDesign>(new Type[] { typeof(UnitProfile) });
        for (int i = 0; i < numberHidden; i++)
        {
            UnitDesign unitDesign = hiddenXmlSerializer.Deserialize(reader.Reader) as UnitDesign;
            if (unitDesign != null)
            {
                // Entries in the Hidden list are registered as Hidden whatever their concrete
                // type.
                AddUnitDesign(unitDesign, unitDesign.Model, UnitDesignState.Hidden);
            }
        }

        reader.ReadEndElement("Hidden");

        reader.ReadEndElement("UnitDesigns");
        // Runs only after all three design lists have been filled.
        UnlockUnitDesign();

        // Loading armies.
        int numberArmies = reader.GetAttribute<int>("Count");

        reader.ReadStartElement("Armies");
        // The collection is cleared first so that loading replaces the current armies instead of
        // appending to them.
        armies.Clear();
        for (int i = 0; i < numberArmies; ++i)
        {
            // The GUID is read from the army's start element before ReadElementSerializable
            // consumes it, and the army is built with that GUID and this agency's empire already
            // set before its contents are read.
            ulong guid = reader.GetAttribute<ulong>("GUID");
            Army army = new Army((GameEntityGUID)guid)
            {
                Empire = (global::Empire)base.Empire
            };
            // The army is passed by reference, and the null check below guards against the
            // reference coming back empty.
            reader.ReadElementSerializable(ref army);
            if (army != null)
            {
                // An army without units is only logged; it is still named and added.
                if (army.UnitsCount == 0)
                {
                    Diagnostics.LogWarning("Trying to load an army without units. Army GUID: " + guid.ToString());
                }
                // The client name is not read from the save; it is generated from the loaded army.
                army.ClientLocalizedName = this.GenerateArmyClientLocalizedName(army);
                this.AddArmy(army);
            }
        }
        reader.ReadEndElement("Armies");
        
        // Loading DelayedSolitaryUnitSpawnCommands.
        if (version >= 4)
        {
            // From version 4 onward the element is optional: if the next element is something
            // else, nothing is read and the list field keeps its previous value.
            if (reader.IsStartElement("DelayedSolitaryUnitSpawnCommands"))
            {
                int delayedSolitaryUnitSpawnCommandCount = reader.GetAttribute<int>("Count");
                // A zero count skips the whole element, and the list field is not assigned in that
                // case.
                if (delayedSolitaryUnitSpawnCommandCount > 0)
                {
                    this.delayedSolitaryUnitSpawnCommands = new List<DelayedSolitaryUnitSpawnCommand>(delayedSolitaryUnitSpawnCommandCount);
                    reader.ReadStartElement("DelayedSolitaryUnitSpawnCommands");
                    for (int i = 0; i < delayedSolitaryUnitSpawnCommandCount; ++i)
                    {
                        // Each Command keeps its data in attributes only, so they are read in
                        // place and Skip then moves past the element.
                        GameEntityGUID garrisonGameEntityGUID = (GameEntityGUID)reader.GetAttribute<ulong>("GarrisonGameEntityGUID");
                        GameEntityGUID gameEntityGUID = (GameEntityGUID)reader.GetAttribute<ulong>("GameEntityGUID");
                        short row = reader.GetAttribute<short>("Row");
                        short column = reader.GetAttribute<short>("Column");
                        // Only the two GUIDs and the position are restored from the save; the
                        // third constructor argument is passed as null.
                        DelayedSolitaryUnitSpawnCommand delayedSolitaryUnitSpawnCommand = new DelayedSolitaryUnitSpawnCommand(garrisonGameEntityGUID, gameEntityGUID, null, new WorldPosition(row, column));
                        this.delayedSolitaryUnitSpawnCommands.Add(delayedSolitaryUnitSpawnCommand);
                        reader.Skip("Command");
                    }
                    reader.ReadEndElement("DelayedSolitaryUnitSpawnCommands");
                }
                else
                {
                    reader.Skip("DelayedSolitaryUnitSpawnCommands");
                }
            }
        }
        else if (version >= 2 && reader.IsStartElement("DelayedColossiSpawnCommands"))
        {
            int delayedColossiSpawnCommandCount = reader.GetAttribute<int>("Count");
            if (delayedColossiSpawnCommandCount > 0)
            {
                this.delayedSolitaryUnitSpawnCommands = new List<DelayedSolitaryUnitSpawnCommand>(delayedColossiSpawnCommandCount);
                reader.ReadStartElement("DelayedColossiSpawnCommands");
                for (int i = 0; i < delayedColossiSpawnCommandCount; ++i)
                {
                    GameEntityGUID garrisonGameEntityGUID = (GameEntityGUID)reader.GetAttribute<ulong>("GarrisonGameEntityGUID");
                    GameEntityGUID gameEntityGUID = (GameEntityGUID)reader.GetAttribute<ulong>("GameEntityGUID");
                    short row = reader.GetAttribute<short>("Row");
                    short column = reader.GetAttribute<short>("Column");
                    DelayedSolitaryUnitSpawnCommand delayedColossiSpawnCommand = new DelayedSolitaryUnitSpawnCommand(garrisonGameEntityGUID, gameEntityGUID, null, new WorldPosition(row, column));
                    this.delayedSolitaryUnitSpawnCommands.Add(delayedColossiSpawnCommand);
                    reader.Skip("Command");
                }
                reader.ReadEndElement("DelayedColossiSpawnCommands");
            }
            else
            {
                reader.Skip("DelayedColossiSpawnCommands");
            }
        }
        if (version >= 5)
        {
            // For saves below version 5, TurnWhenLastBegun keeps its current value.
            TurnWhenLastBegun = reader.ReadElementString<int>("TurnWhenLastBegun");
        }

        if (version >= 6)
        {
            LandUnitBuildOrPurchased = reader.ReadElementString<bool>("LandUnitBuildOrPurchased");
        }
        else
        {
            // Unlike the turn counters, this flag is reset explicitly when the save predates it.
            LandUnitBuildOrPurchased = false;
        }

        if (version >= 7)
        {
            TurnWhenLastUnshiftedUnits = reader.ReadElementString<int>("TurnWhenLastUnshiftedUnits");
        }
        if (version >= 8)
        {
            TurnWhenLastImmolatedUnits = reader.ReadElementString<int>("TurnWhenLastImmolatedUnits");
        }

        if (version >= 9)
        {
            // The count is read from the KaijuArmies start element before entering it, as for
            // regular armies.
            int numberofKaijuArmies = reader.GetAttribute<int>("Count");

            reader.ReadStartElement("KaijuArmies");
            for (int i = 0; i < numberofKaijuArmies; ++i)
            {
                ulong guid = reader.GetAttribute<ulong>("GUID");
                KaijuArmy army = new KaijuArmy((GameEntityGUID)guid)
                {
                    Empire = (global::Empire)base.Empire
                };
                reader.ReadElementSerializable(ref army);
                if (army != null)
                {
                    if (army.UnitsCount == 0)
                    {
                        Diagnostics.LogWarning("Trying to load an army without units. Army GUID: " + guid.ToString());
                    }
                    army.ClientLocalizedName = this.GenerateArmyClientLocalizedName(army);
                    // Kaiju armies go into the same army collection through AddArmy; WriteXml
                    // separates them again by type.
                    this.AddArmy(army);
                }
            }
            reader.ReadEndElement("KaijuArmies");
        }
    }

    /// <summary>
    /// Writes the sections in the order ReadXml expects: the three design lists, regular armies,
    /// the optional delayed commands, the turn counters and the flag, and last the kaiju armies.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
        // The returned version gates each optional section below, mirroring the version checks in
        // ReadXml.
        int version = writer.WriteVersionAttribute(9);
        base.WriteXml(writer);
        writer.WriteStartElement("UnitDesigns");
        // Written on the UnitDesigns element itself, where ReadXml looks for it before entering
        // the element.
        writer.WriteAttributeString<uint>("NextAvailableUnitDesignModelId", this.nextAvailableUnitDesignModelId);
        var serializationService = Services.GetService<ISerializationService>();
        var xmlSerializer = serializationService.GetXmlSerializer<UnitDesign>(new Type[] { typeof(UnitProfile) });
        writer.WriteStartElement("Available");
        Diagnostics.Assert(this.availableUnitDesigns != null);
        writer.WriteAttributeString<int>("Count", this.availableUnitDesigns.Count);
        for (int i = 0; i < this.availableUnitDesigns.Count; i++)
        {
            UnitDesign unit = this.availableUnitDesigns[i];
            // Each design's equipment set is cloned into XmlSerializableUnitEquipmentSet just
            // before it is serialized; the assignment is made on the stored design object itself.
            unit.XmlSerializableUnitEquipmentSet = (UnitEquipmentSet)this.availableUnitDesigns[i].UnitEquipmentSet.Clone();
            xmlSerializer.Serialize(writer.Writer, unit);
        }
        writer.WriteEndElement();
        writer.WriteStartElement("Outdated");
        Diagnostics.Assert(this.outdatedUnitDesigns != null);
        writer.WriteAttributeString<int>("Count", this.outdatedUnitDesigns.Count);
        for (int i = 0; i < this.outdatedUnitDesigns.Count; i++)
        {
            UnitDesign unit = this.outdatedUnitDesigns[i];
            unit.XmlSerializableUnitEquipmentSet = (UnitEquipmentSet)this.outdatedUnitDesigns[i].UnitEquipmentSet.Clone();
            xmlSerializer.Serialize(writer.Writer, unit);
        }
        writer.WriteEndElement();
        writer.WriteStartElement("Hidden");
        Diagnostics.Assert(this.hiddenUnitDesigns != null);
        writer.WriteAttributeString<int>("Count", this.hiddenUnitDesigns.Count);
        for (int i = 0; i < this.hiddenUnitDesigns.Count; i++)
        {
            UnitDesign unit = this.hiddenUnitDesigns[i];
            unit.XmlSerializableUnitEquipmentSet = (UnitEquipmentSet)this.hiddenUnitDesigns[i].UnitEquipmentSet.Clone();
            xmlSerializer.Serialize(writer.Writer, unit);
        }
        writer.WriteEndElement();
        writer.WriteEndElement();

        // When the version is below 9, both lists stay empty and the Armies element is written
        // with a count of 0.
        List<Army> nonKaijuArmies = new List<Army>();
        List<KaijuArmy> kaijuArmies = new List<KaijuArmy>();

        if (version >= 9)
        {
            for (int i = 0; i < this.armies.Count; i++)
            {
                Army army = this.armies[i];

                if (army is KaijuArmy)
                {
                    kaijuArmies.Add(army as KaijuArmy);
                }
                else
                {
                    nonKaijuArmies.Add(army);
                }
            }
        }

        writer.WriteStartElement("Armies");
        // The count covers only non-kaiju armies, which matches the plain Army instances that
        // ReadXml creates for this element.
        writer.WriteAttributeString<int>("Count", nonKaijuArmies.Count);
        for (int i = 0; i < nonKaijuArmies.Count; ++i)
        {
            if (nonKaijuArmies[i].UnitsCount == 0)
            {
                Diagnostics.LogWarning("Trying to save an army without units.");
            }
            IXmlSerializable army = nonKaijuArmies[i];
            // An army without units is only logged and is still written.
            writer.WriteElementSerializable(ref army);
        }
        writer.WriteEndElement();
        // The element is left out entirely when the list is null, which ReadXml tolerates from
        // version 4 onward. An empty list is written with Count 0, and ReadXml skips it.
        if (version >= 2 && this.delayedSolitaryUnitSpawnCommands != null)
        {
            writer.WriteStartElement("DelayedSolitaryUnitSpawnCommands");
            writer.WriteAttributeString<int>("Count", this.delayedSolitaryUnitSpawnCommands.Count);
            for (int i = 0; i < this.delayedSolitaryUnitSpawnCommands.Count; ++i)
            {
                // Only attributes are written, so each Command is an empty element that ReadXml
                // reads in place and then skips.
                writer.WriteStartElement("Command");
                writer.WriteAttributeString<ulong>("GarrisonGameEntityGUID", (ulong)this.delayedSolitaryUnitSpawnCommands[i].GarrisonGameEntityGUID);
                writer.WriteAttributeString<ulong>("GameEntityGUID", (ulong)this.delayedSolitaryUnitSpawnCommands[i].GameEntityGUID);
                writer.WriteAttributeString<short>("Row", this.delayedSolitaryUnitSpawnCommands[i].WorldPosition.Row);
                writer.WriteAttributeString<short>("Column", this.delayedSolitaryUnitSpawnCommands[i].WorldPosition.Column);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        if (version >= 5)
        {
            writer.WriteElementString<int>("TurnWhenLastBegun", this.TurnWhenLastBegun);
        }

        if (version >= 6)
        {
            writer.WriteElementString<bool>("LandUnitBuildOrPurchased", this.LandUnitBuildOrPurchased);
        }

        if(version >= 7)
        {
            writer.WriteElementString<int>("TurnWhenLastUnshiftedUnits", this.TurnWhenLastUnshiftedUnits);
        }
        if (version >= 8)
        {
            writer.WriteElementString<int>("TurnWhenLastImmolatedUnits", this.TurnWhenLastImmolatedUnits);
        }

        if (version >= 9)
        {
            // Written last to match ReadXml's final section. The element is written even with a
            // count of 0, because ReadXml at version 9 expects it to be there.
            writer.WriteStartElement("KaijuArmies");
            writer.WriteAttributeString<int>("Count", kaijuArmies.Count);
            for (int i = 0; i < kaijuArmies.Count; ++i)
            {
                if (kaijuArmies[i].UnitsCount == 0)
                {
                    Diagnostics.LogWarning("Trying to save an kiaju army without units.");
                }
                IXmlSerializable kaijuArmy = kaijuArmies[i];
                writer.WriteElementSerializable(ref kaijuArmy);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Returns false and logs at the first failed check. On success it may rewrite
    /// NumberOfActionPointsToSpend, sets order.EncounterGUID when the repository control is
    /// available, and may post an encounter order.
    /// </summary>
    private bool AttackPreprocessor(OrderAttack order)
    {
        if (!order.AttackerGUID.IsValid)
        {
            Diagnostics.LogError("Order preprocessing failed because the attacker guid is not valid.");
            return false;
        }

        IGameEntity gameEntity = null;
        if (!this.GameEntityRepositoryService.TryGetValue(order.AttackerGUID, out gameEntity))
        {
            Diagnostics.LogError("Order preprocessing failed because the attacker is not referenced (guid = {0:X8}).", order.AttackerGUID);
            return false;
        }
        // The order is refused if either the attacker or the defender GUID is already in any
        // battle encounter; this check only runs when the service can be enumerated.
        IBattleEncounterRepositoryService encounterRepositoryService = this.GameService.Game.Services.GetService<IBattleEncounterRepositoryService>();
        if (encounterRepositoryService != null)
        {
            IEnumerable<BattleEncounter> encounters = encounterRepositoryService as IEnumerable<BattleEncounter>;
            if (encounters != null && encounters.Any(encounter => {
                return encounter.IsGarrisonInEncounter(order.AttackerGUID) || encounter.IsGarrisonInEncounter(order.DefenderGUID);
            }))
            {
                Diagnostics.LogWarning("Order preprocessing failed because the attacker already in combat ");
                return false;
            }
        }
        // gameEntity still holds the attacker at this point; it is reused for the defender below.
        Army attacker = gameEntity as Army;
        if (attacker == null || !(attacker is IWorldPositionable))
        {
            Diagnostics.LogWarning("Order preprocessing failed because the attacker is either not an 'Army' or does not implement 'IWorldPositionable'.");
            return false;
        }
        // A negative cost means no cost was given. It is replaced with the cost of the attack army
        // action from the database, and it stays negative if that entry is not found.
        if (order.NumberOfActionPointsToSpend < 0f)
        {
            ArmyAction armyAction = null;
            IDatabase<ArmyAction> database = Cyrotor.Unity.Framework.Databases.GetDatabase<ArmyAction>(false);
            if (database != null && database.TryGetValue(ArmyAction_Attack.ReadOnlyName, out armyAction))
                order.NumberOfActionPointsToSpend = armyAction.GetCostInActionPoints();
        }
        // For example, a maximum of 3 with 2 already spent leaves 1, so a cost of 1 passes and a
        // cost of 1.5 fails. Entities that are not simulation wrappers skip this check.
        if (order.NumberOfActionPointsToSpend > 0f)
        {
            SimulationObjectWrapper simulationObject = gameEntity as SimulationObjectWrapper;
            if (simulationObject != null)
            {
                float maximumActionPoints = simulationObject.GetPropertyValue(SimulationProperties.MaximumNumberOfActionPoints);
                float actionPointsSpent = simulationObject.GetPropertyValue(SimulationProperties.ActionPointsSpent);
                if (order.NumberOfActionPointsToSpend > maximumActionPoints - actionPointsSpent)
                {
                    Diagnostics.LogWarning("Not enough action points.");
                    return false;
                }
            }
        }
        if (!order.DefenderGUID.IsValid)
        {
            Diagnostics.LogError("Order preprocessing failed because the defender guid is not valid.");
            return false;
        }

        if (!this.GameEntityRepositoryService.TryGetValue(order.DefenderGUID, out gameEntity))
        {
            Diagnostics.LogWarning("Order preprocessing failed because the defender is not referenced (guid = {0:X8}).", order.DefenderGUID);
            return false;
        }
        if (!(gameEntity is IWorldPositionable))
        {
            Diagnostics.LogError("Order preprocessing failed because the defender does not implement 'IWorldPositionable'.");
            return false;
        }
        Army army = gameEntity as Army;
        // This applies only when the defender is an army: a land army and a naval army cannot
        // attack each other.
        if (attacker != null && army != null && attacker.IsNaval != army.IsNaval)
        {
            Diagnostics.LogWarning("Order preprocessing failed because the defender is not a ship.");
            return false;
        }
        IWorldPositionable target = gameEntity as IWorldPositionable;
        int distance = this.WorldPositionningService.GetDistance(target.WorldPosition, attacker.WorldPosition);
        // A target that is not a fortress must be exactly one tile away; fortresses are checked
        // below against the fortress tile and each of their facilities.
        if (distance != 1 && !(gameEntity is Fortress))
        {
            Diagnostics.LogWarning("Order preprocessing failed because the distance between the attacker and the defender is not equal to 1 tile.(attacker = {0:X8}, defender = {1:X8}), distance = {2}.", order.AttackerGUID, order.DefenderGUID, distance);
            return false;
        }
        if (gameEntity is Fortress)
        {
            bool isAdjacent = false;
            Fortress fortress = gameEntity as Fortress;
            distance = this.WorldPositionningService.GetDistance(fortress.WorldPosition, attacker.WorldPosition);
            if (distance == 1)
            {
                target = fortress;
                isAdjacent = true;
            }
            // Each adjacent facility replaces the target, so when several are adjacent the last
            // one in the list wins, and it becomes the tile used in the passability check.
            for (int index = 0; index < fortress.Facilities.Count; ++index)
            {
                distance = this.WorldPositionningService.GetDistance(fortress.Facilities[index].WorldPosition, attacker.WorldPosition);
                if (distance == 1)
                {
                    target = fortress.Facilities[index];
                    isAdjacent = true;
                }
            }
            if (!isAdjacent)
            {
                Diagnostics.LogWarning("Order preprocessing failed because the distance between the attacker and the defender is not equal to 1 tile.(attacker = {0:X8}, defender = {1:X8}).", order.AttackerGUID, order.DefenderGUID);
                return false;
            }
        }
        // canAttack is true when there is no foreign affairs agency. It is enforced only for major
        // empires' non-privateer armies, but it is passed to every encounter order created below.
        bool canAttack = true;
        DepartmentOfForeignAffairs departmentOfForeignAffairs = this.Empire.GetAgency<DepartmentOfForeignAffairs>();
        if (departmentOfForeignAffairs != null)
            canAttack = departmentOfForeignAffairs.CanAttack(gameEntity);
        if (this.Empire is MajorEmpire && !attacker.IsPrivateers)
        {
            Diagnostics.Assert(departmentOfForeignAffairs != null);
            if (!canAttack)
            {
                Diagnostics.LogWarning("Order preprocessing failed because the diplomatic relation doesn't authorize the attack.(attacker = {0:X8}, defender = {1:X8}).", order.AttackerGUID, order.DefenderGUID);
                return false;
            }
        }
        // Passability is checked from the attacker's tile to the chosen target tile, which for a
        // fortress may be one of its facilities.
        if (!this.PathfindingService.IsTransitionPassable(attacker.WorldPosition, target.WorldPosition, (IPathfindingContextProvider)attacker, OrderAttack.AttackFlags, (PathfindingWorldContext)null))
        {
            Diagnostics.LogWarning("Order preprocessing failed because the transition between the attacker and the defender is not passable.(attacker = {0:X8}, defender = {1:X8}).", order.AttackerGUID, order.DefenderGUID);
            return false;
        }
        DepartmentOfTransportation departmentOfTransportation = this.Empire.GetAgency<DepartmentOfTransportation>();
        if (departmentOfTransportation != null)
        {
            // A go-to instruction of the attacker that is still moving is cancelled here, before
            // the same-side and siege checks further down, which can still refuse the order.
            ArmyGoToInstruction goToInstruction = departmentOfTransportation.ArmiesWithPendingGoToInstructions.Find(match =>
            {
                return match.ArmyGUID == attacker.GUID;
            });
            if (goToInstruction != null && goToInstruction.IsMoving)
                goToInstruction.Cancel(false);
        }
        IPlayerControllerRepositoryService playerControllerRepositoryService = this.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
        IPlayerControllerRepositoryControl repositoryControl = playerControllerRepositoryService as IPlayerControllerRepositoryControl;
        // Without the repository control, no encounter GUID is generated and no order is posted,
        // yet the method still returns true.
        if (repositoryControl != null)
        {
            // Encounter orders go to the controller registered under the id server; if that
            // controller is missing, the GUID is still generated but no encounter order is posted.
            PlayerController playerControllerById = repositoryControl.GetPlayerControllerById((StaticString)"server");
            order.EncounterGUID = this.GameEntityRepositoryService.GenerateGUID();
            if (gameEntity is District)
            {
                District district = gameEntity as District;
                IGarrison city = district.City;
                if (city.Empire == attacker.Empire)
                {
                    Diagnostics.LogWarning("Order preprocessing failed because the defender and attacker are on the same side!");
                    return false;
                }
                // A city besieged by another empire can only be assaulted by the empire besieging
                // it.
                if (district.City.BesiegingEmpire != null && district.City.BesiegingEmpire != attacker.Empire)
                {
                    Diagnostics.LogWarning("Order preprocessing failed because the city is besieged by someone else.");
                    return false;
                }

                DepartmentOfDefense cityDefense = city.Empire.GetAgency<DepartmentOfDefense>();
                // The defending garrison starts as the city itself. The first land army of the
                // city's empire that stands on one of this city's non-exploitation districts takes
                // its place.
                for (int index = 0; index < cityDefense.Armies.Count; ++index)
                {
                    if (!cityDefense.armies[index].IsNaval)
                    {
                        if (district.City.Districts.Any((District match) => match.Type != DistrictType.Exploitation && match.WorldPosition == cityDefense.armies[index].WorldPosition))
                        {
                            city = cityDefense.armies[index];
                            break;
                        }
                    }
                }
                if (playerControllerById != null)
                {
                    // The fight is simulated only when both sides are controlled by AI; otherwise
                    // it is manual.
                    bool isSimulation = attacker.Empire.IsControlledByAI && city.Empire.IsControlledByAI;
                    EncounterOptionChoice encounterOptionChoice = EncounterOptionChoice.Manual;
                    if (isSimulation)
                        encounterOptionChoice = EncounterOptionChoice.Simulated;
                    // Both the army or city chosen above as defender and the city's militia are
                    // passed to the order, along with canAttack and the encounter option.
                    OrderCreateCityAssaultEncounter cityAssaultEncounter = new OrderCreateCityAssaultEncounter(order.EncounterGUID, attacker.GUID, city.GUID, district.City.GUID, district.City.Militia.GUID, false, canAttack, encounterOptionChoice);
                    playerControllerById.PostOrder(cityAssaultEncounter);
                }
            }
            else
            {
                IGarrison defender = null;
                // A kaiju target is fought through the garrison returned by GetActiveTroops; if
                // that is null, the order is refused just below.
                if (gameEntity is Kaiju)
                {
                    Kaiju kaiju = gameEntity as Kaiju;

                    defender = kaiju.GetActiveTroops();
                }
                else
                {
                    defender = gameEntity as IGarrison;
                }
                if (defender == null)
                {
                    Diagnostics.LogError("Order preprocessing failed because the defender does not implement 'IGarrison'.");
                    return false;
                }
                if (defender.Empire == attacker.Empire)
                {
                    Diagnostics.LogWarning("Order preprocessing failed because the defender and attacker are on the same side!");
                    return false;
                }
                if (playerControllerById != null)
                {
                    // As for cities, the fight is simulated only when both empires are controlled
                    // by AI.
                    bool isSimulation = attacker.Empire.IsControlledByAI && defender.Empire.IsControlledByAI;
                    bool instant = false;
                    EncounterOptionChoice encounterOptionChoice = EncounterOptionChoice.Manual;
                    if (isSimulation)
                        encounterOptionChoice = EncounterOptionChoice.Simulated;
                    OrderCreateEncounter createEncounter = new OrderCreateEncounter(order.EncounterGUID, attacker.GUID, defender.GUID, instant, canAttack, encounterOptionChoice);
                    playerControllerById.PostOrder(createEncounter);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The tiles next to a garrison where a new army may stand: land tiles of the world where no
    /// army stands.
    /// </summary>
    public static List<WorldPosition> GetAvailablePositionsForArmyCreation(Garrison garrison)
    {
        IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
        WorldPosition origin = ((IGameEntityWithWorldPosition)garrison).WorldPosition;
        List<WorldPosition> positions = new List<WorldPosition>();
        // Each orientation from 0 up to WorldOrientation.Count gives one neighbour at distance 1.
        // Invalid tiles, water tiles and tiles with an army are skipped, so the list can be empty.
        for (int orientation = 0; orientation < (int)WorldOrientation.Count; orientation++)
        {
            WorldPosition neighbour = worldPositionningService.GetNeighbourTile(origin, (WorldOrientation)orientation, 1);
            if (neighbour.IsValid && !worldPositionningService.IsWaterTile(neighbour) && worldPositionningService.GetArmyAtPosition(neighbour) == null)
            {
                positions.Add(neighbour);
            }
        }
        return positions;
    }
}
