using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The empire's constructions, queued in its cities, and the armies raised from a city's garrison.
/// </summary>
public class DepartmentOfIndustry : Agency, IConstructibleElementDatabase
{
	private readonly Dictionary<GameEntityGUID, ConstructionQueue> constructionQueues = new Dictionary<GameEntityGUID, ConstructionQueue>();

	public DepartmentOfIndustry(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// Gets the constructibles of the industry, those available being the ones whose
	/// prerequisites the empire meets.
	/// </summary>
	public IConstructibleElementDatabase ConstructibleElementDatabase
	{
		get
		{
			return this;
		}
	}

	public ConstructionQueue GetConstructionQueue(City city)
	{
		return this.GetConstructionQueue(city.GUID);
	}

	/// <summary>
	/// Gets the construction queue of a city, made empty the first time it is asked for.
	/// </summary>
	public ConstructionQueue GetConstructionQueue(GameEntityGUID cityGUID)
	{
		ConstructionQueue constructionQueue;
		if (!this.constructionQueues.TryGetValue(cityGUID, out constructionQueue))
		{
			constructionQueue = new ConstructionQueue();
			this.constructionQueues.Add(cityGUID, constructionQueue);
		}
		return constructionQueue;
	}

	public DepartmentOfIndustry.ConstructibleElement[] GetAvailableConstructibleElements(params StaticString[] categories)
	{
		return this.GetAvailableConstructibleElementsAsEnumerable(categories).ToArray();
	}

	public void FillAvailableConstructibleElements(ref List<DepartmentOfIndustry.ConstructibleElement> list, params StaticString[] categories)
	{
		list.AddRange(this.GetAvailableConstructibleElementsAsEnumerable(categories));
	}

	public void GetAvailableConstructibleElements(StaticString[] categories, out DepartmentOfIndustry.ConstructibleElement[][] collections)
	{
		collections = categories.Select((StaticString category) => this.GetAvailableConstructibleElements(category)).ToArray();
	}

	/// <summary>
	/// The available constructibles of the categories, or of all when none is given.
	/// </summary>
	public IEnumerable<DepartmentOfIndustry.ConstructibleElement> GetAvailableConstructibleElementsAsEnumerable(params StaticString[] categories)
	{
		IDatabase<DepartmentOfIndustry.ConstructibleElement> database = Databases.GetDatabase<DepartmentOfIndustry.ConstructibleElement>(false);
		return (database == null) ? Enumerable.Empty<DepartmentOfIndustry.ConstructibleElement>() : database.Where((DepartmentOfIndustry.ConstructibleElement element) => (categories.Length == 0 || categories.Contains(element.Category)) && DepartmentOfTheTreasury.CheckConstructiblePrerequisites(base.Empire, element, ConstructionFlags.None));
	}

	public bool TryGetValue(StaticString constructibleElementName, out DepartmentOfIndustry.ConstructibleElement constructibleElement)
	{
		constructibleElement = this.GetAvailableConstructibleElementsAsEnumerable().FirstOrDefault((DepartmentOfIndustry.ConstructibleElement element) => element.Name == constructibleElementName);
		return constructibleElement != null;
	}

	/// <summary>
	/// An available constructible goes to the queue of a city of the empire, on a tile of the
	/// city's region when it stands on one; the server names the construction.
	/// </summary>
	private bool QueueConstructionPreprocessor(OrderQueueConstruction order)
	{
		IGameEntity gameEntity;
		DepartmentOfIndustry.ConstructibleElement constructibleElement;
		if (!base.GameEntityRepositoryService.TryGetValue(order.CityGUID, out gameEntity) || !(gameEntity is City) || ((City)gameEntity).Empire != base.Empire || !this.TryGetValue(order.ConstructibleElementName, out constructibleElement)
			|| (order.WorldPosition.IsValid && base.WorldPositionningService.GetRegion(order.WorldPosition) != ((City)gameEntity).Region))
		{
			Diagnostics.LogWarning("Order preprocessing failed because '{0}' cannot be queued in the city {1:X8}.", order.ConstructibleElementName, order.CityGUID);
			return false;
		}
		order.ConstructionGUID = base.GameEntityRepositoryService.GenerateGUID();
		return true;
	}

	/// <summary>
	/// A construction that stands on a tile is registered while it waits in its queue.
	/// </summary>
	private void QueueConstructionProcessor(OrderQueueConstruction order)
	{
		DepartmentOfIndustry.ConstructibleElement constructibleElement;
		this.TryGetValue(order.ConstructibleElementName, out constructibleElement);
		Construction construction = new Construction(order.ConstructionGUID, constructibleElement);
		construction.WorldPosition = order.WorldPosition;
		this.GetConstructionQueue(order.CityGUID).Enqueue(construction);
		if (construction.WorldPosition.IsValid)
		{
			base.GameEntityRepositoryService.Register(construction);
		}
	}

	private bool CancelConstructionPreprocessor(OrderCancelConstruction order)
	{
		return this.GetConstructionQueue(order.CityGUID).PendingConstructions.Any((Construction construction) => construction.GUID == order.ConstructionGUID);
	}

	/// <summary>
	/// Takes the construction out of its queue; one that an earlier cancel, passed by the
	/// preprocessor at the same time, took out already is left alone.
	/// </summary>
	private void CancelConstructionProcessor(OrderCancelConstruction order)
	{
		ConstructionQueue constructionQueue = this.GetConstructionQueue(order.CityGUID);
		Construction construction = constructionQueue.PendingConstructions.FirstOrDefault((Construction item) => item.GUID == order.ConstructionGUID);
		if (construction == null)
		{
			return;
		}
		constructionQueue.Remove(construction);
		base.GameEntityRepositoryService.Unregister(construction);
	}

	/// <summary>
	/// The units must stand in a garrison of the empire (a city, an army, a kaiju's garrison), and
	/// the army's tile must be free; the server names the new army.
	/// </summary>
	private bool TransferGarrisonToNewArmyPreprocessor(OrderTransferGarrisonToNewArmy order)
	{
		IGameEntity gameEntity;
		Garrison garrison = base.GameEntityRepositoryService.TryGetValue(order.GarrisonGuid, out gameEntity) ? (gameEntity as Garrison) : null;
		if (garrison == null || garrison.Empire != base.Empire || order.TransferedUnitGUIDs.Length == 0 || !order.TransferedUnitGUIDs.All((GameEntityGUID guid) => garrison.Units.Any((Unit unit) => unit.GUID == guid)))
		{
			return false;
		}
		if (!order.ArmyWorldPosition.IsValid || base.WorldPositionningService.GetArmyAtPosition(order.ArmyWorldPosition) != null)
		{
			return false;
		}
		order.ArmyGuid = base.GameEntityRepositoryService.GenerateGUID();
		return true;
	}

	/// <summary>
	/// Raises the new army on its tile with the units taken from the garrison.
	/// </summary>
	private void TransferGarrisonToNewArmyProcessor(OrderTransferGarrisonToNewArmy order)
	{
		Garrison garrison = (Garrison)base.GameEntityRepositoryService[order.GarrisonGuid];
		Unit[] units = garrison.Units.Where((Unit unit) => order.TransferedUnitGUIDs.Contains(unit.GUID)).ToArray();
		foreach (Unit unit in units)
		{
			if (unit == garrison.Hero)
			{
				garrison.SetHero(null);
			}
			garrison.RemoveUnit(unit);
		}
		Army army;
		base.Empire.GetAgency<DepartmentOfDefense>().CreateArmy(order.ArmyGuid, units, order.ArmyWorldPosition, out army, true, true);
		garrison.Refresh(false);
	}

	/// <summary>
	/// A constructible of the industry: something a city builds.
	/// </summary>
	public class ConstructibleElement : global::ConstructibleElement
	{
		/// <summary>
		/// Gets or sets whether a city holds one of it at most.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public bool IsUnique { get; set; }
	}
}
