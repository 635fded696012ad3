using System;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A kaiju: wild, it belongs to its kaiju empire and rests in a region as a garrison; tamed, a
/// major empire owns it and it may walk as an army. Where it stands, it provides regional
/// effects.
/// </summary>
public class Kaiju : SimulationObjectWrapper, IGameEntity, IRegionalEffectsProviderGameEntity, IWorldPositionable
{
	public static readonly StaticString MonsterUnitTag = new StaticString("UnitTypeKaijuMonster");

	public static readonly StaticString LiceUnitTag = new StaticString("UnitTypeKaijuLice");

	private MajorEmpire majorEmpire;

	private Region region;

	public Kaiju(GameEntityGUID guid, KaijuEmpire kaijuEmpire) : base("Kaiju#" + guid)
	{
		this.GUID = guid;
		this.KaijuEmpire = kaijuEmpire;
	}

	public delegate void OwnerChangedSignature(Empire lastOwner, Empire newOwner);

	public delegate void RegionChangedSignature(Region region);

	/// <summary>
	/// Raised when the kaiju changes hands: tamed, or lost by the empire that tamed it.
	/// </summary>
	public event OwnerChangedSignature OnOwnerChanged;

	/// <summary>
	/// Raised when the kaiju comes to rest in another region.
	/// </summary>
	public event RegionChangedSignature OnRegionChanged;

	public event Action<IRegionalEffectsProviderGameEntity> RefreshProvidedRegionEffects;

	/// <summary>
	/// Raised as the kaiju's garrison is about to become an army.
	/// </summary>
	public event Action OnPrepareToConvertToArmyDelegate;

	public GameEntityGUID GUID { get; private set; }

	public KaijuEmpire KaijuEmpire { get; private set; }

	public int KaijuEmpireIndex
	{
		get
		{
			return (this.KaijuEmpire == null) ? -1 : this.KaijuEmpire.Index;
		}
	}

	/// <summary>
	/// Gets or sets the major empire that tamed the kaiju, if any; a change of owner is told to
	/// the listeners.
	/// </summary>
	public MajorEmpire MajorEmpire
	{
		get
		{
			return this.majorEmpire;
		}
		set
		{
			Empire lastOwner = this.Empire;
			this.majorEmpire = value;
			if (lastOwner != this.Empire && this.OnOwnerChanged != null)
			{
				this.OnOwnerChanged(lastOwner, this.Empire);
			}
		}
	}

	public Empire Empire
	{
		get
		{
			return (this.MajorEmpire != null) ? (Empire)this.MajorEmpire : this.KaijuEmpire;
		}
	}

	public KaijuArmy KaijuArmy { get; set; }

	public KaijuGarrison KaijuGarrison { get; set; }

	/// <summary>
	/// Gets or sets the region where the kaiju rests; a change is told to the listeners.
	/// </summary>
	public Region Region
	{
		get
		{
			return this.region;
		}
		set
		{
			bool changed = this.region != value;
			this.region = value;
			if (changed && this.OnRegionChanged != null)
			{
				this.OnRegionChanged(value);
			}
		}
	}

	/// <summary>
	/// Gets the tile of the troops that stand for the kaiju now.
	/// </summary>
	public WorldPosition WorldPosition
	{
		get
		{
			return this.OnArmyMode() ? this.KaijuArmy.WorldPosition : ((this.KaijuGarrison == null) ? WorldPosition.Invalid : this.KaijuGarrison.WorldPosition);
		}
	}

	/// <summary>
	/// Gets the way the kaiju faces: its garrison's.
	/// </summary>
	public WorldOrientation WorldOrientation
	{
		get
		{
			return (this.KaijuGarrison == null) ? WorldOrientation.East : this.KaijuGarrison.WorldOrientation;
		}
	}

	public bool IsTamed()
	{
		return this.MajorEmpire != null;
	}

	public bool OnArmyMode()
	{
		return this.KaijuArmy != null;
	}

	public bool IsWild()
	{
		return !this.IsTamed();
	}

	public bool OnGarrisonMode()
	{
		return !this.OnArmyMode();
	}

	/// <summary>
	/// Gets the localized name of the design of the kaiju's monster unit; empty when its troops
	/// hold none.
	/// </summary>
	public string GetMonsterUnitDesignLocalizedName()
	{
		Garrison troops = this.GetActiveTroops();
		Unit monster = (troops == null) ? null : troops.Units.FirstOrDefault((Unit unit) => unit.UnitDesign.Tags.Contains(Kaiju.MonsterUnitTag));
		return (monster == null) ? string.Empty : monster.UnitDesign.LocalizedName;
	}

	/// <summary>
	/// The garrison that fights for the kaiju now: its army when it walks, else its garrison.
	/// </summary>
	public Garrison GetActiveTroops()
	{
		return this.OnArmyMode() ? (Garrison)this.KaijuArmy : this.KaijuGarrison;
	}

	/// <summary>
	/// Has the kaiju's regional effects registered again, where it stands now.
	/// </summary>
	public void CallRefreshProvidedRegionEffects()
	{
		if (this.RefreshProvidedRegionEffects != null)
		{
			this.RefreshProvidedRegionEffects(this);
		}
	}

	public SimulationObjectWrapper GetRegionalEffectsProviderContext()
	{
		return this;
	}

	/// <summary>
	/// Reads the kaiju's simulation object, then its garrison.
	/// </summary>
	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		base.ReadXml(reader);
		this.KaijuGarrison = new KaijuGarrison(reader.GetAttribute<ulong>("GUID"))
		{
			Kaiju = this
		};
		KaijuGarrison kaijuGarrison = this.KaijuGarrison;
		reader.ReadElementSerializable(ref kaijuGarrison);
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString<int>("MajorEmpireIndex", (this.MajorEmpire == null) ? -1 : this.MajorEmpire.Index);
		base.WriteXml(writer);
		KaijuGarrison kaijuGarrison = this.KaijuGarrison;
		writer.WriteElementSerializable(ref kaijuGarrison);
	}
}
