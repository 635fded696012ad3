/*
 * Represents a kaiju's garrison as a positioned world entity. Empire, owner, region and index are
 * read through the attached Kaiju, while position and orientation are stored here and raise events
 * when moved or forced. It feeds line of sight and shared sight from rounded simulation
 * properties, and its dirty flag is set by refreshes, moves and vision changes. Regional effects
 * are kept in a list whose descriptors are added to and removed from the garrison, and listeners
 * are asked to reapply effects after moves, encounters and conversions. Save data is versioned,
 * with position and orientation following the base garrison's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;
using UnityEngine.Rendering;

public class KaijuGarrison : Garrison, IXmlSerializable, IGarrison, ILineOfSightEntity, ISharedSightEntity, IGameEntityWithSharedSight, IRegionalEffectsConcernedGameEntity, IRegionalEffectsConcerned<IRegionalEffectsConcernedGameEntity>, IGarrisonWithPosition, IGameEntityWithEmpire, IGameEntityWithLineOfSight, IGameEntityWithWorldPosition, IGameEntity, IWorldPositionable
{
	public Kaiju Kaiju { get; set; }

	public LineOfSightData LineOfSightData { get; set; }

	public bool LineOfSightActive { get; set; }

	public bool LineOfSightDirty { get; set; }

	/// <summary>
	/// The vision values are float properties rounded to the nearest int, e.g. a range of 2.6 gives
	/// 3.
	/// </summary>
	public int LineOfSightDetectionRange => Mathf.RoundToInt(base.GetPropertyValue(SimulationProperties.DetectionRange));

	public int LineOfSightVisionRange => Mathf.RoundToInt(base.GetPropertyValue(SimulationProperties.VisionRange));

	public int LineOfSightVisionHeight => Mathf.RoundToInt(base.GetPropertyValue(SimulationProperties.VisionHeight));

	public VisibilityController.VisibilityAccessibility VisibilityAccessibilityLevel => VisibilityController.VisibilityAccessibility.Public;

	int ILineOfSightEntity.EmpireInfiltrationBits => 0;

	/// <summary>
	/// Both shared-sight switches treat any non-zero property value as on.
	/// </summary>
	bool ISharedSightEntity.SharedExploration => base.GetPropertyValue(SimulationProperties.SharedSightExploration) != 0f;

	bool ISharedSightEntity.SharedSightActive => base.GetPropertyValue(SimulationProperties.SharedSightActive) != 0f;

	short ISharedSightEntity.SharedSightBitsMask
	{
		get
		{
			Game game = GameService.Game as Game;
			if (null != game && null != game.Empires)
			{
				// Builds a mask with one low bit per major empire, e.g. 3 major empires give 2^3 -
				// 1 = 7 (binary 111). Returns 0 when no game or empire list is available.
				return (short)(System.Math.Pow(2.0, game.MajorEmpiresCount) - 1.0);
			}
			return 0;
		}
	}

	bool ISharedSightEntity.SharedSightDirty
	{
		get
		{
			// Reports dirty when either line of sight or shared sight is dirty. The setter only
			// changes the shared-sight flag.
			if (!LineOfSightDirty)
			{
				return sharedSightDirty;
			}
			return true;
		}
		set
		{
			sharedSightDirty = value;
		}
	}

	int ISharedSightEntity.SharedSightHeight => (int)System.Math.Round(base.GetPropertyValue(SimulationProperties.SharedSightHeight));

	int ISharedSightEntity.SharedSightRange => (int)System.Math.Round(base.GetPropertyValue(SimulationProperties.SharedSightRange));

	bool ILineOfSightEntity.IgnoreFog => false;

	public event Action<IRegionalEffectsConcernedGameEntity> RefreshAppliedRegionEffects;

	public event EventHandler<KaijuWorldPositionChangeEvent> WorldPositionChange;

	public event EventHandler<GarrisonForcedWorldOrientationChangeEventArgs> ForcedWorldOrientationChange;

	/// <summary>
	/// Chains to the GUID constructor, then sets the tile, leaves orientation undefined and clears
	/// the base Empire. The Empire override reads the Kaiju instead of the base value.
	/// </summary>
	public KaijuGarrison(GameEntityGUID guid, WorldPosition position)
		: this(guid)
	{
		this.worldPosition = position;
		this.worldOrientation = WorldOrientation.Undefined;
		base.Empire = null;
		LineOfSightDirty = true;
		LineOfSightActive = true;
		((ISharedSightEntity)this).SharedSightDirty = true;
		base.Refreshed += KaijuGarrison_Refreshed;
	}

	/// <summary>
	/// The base name is "KaijuGarrison#" followed by the GUID text. Both sight flags start dirty
	/// and sight starts active, and Refreshed is hooked so vision changes mark sight dirty until
	/// Release unhooks it.
	/// </summary>
	public KaijuGarrison(GameEntityGUID guid)
		: base((StaticString)("KaijuGarrison#" + guid.ToString()))
	{
		this.guid = guid;
		LineOfSightDirty = true;
		LineOfSightActive = true;
		((ISharedSightEntity)this).SharedSightDirty = true;
		base.Refreshed += KaijuGarrison_Refreshed;
	}

	private Cyrotor.Unity.Game.IGameService gameService;

	/// <summary>
	/// Each service is fetched on first access and then cached.
	/// </summary>
	private Cyrotor.Unity.Game.IGameService GameService
	{
		get
		{
			if (this.gameService == null)
			{
				this.GameService = Services.GetService<Cyrotor.Unity.Game.IGameService>();
			}
			return this.gameService;
		}
		set
		{
			this.gameService = value;
		}
	}

	private Cyrotor.Unity.Event.IEventService eventService;

	private Cyrotor.Unity.Event.IEventService EventService
	{
		get
		{
			if (this.eventService == null)
			{
				this.EventService = Services.GetService<Cyrotor.Unity.Event.IEventService>();
			}
			return this.eventService;
		}
		set
		{
			this.eventService = value;
		}
	}

    public override GameEntityGUID GUID => guid;

    public WorldPosition WorldPosition => this.worldPosition;

    public WorldOrientation WorldOrientation
    {
        get
        {
            return this.worldOrientation;
        }
        set
        {
            this.worldOrientation = value;
        }
    }

    /// <summary>
    /// Empire, Owner, KaijuEmpire and KaijuEmpireIndex all read through Kaiju and fall back to null
    /// or -1 when no Kaiju is attached.
    /// </summary>
    public override Empire Empire
    {
        get
        {
            if (Kaiju != null)
            {
                return Kaiju.Empire;
            }
            return null;
        }
    }
    public MajorEmpire Owner
    {
        get
        {
            if (Kaiju != null)
            {
                return Kaiju.MajorEmpire;
            }
            return null;
        }
    }
    public KaijuEmpire KaijuEmpire
    {
        get
        {
            if (Kaiju != null)
            {
                return Kaiju.KaijuEmpire;
            }
            return null;
        }
    }
    public int KaijuEmpireIndex
    {
        get
        {
            if (Kaiju != null)
            {
                return Kaiju.KaijuEmpireIndex;
            }
            return -1;
        }
    }
    /// <summary>
    /// Unlike the members above, this has no null check, so Kaiju must be set.
    /// </summary>
    public Region Region
    {
        get
        {
            return Kaiju.Region;
        }
    }

    private IGameEntityRepositoryService gameEntityRepositoryService;

    /// <summary>
    /// Reads from GameService.Game, so it needs a running game on first access.
    /// </summary>
    private IGameEntityRepositoryService GameEntityRepositoryService
    {
        get
        {
            if (gameEntityRepositoryService == null)
            {
                this.GameEntityRepositoryService = this.GameService.Game.Services.GetService<IGameEntityRepositoryService>();
            }
            return this.gameEntityRepositoryService;
        }
        set
        {
            this.gameEntityRepositoryService = value;
        }
    }

    Cyrotor.Unity.Framework.IDatabase<SimulationDescriptor> simulationDescriptorDatabase;
    private Cyrotor.Unity.Framework.IDatabase<Cyrotor.Unity.Simulation.SimulationDescriptor> SimulationDescriptorDatabase
    {
        get
        {
            if (simulationDescriptorDatabase == null)
            {
                this.SimulationDescriptorDatabase = Databases.GetDatabase<Cyrotor.Unity.Simulation.SimulationDescriptor>(false);
            }
            return simulationDescriptorDatabase;
        }
        set
        {
            this.simulationDescriptorDatabase = value;
        }
    }
    /// <summary>
    /// Effects applied to this garrison; their descriptors stay on it until ClearRegionalEffects
    /// removes them.
    /// </summary>
    private List<RegionalEffect> regionalEffects = new List<RegionalEffect>();

    private GameEntityGUID guid;

    private WorldPosition worldPosition;

    private WorldOrientation worldOrientation;

    private bool sharedSightDirty;

    /// <summary>
    /// Last rounded vision range and height seen by KaijuGarrison_Refreshed. Both start at 0.
    /// </summary>
    private int lastLineOfSightRange;

    private int lastLineOfSightHeight;
    /// <summary>
    /// After each refresh, compares the rounded vision range and height with the last values and
    /// marks line of sight dirty on any change, e.g. a range going from 2 to 3. Unchanged values
    /// leave the flag as it is.
    /// </summary>
    private void KaijuGarrison_Refreshed(object sender)
    {
        int visionRange = this.LineOfSightVisionRange;
        if (visionRange != this.lastLineOfSightRange)
        {
            this.LineOfSightDirty = true;
            this.lastLineOfSightRange = visionRange;
        }
        int visionHeight = this.LineOfSightVisionHeight;
        if (visionHeight != this.lastLineOfSightHeight)
        {
            this.LineOfSightDirty = true;
            this.lastLineOfSightHeight = visionHeight;
        }
    }

    public override void ReadXml(XmlReader reader)
    {
        // Reads in the order WriteXml writes: version and GUID attributes before the base content,
        // then Row, Column and, from version 2 on, WorldOrientation. Version 1 data has no
        // orientation element, so the current orientation is kept.
        int version = reader.ReadVersionAttribute();
        this.guid = (GameEntityGUID)reader.GetAttribute<ulong>("GUID");
        base.ReadXml(reader);
        WorldPosition worldPosition = new WorldPosition
        {
            Row = reader.ReadElementString<short>("Row"),
            Column = reader.ReadElementString<short>("Column")
        };
        this.worldPosition = worldPosition;
        this.worldPosition = worldPosition;
        if (version > 1)
        {
            this.WorldOrientation = (WorldOrientation)reader.ReadElementString<int>("WorldOrientation");
        }
    }

	public void AddRegionalEffect(RegionalEffect effect)
	{
		regionalEffects.Add(effect);
		// Adds each descriptor of the effect's definition, then Refresh recomputes the garrison
		// and its units.
		for (int i = 0; i < effect.Definition.Descriptors.Length; i++)
		{
			AddDescriptor(effect.Definition.Descriptors[i]);
		}
		Refresh();
	}

	/// <summary>
	/// Raises RefreshAppliedRegionEffects with this garrison, and does nothing when there are no
	/// subscribers.
	/// </summary>
	public void CallRefreshAppliedRegionEffects()
	{
		if (RefreshAppliedRegionEffects != null)
		{
			RefreshAppliedRegionEffects(this);
		}
	}

	public override void CleanAfterEncounter(global::Encounter encounter)
	{
		// The defense department first updates life and cleans the garrison, then the kaiju
		// council cleans up and the garrison leaves the encounter. Region effects are reapplied
		// last. Both agencies are reached through Kaiju, so Kaiju must be set.
		global::DepartmentOfDefense departmentOfDefense = this.Empire.GetAgency<global::DepartmentOfDefense>();
		departmentOfDefense.UpdateLifeAfterEncounter(this);
		departmentOfDefense.CleanGarrisonAfterEncounter(this);
		KaijuEmpire.GetAgency<KaijuCouncil>().CleanAfterEncounter(this, encounter);
		LeaveEncounter();
		CallRefreshAppliedRegionEffects();
	}

	public void ClearAllUnits()
	{
		// Runs from the last index down, so index i stays valid if RemoveUnit shrinks
		// StandardUnits. Each unit is unregistered, removed, then disposed.
		for (int i = StandardUnits.Count - 1; i >= 0; i--)
		{
			global::Unit unit = StandardUnits[i];
			GameEntityRepositoryService.Unregister(unit);
			RemoveUnit(unit);
			unit.Dispose();
		}
	}

	public void ClearMilitias()
	{
		for (int i = StandardUnits.Count - 1; i >= 0; i--)
		{
			global::Unit unit = StandardUnits[i];
			// Only units whose simulation object has the militia type tag are removed, and all
			// others stay.
			if (unit.SimulationObject.Tags.Contains((StaticString)"UnitTypeKaijusMilitia"))
			{
				GameEntityRepositoryService.Unregister(unit);
				RemoveUnit(unit);
				unit.Dispose();
			}
		}
	}

	public void ClearRegionalEffects()
	{
		// Removes every stored effect's descriptors before emptying the list. Unlike
		// AddRegionalEffect, it calls no Refresh itself.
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

	/// <summary>
	/// Sets the orientation first, then raises ForcedWorldOrientationChange with the new value.
	/// </summary>
	public void ForceWorldOrientation(global::WorldOrientation forcedWorldOrientation)
	{
		WorldOrientation = forcedWorldOrientation;
		if (this.ForcedWorldOrientationChange != null)
		{
			this.ForcedWorldOrientationChange(this, new global::GarrisonForcedWorldOrientationChangeEventArgs(this, forcedWorldOrientation));
		}
	}

	public IEnumerable<RegionalEffect> GetRegionalEffects()
	{
		return regionalEffects;
	}

	public global::Cyrotor.Unity.Simulation.SimulationObjectWrapper GetRegionAffectableContext()
	{
		return this;
	}

	/// <summary>
	/// Kaiju garrisons never take heroes, so the reason is always IsKaiju and SetHero below does
	/// nothing.
	/// </summary>
	public override bool IsAcceptingHeroAssignments(out Garrison.IsAcceptingHeroAssignmentReasonsEnum reason)
	{
		reason = Garrison.IsAcceptingHeroAssignmentReasonsEnum.IsKaiju;
		return false;
	}

	public override bool InjureHeroOnClean
	{
		get
		{
			return false;
		}
	}

	public void MoveTo(global::WorldPosition position)
	{
		// Keeps the old position so the event can report where the garrison came from. Each move
		// is reported as a teleport, then effects are reapplied and line of sight is marked dirty.
		global::WorldPosition worldPosition = this.worldPosition;
		this.worldPosition = position;
		if (this.WorldPositionChange != null)
		{
			this.WorldPositionChange(this, new KaijuWorldPositionChangeEvent(Kaiju, worldPosition, isATeleport: true));
		}
		CallRefreshAppliedRegionEffects();
		LineOfSightDirty = true;
	}

	/// <summary>
	/// Both conversion hooks only ask listeners to reapply region effects.
	/// </summary>
	public void OnConvertedToArmy()
	{
		CallRefreshAppliedRegionEffects();
	}

	public void OnConvertedToGarrison()
	{
		CallRefreshAppliedRegionEffects();
	}

	public override void SetHero(global::Unit hero)
	{
	}

	/// <summary>
	/// Unhooks the Refreshed handler added by the constructors.
	/// </summary>
	public virtual void Release()
	{
		base.Refreshed -= KaijuGarrison_Refreshed;
	}

	/// <summary>
	/// Refreshes the base, then each unit with the same silent flag, and marks line of sight dirty
	/// whatever the vision values are.
	/// </summary>
	public override void Refresh(bool silent = false)
	{
		base.Refresh(silent);
		foreach (global::Unit unit in Units)
		{
			unit.Refresh(silent);
		}
		LineOfSightDirty = true;
	}

    public override void WriteXml(XmlWriter writer)
    {
        // ReadXml needs version 2 to read the WorldOrientation element. The attributes come before
        // the base content, and the element order must match ReadXml.
        writer.WriteVersionAttribute(2);
        writer.WriteAttributeString<ulong>("GUID", (ulong)GUID);
        base.WriteXml(writer);
        writer.WriteElementString<short>("Row", worldPosition.Row);
        writer.WriteElementString<short>("Column", worldPosition.Column);
        writer.WriteElementString<int>("WorldOrientation", (int)WorldOrientation);
    }
}
