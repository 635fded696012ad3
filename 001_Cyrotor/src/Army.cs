/*
 * Represents a group of units on the world map: it tracks the army's tile, path, orientation and
 * estimated arrival time, and keeps the shared armies grid map in step whenever the tile changes.
 * Statuses such as earthquaker, privateers, catspaw and camouflage live as descriptors or tags on
 * the simulation object, and each change raises an event so listeners can react. GenerateContext
 * turns unit tags, hero skills and the current season into movement capacities for pathfinding.
 * The list of map boosts is rebuilt from the units whenever a unit or the hero changes. WriteXml
 * always writes version 6, and ReadXml also accepts older versions by reading each later field
 * only when the version is high enough.
 */
using Cyrotor;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Utilities.Maps;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using IXmlSerializable = Cyrotor.Xml.Serialization.IXmlSerializable;

public class Army : Garrison, IXmlSerializable, IPathfindingContextProvider, ILineOfSightEntity, IGarrison, IRegionalEffectsConcerned<IRegionalEffectsConcernedGameEntity>, IGarrisonWithPosition, IGameEntity, IGameEntityWithEmpire, IGameEntityWithLineOfSight, IGameEntityWithWorldPosition, ILockableTarget, IRegionalEffectsConcernedGameEntity, IWorldPositionable, IAttributeFeatureProvider, ICategoryProvider, IPropertyEffectFeatureProvider
{
	/// <summary>
	/// Only one automatic action can be active at a time; IsAutoExploring and IsGuarding are views
	/// over CurrentAutoAction, so turning one on replaces the other.
	/// </summary>
	public enum AutoActionsEnum
	{
		None,
		AutoExplore,
		Guard
	}

	public delegate void EarthquakerStatusChangedSignature();

	/// <summary>
	/// Returned as the entity category by ICategoryProvider.Category.
	/// </summary>
	public static readonly StaticString ReadOnlyCategory = new StaticString("Army");

	/// <summary>
	/// Used both as the tag that IsPrivateers checks and as the descriptor key that SetPrivaters
	/// looks up.
	/// </summary>
	public static readonly StaticString ReadOnlyPrivateers = new StaticString("Privateers");

	/// <summary>
	/// Used both as the tag that HasCatspaw checks and as the descriptor key that SetCatspaw looks
	/// up.
	/// </summary>
	public static readonly StaticString ReadOnlyCatspaw = new StaticString("Catspaw");

	public static readonly StaticString TagCamouflaged = new StaticString("Camouflaged");

	/// <summary>
	/// Looked up lazily by the first SetEarthquakerStatus call; if the lookup fails it stays null
	/// and the lookup is tried again on the next call.
	/// </summary>
	private SimulationDescriptor armyStatusEarthquakerDescriptor;

	/// <summary>
	/// Fetched from the world atlas on the first position change; the army writes itself into its
	/// tile and clears the tile it leaves, and Dispose clears its last tile.
	/// </summary>
	private GridMap<Army> armiesMap;

	/// <summary>
	/// Vision range and height seen at the last refresh; Army_Refreshed compares against these so
	/// line of sight is marked dirty only when a value really changes.
	/// </summary>
	private int lastLineOfSightRange;

	private int lastLineOfSightHeight;

	private GameEntityGUID guid;

	private List<RegionalEffect> regionalEffects = new List<RegionalEffect>();

	private string userDefinedName;

	/// <summary>
	/// GUIDs of the entities currently locking this army; each is stored at most once, and IsLocked
	/// is true while the list is not empty.
	/// </summary>
	private List<ulong> lockedByEntities = new List<ulong>();

	/// <summary>
	/// Reused by GenerateContext across calls as long as the owning empire is unchanged.
	/// </summary>
	private PathfindingContext pathfindingContext;

	/// <summary>
	/// Starts as Invalid so that the first position change has no previous tile to clear in the
	/// armies map.
	/// </summary>
	protected WorldPosition worldPosition = WorldPosition.Invalid;

	private AutoActionsEnum currentAutoAction = AutoActionsEnum.None;

	public event EarthquakerStatusChangedSignature EarthquakerStatusChanged;

	public event Action<IRegionalEffectsConcernedGameEntity> RefreshAppliedRegionEffects;

	public event EventHandler<ArmyActionEventArgs> ArmyAction;

	public event EventHandler Army_OnMoveStop;

	public event EventHandler CamouflageChange;

	public event EventHandler PrivateersStateChange;

	public event EventHandler SailsChange;

	public event EventHandler<ArmyShiftingFormChangeEventArgs> ShiftingFormChange;

	public event EventHandler<ArmyWorldPathChangeEventArgs> WorldPathChange;

	public event EventHandler<ArmyWorldPositionChangeEventArgs> WorldPositionChange;

	public event EventHandler<ArmyForcedWorldOrientationChangeEventArgs> ForcedWorldOrientationChange;

	public event EventHandler AutoActionChange;

	public event EventHandler<ArmyMapBoostChangeEventArgs> MapBoostChange;

	public event EventHandler<ArmyUnitsImmolatedEventArgs> Army_OnUnitsImmolated;

	/// <summary>
	/// Starts from the owner's ArmiesInfiltrationBits when the owner is a MajorEmpire, otherwise
	/// from 0. While aspirating, it ORs in the bits of the empire that owns the target's colonized
	/// region, unless that owner is this army's own empire. Example: ArmiesInfiltrationBits 0x1,
	/// own Bits 0x2, region owner Bits 0x4 gives 0x5.
	/// </summary>
	int ILineOfSightEntity.EmpireInfiltrationBits
	{
		get
		{
			int infiltrationBits = 0;
			if (base.Empire is MajorEmpire)
			{
				infiltrationBits = ((MajorEmpire)base.Empire).ArmiesInfiltrationBits;
			}
			if (IsAspirating)
			{
				IGameService gameService = Services.GetService<IGameService>();
				Diagnostics.Assert(gameService != null);
				IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
				Diagnostics.Assert(gameEntityRepositoryService != null);
				IGameEntity value = null;
				PointOfInterest pointOfInterest = null;
				// The aspirate target is resolved through the entity repository; if it is not
				// found, no extra bits are added.
				if (gameEntityRepositoryService.TryGetValue(AspirateTarget, out value))
				{
					pointOfInterest = (value as PointOfInterest);
					if (pointOfInterest.Region.IsRegionColonized() && pointOfInterest.Region.Owner != null)
					{
						int bits = pointOfInterest.Region.Owner.Bits;
						// Aspirating inside a region owned by one's own empire adds nothing.
						if (bits != base.Empire.Bits)
						{
							infiltrationBits |= bits;
						}
					}
				}
			}
			return infiltrationBits;
		}
	}

	/// <summary>
	/// Fog is ignored only when the IgnoreFog property is strictly positive.
	/// </summary>
	bool ILineOfSightEntity.IgnoreFog => base.SimulationObject.GetPropertyValue(new StaticString("IgnoreFog")) > 0f;

	StaticString ICategoryProvider.Category => ReadOnlyCategory;

	StaticString ICategoryProvider.SubCategory => StaticString.Empty;

	float IAttributeFeatureProvider.GetAttributeValue(StaticString attributeName)
	{
		return GetPropertyValue(attributeName);
	}

	/// <summary>
	/// Armies report no attribute deltas; the value is always 0.
	/// </summary>
	float IAttributeFeatureProvider.GetAttributeDelta(StaticString attributeName)
	{
		return 0f;
	}

	SimulationObject IPropertyEffectFeatureProvider.GetSimulationObject()
	{
		return base.SimulationObject;
	}

	/// <summary>
	/// Adding a lock is idempotent, and releasing a GUID that holds no lock has no effect.
	/// </summary>
	void ILockableTarget.Lock(GameEntityGUID lockedByGuid, bool locked)
	{
		Diagnostics.Assert(lockedByGuid.IsValid);
		if (locked)
		{
			if (!lockedByEntities.Contains(lockedByGuid))
			{
				lockedByEntities.Add(lockedByGuid);
			}
		}
		else if (lockedByEntities.Remove(lockedByGuid))
		{
		}
	}

	/// <summary>
	/// Leaves the GUID at zero; ReadXml sets it from the GUID attribute.
	/// </summary>
	protected Army()
	{
		guid = GameEntityGUID.Zero;
	}

	/// <summary>
	/// The garrison name is "Army#" followed by the GUID, and a zero GUID is asserted against. The
	/// current vision range and height become the baselines for Army_Refreshed, and line of sight
	/// starts dirty so the first pass computes it.
	/// </summary>
	public Army(GameEntityGUID guid)
		: base("Army#" + guid)
	{
		Diagnostics.Assert(guid != GameEntityGUID.Zero, "Game entity GUID is null.");
		this.guid = guid;
		WorldOrientation = WorldOrientation.East;
		DismantlingDeviceTarget = GameEntityGUID.Zero;
		DismantlingCreepingNodeTarget = GameEntityGUID.Zero;
		EarthquakeCityTarget = GameEntityGUID.Zero;
		lastLineOfSightRange = LineOfSightVisionRange;
		lastLineOfSightHeight = LineOfSightVisionHeight;
		LineOfSightDirty = true;
		LineOfSightActive = true;
		IsFromGlobalQuest = false;
		HasBeenHitByTower = false;
		HasBeenHealedByTower = false;
		MapBoostsOnArmy = new List<string>();
		Refreshed += Army_Refreshed;
	}

	/// <summary>
	/// The earthquaker status is detected by a tag whose name is the same as the descriptor name.
	/// </summary>
	public bool IsEarthquaker => base.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusEarthquakerDescriptorName);

	/// <summary>
	/// Does nothing when the requested status equals the current one. Activating needs the target
	/// city: the army is turned to face it and the descriptor is added. Every empire owns one bit
	/// in the district center's EmpireEarthquakeBits, at position Index &amp; 0x1F; for example,
	/// index 3 gives 1 &lt;&lt; 3 = 8, and index 35 also maps to bit 3. Ends with a refresh and,
	/// unless silent, raises EarthquakerStatusChanged.
	/// </summary>
	public void SetEarthquakerStatus(bool activated, bool silent = false, City city = null)
	{
		if (armyStatusEarthquakerDescriptor == null)
		{
			IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
			if (!database.TryGetValue(DepartmentOfTheInterior.ArmyStatusEarthquakerDescriptorName, out armyStatusEarthquakerDescriptor))
			{
				Diagnostics.LogError("Could not find '{0}' in the Simulation Descriptor database.", DepartmentOfTheInterior.ArmyStatusEarthquakerDescriptorName);
				return;
			}
		}
		if (activated == IsEarthquaker)
		{
			return;
		}
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(worldPositionningService != null);
		if (activated)
		{
			Diagnostics.Assert(city != null);
			ForceWorldOrientation(worldPositionningService.GetOrientation(worldPosition, ((IWorldPositionable)city).WorldPosition));
			AddDescriptor(armyStatusEarthquakerDescriptor, addOnlyOnce: false);
		}
		else
		{
			RemoveDescriptor(armyStatusEarthquakerDescriptor);
		}
		// When the status is cleared without naming a city, the previously targeted city keeps
		// this empire's bit as long as another army of the same empire is still among its
		// instigators.
		if (IsDoingEarthquakeToCity && city == null)
		{
			IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
			Diagnostics.Assert(gameEntityRepositoryService != null);
			City previousCity = null;
			gameEntityRepositoryService.TryGetValue(EarthquakeCityTarget, out previousCity);
			if (previousCity != null)
			{
				bool empireStillInstigating = false;
				Army[] cityEarthquakeInstigators = DepartmentOfTheInterior.GetCityEarthquakeInstigators(previousCity);
				if (cityEarthquakeInstigators != null)
				{
					for (int i = 0; i < cityEarthquakeInstigators.Length; i++)
					{
						if (cityEarthquakeInstigators[i] != null && cityEarthquakeInstigators[i].Empire.Index == base.Empire.Index)
						{
							empireStillInstigating = true;
							break;
						}
					}
				}
				if (!empireStillInstigating)
				{
					District districtCenter = previousCity.GetDistrictCenter();
					if (districtCenter != null)
					{
						districtCenter.EmpireEarthquakeBits &= ~(1 << (base.Empire.Index & 0x1F));
					}
				}
			}
			EarthquakeCityTarget = GameEntityGUID.Zero;
		}
		// The target becomes the given city's GUID, or zero when no city is given.
		EarthquakeCityTarget = ((city == null) ? GameEntityGUID.Zero : city.GUID);
		if (city != null)
		{
			District districtCenter = city.GetDistrictCenter();
			if (activated)
			{
				districtCenter.EmpireEarthquakeBits |= 1 << (base.Empire.Index & 0x1F);
			}
			else
			{
				districtCenter.EmpireEarthquakeBits &= ~(1 << (base.Empire.Index & 0x1F));
			}
		}
		Refresh(forceImmediate: false);
		if (!silent && this.EarthquakerStatusChanged != null)
		{
			this.EarthquakerStatusChanged();
		}
	}

	/// <summary>
	/// Attributes are read first, while the reader is still on the army's start element;
	/// base.ReadXml then consumes the garrison content, and the elements after it must be read in
	/// the same order that WriteXml writes them.
	/// </summary>
	public override void ReadXml(XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		guid = reader.GetAttribute<ulong>("GUID");
		userDefinedName = reader.GetAttribute("UserDefinedName");
		Sails = reader.GetAttribute<bool>("Sails");
		currentAutoAction = reader.GetAttribute<AutoActionsEnum>("AutoAction");
		PillageTarget = reader.GetAttribute<ulong>("PillageTarget");
		AspirateTarget = reader.GetAttribute<ulong>("AspirateTarget");
		base.ReadXml(reader);
		WorldPosition = reader.ReadElementSerializable<WorldPosition>();
		WorldOrientation = (WorldOrientation)reader.ReadElementString<int>("WorldOrientation");
		WorldPath = reader.ReadElementSerializable<WorldPath>("WorldPath");
		// double.MaxValue is the value IsMoving treats as "no movement", so every loaded army
		// starts stationary.
		EstimatedTimeOfArrival = double.MaxValue;
		// The element is optional, so IsFromGlobalQuest keeps its current value when the element
		// is absent.
		if (reader.IsStartElement("IsFromGlobalQuest"))
		{
			IsFromGlobalQuest = reader.ReadElementString<bool>("IsFromGlobalQuest");
		}
		// For armies under sail, saves older than version 2 re-apply the embarked form:
		// transport-ship units are first switched out of it, then every unit is switched in.
		// Besieger and defender statuses are then removed.
		if (Sails)
		{
			if (version < 2)
			{
				foreach (Unit unit in Units)
				{
					if (unit.SimulationObject.Tags.Contains(DownloadableContent16.TransportShipUnit))
					{
						unit.SwitchToEmbarkedUnit(false);
					}
					unit.SwitchToEmbarkedUnit(true);
				}
			}
			base.SimulationObject.RemoveDescriptorByName(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName);
			base.SimulationObject.RemoveDescriptorByName(DepartmentOfTheInterior.ArmyStatusDefenderDescriptorName);
		}
		// CatspawOriginalEmpireIndex exists only from version 3. An older save that has the
		// Catspaw tag has no stored index, so the catspaw and privateers statuses are both
		// dropped.
		if (version >= 3)
		{
			CatspawOriginalEmpireIndex = reader.ReadElementString<int>("CatspawOriginalEmpireIndex");
		}
		else if (HasCatspaw)
		{
			SetCatspaw(state: false);
			SetPrivaters(state: false);
		}
		// Catspaw units get the Unsalable ability back with its reference enabled, which matches
		// what SetCatspaw(true) does.
		if (HasCatspaw)
		{
			UnitAbilityReference ability = new UnitAbilityReference(UnitAbility.ReadonlyUnsalable);
			for (int i = 0; i < base.StandardUnits.Count; i++)
			{
				base.StandardUnits[i].AddUnitAbility(ability, out var unitAbilityReferenceCount);
				if (unitAbilityReferenceCount != null)
				{
					unitAbilityReferenceCount.Disabled = false;
				}
			}
		}
		if (version >= 4)
		{
			DismantlingDeviceTarget = reader.ReadElementString<ulong>("DismantlingDeviceTarget");
			PortableForgeActive = reader.ReadElementString<bool>("PortableForgeActive");
			// Boost names already in the list are skipped, so a name is never listed twice.
			if (reader.IsStartElement("MapBoosts"))
			{
				int boostCount = reader.GetAttribute<int>("Count");
				reader.ReadStartElement("MapBoosts");
				for (int j = 0; j < boostCount; j++)
				{
					string boostName = reader.ReadElementString("BoostName");
					if (!MapBoostsOnArmy.Contains(boostName))
					{
						MapBoostsOnArmy.Add(boostName);
					}
				}
			}
			reader.ReadEndElement("MapBoosts");
		}
		if (version >= 5)
		{
			DismantlingCreepingNodeTarget = reader.ReadElementString<ulong>("DismantlingCreepingNodeTarget");
		}
		if (version >= 6)
		{
			EarthquakeCityTarget = reader.ReadElementString<ulong>("EarthquakeCityTarget");
		}
	}

	public override void WriteXml(XmlWriter writer)
	{
		// Always writes version 6 with every versioned element, so reading the data back passes
		// through every version branch of ReadXml.
		writer.WriteVersionAttribute(6);
		writer.WriteAttributeString("GUID", GUID);
		// When the name is null or empty, the attribute is left out, and reading it back yields no
		// user-defined name.
		if (!string.IsNullOrEmpty(userDefinedName))
		{
			writer.WriteAttributeString("UserDefinedName", userDefinedName);
		}
		writer.WriteAttributeString("Sails", Sails);
		writer.WriteAttributeString("PillageTarget", PillageTarget);
		writer.WriteAttributeString("AspirateTarget", AspirateTarget);
		writer.WriteAttributeString("AutoAction", CurrentAutoAction);
		base.WriteXml(writer);
		IXmlSerializable serializableWorldPosition = WorldPosition;
		writer.WriteElementSerializable(ref serializableWorldPosition);
		writer.WriteElementString("WorldOrientation", (int)WorldOrientation);
		WorldPath worldPath = WorldPath;
		writer.WriteElementSerializable("WorldPath", ref worldPath);
		writer.WriteElementString("IsFromGlobalQuest", IsFromGlobalQuest);
		writer.WriteElementString("CatspawOriginalEmpireIndex", CatspawOriginalEmpireIndex);
		writer.WriteElementString("DismantlingDeviceTarget", (ulong)DismantlingDeviceTarget);
		writer.WriteElementString("PortableForgeActive", PortableForgeActive);
		writer.WriteStartElement("MapBoosts");
		writer.WriteAttributeString("Count", MapBoostsOnArmy.Count);
		for (int i = 0; i < MapBoostsOnArmy.Count; i++)
		{
			writer.WriteElementString("BoostName", MapBoostsOnArmy[i]);
		}
		writer.WriteEndElement();
		writer.WriteElementString("DismantlingCreepingNodeTarget", (ulong)DismantlingCreepingNodeTarget);
		writer.WriteElementString("EarthquakeCityTarget", (ulong)EarthquakeCityTarget);
	}

	/// <summary>
	/// Each descriptor of the effect is added to the army; ClearRegionalEffects later removes them.
	/// The same effect is not checked for before being added to the list.
	/// </summary>
	public void AddRegionalEffect(RegionalEffect effect)
	{
		regionalEffects.Add(effect);
		for (int i = 0; i < effect.Definition.Descriptors.Length; i++)
		{
			AddDescriptor(effect.Definition.Descriptors[i]);
		}
		Refresh(forceImmediate: false);
	}

	/// <summary>
	/// Also called by OnRegionChange when the army moves to a tile in a different region.
	/// </summary>
	public void CallRefreshAppliedRegionEffects()
	{
		if (this.RefreshAppliedRegionEffects != null)
		{
			this.RefreshAppliedRegionEffects(this);
		}
	}

	/// <summary>
	/// Removes the descriptors of every stored effect before emptying the list, so no effect's
	/// descriptors remain after the clear.
	/// </summary>
	public void ClearRegionalEffects()
	{
		for (int i = 0; i < regionalEffects.Count; i++)
		{
			RegionalEffect regionalEffect = regionalEffects[i];
			for (int j = 0; j < regionalEffect.Definition.Descriptors.Length; j++)
			{
				RemoveDescriptor(regionalEffect.Definition.Descriptors[j]);
			}
		}
		regionalEffects.Clear();
	}

	public IEnumerable<RegionalEffect> GetRegionalEffects()
	{
		return regionalEffects;
	}

	/// <summary>
	/// The army is itself the wrapper that regional effects apply to.
	/// </summary>
	public SimulationObjectWrapper GetRegionAffectableContext()
	{
		return this;
	}

	/// <summary>
	/// double.MaxValue means no movement is under way; any other value is the game time at which
	/// the current move ends.
	/// </summary>
	public double EstimatedTimeOfArrival { get; private set; }

	public AutoActionsEnum CurrentAutoAction
	{
		get
		{
			return currentAutoAction;
		}
		// AutoActionChange is raised only when the value actually changes.
		set
		{
			if (currentAutoAction != value)
			{
				currentAutoAction = value;
				OnAutoActionChange(currentAutoAction);
			}
		}
	}

	public GameEntityGUID DismantlingDeviceTarget { get; set; }

	public GameEntityGUID DismantlingCreepingNodeTarget { get; set; }

	public GameEntityGUID EarthquakeCityTarget { get; set; }

	public override GameEntityGUID GUID => guid;

	public bool HasBeenHitByTower { get; set; }

	public bool HasBeenHealedByTower { get; set; }

	/// <summary>
	/// Movement is refused while any entity holds a lock on this army.
	/// </summary>
	public bool IsAbleToMove => !IsLocked;

	public bool IsAutoExploring
	{
		get
		{
			return CurrentAutoAction == AutoActionsEnum.AutoExplore;
		}
		// Setting false clears the action only when it is AutoExplore, so an active Guard is left
		// alone.
		set
		{
			if (value)
			{
				CurrentAutoAction = AutoActionsEnum.AutoExplore;
			}
			else if (CurrentAutoAction == AutoActionsEnum.AutoExplore)
			{
				CurrentAutoAction = AutoActionsEnum.None;
			}
		}
	}

	public bool IsBombarding => base.SimulationObject.Tags.Contains(DepartmentOfTheInterior.ArmyStatusSeafaringBesiegerDescriptorName);

	public bool IsCamouflaged { get; set; }

	/// <summary>
	/// True only while the target GUID is valid and the device still exists in the repository; a
	/// device that no longer exists reads as false even though the GUID stays set.
	/// </summary>
	public bool IsDismantlingDevice
	{
		get
		{
			IGameService gameService = Services.GetService<IGameService>();
			ITerraformDeviceRepositoryService terraformDeviceRepositoryService = gameService.Game.Services.GetService<ITerraformDeviceRepositoryService>();
			return DismantlingDeviceTarget.IsValid && terraformDeviceRepositoryService[DismantlingDeviceTarget] != null;
		}
	}

	/// <summary>
	/// Same rule as IsDismantlingDevice: a valid GUID alone is not enough, the creeping node must
	/// still be in the repository.
	/// </summary>
	public bool IsDismantlingCreepingNode
	{
		get
		{
			IGameService gameService = Services.GetService<IGameService>();
			IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
			CreepingNode creepingNode = null;
			gameEntityRepositoryService.TryGetValue(DismantlingCreepingNodeTarget, out creepingNode);
			return DismantlingCreepingNodeTarget.IsValid && creepingNode != null;
		}
	}

	/// <summary>
	/// True only while the target GUID is valid and still resolves to a city in the repository.
	/// </summary>
	public bool IsDoingEarthquakeToCity
	{
		get
		{
			IGameService gameService = Services.GetService<IGameService>();
			IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
			City city = null;
			gameEntityRepositoryService.TryGetValue(EarthquakeCityTarget, out city);
			return EarthquakeCityTarget.IsValid && city != null;
		}
	}

	public bool IsFromGlobalQuest { get; set; }

	public bool IsGuarding
	{
		get
		{
			return CurrentAutoAction == AutoActionsEnum.Guard;
		}
		// Setting false clears the action only when it is Guard, so auto-exploring is left alone.
		set
		{
			if (value)
			{
				CurrentAutoAction = AutoActionsEnum.Guard;
			}
			else if (CurrentAutoAction == AutoActionsEnum.Guard)
			{
				CurrentAutoAction = AutoActionsEnum.None;
			}
		}
	}

	public bool IsLocked => lockedByEntities.Count > 0;

	/// <summary>
	/// The MaxValue sentinel means not moving; otherwise the army is moving while its arrival time
	/// is later than the current game time. Example: an ETA of 10.5 at time 10.0 means moving, and
	/// once OnMoveStop sets the ETA to 10.0 it no longer is.
	/// </summary>
	public bool IsMoving
	{
		get
		{
			if (Math.Abs(EstimatedTimeOfArrival - double.MaxValue) < double.Epsilon)
			{
				return false;
			}
			return EstimatedTimeOfArrival > Game.Time;
		}
	}

	public bool IsPillaging => PillageTarget.IsValid;

	public bool IsAspirating => AspirateTarget.IsValid;

	public bool IsPrivateers
	{
		get
		{
			if (base.SimulationObject != null && base.SimulationObject.Tags.Contains(ReadOnlyPrivateers))
			{
				return true;
			}
			return false;
		}
	}

	public bool HasCatspaw
	{
		get
		{
			if (base.SimulationObject != null && base.SimulationObject.Tags.Contains(ReadOnlyCatspaw))
			{
				return true;
			}
			return false;
		}
	}

	public int CatspawOriginalEmpireIndex { get; set; }

	/// <summary>
	/// Requires every unit to carry the AffinityFomorians tag; an army with no units returns true.
	/// </summary>
	public bool IsFomorian
	{
		get
		{
			foreach (Unit unit in Units)
			{
				if (!unit.SimulationObject.Tags.Contains(new StaticString("AffinityFomorians")))
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Requires exactly one unit, and that unit's design must carry the solitary tag, whether it is
	/// the hero or the first standard unit.
	/// </summary>
	public bool IsSolitary
	{
		get
		{
			if (UnitsCount != 1)
			{
				return false;
			}
			if (Hero != null && !Hero.UnitDesign.Tags.Contains(DownloadableContent9.TagSolitary))
			{
				return false;
			}
			if (base.StandardUnits != null && !base.StandardUnits[0].UnitDesign.Tags.Contains(DownloadableContent9.TagSolitary))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Every unit must be seafaring or a transport ship, and there must be at least one unit, so an
	/// empty army returns false. Example: one seafaring unit plus one transport gives true here,
	/// while IsSeafaring gives false.
	/// </summary>
	public bool IsNaval
	{
		get
		{
			int unitCount = 0;
			foreach (Unit unit in Units)
			{
				if (!unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit) && !unit.SimulationObject.Tags.Contains(DownloadableContent16.TransportShipUnit))
				{
					return false;
				}
				unitCount++;
			}
			if (unitCount > 0)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// True as soon as any single unit is seafaring or a transport ship.
	/// </summary>
	public bool IsNavalOrPartiallySo
	{
		get
		{
			foreach (Unit unit in Units)
			{
				if (unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit) || unit.SimulationObject.Tags.Contains(DownloadableContent16.TransportShipUnit))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Stricter than IsNaval: every unit must be seafaring, and transport ships do not count. An
	/// empty army returns true.
	/// </summary>
	public bool IsSeafaring
	{
		get
		{
			foreach (Unit unit in Units)
			{
				if (!unit.SimulationObject.Tags.Contains(DownloadableContent16.SeafaringUnit))
				{
					return false;
				}
			}
			return true;
		}
	}

	public bool IsWildLiceArmy
	{
		get
		{
			if (base.SimulationObject != null && base.SimulationObject.Tags.Contains(new StaticString("WildLiceArmy")))
			{
				return true;
			}
			return false;
		}
	}

	public bool PortableForgeActive { get; set; }

	public List<string> MapBoostsOnArmy { get; private set; }

	public LineOfSightData LineOfSightData { get; set; }

	public bool LineOfSightActive { get; set; }

	/// <summary>
	/// The float properties are rounded with Mathf.RoundToInt, which rounds halves to the even
	/// integer, so 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public int LineOfSightDetectionRange => Mathf.RoundToInt(GetPropertyValue(SimulationProperties.DetectionRange));

	public bool LineOfSightDirty { get; set; }

	public int LineOfSightVisionRange => Mathf.RoundToInt(GetPropertyValue(SimulationProperties.VisionRange));

	public int LineOfSightVisionHeight => Mathf.RoundToInt(GetPropertyValue(SimulationProperties.VisionHeight));

	[XmlIgnore]
	public string ClientLocalizedName { get; set; }

	/// <summary>
	/// Uses the player-chosen name first, then the client-supplied name, and finally the
	/// localization key built by putting "%" in front of the garrison name.
	/// </summary>
	public override string LocalizedName
	{
		get
		{
			if (!string.IsNullOrEmpty(userDefinedName))
			{
				return userDefinedName;
			}
			if (!string.IsNullOrEmpty(ClientLocalizedName))
			{
				return ClientLocalizedName;
			}
			return AgeLocalizer.Instance.LocalizeString("%" + base.Name);
		}
	}

	public bool Sails { get; private set; }

	public GameEntityGUID PillageTarget { get; private set; }

	public GameEntityGUID AspirateTarget { get; set; }

	[XmlElement(ElementName = "UserDefinedName")]
	public string UserDefinedName
	{
		get
		{
			return userDefinedName;
		}
		set
		{
			userDefinedName = value;
		}
	}

	public WorldOrientation WorldOrientation { get; set; }

	public WorldPath WorldPath { get; private set; }

	/// <summary>
	/// The setter is private; outside callers go through SetWorldPositionWithEstimatedTimeOfArrival
	/// or SetWorldPositionAndTeleport. An unchanged value does nothing; a change updates the armies
	/// map through OnWorldPositionChange before raising WorldPositionChange.
	/// </summary>
	public WorldPosition WorldPosition
	{
		get
		{
			return worldPosition;
		}
		private set
		{
			if (worldPosition != value)
			{
				WorldPosition lastPosition = worldPosition;
				worldPosition = value;
				OnWorldPositionChange(lastPosition, worldPosition);
				if (this.WorldPositionChange != null)
				{
					this.WorldPositionChange(this, new ArmyWorldPositionChangeEventArgs(this, worldPosition));
				}
			}
		}
	}

	/// <summary>
	/// Privateer armies get permanent visibility accessibility; all other armies get limited
	/// accessibility.
	/// </summary>
	public VisibilityController.VisibilityAccessibility VisibilityAccessibilityLevel => IsPrivateers ? VisibilityController.VisibilityAccessibility.Permanent : VisibilityController.VisibilityAccessibility.Limited;

	/// <summary>
	/// Returns a single shared instance. It is rebuilt only when missing or when the owning empire
	/// has changed, and otherwise just refreshed from the units. The goal is reset to Invalid on
	/// every call, so callers must set their own goal after calling.
	/// </summary>
	public PathfindingContext GenerateContext()
	{
		if (pathfindingContext == null || pathfindingContext.Empire != base.Empire)
		{
			pathfindingContext = new PathfindingContext(guid, base.Empire, Units);
		}
		else
		{
			pathfindingContext.RefreshMovementCapacity(Units);
		}
		pathfindingContext.RefreshProperties(GetPropertyValue(SimulationProperties.MovementRatio), GetPropertyValue(SimulationProperties.MaximumMovement), IsPrivateers, IsCamouflaged, GetPropertyValue(SimulationProperties.MaximumMovementOnLand), GetPropertyValue(SimulationProperties.MaximumMovementOnWater));
		pathfindingContext.Goal = WorldPosition.Invalid;
		if (base.SimulationObject.Tags.Contains(PathfindingContext.MovementCapacitySailDescriptor))
		{
			pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.Water);
		}
		// Frozen-water movement needs the global FrozenTile tag and an army in which no unit is
		// seafaring or a transport ship.
		if (SimulationGlobal.GlobalTagsContains(DownloadableContent13.FrozenTile) && !IsNavalOrPartiallySo)
		{
			pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.FrozenWater);
		}
		if (Hero != null && Hero.SimulationObject.Tags.Contains(PathfindingContext.HeroSkillPathfinderDescriptor))
		{
			pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.Crusher);
		}
		if (Hero != null && Hero.SimulationObject.Tags.Contains(PathfindingContext.HeroSkillLordOfTheSeaDescriptor))
		{
			pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.IgnoreFlotsam);
		}
		// Faster water travel in winter depends on the Water capacity that the sail descriptor may
		// have added above, so that step has to come first. Ice walking needs every unit to carry
		// the tag, which an army with no units trivially meets.
		if (SimulationGlobal.GlobalTagsContains(Season.ReadOnlyWinter))
		{
			if (base.Empire != null && base.Empire.SimulationObject.Tags.Contains(SeasonEffect.SeasonEffectMovement2) && (pathfindingContext.MovementCapacities & PathfindingMovementCapacity.Water) != 0)
			{
				pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.FasterWater);
			}
			bool allUnitsIceWalkers = true;
			foreach (Unit unit in Units)
			{
				if (!unit.SimulationObject.Tags.Contains(DownloadableContent13.MovementCapacityIceWalker))
				{
					allUnitsIceWalkers = false;
					break;
				}
			}
			if (allUnitsIceWalkers)
			{
				pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.FrozenRiverSurfer);
				pathfindingContext.AddMovementCapacity(PathfindingMovementCapacity.IceWalker);
			}
		}
		return pathfindingContext;
	}

	/// <summary>
	/// Other empires see privateers under a generic roaming-army title; the owner sees the real
	/// name.
	/// </summary>
	public override string GetLocalizedName(Empire empireLooking)
	{
		if (IsPrivateers && base.Empire.Index != empireLooking.Index)
		{
			return AgeLocalizer.Instance.LocalizeString("%RoamingArmyTitle");
		}
		return LocalizedName;
	}

	/// <summary>
	/// Other empires see privateers in the game's privateers color; the owner sees its own empire
	/// color.
	/// </summary>
	public override Color GetEmpireColor(Empire empireLooking)
	{
		if (IsPrivateers && base.Empire.Index != empireLooking.Index)
		{
			return Game.PrivateersColor;
		}
		return base.Empire.Color;
	}

	/// <summary>
	/// A cost of zero or less always passes. Otherwise the cost must fit in the points left.
	/// Example: maximum 3, spent 2, cost 1.5 leaves 1 remaining, so the result is false and a
	/// warning is logged.
	/// </summary>
	public bool HasEnoughActionPoint(float cost)
	{
		if (cost > 0f)
		{
			float maximumActionPoints = GetPropertyValue(SimulationProperties.MaximumNumberOfActionPoints);
			float actionPointsSpent = GetPropertyValue(SimulationProperties.ActionPointsSpent);
			if (cost > maximumActionPoints - actionPointsSpent)
			{
				Diagnostics.LogWarning("Not enough action points.");
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks are made in order: catspaw armies refuse heroes, naval armies refuse them until ship
	/// technology is researched, and everything else is decided by the base class.
	/// </summary>
	public override bool IsAcceptingHeroAssignments(out IsAcceptingHeroAssignmentReasonsEnum reason)
	{
		if (HasCatspaw)
		{
			reason = IsAcceptingHeroAssignmentReasonsEnum.IsCatspaw;
			return false;
		}
		if (IsNaval)
		{
			DepartmentOfScience departmentOfScience = base.Empire.GetAgency<DepartmentOfScience>();
			if (departmentOfScience != null && !departmentOfScience.HaveResearchedShipTechnology())
			{
				reason = IsAcceptingHeroAssignmentReasonsEnum.NoTechnologyShip;
				return false;
			}
		}
		return base.IsAcceptingHeroAssignments(out reason);
	}

	public void OnArmyAction(ArmyAction armyAction, IGameEntityWithWorldPosition target)
	{
		if (armyAction != null && this.ArmyAction != null)
		{
			this.ArmyAction(this, new ArmyActionEventArgs(this, armyAction, target));
		}
	}

	/// <summary>
	/// A moving army gets its arrival time set to now, so IsMoving becomes false; an army that is
	/// not moving keeps its ETA. Army_OnMoveStop is raised in both cases.
	/// </summary>
	public void OnMoveStop()
	{
		if (IsMoving)
		{
			EstimatedTimeOfArrival = Game.Time;
		}
		if (this.Army_OnMoveStop != null)
		{
			this.Army_OnMoveStop(this, new EventArgs());
		}
	}

	/// <summary>
	/// IsCamouflaged is always updated, but the tag changes and CamouflageChange is raised only
	/// when the tag's presence actually flips.
	/// </summary>
	public void SetCamouflaged(bool camouflaged)
	{
		IsCamouflaged = camouflaged;
		if (camouflaged)
		{
			if (base.SimulationObject.Tags.Contains(TagCamouflaged))
			{
				return;
			}
			base.SimulationObject.Tags.AddTag(TagCamouflaged);
		}
		else
		{
			if (!base.SimulationObject.Tags.Contains(TagCamouflaged))
			{
				return;
			}
			base.SimulationObject.Tags.RemoveTag(TagCamouflaged);
		}
		if (this.CamouflageChange != null)
		{
			this.CamouflageChange(this, new EventArgs());
		}
	}

	/// <summary>
	/// An army without an empire or a simulation object is treated as destroyed, and the call only
	/// logs. A hero joining a privateer army switches privateers off through DepartmentOfDefense.
	/// Map boosts are then recomputed because the set of units has changed.
	/// </summary>
	public override void SetHero(Unit hero)
	{
		if (base.Empire == null || base.SimulationObject == null)
		{
			Diagnostics.LogError("The army as been destroyed: Guid={0}, Name={1}.", guid, LocalizedName);
			return;
		}
		base.SetHero(hero);
		if (Hero != null && IsPrivateers)
		{
			Diagnostics.Assert(base.Empire != null);
			DepartmentOfDefense departmentOfDefense = base.Empire.GetAgency<DepartmentOfDefense>();
			if (departmentOfDefense != null)
			{
				departmentOfDefense.TogglePrivateers(this, value: false);
			}
		}
		CheckMapBoostOnUnits();
	}

	public void SetPillageTarget(GameEntityGUID pointOfInterestGuid)
	{
		PillageTarget = pointOfInterestGuid;
	}

	/// <summary>
	/// The descriptor is added only when the tag is missing and the descriptor is found in the
	/// database. The refresh and PrivateersStateChange still happen even when nothing changed.
	/// </summary>
	public void SetPrivaters(bool state)
	{
		if (state)
		{
			if (!base.SimulationObject.Tags.Contains(ReadOnlyPrivateers))
			{
				IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(throwExceptionIfNecessary: true);
				if (database.TryGetValue(ReadOnlyPrivateers, out var value))
				{
					AddDescriptor(value, addOnlyOnce: false);
				}
			}
		}
		else
		{
			RemoveDescriptorByName(ReadOnlyPrivateers);
		}
		Refresh(forceImmediate: false);
		if (this.PrivateersStateChange != null)
		{
			this.PrivateersStateChange(this, new EventArgs());
		}
	}

	/// <summary>
	/// Along with the descriptor, each standard unit gains or loses the Unsalable ability. When it
	/// is added, its reference count is marked as not disabled.
	/// </summary>
	public void SetCatspaw(bool state)
	{
		if (state)
		{
			if (!base.SimulationObject.Tags.Contains(ReadOnlyCatspaw))
			{
				IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(throwExceptionIfNecessary: true);
				if (database.TryGetValue(ReadOnlyCatspaw, out var value))
				{
					AddDescriptor(value, addOnlyOnce: false);
				}
			}
		}
		else
		{
			RemoveDescriptorByName(ReadOnlyCatspaw);
		}
		UnitAbilityReference ability = new UnitAbilityReference(UnitAbility.ReadonlyUnsalable);
		for (int i = 0; i < base.StandardUnits.Count; i++)
		{
			if (state)
			{
				base.StandardUnits[i].AddUnitAbility(ability, out var unitAbilityReferenceCount);
				if (unitAbilityReferenceCount != null)
				{
					unitAbilityReferenceCount.Disabled = false;
				}
			}
			else
			{
				base.StandardUnits[i].RemoveUnitAbility(ability);
			}
		}
		Refresh(forceImmediate: false);
	}

	/// <summary>
	/// A naval army with sails up drops them once every unit is seafaring, and raises them while
	/// any unit is not. Example: a seafaring unit plus a transport ship with sails down gives
	/// IsSeafaring false, so sails go up. A non-naval army always loses its sails. Returns the
	/// resulting Sails value.
	/// </summary>
	public bool SetSails()
	{
		if (IsNaval)
		{
			if (Sails && IsSeafaring)
			{
				SetSails(active: false);
			}
			else if (!Sails && !IsSeafaring)
			{
				SetSails(active: true);
			}
		}
		else if (Sails)
		{
			SetSails(active: false);
		}
		if (IsNavalOrPartiallySo && this.SailsChange != null)
		{
			this.SailsChange(this, new EventArgs());
		}
		return Sails;
	}

	/// <summary>
	/// Sets the flag and raises SailsChange without checking whether the value changed.
	/// </summary>
	public void SetSails(bool active)
	{
		Sails = active;
		if (this.SailsChange != null)
		{
			this.SailsChange(this, new EventArgs());
		}
	}

	public void ShiftingFormHasChange(bool isForceShift)
	{
		if (this.ShiftingFormChange != null)
		{
			this.ShiftingFormChange(this, new ArmyShiftingFormChangeEventArgs(isForceShift));
		}
	}

	/// <summary>
	/// Stores the new path and arrival time and raises WorldPathChange; the army's tile is not
	/// changed here.
	/// </summary>
	public void SetWorldPathWithEstimatedTimeOfArrival(WorldPath worldPath, double estimatedTimeOfArrival)
	{
		WorldPath = worldPath;
		EstimatedTimeOfArrival = estimatedTimeOfArrival;
		if (this.WorldPathChange != null)
		{
			this.WorldPathChange(this, new ArmyWorldPathChangeEventArgs(this, WorldPath, estimatedTimeOfArrival));
		}
	}

	/// <summary>
	/// The position is changed only through the WorldPosition setter, which updates the armies map
	/// and raises WorldPositionChange.
	/// </summary>
	public void SetWorldPositionWithEstimatedTimeOfArrival(WorldPosition worldPosition, double estimatedTimeOfArrival)
	{
		if (WorldPosition != worldPosition)
		{
			WorldPosition = worldPosition;
		}
	}

	/// <summary>
	/// With checkPosition false, the position is reapplied even when it is the same tile;
	/// OnWorldPositionChange then clears the tile and writes the army back into it. Setting the ETA
	/// to now plus one makes IsMoving true for one unit of game time, any path is dropped, and the
	/// event is flagged as a teleport.
	/// </summary>
	public void SetWorldPositionAndTeleport(WorldPosition worldPosition, bool checkPosition = true)
	{
		if ((checkPosition && this.worldPosition != worldPosition) || !checkPosition)
		{
			WorldPosition lastPosition = WorldPosition;
			this.worldPosition = worldPosition;
			EstimatedTimeOfArrival = Game.Time + 1.0;
			if (WorldPath != null)
			{
				WorldPath = null;
			}
			OnWorldPositionChange(lastPosition, this.worldPosition);
			if (this.WorldPositionChange != null)
			{
				this.WorldPositionChange(this, new ArmyWorldPositionChangeEventArgs(this, WorldPosition, shouldTeleport: true));
			}
		}
	}

	/// <summary>
	/// Sets the orientation and always raises ForcedWorldOrientationChange, whether or not the
	/// orientation changed.
	/// </summary>
	public void ForceWorldOrientation(WorldOrientation forcedWorldOrientation)
	{
		WorldOrientation = forcedWorldOrientation;
		if (this.ForcedWorldOrientationChange != null)
		{
			this.ForcedWorldOrientationChange(this, new ArmyForcedWorldOrientationChangeEventArgs(this, forcedWorldOrientation));
		}
	}

	/// <summary>
	/// Acts only when a city is founded in the same region as the army's tile. That city's empire
	/// gets a visibility refresh, and the city receives the MantaApprovalBonus descriptor if the
	/// database has it.
	/// </summary>
	public void UpdateAspirateDescriptors_OnColonizationEventRaise(object sender, EventRaiseEventArgs eventArgs)
	{
		EventColonize eventColonize = eventArgs.RaisedEvent as EventColonize;
		if (eventColonize == null || eventColonize.City == null || base.Empire == null)
		{
			return;
		}
		IGameService gameService = Services.GetService<IGameService>();
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		Diagnostics.Assert(worldPositionningService != null);
		IVisibilityService visibilityService = gameService.Game.Services.GetService<IVisibilityService>();
		Diagnostics.Assert(visibilityService != null);
		Region region = worldPositionningService.GetRegion(worldPosition);
		if (region == null || eventColonize.City.Region != region)
		{
			return;
		}
		visibilityService.NotifyVisibilityHasChanged(eventColonize.City.Empire);
		IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
		if (database == null)
		{
			return;
		}
		if (database.TryGetValue("MantaApprovalBonus", out var value))
		{
			eventColonize.City.AddDescriptor(value, false);
			eventColonize.City.Refresh(false);
		}
	}

	/// <summary>
	/// After the base disposal, a disposing call also clears the army's tile in the armies map; the
	/// map reference and GUID are reset and the boost list is emptied.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && armiesMap != null)
		{
			armiesMap.SetValue(worldPosition, null);
		}
		armiesMap = null;
		guid = GameEntityGUID.Zero;
		MapBoostsOnArmy.Clear();
	}

	/// <summary>
	/// Subscribed in the constructor; it marks line of sight dirty only when vision range or height
	/// differs from the value seen at the previous refresh.
	/// </summary>
	private void Army_Refreshed(object sender)
	{
		int lineOfSightVisionRange = LineOfSightVisionRange;
		if (lineOfSightVisionRange != lastLineOfSightRange)
		{
			LineOfSightDirty = true;
			lastLineOfSightRange = lineOfSightVisionRange;
		}
		int lineOfSightVisionHeight = LineOfSightVisionHeight;
		if (lineOfSightVisionHeight != lastLineOfSightHeight)
		{
			LineOfSightDirty = true;
			lastLineOfSightHeight = lineOfSightVisionHeight;
		}
	}

	/// <summary>
	/// The autoAction parameter is not forwarded; listeners read CurrentAutoAction instead.
	/// </summary>
	private void OnAutoActionChange(AutoActionsEnum autoAction)
	{
		if (this.AutoActionChange != null)
		{
			this.AutoActionChange(this, new EventArgs());
		}
	}

	/// <summary>
	/// Called when a move crosses into another region; subclasses can override it.
	/// </summary>
	protected virtual void OnRegionChange()
	{
		CallRefreshAppliedRegionEffects();
	}

	/// <summary>
	/// Frees the previous tile if it was valid, then claims the new tile. If another army is
	/// already there, a warning is logged but the tile is still overwritten. The tower hit and heal
	/// flags reset on every move. A region change is detected by comparing the region indices of
	/// the old and new tiles.
	/// </summary>
	private void OnWorldPositionChange(WorldPosition lastPosition, WorldPosition newPosition)
	{
		if (armiesMap == null)
		{
			Game game = Services.GetService<IGameService>().Game as Game;
			armiesMap = (game.World.Atlas.GetMap(WorldAtlas.Maps.Armies) as GridMap<Army>);
			Diagnostics.Assert(armiesMap != null);
		}
		if (lastPosition.IsValid)
		{
			armiesMap.SetValue(lastPosition, null);
		}
		Diagnostics.Assert(armiesMap.GetValue(newPosition) == null);
		if (armiesMap.GetValue(newPosition) != null)
		{
			Diagnostics.LogWarning("Army (guid: {0}) entering tile {1} that is already occupied by another army (guid: {2}).", GUID, newPosition.ToString(), armiesMap.GetValue(newPosition).GUID);
		}
		armiesMap.SetValue(newPosition, this);
		HasBeenHitByTower = false;
		HasBeenHealedByTower = false;
		LineOfSightDirty = true;
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null && gameService.Game != null);
		IWeatherService weatherService = gameService.Game.Services.GetService<IWeatherService>();
		if (weatherService != null)
		{
			weatherService.UpdateWeatherEffectsOnArmyWorldPositionChange(this, lastPosition, newPosition);
		}
		IWorldPositionningService worldPositionningService = gameService.Game.Services.GetService<IWorldPositionningService>();
		if (worldPositionningService != null)
		{
			int lastRegionIndex = worldPositionningService.GetRegionIndex(lastPosition);
			int newRegionIndex = worldPositionningService.GetRegionIndex(newPosition);
			if (lastRegionIndex != newRegionIndex)
			{
				OnRegionChange();
			}
		}
	}

	/// <summary>
	/// Adding or removing a unit can change which map boosts the army carries, so the boost list is
	/// recomputed after each change.
	/// </summary>
	public override void AddUnit(Unit unit)
	{
		base.AddUnit(unit);
		CheckMapBoostOnUnits();
	}

	public override bool RemoveUnit(Unit unit)
	{
		bool result = base.RemoveUnit(unit);
		CheckMapBoostOnUnits();
		return result;
	}

	public override bool RemoveUnit(GameEntityGUID guid)
	{
		bool result = base.RemoveUnit(guid);
		CheckMapBoostOnUnits();
		return result;
	}

	/// <summary>
	/// Gathers the distinct AppliedBoosts of every unit with HasMapBoost, refreshing each of those
	/// units. New names raise an Add event before they are stored. After that pass the army's list
	/// contains the gathered set, so a longer list means stale names remain; these are removed
	/// walking backward. Example: army {A,B} with units giving {B,C} becomes {A,B,C}, and since 3
	/// &gt; 2, A is removed.
	/// </summary>
	public void CheckMapBoostOnUnits()
	{
		if (Units == null)
		{
			return;
		}
		List<string> unitBoosts = new List<string>();
		foreach (Unit unit in Units)
		{
			if (unit.HasMapBoost)
			{
				for (int i = 0; i < unit.AppliedBoosts.Count; i++)
				{
					if (!unitBoosts.Contains(unit.AppliedBoosts[i]))
					{
						unitBoosts.Add(unit.AppliedBoosts[i]);
					}
				}
				unit.Refresh(forceImmediate: false);
			}
		}
		for (int j = 0; j < unitBoosts.Count; j++)
		{
			if (!MapBoostsOnArmy.Contains(unitBoosts[j]))
			{
				MapBoostInfo mapBoostInfo = default(MapBoostInfo);
				mapBoostInfo.Action = MapBoostChangeAction.Add;
				mapBoostInfo.BoostName = unitBoosts[j];
				if (this.MapBoostChange != null)
				{
					this.MapBoostChange(this, new ArmyMapBoostChangeEventArgs(this, mapBoostInfo));
				}
				MapBoostsOnArmy.Add(unitBoosts[j]);
			}
		}
		if (MapBoostsOnArmy.Count > unitBoosts.Count)
		{
			for (int index = MapBoostsOnArmy.Count - 1; index >= 0; index--)
			{
				if (!unitBoosts.Contains(MapBoostsOnArmy[index]))
				{
					MapBoostInfo mapBoostInfo = default(MapBoostInfo);
					mapBoostInfo.Action = MapBoostChangeAction.Remove;
					mapBoostInfo.BoostName = MapBoostsOnArmy[index];
					if (this.MapBoostChange != null)
					{
						this.MapBoostChange(this, new ArmyMapBoostChangeEventArgs(this, mapBoostInfo));
					}
					MapBoostsOnArmy.Remove(MapBoostsOnArmy[index]);
				}
			}
		}
		Refresh(forceImmediate: false);
	}

	/// <summary>
	/// Only forwards the flag to Army_OnUnitsImmolated listeners; the army itself is not changed.
	/// </summary>
	public void NotifyUnitsImmolated(bool value)
	{
		if (this.Army_OnUnitsImmolated != null)
		{
			this.Army_OnUnitsImmolated(this, new ArmyUnitsImmolatedEventArgs(this, value));
		}
	}
}
