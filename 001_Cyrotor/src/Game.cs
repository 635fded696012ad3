using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A game: its world, its empires and its turn. It owns the ancillaries that serve it, binds
/// their services and tells them when the world is loaded; then it makes the empires and gives
/// each major empire the city and army that the world file starts it with. Its XML holds its
/// turn, its world file, the entity registry's counter, the regions, the empires, the researched
/// kaiju technologies, the diplomatic contracts, the AI's blackboards and the market's units on
/// sale; a saved game is loaded from it.
/// </summary>
public class Game : Cyrotor.Unity.Game.Game, IXmlSerializable
{
	public static readonly Color PrivateersColor = new Color(0.15f, 0.15f, 0.15f, 1f);

	private readonly List<GameAncillary> ancillaries = new List<GameAncillary>();

	private XElement worldFile;

	public Game()
	{
		this.Empires = new Empire[0];
	}

	/// <summary>
	/// Gets the game's clock, in seconds.
	/// </summary>
	public static double Time
	{
		get
		{
			return UnityEngine.Time.time;
		}
	}

	public int Turn { get; set; }

	public World World { get; private set; }

	public Empire[] Empires { get; private set; }

	public int MajorEmpiresCount
	{
		get
		{
			return this.Empires.OfType<MajorEmpire>().Count();
		}
	}

	public T GetEmpireByIndex<T>(int index) where T : Empire
	{
		return (index >= 0 && index < this.Empires.Length) ? (this.Empires[index] as T) : null;
	}

	/// <summary>
	/// Loads the world file, binds the services of the game's ancillaries, then makes and
	/// initializes the empires: one major empire per &lt;Empire&gt; of the file, up to the given
	/// number, and one kaiju empire per &lt;Kaiju&gt;, whose kaiju spawns on the given tile.
	/// </summary>
	public IEnumerator Launch(XElement worldFile, int majorEmpireCount, IEnumerable<GameAncillary> ancillaries)
	{
		yield return this.LoadWorld(worldFile, ancillaries);
		this.PlacePointsOfInterest(worldFile);
		List<XElement> starts = worldFile.Elements("Empire").Take(majorEmpireCount).ToList();
		List<XElement> kaijus = worldFile.Elements("Kaiju").ToList();
		IDatabase<Faction> factions = Databases.GetDatabase<Faction>(true);
		this.Empires = new Empire[starts.Count + kaijus.Count];
		for (int index = 0; index < starts.Count; index++)
		{
			Faction faction = factions.GetValue((string)starts[index].Attribute("Faction"));
			this.Empires[index] = new MajorEmpire("Empire#" + index, faction, index)
			{
				Index = index
			};
		}
		for (int index = starts.Count; index < this.Empires.Length; index++)
		{
			Faction faction = factions.GetValue((string)kaijus[index - starts.Count].Attribute("Faction"));
			this.Empires[index] = new KaijuEmpire("KaijuEmpire#" + (index - starts.Count), faction, index, string.Empty)
			{
				Index = index
			};
		}
		foreach (Empire empire in this.Empires)
		{
			yield return empire.Initialize();
		}
		foreach (Empire empire in this.Empires)
		{
			yield return empire.Load();
		}
		for (int index = 0; index < starts.Count; index++)
		{
			this.FoundStartingCity(this.Empires[index], starts[index]);
			this.RaiseStartingArmy(this.Empires[index], starts[index]);
		}
		for (int index = starts.Count; index < this.Empires.Length; index++)
		{
			this.Empires[index].GetAgency<KaijuCouncil>().SpawnKaiju(World.ParsePositions((string)kaijus[index - starts.Count].Attribute("Position"))[0]);
		}
	}

	/// <summary>
	/// Loads a saved game: its world, then its empires (made of their saved type and faction, and
	/// initialized), then the saved state, read through each one's own XML.
	/// </summary>
	public IEnumerator Load(GameSaveDescriptor gameSaveDescriptor, IEnumerable<GameAncillary> ancillaries)
	{
		yield return this.LoadWorld(gameSaveDescriptor.Game.Element("World"), ancillaries);
		IDatabase<Faction> factions = Databases.GetDatabase<Faction>(true);
		this.Empires = gameSaveDescriptor.Game.Element("Empires").Elements("Empire").Select((XElement empire, int index) => ((string)empire.Attribute("Type") == typeof(KaijuEmpire).Name) ? new KaijuEmpire(string.Empty, factions.GetValue((string)empire.Attribute("Faction")), index, string.Empty) : (Empire)new MajorEmpire(string.Empty, factions.GetValue((string)empire.Attribute("Faction")), index)).ToArray();
		for (int index = 0; index < this.Empires.Length; index++)
		{
			this.Empires[index].Index = index;
			yield return this.Empires[index].Initialize();
		}
		using (System.Xml.XmlReader reader = gameSaveDescriptor.Game.CreateReader())
		{
			this.ReadXml(new Cyrotor.Xml.XmlReader(reader));
		}
		foreach (Empire empire in this.Empires)
		{
			yield return empire.Load();
		}
		foreach (Empire empire in this.Empires)
		{
			yield return empire.LoadGame(this);
		}
	}

	/// <summary>
	/// Reads the turn, the entity registry's counter, the regions, each empire, then the
	/// researched kaiju technologies, the diplomacy's contracts, the AI's blackboards and the
	/// market's units on sale.
	/// </summary>
	public void ReadXml(Cyrotor.Xml.XmlReader reader)
	{
		this.Turn = reader.GetAttribute<int>("Turn");
		reader.ReadStartElement("Game");
		reader.Skip("World");
		IXmlSerializable repository = this.ancillaries.OfType<GameEntityRepository>().Single();
		reader.ReadElementSerializable(ref repository);
		reader.ReadStartElement("Regions");
		foreach (Region region in this.World.Regions)
		{
			IXmlSerializable value = region;
			reader.ReadElementSerializable(ref value);
		}
		reader.ReadEndElement("Regions");
		reader.ReadStartElement("Empires");
		foreach (Empire empire in this.Empires)
		{
			Empire value = empire;
			reader.ReadElementSerializable(ref value);
		}
		reader.ReadEndElement("Empires");
		IXmlSerializable kaijuTechs = this.ancillaries.OfType<KaijuTechsManager>().Single();
		reader.ReadElementSerializable(ref kaijuTechs);
		IXmlSerializable diplomacy = this.ancillaries.OfType<DiplomacyManager>().Single();
		reader.ReadElementSerializable(ref diplomacy);
		IXmlSerializable aiScheduler = this.ancillaries.OfType<AIScheduler>().Single();
		reader.ReadElementSerializable(ref aiScheduler);
		IXmlSerializable tradeManager = this.ancillaries.OfType<TradeManager>().Single();
		reader.ReadElementSerializable(ref tradeManager);
	}

	public void WriteXml(Cyrotor.Xml.XmlWriter writer)
	{
		writer.WriteAttributeString<int>("Turn", this.Turn);
		this.worldFile.WriteTo(writer.Writer);
		IXmlSerializable repository = this.ancillaries.OfType<GameEntityRepository>().Single();
		writer.WriteElementSerializable(ref repository);
		writer.WriteStartElement("Regions");
		foreach (Region region in this.World.Regions)
		{
			IXmlSerializable value = region;
			writer.WriteElementSerializable(ref value);
		}
		writer.WriteEndElement();
		writer.WriteStartElement("Empires");
		foreach (Empire empire in this.Empires)
		{
			writer.WriteStartElement("Empire");
			writer.WriteAttributeString("Type", empire.GetType().Name);
			writer.WriteAttributeString("Faction", empire.Faction.Name);
			empire.WriteXml(writer);
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		IXmlSerializable kaijuTechs = this.ancillaries.OfType<KaijuTechsManager>().Single();
		writer.WriteElementSerializable(ref kaijuTechs);
		IXmlSerializable diplomacy = this.ancillaries.OfType<DiplomacyManager>().Single();
		writer.WriteElementSerializable(ref diplomacy);
		IXmlSerializable aiScheduler = this.ancillaries.OfType<AIScheduler>().Single();
		writer.WriteElementSerializable(ref aiScheduler);
		IXmlSerializable tradeManager = this.ancillaries.OfType<TradeManager>().Single();
		writer.WriteElementSerializable(ref tradeManager);
	}

	public override void Dispose()
	{
		foreach (Empire empire in this.Empires)
		{
			empire.Release();
		}
		foreach (GameAncillary ancillary in this.ancillaries)
		{
			ancillary.Release();
		}
		base.Dispose();
	}

	/// <summary>
	/// Loads the world from its file, binds the services of the game's ancillaries and tells them
	/// that the world is loaded.
	/// </summary>
	private IEnumerator LoadWorld(XElement worldFile, IEnumerable<GameAncillary> ancillaries)
	{
		this.worldFile = worldFile;
		this.World = World.Load(worldFile);
		this.ancillaries.AddRange(ancillaries);
		foreach (GameAncillary ancillary in this.ancillaries)
		{
			yield return ancillary.BindServices(base.ServiceContainer);
		}
		foreach (GameAncillary ancillary in this.ancillaries)
		{
			yield return ancillary.OnWorldLoaded(this.World);
		}
	}

	/// <summary>
	/// Founds an empire's first city: its centre on the given tile, its extensions on the listed
	/// tiles, the rest of its region exploited; with its garrison and militia, and its ownership
	/// starting as the file says.
	/// </summary>
	internal void FoundStartingCity(Empire empire, XElement start)
	{
		WorldPosition[] extensions = World.ParsePositions((string)start.Attribute("Extensions") ?? string.Empty);
		City city = empire.GetAgency<DepartmentOfTheInterior>().FoundCity(World.ParsePositions((string)start.Attribute("City"))[0], extensions, (float?)start.Attribute("Ownership") ?? 1f);
		foreach (Unit unit in this.CreateUnits(empire, (string)start.Attribute("Garrison")))
		{
			city.AddUnit(unit);
		}
		city.Refresh(false);
	}

	/// <summary>
	/// Places the points of interest that the world file lists, each in the region of its tile,
	/// with the improvement it names, if any.
	/// </summary>
	private void PlacePointsOfInterest(XElement worldFile)
	{
		IGameEntityRepositoryService repository = base.Services.GetService<IGameEntityRepositoryService>();
		IWorldPositionningService worldPositionning = base.Services.GetService<IWorldPositionningService>();
		IDatabase<SimulationDescriptor> descriptors = Databases.GetDatabase<SimulationDescriptor>(true);
		foreach (XElement element in worldFile.Elements("PointOfInterest"))
		{
			PointOfInterestDefinition definition = new PointOfInterestDefinition
			{
				WorldPosition = World.ParsePositions((string)element.Attribute("Tile"))[0]
			};
			PointOfInterest pointOfInterest = new PointOfInterest(repository.GenerateGUID(), definition)
			{
				Region = worldPositionning.GetRegion(definition.WorldPosition),
				PointOfInterestImprovement = (element.Attribute("Improvement") == null) ? null : Databases.GetDatabase<DepartmentOfIndustry.ConstructibleElement>(true).GetValue((string)element.Attribute("Improvement"))
			};
			pointOfInterest.AddDescriptor(descriptors.GetValue("ClassPointOfInterest"), true);
			pointOfInterest.Region.PointOfInterests = pointOfInterest.Region.PointOfInterests.Concat(new PointOfInterest[] { pointOfInterest }).ToArray();
			repository.Register(pointOfInterest);
		}
	}

	/// <summary>
	/// Raises an empire's first army on the given tile, with a unit of each listed design.
	/// </summary>
	private void RaiseStartingArmy(Empire empire, XElement start)
	{
		IGameEntityRepositoryService repository = base.Services.GetService<IGameEntityRepositoryService>();
		Army army;
		empire.GetAgency<DepartmentOfDefense>().CreateArmy(repository.GenerateGUID(), this.CreateUnits(empire, (string)start.Attribute("Units")), World.ParsePositions((string)start.Attribute("Army"))[0], out army, true, true);
	}

	/// <summary>
	/// Makes a unit of each listed design of the empire (hidden ones included), registered in the
	/// game.
	/// </summary>
	private Unit[] CreateUnits(Empire empire, string designNames)
	{
		IGameEntityRepositoryService repository = base.Services.GetService<IGameEntityRepositoryService>();
		IUnitDesignDatabase unitDesignDatabase = empire.GetAgency<DepartmentOfDefense>().UnitDesignDatabase;
		List<Unit> units = new List<Unit>();
		foreach (string designName in (designNames ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
		{
			UnitDesign unitDesign = unitDesignDatabase.GetRegisteredUnitDesignsAsEnumerable().First((UnitDesign design) => design.Name == designName);
			Unit unit = DepartmentOfDefense.CreateUnitByDesign(repository.GenerateGUID(), unitDesign);
			repository.Register(unit);
			units.Add(unit);
		}
		return units.ToArray();
	}
}
