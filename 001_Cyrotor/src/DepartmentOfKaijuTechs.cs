/*
 * Keeps an empire's kaiju technologies in step with the techs unlocked by the kaiju techs service
 * and with kaiju lost, tamed and return-to-wild events. Unlocks arrive through the service's
 * KaijuTechnologyUnlocked event. Game events are sent by name to handlers in a dictionary built in
 * OnLoad. Owned techs are held both as elements and as names, and only the names are saved.
 * OnLoadGame turns the names back into elements. Granting a tech adds its simulation descriptors
 * to the empire, and removing it takes them off. ReadXml adds to the name list that OnInitialize
 * creates, so initialization must run first.
 */
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui.Tooltip;
using Cyrotor.Unity.Localization;
using Cyrotor.Unity.Localization.TooltipContent;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Simulation;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;

public class DepartmentOfKaijuTechs : Agency, IXmlSerializable
{
	private delegate void KaijuEventHandler(Event raisedEvent);

	private IKaijuTechsService kaijuTechsService;

	private IEventService eventService;

	private IDatabase<SimulationDescriptor> simulationDescriptorsDatatable;

	private IDatabase<ConstructibleElement> technologyDatabase;

	/// <summary>
	/// Null until RegisterEventHandlers runs in OnLoad; while it is null, EventService_EventRaise
	/// drops every event.
	/// </summary>
	private Dictionary<StaticString, KaijuEventHandler> eventHandlers;

	/// <summary>
	/// Kept beside OwnedKaijuTechs; this list, not the element list, is written to and read from
	/// XML.
	/// </summary>
	private List<string> ownedKaijuTechNames;

	public List<ConstructibleElement> OwnedKaijuTechs
	{
		get;
		private set;
	}

	public DepartmentOfKaijuTechs(Empire empire)
		: base(empire)
	{
	}

	protected override IEnumerator OnInitialize()
	{
		yield return base.OnInitialize();
		OwnedKaijuTechs = new List<ConstructibleElement>();
		ownedKaijuTechNames = new List<string>();
		IGameService gameService = Services.GetService<IGameService>();
		Diagnostics.Assert(gameService != null);
		kaijuTechsService = gameService.Game.Services.GetService<IKaijuTechsService>();
		Diagnostics.Assert(kaijuTechsService != null);
		eventService = Services.GetService<IEventService>();
		Diagnostics.Assert(eventService != null);
		eventService.EventRaise += EventService_EventRaise;
		simulationDescriptorsDatatable = Databases.GetDatabase<SimulationDescriptor>();
		kaijuTechsService.KaijuTechnologyUnlocked += OnKaijuTechnologyUnlocked;
	}

	protected override IEnumerator OnLoad()
	{
		yield return base.OnLoad();
		if (eventHandlers == null)
		{
			RegisterEventHandlers();
		}
	}

	protected override IEnumerator OnLoadGame(Cyrotor.Unity.Game.Game game)
	{
		// Saved names are looked up in the database, and names with no entry are skipped.
		// OwnedKaijuTechs can therefore end up shorter than ownedKaijuTechNames.
		technologyDatabase = Databases.GetDatabase<ConstructibleElement>(throwExceptionIfNecessary: false);
		int i = 0;
		while (i < ownedKaijuTechNames.Count)
		{
			ConstructibleElement tech = null;
			if (technologyDatabase.TryGetValue(ownedKaijuTechNames[i], out tech))
			{
				OwnedKaijuTechs.Add(tech);
			}
			i++;
		}
		yield return base.OnLoadGame(game);
	}

	protected override void OnRelease()
	{
		base.OnRelease();
		OwnedKaijuTechs.Clear();
		if (kaijuTechsService != null)
		{
			kaijuTechsService.KaijuTechnologyUnlocked -= OnKaijuTechnologyUnlocked;
			kaijuTechsService = null;
		}
		if (eventHandlers != null)
		{
			eventHandlers.Clear();
			eventHandlers = null;
		}
		if (eventService != null)
		{
			eventService.EventRaise -= EventService_EventRaise;
			eventService = null;
		}
	}

	private void OnKaijuTechnologyUnlocked(object sender, ConstructibleElementEventArgs e)
	{
		// The counter goes up and the empire refreshes before the prerequisite check, so every
		// unlock is counted even when the tech is not granted; for example 2 becomes 3 either way.
		base.Empire.SetPropertyBaseValue("NumberOfResearchedKaijuTechs", base.Empire.GetPropertyValue("NumberOfResearchedKaijuTechs") + 1f);
		base.Empire.Refresh();
		// Only a major empire is held to the prerequisites. Any other empire gets every unlocked
		// tech.
		if (base.Empire is MajorEmpire && !DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, e.ConstructibleElement, ConstructionFlags.Technology))
		{
			return;
		}
		AddTechToEmpire(e.ConstructibleElement);
	}

	private void AddTechToEmpire(ConstructibleElement tech)
	{
		KaijuTechnologyDefinition kaijuTechnologyDefinition = tech as KaijuTechnologyDefinition;
		// Both lists are appended together to keep them parallel. The tamed handler checks for
		// duplicates before calling this, while the unlock handler does not.
		OwnedKaijuTechs.Add(tech);
		ownedKaijuTechNames.Add(kaijuTechnologyDefinition.Name);
		AddTechDescriptors(kaijuTechnologyDefinition);
	}

	private void RemoveTechIfOwned(ConstructibleElement tech)
	{
		KaijuTechnologyDefinition kaijuTechnologyDefinition = tech as KaijuTechnologyDefinition;
		// A tech is dropped only when its prerequisites no longer hold and its name is owned, so a
		// tech that still qualifies stays.
		if (!DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, tech, ConstructionFlags.Technology) && ownedKaijuTechNames.Contains(kaijuTechnologyDefinition.Name))
		{
			RemoveTechDescriptors(kaijuTechnologyDefinition);
			ownedKaijuTechNames.Remove(kaijuTechnologyDefinition.Name);
			OwnedKaijuTechs.Remove(tech);
		}
	}

	private void AddTechDescriptors(KaijuTechnologyDefinition techDefinition)
	{
		SimulationDescriptorReference[] simulationDescriptorReferences = techDefinition.SimulationDescriptorReferences;
		// With no references the method returns before Refresh.
		if (simulationDescriptorReferences == null)
		{
			return;
		}
		for (int i = 0; i < simulationDescriptorReferences.Length; i++)
		{
			// References that are not in the descriptor database are skipped without error.
			if (simulationDescriptorsDatatable.TryGetValue(simulationDescriptorReferences[i], out SimulationDescriptor descriptor))
			{
				base.Empire.AddDescriptor(descriptor);
			}
		}
		// A single Refresh after all the descriptors are added, rather than one per descriptor.
		base.Empire.Refresh();
	}

	private void RemoveTechDescriptors(KaijuTechnologyDefinition techDefinition)
	{
		SimulationDescriptorReference[] simulationDescriptorReferences = techDefinition.SimulationDescriptorReferences;
		if (simulationDescriptorReferences == null)
		{
			return;
		}
		for (int i = 0; i < simulationDescriptorReferences.Length; i++)
		{
			if (simulationDescriptorsDatatable.TryGetValue(simulationDescriptorReferences[i], out SimulationDescriptor descriptor))
			{
				base.Empire.RemoveDescriptor(descriptor);
			}
		}
		base.Empire.Refresh();
	}

	private void EventService_EventRaise(object sender, EventRaiseEventArgs e)
	{
		// Events whose name has no registered handler are ignored.
		if (eventHandlers != null && e.RaisedEvent != null && eventHandlers.TryGetValue(e.RaisedEvent.EventName, out KaijuEventHandler eventHandler))
		{
			eventHandler(e.RaisedEvent);
		}
	}

	private void RegisterEventHandlers()
	{
		eventHandlers = new Dictionary<StaticString, KaijuEventHandler>();
		eventHandlers.Add(EventKaijuLost.Name, OnEventKaijuLost);
		eventHandlers.Add(EventKaijuTamed.Name, OnEventKaijuTamed);
		eventHandlers.Add(EventKaijuReturnToWild.Name, OnEventKaijuReturnToWild);
	}

	private void OnEventKaijuLost(Event eventRaised)
	{
		EventKaijuLost eventKaijuLost = eventRaised as EventKaijuLost;
		// Reacts only when the lost kaiju belonged to this empire, then rechecks every researched
		// tech for removal.
		if (eventKaijuLost != null && eventKaijuLost.Empire == base.Empire)
		{
			List<ConstructibleElement> researchedTechs = kaijuTechsService.GetResearchedTechs();
			for (int i = 0; i < researchedTechs.Count; i++)
			{
				RemoveTechIfOwned(researchedTechs[i]);
			}
		}
	}

	private void OnEventKaijuTamed(Event eventRaised)
	{
		EventKaijuTamed eventKaijuTamed = eventRaised as EventKaijuTamed;
		// Grants each researched tech whose prerequisites now pass and that is not already owned.
		if (eventKaijuTamed != null && eventKaijuTamed.Empire == base.Empire)
		{
			List<ConstructibleElement> researchedTechs = kaijuTechsService.GetResearchedTechs();
			for (int i = 0; i < researchedTechs.Count; i++)
			{
				if (DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, researchedTechs[i], ConstructionFlags.Technology) && !OwnedKaijuTechs.Contains(researchedTechs[i]))
				{
					AddTechToEmpire(researchedTechs[i]);
				}
			}
		}
	}

	private void OnEventKaijuReturnToWild(Event eventRaised)
	{
		EventKaijuReturnToWild eventKaijuReturnToWild = eventRaised as EventKaijuReturnToWild;
		// This handler does not compare the event's empire, so any return-to-wild event makes
		// every major empire recheck its techs.
		if (eventKaijuReturnToWild != null && base.Empire is MajorEmpire)
		{
			List<ConstructibleElement> researchedTechs = kaijuTechsService.GetResearchedTechs();
			for (int i = 0; i < researchedTechs.Count; i++)
			{
				RemoveTechIfOwned(researchedTechs[i]);
			}
		}
	}

	public override void ReadXml(XmlReader reader)
	{
		int version = reader.ReadVersionAttribute();
		base.ReadXml(reader);
		// The count comes first, then exactly that many TechName elements. Names are only stored
		// here; OnLoadGame turns them into elements.
		int ownedTechsCount = reader.ReadElementString<int>("OwnedTechsCount");
		reader.ReadStartElement("OwnedTechs");
		for (int i = 0; i < ownedTechsCount; i++)
		{
			ownedKaijuTechNames.Add(reader.ReadElementString("TechName"));
		}
		reader.ReadEndElement("OwnedTechs");
	}

	public override void WriteXml(XmlWriter writer)
	{
		// Writes version 1, then the count before the names so ReadXml knows how many elements to
		// read.
		int version = writer.WriteVersionAttribute(1);
		base.WriteXml(writer);
		writer.WriteElementString("OwnedTechsCount", ownedKaijuTechNames.Count);
		writer.WriteStartElement("OwnedTechs");
		for (int i = 0; i < ownedKaijuTechNames.Count; i++)
		{
			writer.WriteElementString("TechName", ownedKaijuTechNames[i]);
		}
		writer.WriteEndElement();
	}
}
