using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A kaiju: wild, it belongs to its kaiju empire and rests in a region as a garrison; tamed, a
/// major empire owns it and it may walk as an army.
/// </summary>
public class Kaiju : SimulationObjectWrapper, IGameEntity
{
	public static readonly StaticString MonsterUnitTag = new StaticString("UnitTypeKaijuMonster");

	public static readonly StaticString LiceUnitTag = new StaticString("UnitTypeKaijuLice");

	public Kaiju(GameEntityGUID guid, KaijuEmpire kaijuEmpire) : base("Kaiju#" + guid)
	{
		this.GUID = guid;
		this.KaijuEmpire = kaijuEmpire;
	}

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
	/// Gets or sets the major empire that tamed the kaiju, if any.
	/// </summary>
	public MajorEmpire MajorEmpire { get; set; }

	public Empire Empire
	{
		get
		{
			return (this.MajorEmpire != null) ? (Empire)this.MajorEmpire : this.KaijuEmpire;
		}
	}

	public KaijuArmy KaijuArmy { get; set; }

	public KaijuGarrison KaijuGarrison { get; set; }

	public Region Region { get; set; }

	public bool OnArmyMode()
	{
		return this.KaijuArmy != null;
	}

	/// <summary>
	/// The garrison that fights for the kaiju now: its army when it walks, else its garrison.
	/// </summary>
	public Garrison GetActiveTroops()
	{
		return this.OnArmyMode() ? (Garrison)this.KaijuArmy : this.KaijuGarrison;
	}

	/// <summary>
	/// Has the entities that the kaiju's regional effects reach take them again.
	/// </summary>
	public void CallRefreshProvidedRegionEffects()
	{
		if (this.KaijuGarrison != null)
		{
			this.KaijuGarrison.CallRefreshAppliedRegionEffects();
		}
		if (this.KaijuArmy != null)
		{
			this.KaijuArmy.CallRefreshAppliedRegionEffects();
		}
	}
}
