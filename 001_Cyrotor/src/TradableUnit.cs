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

/// <summary>
/// A unit or hero offered on the market, identified by its design barcode and its entity GUID so
/// the buyer can be given the same unit.
/// </summary>
public class TradableUnit : Tradable, ITradableWithOrigin, IXmlSerializable
{
    public static StaticString ReadOnlyCategory = new StaticString("TradableUnit");

    public static StaticString ReadOnlyMercenary = new StaticString("Mercenary");

    public static StaticString ReadOnlyNeutral = new StaticString("TradableUnitNeutral");

    public static StaticString ReadOnlyNeutralSeafaring = new StaticString("TradableUnitNeutralSeafaring");

    public static StaticString ReadOnlyHeroCategory = new StaticString("TradableHero");

    public static StaticString ReadOnlyHero = new StaticString("TradableHero");

    public static StaticString ReadOnlyHeroExclusive = new StaticString("TradableHeroExclusive");

    public TradableUnit()
    {
        this.LastKnownOrigin = TradableOrigin.Undefined;
    }

    public ulong Barcode { get; set; }

    public GameEntityGUID GameEntityGUID { get; set; }

    public TradableOrigin LastKnownOrigin { get; set; }

    public short Level { get; set; }

    /// <summary>
    /// Heroes use the hero category definition, other units the unit category. If the category has
    /// no definition the price is 0.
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
            float num = Tradable.GetUnitPrice(tradableCategoryDefinition, value);
            // Applying Quantity
            return Tradable.ApplySalesTaxes(num * quantity, transactionType, empire);
        }
        return 0f;
    }

    /// <summary>
    /// The design price is scaled by level. For example, a design price of 100 at level 2 with a
    /// multiplier of 0.25 gives 100 * 1.5 = 150. If the design has no price, the value stays 0
    /// whatever the level.
    /// </summary>
    public static float GetValue(Unit unit)
    {
        float num = 0f;
        float num2 = 0f;
        if (UnitDesign.TryGetUnitPrice(unit.UnitDesign, out num2))
        {
            num += num2;
        }
        num *= 1f + (float)unit.Level * Tradable.UnitLevelMultiplier;
        return num;
    }

    /// <summary>
    /// The field order must match Serialize exactly: barcode, GUID, origin as a signed byte, then
    /// level.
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
    /// Moves the traded unit to the buyer. Optional parameters are a target garrison, then a world
    /// position and a GUID for a new army. Returns true only once the unit is registered in the
    /// entity repository.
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
            IGameService service = Services.GetService<IGameService>();
            if (service != null && service.Game != null)
            {
                ITradeManagementService service2 = service.Game.Services.GetService<ITradeManagementService>();
                if (service2 == null)
                {
                    return false;
                }

                UnitDesign unitDesign = null;
                DepartmentOfDefense agency2 = empire.GetAgency<DepartmentOfDefense>();
                if (agency2 != null)
                {
                    // A mercenary design the empire already has is reused, so buying the same
                    // design twice does not register it twice.
                    unitDesign = agency2.UnitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable().FirstOrDefault(iterator => iterator.Barcode == this.Barcode && iterator.Tags.Contains(TradableUnit.ReadOnlyMercenary));
                }

                if (unitDesign == null)
                {
                    // When no mercenary design exists yet, the trade service copy is registered as
                    // hidden and tagged, so it stays out of the empire's normal build list.
                    service2.TryRetrieveUnitDesign(this.Barcode, out unitDesign);
                    if (unitDesign != null)
                    {
                        // agency2 is not checked for null here, unlike the lookup above.
                        unitDesign = agency2.RegisterUnitDesign(unitDesign, DepartmentOfDefense.UnitDesignState.Hidden);
                        unitDesign.Barcode = this.Barcode;
                        unitDesign.Tags.AddTag(TradableUnit.ReadOnlyMercenary);
                    }
                }

                if (unitDesign != null)
                {
                    Unit unit;
                    if (service2.TryRetrieveUnit(this.GameEntityGUID, out unit))
                    {
                        Diagnostics.Assert(unit.UnitDesign.Barcode == unitDesign.Barcode);
                        // The unit takes the buyer's registered design in place of the one it
                        // carried before.
                        unit.UnitDesign = unitDesign;
                        unit.SimulationObject.Tags.AddTag(TradableUnit.ReadOnlyMercenary);
                        IGarrison garrison = agency.MainCity;
                        // An explicit garrison in parameters[0] overrides the main city default.
                        if (parameters != null && parameters.Length > 0)
                        {
                            garrison = (parameters[0] as IGarrison);
                            Diagnostics.Assert(garrison != null);
                        }

                        Army army = null;
                        // Solitary units get a new army of their own at the given position. On
                        // unfrozen water they start embarked, with sails set.
                        if (unitDesign.Tags.Contains(DownloadableContent9.TagSolitary) && parameters.Length > 2)
                        {
                            WorldPosition worldPosition = (WorldPosition)parameters[1];
                            GameEntityGUID guid = (GameEntityGUID)parameters[2];
                            if (worldPosition.IsValid && guid.IsValid && agency2.CreateArmy(guid, null, worldPosition, out army, false, true))
                            {
                                garrison = army;
                                IWorldPositionningService service3 = service.Game.Services.GetService<IWorldPositionningService>();
                                if (service3 != null)
                                {
                                    if (service3.IsWaterTile(army.WorldPosition) && !service3.IsFrozenWaterTile(army.WorldPosition))
                                    {
                                        unit.SwitchToEmbarkedUnit(true);
                                        army.SetSails();
                                    }
                                }
                            }
                        }

                        // Seafaring units need a position. With a valid GUID a new army is created
                        // there. Without one, the army already at that position receives the unit.
                        if (unitDesign.UnitBodyDefinition.Tags.Contains(DownloadableContent16.TagSeafaring))
                        {
                            if (parameters.Length > 2)
                            {
                                WorldPosition worldPosition2 = (WorldPosition)parameters[1];
                                GameEntityGUID guid2 = (GameEntityGUID)parameters[2];
                                if (worldPosition2.IsValid)
                                {
                                    if (guid2.IsValid)
                                    {
                                        if (agency2.CreateArmy(guid2, null, worldPosition2, out army, false, true))
                                        {
                                            garrison = army;
                                        }
                                    }
                                    else
                                    {
                                        IWorldPositionningService service4 = service.Game.Services.GetService<IWorldPositionningService>();
                                        garrison = service4.GetArmyAtPosition(worldPosition2);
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
                            garrison.AddUnit(unit);
                            unit.Refresh(true);
                            unit.UpdateExperienceReward(empire);
                            unit.UpdateShiftingForm();
                            if (army != null)
                            {
                                army.ClientLocalizedName = agency2.GenerateArmyClientLocalizedName(army);
                            }
                            // Only land units that are not settlers count as a land unit build or
                            // purchase.
                            if (!unitDesign.UnitBodyDefinition.Tags.Contains(DownloadableContent16.TagSeafaring) && !unitDesign.UnitBodyDefinition.Tags.Contains("Settler") && agency2 != null)
                            {
                                agency2.LandUnitBuildOrPurchased = true;
                            }
                            IGameEntityRepositoryService service5 = service.Game.Services.GetService<IGameEntityRepositoryService>();
                            if (service5 != null)
                            {
                                service5.Register(unit);
                                // A newly created army must be registered alongside its unit.
                                if (garrison is Army && garrison == army)
                                {
                                    service5.Register(garrison);
                                    army.SetSails();
                                }
                                SimulationObjectWrapper simulationObjectWrapper = garrison as SimulationObjectWrapper;
                                if (simulationObjectWrapper != null)
                                {
                                    simulationObjectWrapper.Refresh(false);
                                }

                                return true;
                            }
                            // Without a repository the unit is taken back out of the garrison, so
                            // a failed allocation leaves it unattached.
                            garrison.RemoveUnit(unit);
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Prefers the design name when a GUI element exists for it, else the localized name. Hero
    /// profiles always use the profile's localized name. Returns false when no design is found.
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
    /// The XML element order here differs from the order in the binary format.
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
    /// Must stay in the same order as Deserialize.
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
    /// Looks in the trade service first, then in every registered design of the empire, matching on
    /// barcode only.
    /// </summary>
    private bool TryGetUnitDesign(Empire empire, out UnitDesign unitDesign)
    {
        IGameService service = Services.GetService<IGameService>();
        if (service != null && service.Game != null)
        {
            ITradeManagementService service2 = service.Game.Services.GetService<ITradeManagementService>();
            if (service2 != null && service2.TryRetrieveUnitDesign(this.Barcode, out unitDesign))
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
