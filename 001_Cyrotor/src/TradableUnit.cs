/*
 * Represents a unit offered through trade, identified by design barcode, entity GUID, level and
 * last known origin. GetValue prices a unit from its design price scaled by level.
 * GetPriceWithSalesTaxes runs that value through the hero or unit tradable category and then
 * through sales taxes. TryAllocateTo gives a bought unit to an empire: it finds or registers the
 * empire's mercenary copy of the design, takes the unit from the trade management service, picks
 * or creates a garrison, adds the unit and registers it. Binary and XML forms carry the same four
 * fields, but in different orders.
 */
using System;
using System.IO;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Xml;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

public class TradableUnit : Tradable, ITradableWithOrigin, IXmlSerializable
{
    public static StaticString ReadOnlyCategory = new StaticString("TradableUnit");

    public static StaticString ReadOnlyMercenary = new StaticString("Mercenary");

    public static StaticString ReadOnlyNeutral = new StaticString("TradableUnitNeutral");

    public static StaticString ReadOnlyNeutralSeafaring = new StaticString("TradableUnitNeutralSeafaring");

    /// <summary>
    /// ReadOnlyHeroCategory and ReadOnlyHero hold the same string "TradableHero".
    /// </summary>
    public static StaticString ReadOnlyHeroCategory = new StaticString("TradableHero");

    public static StaticString ReadOnlyHero = new StaticString("TradableHero");

    public static StaticString ReadOnlyHeroExclusive = new StaticString("TradableHeroExclusive");

    public TradableUnit()
    {
        // Stays Undefined until set or read from a saved form.
        this.LastKnownOrigin = TradableOrigin.Undefined;
    }

    /// <summary>
    /// Matches UnitDesign.Barcode. TryAllocateTo and TryGetUnitDesign use it to find the design.
    /// </summary>
    public ulong Barcode { get; set; }

    public GameEntityGUID GameEntityGUID { get; set; }

    public TradableOrigin LastKnownOrigin { get; set; }

    public short Level { get; set; }

    /// <summary>
    /// A design that is a UnitProfile with IsHero uses the hero category, and every other unit uses
    /// the unit category. GetValue's result goes through the category's unit price, is multiplied
    /// by quantity and is then taxed. Returns 0 when the category is missing from the database.
    /// </summary>
    public static float GetPriceWithSalesTaxes(Unit unit, TradableTransactionType transactionType, Empire empire, float quantity = 1f)
    {
        TradableCategoryDefinition tradableCategoryDefinition;
        IDatabase<TradableCategoryDefinition> database = Databases.GetDatabase<TradableCategoryDefinition>(false);
        Diagnostics.Assert(database != null);
        StaticString category = TradableUnit.ReadOnlyCategory;
        UnitProfile unitProfile = unit.UnitDesign as UnitProfile;
        if (unitProfile != null && unitProfile.IsHero)
        {
            category = TradableHero.ReadOnlyCategory;
        }
        if (database.TryGetValue(category, out tradableCategoryDefinition))
        {
            float value = TradableUnit.GetValue(unit);
            // Applying Category
            float unitPrice = Tradable.GetUnitPrice(tradableCategoryDefinition, value);
            // Applying Quantity
            return Tradable.ApplySalesTaxes(unitPrice * quantity, transactionType, empire);
        }
        return 0f;
    }

    /// <summary>
    /// Starts at 0 and adds the design price only when TryGetUnitPrice succeeds, so a design with
    /// no price yields 0 at any level. A price of 100 at level 2 becomes 100 × (1 + 2 ×
    /// UnitLevelMultiplier), and level 0 leaves 100.
    /// </summary>
    public static float GetValue(Unit unit)
    {
        float value = 0f;
        float designPrice = 0f;
        if (UnitDesign.TryGetUnitPrice(unit.UnitDesign, out designPrice))
        {
            value += designPrice;
        }
        value *= 1f + (float)unit.Level * Tradable.UnitLevelMultiplier;
        return value;
    }

    /// <summary>
    /// Must read in the exact order Serialize writes: base fields, Barcode, GUID, origin as a
    /// signed byte, then level as Int16.
    /// </summary>
    public override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);
        this.Barcode = reader.ReadUInt64();
        this.GameEntityGUID = (GameEntityGUID)reader.ReadUInt64();
        this.LastKnownOrigin = (TradableOrigin)reader.ReadSByte();
        this.Level = reader.ReadInt16();
    }

    /// <summary>
    /// Returns true only once the unit sits in a garrison and is registered. It returns false when
    /// any of these is missing: the interior department, the game, the trade service, the design,
    /// the unit, the garrison or the repository service.
    /// </summary>
    public override bool TryAllocateTo(Empire empire, float quantity, params object[] parameters)
    {
        if (empire == null)
        {
            throw new NullReferenceException("empire");
        }

        DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
        if (agency != null)
        {
            IGameService gameService = Services.GetService<IGameService>();
            if (gameService != null && gameService.Game != null)
            {
                ITradeManagementService tradeManagementService = gameService.Game.Services.GetService<ITradeManagementService>();
                if (tradeManagementService == null)
                {
                    return false;
                }

                UnitDesign unitDesign = null;
                DepartmentOfDefense departmentOfDefense = empire.GetAgency<DepartmentOfDefense>();
                if (departmentOfDefense != null)
                {
                    // Reuses a design this empire already registered as a mercenary with the same
                    // barcode, so buying the same design twice does not register it twice.
                    unitDesign = departmentOfDefense.UnitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable().FirstOrDefault(iterator => iterator.Barcode == this.Barcode && iterator.Tags.Contains(TradableUnit.ReadOnlyMercenary));
                }

                if (unitDesign == null)
                {
                    // Otherwise it takes the design from the trade service and registers it as
                    // hidden. It stamps the barcode and mercenary tag so the lookup above finds it
                    // next time.
                    tradeManagementService.TryRetrieveUnitDesign(this.Barcode, out unitDesign);
                    if (unitDesign != null)
                    {
                        // departmentOfDefense is not checked for null here, unlike the lookup above.
                        unitDesign = departmentOfDefense.RegisterUnitDesign(unitDesign, DepartmentOfDefense.UnitDesignState.Hidden);
                        unitDesign.Barcode = this.Barcode;
                        unitDesign.Tags.AddTag(TradableUnit.ReadOnlyMercenary);
                    }
                }

                if (unitDesign != null)
                {
                    Unit unit;
                    // The unit must still be held by the trade service under its GUID. Otherwise
                    // nothing is placed.
                    if (tradeManagementService.TryRetrieveUnit(this.GameEntityGUID, out unit))
                    {
                        Diagnostics.Assert(unit.UnitDesign.Barcode == unitDesign.Barcode);
                        // The unit is moved onto the empire's own copy of the design, which the
                        // assert expects to share its barcode.
                        unit.UnitDesign = unitDesign;
                        unit.SimulationObject.Tags.AddTag(TradableUnit.ReadOnlyMercenary);
                        // The destination defaults to the main city. A first parameter overrides
                        // it, and a value that is not an IGarrison becomes null and trips the
                        // assert.
                        IGarrison garrison = agency.MainCity;
                        if (parameters != null && parameters.Length > 0)
                        {
                            garrison = (parameters[0] as IGarrison);
                            Diagnostics.Assert(garrison != null);
                        }

                        Army army = null;
                        // A solitary design whose parameters carry a position and a GUID gets a
                        // new army there. On unfrozen water the unit embarks and the army sets
                        // sails.
                        if (unitDesign.Tags.Contains(DownloadableContent9.TagSolitary) && parameters.Length > 2)
                        {
                            WorldPosition worldPosition = (WorldPosition)parameters[1];
                            GameEntityGUID guid = (GameEntityGUID)parameters[2];
                            if (worldPosition.IsValid && guid.IsValid && departmentOfDefense.CreateArmy(guid, null, worldPosition, out army, false, true))
                            {
                                garrison = army;
                                IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                                if (worldPositionningService != null)
                                {
                                    if (worldPositionningService.IsWaterTile(army.WorldPosition) && !worldPositionningService.IsFrozenWaterTile(army.WorldPosition))
                                    {
                                        unit.SwitchToEmbarkedUnit(true);
                                        army.SetSails();
                                    }
                                }
                            }
                        }

                        // For seafaring bodies, a valid GUID creates an army at the position. An
                        // invalid GUID instead joins the army already at that position. An invalid
                        // position keeps the earlier garrison.
                        if (unitDesign.UnitBodyDefinition.Tags.Contains(DownloadableContent16.TagSeafaring))
                        {
                            if (parameters.Length > 2)
                            {
                                WorldPosition worldPosition = (WorldPosition)parameters[1];
                                GameEntityGUID guid = (GameEntityGUID)parameters[2];
                                if (worldPosition.IsValid)
                                {
                                    if (guid.IsValid)
                                    {
                                        if (departmentOfDefense.CreateArmy(guid, null, worldPosition, out army, false, true))
                                        {
                                            garrison = army;
                                        }
                                    }
                                    else
                                    {
                                        IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
                                        garrison = worldPositionningService.GetArmyAtPosition(worldPosition);
                                    }
                                }
                            }
                        }
                        else if (garrison is Fortress)
                        {
                            unit.SwitchToEmbarkedUnit(true);
                        }

                        if (garrison != null)
                        {
                            // The unit is refreshed and its experience reward and shifting form
                            // updated only after it joins the garrison.
                            garrison.AddUnit(unit);
                            unit.Refresh(true);
                            unit.UpdateExperienceReward(empire);
                            unit.UpdateShiftingForm();
                            if (army != null)
                            {
                                // Only an army created above gets a generated name.
                                army.ClientLocalizedName = departmentOfDefense.GenerateArmyClientLocalizedName(army);
                            }
                            // Settler-tagged and seafaring bodies do not count as land units here.
                            if (!unitDesign.UnitBodyDefinition.Tags.Contains(DownloadableContent16.TagSeafaring) && !unitDesign.UnitBodyDefinition.Tags.Contains("Settler") && departmentOfDefense != null)
                            {
                                departmentOfDefense.LandUnitBuildOrPurchased = true;
                            }
                            IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
                            if (gameEntityRepositoryService != null)
                            {
                                gameEntityRepositoryService.Register(unit);
                                // The army is registered only when it is the one created above. An
                                // existing army found by position is skipped.
                                if (garrison is Army && garrison == army)
                                {
                                    gameEntityRepositoryService.Register(garrison);
                                    army.SetSails();
                                }
                                // A garrison that is a SimulationObjectWrapper is refreshed once
                                // the unit has been added and registered.
                                SimulationObjectWrapper simulationObjectWrapper = garrison as SimulationObjectWrapper;
                                if (simulationObjectWrapper != null)
                                {
                                    simulationObjectWrapper.Refresh(false);
                                }

                                return true;
                            }
                            // Without the repository service, the add is undone and the call falls
                            // through to false.
                            garrison.RemoveUnit(unit);
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Starts from the design's Name. If the GUI helper has no element by that name, the localized
    /// name is used instead, and a UnitProfile's LocalizedName overrides both. Returns false when
    /// no design is found or the name ends up empty.
    /// </summary>
    public override bool TryGetReferenceName(Empire empire, out string referenceName)
    {
        referenceName = string.Empty;
        UnitDesign unitDesign;
        if (this.TryGetUnitDesign(empire, out unitDesign))
        {
            referenceName = unitDesign.Name;
            IGuiPanelHelper guiPanelHelper = Services.GetService<IGuiService>().GuiPanelHelper;
            GuiElement guiElement;
            if (!guiPanelHelper.TryGetGuiElement(unitDesign.Name, out guiElement))
            {
                referenceName = unitDesign.LocalizedName;
            }
            UnitProfile unitProfile = unitDesign as UnitProfile;
            if (unitProfile != null)
            {
                referenceName = unitProfile.LocalizedName;
            }
        }

        return referenceName != string.Empty;
    }

    /// <summary>
    /// Order must match WriteXml: GUID, Barcode, Level, then Origin. It differs from the binary
    /// order.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
        base.ReadXml(reader);
        this.GameEntityGUID = (GameEntityGUID)reader.ReadElementString<ulong>("GameEntityGUID");
        this.Barcode = reader.ReadElementString<ulong>("Barcode");
        this.Level = reader.ReadElementString<short>("Level");
        this.LastKnownOrigin = (TradableOrigin)reader.ReadElementString<sbyte>("Origin");
    }

    /// <summary>
    /// Mirrors Deserialize field for field: base, Barcode, GUID as ulong, origin as sbyte, Level.
    /// </summary>
    public override void Serialize(BinaryWriter writer)
    {
        base.Serialize(writer);
        writer.Write(this.Barcode);
        writer.Write((ulong)this.GameEntityGUID);
        writer.Write((sbyte)this.LastKnownOrigin);
        writer.Write(this.Level);
    }

    public override void WriteXml(XmlWriter writer)
    {
        base.WriteXml(writer);
        writer.WriteElementString<ulong>("GameEntityGUID", (ulong)this.GameEntityGUID);
        writer.WriteElementString<ulong>("Barcode", this.Barcode);
        writer.WriteElementString<short>("Level", this.Level);
        writer.WriteElementString<sbyte>("Origin", (sbyte)this.LastKnownOrigin);
    }

    /// <summary>
    /// Looks in the trade service first, then in the empire's registered designs by barcode. Unlike
    /// TryAllocateTo, that second lookup does not require the mercenary tag.
    /// </summary>
    private bool TryGetUnitDesign(Empire empire, out UnitDesign unitDesign)
    {
        IGameService gameService = Services.GetService<IGameService>();
        if (gameService != null && gameService.Game != null)
        {
            ITradeManagementService tradeManagementService = gameService.Game.Services.GetService<ITradeManagementService>();
            if (tradeManagementService != null && tradeManagementService.TryRetrieveUnitDesign(this.Barcode, out unitDesign))
            {
                return true;
            }
            DepartmentOfDefense agency = empire.GetAgency<DepartmentOfDefense>();
            if (agency != null)
            {
                unitDesign = agency.UnitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable().FirstOrDefault(iterator => iterator.Barcode == this.Barcode);
                if (unitDesign != null)
                {
                    return true;
                }
            }
        }

        unitDesign = null;
        return false;
    }
}
