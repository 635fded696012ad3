using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// A city: its garrison's units, its districts, its militia and camp, and who holds how much of
/// its ownership. It is a child of its empire in the simulation. The regional effects of its
/// region reach it.
/// </summary>
public class City : Garrison, IGameEntityWithWorldPosition, IGameEntityWithEmpire, IWorldPositionable, IRegionalEffectsConcernedGameEntity, IPropertyEffectFeatureProvider
{
	public static readonly StaticString TagCityStatusRazed = new StaticString("CityStatusRazed");

	public static readonly StaticString TagCityStatusIntegrated = new StaticString("CityStatusIntegrated");

	public static readonly StaticString MimicsCity = new StaticString("MimicsCity");

	private readonly GameEntityGUID guid;

	private Empire besiegingEmpire;

	private readonly List<RegionalEffect> regionalEffects = new List<RegionalEffect>();

	public event Action<IRegionalEffectsConcernedGameEntity> RefreshAppliedRegionEffects;

	public City(GameEntityGUID guid, int empireCount) : base("City#" + guid)
	{
		this.guid = guid;
		this.Districts = new List<District>();
		this.TradeRoutes = new List<TradeRoute>();
		this.Ownership = new float[empireCount];
		this.CadastralMap = new CadastralMap();
		this.LastNonInfectedOwnerIndex = -1;
	}

	public event EventHandler CitySiegeChange;

	public event EventHandler CityOwnerChange;

	public event CollectionChangeEventHandler CityDistrictCollectionChange;

	public event CollectionChangeEventHandler CityImprovementCollectionChange;

	public event EventHandler CityCadastralChange;

	public override GameEntityGUID GUID
	{
		get
		{
			return this.guid;
		}
	}

	public Region Region { get; set; }

	public WorldPosition WorldPosition { get; set; }

	public List<District> Districts { get; private set; }

	public List<TradeRoute> TradeRoutes { get; private set; }

	public Militia Militia { get; set; }

	/// <summary>
	/// Gets or sets the sea district where the city's dry dock stands, or the invalid position.
	/// </summary>
	public WorldPosition DryDockWorldPosition { get; set; } = WorldPosition.Invalid;

	public Camp Camp { get; set; }

	public CadastralMap CadastralMap { get; private set; }

	/// <summary>
	/// Gets each empire's share of the city's ownership, by empire index, from 0 to 1.
	/// </summary>
	public float[] Ownership { get; private set; }

	/// <summary>
	/// Gets or sets the empire that besieges the city, or null; a change is told to the
	/// listeners.
	/// </summary>
	public Empire BesiegingEmpire
	{
		get
		{
			return this.besiegingEmpire;
		}
		set
		{
			if (this.besiegingEmpire != value)
			{
				this.besiegingEmpire = value;
				if (this.CitySiegeChange != null)
				{
					this.CitySiegeChange(this, EventArgs.Empty);
				}
			}
		}
	}

	public int BesiegingEmpireIndex
	{
		get
		{
			return (this.BesiegingEmpire == null) ? -1 : this.BesiegingEmpire.Index;
		}
	}

	public bool IsUnderEarthquake
	{
		get
		{
			District districtCenter = this.GetDistrictCenter();
			return districtCenter != null && districtCenter.EmpireEarthquakeBits != 0;
		}
	}

	public bool IsInfected { get; set; }

	public bool IsIntegrated
	{
		get
		{
			return base.SimulationObject.Tags.Contains(City.TagCityStatusIntegrated);
		}
	}

	public int LastNonInfectedOwnerIndex { get; set; }

	public Empire LastNonInfectedOwner
	{
		get
		{
			Game game = Cyrotor.Unity.Framework.Services.GetService<Cyrotor.Unity.Game.IGameService>().Game as Game;
			return game.GetEmpireByIndex<Empire>(this.LastNonInfectedOwnerIndex);
		}
	}

	/// <summary>
	/// Gets whether a round-up of the spies runs in the city.
	/// </summary>
	public bool IsRoundingUp
	{
		get
		{
			return base.GetPropertyValue(SimulationProperties.RoundUpProgress) >= 0f;
		}
	}

	public int TurnWhenToProceedWithRazing { get; set; }

	public bool ShouldRazeRegionBuildingWithSelf { get; set; }

	public bool ShouldInjureSpyOnRaze { get; set; }

	/// <summary>
	/// The city holds the descriptors of each regional effect that reaches it.
	/// </summary>
	public void AddRegionalEffect(RegionalEffect effect)
	{
		this.regionalEffects.Add(effect);
		foreach (SimulationDescriptor descriptor in effect.Definition.Descriptors)
		{
			base.AddDescriptor(descriptor, true);
		}
		base.Refresh(false);
	}

	public void ClearRegionalEffects()
	{
		foreach (RegionalEffect regionalEffect in this.regionalEffects)
		{
			foreach (SimulationDescriptor descriptor in regionalEffect.Definition.Descriptors)
			{
				base.RemoveDescriptor(descriptor);
			}
		}
		this.regionalEffects.Clear();
	}

	public IEnumerable<RegionalEffect> GetRegionalEffects()
	{
		return this.regionalEffects;
	}

	public SimulationObjectWrapper GetRegionAffectableContext()
	{
		return this;
	}

	SimulationObject IPropertyEffectFeatureProvider.GetSimulationObject()
	{
		return base.SimulationObject;
	}

	/// <summary>
	/// Gets the districts that a cursor over the city may pick: all of the city's.
	/// </summary>
	public District[] GetValidDistrictToTarget()
	{
		return this.Districts.ToArray();
	}

	public District GetDistrictCenter()
	{
		return this.Districts.FirstOrDefault((District district) => district.Type == DistrictType.Center);
	}

	/// <summary>
	/// Gets the district that a cursor on the city targets: the given one, if it is the city's,
	/// else the city's centre.
	/// </summary>
	public District GetValidDistrictToTarget(District district = null)
	{
		return (district != null && this.Districts.Contains(district)) ? district : this.GetDistrictCenter();
	}

	/// <summary>
	/// Reads the city's garrison, its tile, each empire's share of its ownership, its militia and
	/// its districts; the militia and districts become its children.
	/// </summary>
	public override void ReadXml(XmlReader reader)
	{
		this.TurnWhenToProceedWithRazing = reader.GetAttribute<int>("TurnWhenToProceedWithRazing");
		base.ReadXml(reader);
		this.WorldPosition = reader.ReadElementSerializable<WorldPosition>();
		float[] ownership = reader.ReadElementString("Ownership").Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries).Select((string share) => float.Parse(share, CultureInfo.InvariantCulture)).ToArray();
		System.Array.Copy(ownership, this.Ownership, System.Math.Min(ownership.Length, this.Ownership.Length));
		this.Militia = new Militia(reader.GetAttribute<ulong>("GUID"));
		Militia militia = this.Militia;
		reader.ReadElementSerializable(ref militia);
		base.AddChild(this.Militia);
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("Districts");
		for (int index = 0; index < count; index++)
		{
			District district = new District(reader.GetAttribute<ulong>("GUID"), this, reader.GetAttribute<DistrictType>("Type"), new WorldPosition(reader.GetAttribute<short>("Row"), reader.GetAttribute<short>("Column")));
			reader.ReadElementSerializable(ref district);
			this.Districts.Add(district);
			base.AddChild(district);
		}
		reader.ReadEndElement("Districts");
	}

	public override void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString<int>("TurnWhenToProceedWithRazing", this.TurnWhenToProceedWithRazing);
		base.WriteXml(writer);
		IXmlSerializable worldPosition = this.WorldPosition;
		writer.WriteElementSerializable(ref worldPosition);
		writer.WriteElementString("Ownership", string.Join(" ", this.Ownership.Select((float share) => share.ToString(CultureInfo.InvariantCulture))));
		Militia militia = this.Militia;
		writer.WriteElementSerializable(ref militia);
		writer.WriteStartElement("Districts");
		writer.WriteAttributeString<int>("Count", this.Districts.Count);
		foreach (District district in this.Districts)
		{
			District value = district;
			writer.WriteElementSerializable(ref value);
		}
		writer.WriteEndElement();
	}
}
