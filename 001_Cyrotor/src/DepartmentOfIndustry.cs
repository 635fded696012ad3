using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Game;

/// <summary>
/// The empire's constructions, and the armies raised from a city's garrison.
/// </summary>
public class DepartmentOfIndustry : Agency
{
	private readonly Dictionary<GameEntityGUID, ConstructionQueue> constructionQueues = new Dictionary<GameEntityGUID, ConstructionQueue>();

	public DepartmentOfIndustry(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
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
