using System;
using Cyrotor;
using Cyrotor.Unity.Simulation;

/// <summary>
/// A tile of a city: its centre, an extension, an exploited tile or an improvement. Extensions
/// level up with their neighbours.
/// </summary>
public class District : SimulationObjectWrapper, IGameEntityWithWorldPosition
{
	public District(GameEntityGUID guid, City city, DistrictType type, WorldPosition worldPosition) : base("District#" + guid)
	{
		this.GUID = guid;
		this.City = city;
		this.Type = type;
		this.WorldPosition = worldPosition;
	}

	public event EventHandler LevelChange;

	public GameEntityGUID GUID { get; private set; }

	public City City { get; private set; }

	public DistrictType Type { get; private set; }

	public WorldPosition WorldPosition { get; private set; }

	public Empire Empire
	{
		get
		{
			return this.City.Empire;
		}
	}

	public int Level { get; private set; }

	/// <summary>
	/// Gets or sets the bits of the empires whose armies shake this district with an earthquake.
	/// </summary>
	public int EmpireEarthquakeBits { get; set; }

	/// <summary>
	/// Tells whether a district is a tile of the city proper: its centre or an extension.
	/// </summary>
	public static bool IsACityTile(District district)
	{
		return district.Type == DistrictType.Center || district.Type == DistrictType.Extension;
	}

	public override void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.Level = reader.GetAttribute<int>("Level");
		this.EmpireEarthquakeBits = reader.GetAttribute<int>("EmpireEarthquakeBits");
		base.ReadXml(reader);
	}

	public override void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<ulong>("GUID", this.GUID);
		writer.WriteAttributeString<DistrictType>("Type", this.Type);
		writer.WriteAttributeString<short>("Row", this.WorldPosition.Row);
		writer.WriteAttributeString<short>("Column", this.WorldPosition.Column);
		writer.WriteAttributeString<int>("Level", this.Level);
		writer.WriteAttributeString<int>("EmpireEarthquakeBits", this.EmpireEarthquakeBits);
		base.WriteXml(writer);
	}

	public void SetLevel(int level, bool silent)
	{
		this.Level = level;
		this.SetPropertyBaseValue(SimulationProperties.Level, level);
		if (!silent)
		{
			this.Refresh(false);
			if (this.LevelChange != null)
			{
				this.LevelChange(this, EventArgs.Empty);
			}
		}
	}
}
