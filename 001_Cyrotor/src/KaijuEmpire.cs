/*
 * Models an empire that owns kaiju. It adds its own set of agencies and caches the defense
 * department and council once initialization runs. It uses the defense department's unit design
 * database to pick monster and lice designs, optionally filtered by the highest era tag. Kaiju are
 * attached and detached together with their army and garrison as child entities, and each change
 * refreshes the kaiju and then the empire. Save data puts a region index attribute and the spawn
 * formula path around the base empire's content, and loading links the region back to this empire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using Cyrotor.Unity.Localization;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

public class KaijuEmpire : Empire, IXmlSerializable
{
	public KaijuEmpire(StaticString name, Faction faction, int colorIndex, string spawnFormulaPath)
		: base(name, faction, colorIndex)
	{
		this.SpawnFormulaPath = spawnFormulaPath;
	}

	protected KaijuEmpire()
	{
	}

	/// <summary>
	/// True once the spawned-kaiju counter property is above zero, so 0 or any negative value means
	/// no kaiju has spawned.
	/// </summary>
	public bool HasSpawnedAnyKaiju
	{
		get
		{
			return base.GetPropertyValue(SimulationProperties.SpawnedKaijusCounter) > 0f;
		}
	}

	public string SpawnFormulaPath { get; private set; }

	public override int Bits
	{
		get
		{
			return 0;
		}
	}

	public override string LocalizedName
	{
		get
		{
			// KaijuFaction is an "as" cast, so this throws both when no faction is set and when
			// the faction is not a KaijuFaction.
			if (this.KaijuFaction == null)
			{
				throw new NullReferenceException("MinorFaction must be set before getting the minor empire's localized name.");
			}
			return this.KaijuFaction.LocalizedName;
		}
	}

	public KaijuFaction KaijuFaction
	{
		get
		{
			return base.Faction as KaijuFaction;
		}
	}

	public Region Region { get ;set; }

	/// <summary>
	/// Returns the first available design tagged as a monster. With checkEraTag true it also needs
	/// the tag built from the highest era number, e.g. max era 4 gives "Era4", and monster designs
	/// without that tag are skipped rather than used as a fallback. Returns null when nothing
	/// matches, and relies on departmentOfDefense being cached.
	/// </summary>
	public UnitDesign FindMonsterDesign(bool checkEraTag)
	{
		IUnitDesignDatabase unitDesignDatabase = departmentOfDefense.UnitDesignDatabase;
		IEnumerable<UnitDesign> availableUnitDesignsAsEnumerable = unitDesignDatabase.GetAvailableUnitDesignsAsEnumerable();
		StaticString staticString = (!checkEraTag) ? StaticString.Empty : new StaticString("Era" + DepartmentOfScience.GetMaxEraNumber().ToString());
		foreach (UnitDesign unitDesign in availableUnitDesignsAsEnumerable)
		{
			if (unitDesign.Tags.Contains(global::Kaiju.MonsterUnitTag))
			{
				if (!string.IsNullOrEmpty(staticString))
				{
					if (unitDesign.Tags.Contains(staticString))
					{
						return unitDesign;
					}
				}
				else
				{
					return unitDesign;
				}
			}
		}
		return null;
	}

	public UnitDesign FindLiceDesign(bool checkEraTag)
	{
		IUnitDesignDatabase unitDesignDatabase = departmentOfDefense.UnitDesignDatabase;
		IEnumerable<UnitDesign> availableUnitDesignsAsEnumerable = unitDesignDatabase.GetAvailableUnitDesignsAsEnumerable();
		StaticString staticString = (!checkEraTag) ? StaticString.Empty : new StaticString("Era" + DepartmentOfScience.GetMaxEraNumber().ToString());
		foreach (UnitDesign unitDesign in availableUnitDesignsAsEnumerable)
		{
			// Lice designs must carry both the lice tag and this faction's affinity name, so
			// KaijuFaction must be set. The era check then works as in FindMonsterDesign.
			if (unitDesign.Tags.Contains(global::Kaiju.LiceUnitTag) && unitDesign.Tags.Contains(this.KaijuFaction.Affinity.Name))
			{
				if (!string.IsNullOrEmpty(staticString))
				{
					if (unitDesign.Tags.Contains(staticString))
					{
						return unitDesign;
					}
				}
				else
				{
					return unitDesign;
				}
			}
		}
		return null;
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		// Cached only after base initialization finishes. Both finders use departmentOfDefense, so
		// they can't run before this or after OnRelease nulls it.
		kaijuCouncil = base.GetAgency<KaijuCouncil>();
		departmentOfDefense = base.GetAgency<DepartmentOfDefense>();
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		yield break;
	}

	protected override IEnumerator OnLoadGame(Cyrotor.Unity.Game.Game game)
	{
		yield return base.OnLoadGame(game);
		yield break;
	}

	public override void ReadXml(XmlReader reader)
	{
		global::Cyrotor.Unity.Game.IGameService service = Services.GetService<global::Cyrotor.Unity.Game.IGameService>();
		Diagnostics.Assert(service != null);
		Diagnostics.Assert(service.Game != null);
		global::Game game = service.Game as global::Game;
		Diagnostics.Assert(game != null);
		Diagnostics.Assert(game.World != null);
		Diagnostics.Assert(game.World.Regions != null);
		// Read before base.ReadXml moves the reader into the element's content. -1 is what
		// WriteXml writes for an empire without a region, and a valid index also sets the region's
		// back-reference to this empire.
		int attribute = reader.GetAttribute<int>("RegionIndex");
		if (attribute > -1)
		{
			this.Region = game.World.Regions[attribute];
			this.Region.KaijuEmpire = this;
		}

		base.ReadXml(reader);
		// Read after the base content because WriteXml writes it last, so the two orders must stay
		// in step.
		this.SpawnFormulaPath = reader.ReadElementString("SpawnFormulaPath");
	}

	public override void WriteXml(XmlWriter writer)
	{
		// The region index goes out as an attribute before base.WriteXml writes child content,
		// since an XmlWriter accepts attributes only before content.
		if (this.Region != null)
		{
			writer.WriteAttributeString<int>("RegionIndex", this.Region.Index);
		}
		else
		{
			writer.WriteAttributeString<int>("RegionIndex", -1);
		}
		base.WriteXml(writer);
		writer.WriteElementString("SpawnFormulaPath", this.SpawnFormulaPath);
	}

	protected override void CreateAgencies()
	{
		// Base agencies come first. The defense department and KaijuCouncil added here are the
		// ones OnInitialize looks up.
		base.CreateAgencies();
		base.AddAgency(new DepartmentOfDefense(this));
		base.AddAgency(new DepartmentOfIndustry(this));
		base.AddAgency(new DepartmentOfTheTreasury(this));
		base.AddAgency(new DepartmentOfTransportation(this));
		base.AddAgency(new KaijuCouncil(this));
		base.AddAgency(new DepartmentOfKaijuTechs(this));
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		this.Region = null;
	}

	protected override void OnRelease()
	{
		base.OnRelease();
		// After this, FindMonsterDesign and FindLiceDesign fail with a null reference, because
		// they read departmentOfDefense.
		this.kaijuCouncil = null;
		this.departmentOfDefense = null;
	}

	public void AddKaiju(Kaiju kaiju)
	{
		// The kaiju is always added, while its army and garrison are added only when present. The
		// kaiju is then refreshed before the empire.
		base.AddChild(kaiju);
		if (kaiju.KaijuArmy != null)
		{
			base.AddChild(kaiju.KaijuArmy);
		}
		if (kaiju.KaijuGarrison != null)
		{
			base.AddChild(kaiju.KaijuGarrison);
		}
		kaiju.Refresh(false);
		this.Refresh(false);
	}
	public void RemoveKaiju(Kaiju kaiju)
	{
		// Detaches the kaiju and refreshes it at once. It then detaches its army and garrison when
		// present and refreshes the kaiju a second time before the empire.
		base.RemoveChild(kaiju);
		kaiju.Refresh(false);
		if (kaiju.KaijuArmy != null)
		{
			base.RemoveChild(kaiju.KaijuArmy);
		}
		if (kaiju.KaijuGarrison != null)
		{
			base.RemoveChild(kaiju.KaijuGarrison);
		}
		kaiju.Refresh(false);
		this.Refresh(false);
	}

	/// <summary>
	/// Both are set in OnInitialize and cleared in OnRelease.
	/// </summary>
	private DepartmentOfDefense departmentOfDefense;
	private KaijuCouncil kaijuCouncil;
}
