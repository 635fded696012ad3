using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml;
using Cyrotor.Xml.Serialization;

/// <summary>
/// The kaiju technologies of the game. An empire unlocks one by paying its unlock cost; once
/// unlocked, it is researched for the whole game, and each empire's department of kaiju
/// technologies takes it while the empire meets its prerequisites. Each empire has a queue of
/// kaiju technologies to research. Its XML holds the names of the researched technologies.
/// </summary>
public class KaijuTechsManager : GameAncillary, IService, IKaijuTechsService, IXmlSerializable
{
	private readonly List<ConstructibleElement> researchedTechs = new List<ConstructibleElement>();

	private readonly Dictionary<int, ConstructionQueue> constructionQueues = new Dictionary<int, ConstructionQueue>();

	public event EventHandler<ConstructibleElementEventArgs> KaijuTechnologyUnlocked;

	public event EventHandler<ConstructionChangeEventArgs> ResearchQueueChanged;

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IKaijuTechsService>(this);
	}

	public ConstructionQueue GetConstructionQueueForEmpire(Empire empire)
	{
		ConstructionQueue constructionQueue;
		if (!this.constructionQueues.TryGetValue(empire.Index, out constructionQueue))
		{
			constructionQueue = new ConstructionQueue();
			this.constructionQueues.Add(empire.Index, constructionQueue);
		}
		return constructionQueue;
	}

	/// <summary>
	/// The kaiju technologies not researched yet.
	/// </summary>
	public ConstructibleElement[] GetAvailableTechs(Empire empire)
	{
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(false);
		if (database == null)
		{
			return new ConstructibleElement[0];
		}
		return database.OfType<KaijuTechnologyDefinition>().Where((KaijuTechnologyDefinition technology) => !this.researchedTechs.Contains(technology)).ToArray();
	}

	public List<ConstructibleElement> GetResearchedTechs()
	{
		return new List<ConstructibleElement>(this.researchedTechs);
	}

	public DepartmentOfScience.ConstructibleElement.State GetTechnologyState(ConstructibleElement technology, Empire owner)
	{
		return this.researchedTechs.Contains(technology) ? DepartmentOfScience.ConstructibleElement.State.Researched : DepartmentOfScience.ConstructibleElement.State.Available;
	}

	public void InvokeResearchQueueChanged(Construction contruction, ConstructionChangeEventAction action)
	{
		if (this.ResearchQueueChanged != null)
		{
			this.ResearchQueueChanged(this, new ConstructionChangeEventArgs(action, contruction));
		}
	}

	/// <summary>
	/// The empire pays the technology's unlock cost, if it has one it can pay, and the technology
	/// is researched; it leaves the head of the empire's queue.
	/// </summary>
	public void UnlockTechnology(ConstructibleElement technology, Empire empire)
	{
		if (this.researchedTechs.Contains(technology))
		{
			return;
		}
		DepartmentOfScience.ConstructibleElement scienceTechnology = technology as DepartmentOfScience.ConstructibleElement;
		KaijuUnlockCost cost = (scienceTechnology == null) ? null : scienceTechnology.KaijuUnlockCost;
		if (cost != null && cost.IsValid())
		{
			float value = cost.GetValue(empire.SimulationObject);
			if (!empire.GetAgency<DepartmentOfTheTreasury>().CanAfford(value, cost.ResourceName))
			{
				Diagnostics.LogWarning("[KaijuTechs] {0} cannot pay {1} {2} to unlock {3}.", empire.Name, value, cost.ResourceName, technology.Name);
				return;
			}
			empire.SetPropertyBaseValue(cost.ResourceName, empire.GetPropertyBaseValue(cost.ResourceName) - value);
		}
		this.researchedTechs.Add(technology);
		ConstructionQueue constructionQueue = this.GetConstructionQueueForEmpire(empire);
		Construction construction = constructionQueue.Peek();
		if (construction != null && construction.ConstructibleElement == technology)
		{
			constructionQueue.Remove(construction);
			this.InvokeResearchQueueChanged(construction, ConstructionChangeEventAction.Completed);
		}
		if (this.KaijuTechnologyUnlocked != null)
		{
			this.KaijuTechnologyUnlocked(this, new ConstructibleElementEventArgs(technology));
		}
	}

	public void ReadXml(XmlReader reader)
	{
		IDatabase<DepartmentOfScience.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfScience.ConstructibleElement>(true);
		int count = reader.GetAttribute<int>("Count");
		reader.ReadStartElement();
		for (int index = 0; index < count; index++)
		{
			DepartmentOfScience.ConstructibleElement technology;
			if (database.TryGetValue(reader.ReadElementString("TechName"), out technology))
			{
				this.researchedTechs.Add(technology);
			}
		}
	}

	public void WriteXml(XmlWriter writer)
	{
		writer.WriteAttributeString<int>("Count", this.researchedTechs.Count);
		foreach (ConstructibleElement technology in this.researchedTechs)
		{
			writer.WriteElementString("TechName", technology.Name);
		}
	}

	protected override void Releasing()
	{
		base.Releasing();
		this.researchedTechs.Clear();
		this.constructionQueues.Clear();
	}
}
