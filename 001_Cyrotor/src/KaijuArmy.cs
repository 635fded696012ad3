/*
 * Army variant tied to a kaiju: the owner, the kaiju empire and its index are read through the
 * Kaiju property and fall back to null or -1 when none is set. For sight sharing, it takes
 * exploration, activity, height and range from simulation properties, builds a mask with one bit
 * per major empire, and reports its shared sight dirty whenever line of sight is. Conversion, stun
 * and tame notifications go through hand-written event accessors, and unit clearing unregisters,
 * removes and disposes each unit. Game services are looked up on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

public class KaijuArmy : Army, IXmlSerializable, ISharedSightEntity, IGameEntity, IGameEntityWithSharedSight, IGameEntityWithWorldPosition, IWorldPositionable
{
	public delegate void ConvertedSignature();

	private IGameService gameService;

	private IGameEntityRepositoryService gameEntityRepositoryService;

	public static readonly StaticString ClassKaijuArmy = "ClassKaijuArmy";

	/// <summary>
	/// The interface getter also reports dirty while LineOfSightDirty is set; only the interface
	/// setter writes this field.
	/// </summary>
	private bool sharedSightDirty;

	private ConvertedSignature eventConvertedToArmy;

	private ConvertedSignature eventConvertedToGarrison;

	private EventHandler eventStateChanged;

	bool ISharedSightEntity.SharedExploration
	{
		get
		{
			return GetPropertyValue(SimulationProperties.SharedSightExploration) != 0f;
		}
	}

	bool ISharedSightEntity.SharedSightActive
	{
		get
		{
			return GetPropertyValue(SimulationProperties.SharedSightActive) != 0f;
		}
	}

	short ISharedSightEntity.SharedSightBitsMask
	{
		get
		{
			// Sets the low bits, one per major empire: with 4 major empires, 2^4 - 1 = 15 (binary
			// 1111). Returns 0 when there is no game or no empire list.
			Game game = GameService.Game as Game;
			if ((UnityEngine.Object)game != (UnityEngine.Object)null && game.Empires != null)
			{
				return (short)(Math.Pow(2.0, game.MajorEmpiresCount) - 1.0);
			}
			return 0;
		}
	}

	bool ISharedSightEntity.SharedSightDirty
	{
		get
		{
			if (LineOfSightDirty)
			{
				return true;
			}
			return sharedSightDirty;
		}
		set
		{
			sharedSightDirty = value;
		}
	}

	int ISharedSightEntity.SharedSightHeight
	{
		get
		{
			// Math.Round rounds halves to even, so a height of 2.5 gives 2 and 3.5 gives 4; the
			// range below is rounded the same way.
			return (int)Math.Round(GetPropertyValue(SimulationProperties.SharedSightHeight));
		}
	}

	int ISharedSightEntity.SharedSightRange
	{
		get
		{
			return (int)Math.Round(GetPropertyValue(SimulationProperties.SharedSightRange));
		}
	}

	public override bool InjureHeroOnClean
	{
		get
		{
			return false;
		}
	}

	public Kaiju Kaiju { get; set; }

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

	private IGameService GameService
	{
		get
		{
			// Fetched from the global services on first read and cached, so later reads reuse it.
			if (gameService == null)
			{
				GameService = Services.GetService<IGameService>();
			}
			return gameService;
		}
		set
		{
			gameService = value;
		}
	}

	private IGameEntityRepositoryService GameEntityRepositoryService
	{
		get
		{
			// Reads GameService.Game, so the game must exist at the first read; the result is then
			// cached.
			if (gameEntityRepositoryService == null)
			{
				GameEntityRepositoryService = GameService.Game.Services.GetService<IGameEntityRepositoryService>();
			}
			return gameEntityRepositoryService;
		}
		set
		{
			gameEntityRepositoryService = value;
		}
	}

	/// <summary>
	/// The accessors combine and remove delegates on the private fields, which the On... methods
	/// invoke only when at least one handler is attached.
	/// </summary>
	public event ConvertedSignature OnConvertedToArmyDelegate
	{
		add
		{
			eventConvertedToArmy = (ConvertedSignature)System.Delegate.Combine(eventConvertedToArmy, value);
		}
		remove
		{
			eventConvertedToArmy = (ConvertedSignature)System.Delegate.Remove(eventConvertedToArmy, value);
		}
	}

	public event ConvertedSignature OnConvertedToGarrisonDelegate
	{
		add
		{
			eventConvertedToGarrison = (ConvertedSignature)System.Delegate.Combine(eventConvertedToGarrison, value);
		}
		remove
		{
			eventConvertedToGarrison = (ConvertedSignature)System.Delegate.Remove(eventConvertedToGarrison, value);
		}
	}

	public event EventHandler KaijuArmyStateChange
	{
		add
		{
			eventStateChanged = (EventHandler)System.Delegate.Combine(eventStateChanged, value);
		}
		remove
		{
			eventStateChanged = (EventHandler)System.Delegate.Remove(eventStateChanged, value);
		}
	}

	public KaijuArmy(GameEntityGUID guid)
		: base(guid)
	{
		// Marks shared sight dirty at creation, so the first query reports it dirty.
		Diagnostics.Assert(guid != GameEntityGUID.Zero, "Game entity GUID is null.");
		(this as ISharedSightEntity).SharedSightDirty = true;
	}

	public void OnConvertedToGarrison()
	{
		if (eventConvertedToGarrison != null)
		{
			eventConvertedToGarrison();
		}
	}

	public void OnConvertedToArmy()
	{
		if (eventConvertedToArmy != null)
		{
			eventConvertedToArmy();
		}
	}

	/// <summary>
	/// Stun and tame both raise KaijuArmyStateChange with empty arguments, so handlers can't tell
	/// them apart from the event alone.
	/// </summary>
	public void OnStunned()
	{
		if (eventStateChanged != null)
		{
			eventStateChanged(this, new EventArgs());
		}
	}

	public void OnTamed()
	{
		if (eventStateChanged != null)
		{
			eventStateChanged(this, new EventArgs());
		}
	}

	public override void ReadXml(XmlReader reader)
	{
		// Read before the base data, matching WriteXml, which writes version 1 ahead of the base
		// content.
		int version = reader.ReadVersionAttribute();
		base.ReadXml(reader);
	}

	public override void WriteXml(XmlWriter writer)
	{
		writer.WriteVersionAttribute(1);
		base.WriteXml(writer);
	}

	public override bool IsAcceptingHeroAssignments(out Garrison.IsAcceptingHeroAssignmentReasonsEnum reason)
	{
		// Kaiju armies never accept heroes, and IsKaiju tells callers why.
		reason = Garrison.IsAcceptingHeroAssignmentReasonsEnum.IsKaiju;
		return false;
	}

	public override void CleanAfterEncounter(Encounter encounter)
	{
		// Order: the owning empire's defense department updates life and cleans the garrison, then
		// the kaiju empire's council cleans up, and only then does the army leave the encounter.
		DepartmentOfDefense departmentOfDefense = Empire.GetAgency<DepartmentOfDefense>();
		departmentOfDefense.UpdateLifeAfterEncounter(this);
		departmentOfDefense.CleanGarrisonAfterEncounter(this);
		KaijuEmpire.GetAgency<KaijuCouncil>().CleanAfterEncounter(this, encounter);
		LeaveEncounter();
	}

	public override void SetHero(Unit hero)
	{
	}

	public void ClearAllUnits()
	{
		// Walks from the end, so a removal that shortens StandardUnits leaves the indices still to
		// be visited unchanged.
		for (int i = StandardUnits.Count - 1; i >= 0; i--)
		{
			Unit unit = StandardUnits[i];
			GameEntityRepositoryService.Unregister(unit);
			RemoveUnit(unit);
			unit.Dispose();
		}
	}

	public void ClearMilitias()
	{
		for (int i = StandardUnits.Count - 1; i >= 0; i--)
		{
			Unit unit = StandardUnits[i];
			// Only units tagged UnitTypeKaijusMilitia are unregistered, removed and disposed;
			// other units stay.
			if (unit.SimulationObject.Tags.Contains("UnitTypeKaijusMilitia"))
			{
				GameEntityRepositoryService.Unregister(unit);
				RemoveUnit(unit);
				unit.Dispose();
			}
		}
	}

	public override void Refresh(bool silent = false)
	{
		base.Refresh(silent);
		foreach (Unit unit in Units)
		{
			unit.Refresh(silent);
		}
		// Set after all units refresh, which also makes SharedSightDirty report true.
		LineOfSightDirty = true;
	}

	public void MoveTo(WorldPosition worldPosition)
	{
		// Teleports without a position check and marks line of sight dirty; SetWorldPosition below
		// writes only the field and does neither.
		SetWorldPositionAndTeleport(worldPosition, checkPosition: false);
		LineOfSightDirty = true;
	}

	public void SetWorldPosition(WorldPosition worldPosition)
	{
		this.worldPosition = worldPosition;
	}

	public virtual void Release()
	{
	}

	protected override void OnRegionChange()
	{
		// After the base handling, a kaiju's provided region effects are refreshed and its
		// resource leeching regenerated; an army without a Kaiju gets only the base handling.
		base.OnRegionChange();
		if (Kaiju != null)
		{
			Kaiju.CallRefreshProvidedRegionEffects();
			DepartmentOfTheInterior.GenerateResourcesLeechingForTamedKaijus(Kaiju);
		}
	}
}
