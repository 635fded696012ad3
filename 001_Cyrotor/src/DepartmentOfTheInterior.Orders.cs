using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Simulation;

/// <summary>
/// What the army and garrison actions need of the department: where a city may be founded, the
/// orders that found one (resettle), besiege one, move a city's dry dock or place a terraform
/// device, and the change of a tamed kaiju's form.
/// </summary>
public partial class DepartmentOfTheInterior
{
	/// <summary>
	/// Tags an empire that may never declare a war.
	/// </summary>
	public static readonly StaticString TagCanNeverDeclareWar = new StaticString("CanNeverDeclareWar");

	public static bool CanNeverDeclareWar(Cyrotor.Unity.Game.Empire empire)
	{
		return empire.SimulationObject.Tags.Contains(DepartmentOfTheInterior.TagCanNeverDeclareWar);
	}

	/// <summary>
	/// A construction may stand on a land tile that holds no district.
	/// </summary>
	public bool CanConstructAtWorldPosition(WorldPosition worldPosition, int empireIndex)
	{
		return worldPosition.IsValid && !base.WorldPositionningService.IsWaterTile(worldPosition) && base.WorldPositionningService.GetDistrict(worldPosition) == null && base.WorldPositionningService.IsConstructible(worldPosition, 0);
	}

	/// <summary>
	/// A city may be founded, for an army action, in a region that has none and no kaiju; if
	/// asked, the tile must take a construction.
	/// </summary>
	public bool CanColonizeRegion(WorldPosition worldPosition, ArmyAction armyAction, bool checkConstructible)
	{
		Region region = base.WorldPositionningService.GetRegion(worldPosition);
		return region != null && region.City == null && region.KaijuEmpire == null && (!checkConstructible || this.CanConstructAtWorldPosition(worldPosition, base.Empire.Index));
	}

	/// <summary>
	/// Founds a city of the empire: its centre on the tile, its extensions on the listed tiles,
	/// the rest of its region exploited; with its militia, the empire's given share of its
	/// ownership, and its full defence.
	/// </summary>
	public City FoundCity(WorldPosition cityPosition, WorldPosition[] extensions, float ownership)
	{
		IDatabase<SimulationDescriptor> descriptors = Databases.GetDatabase<SimulationDescriptor>(true);
		City city = new City(base.GameEntityRepositoryService.GenerateGUID(), ((Game)base.GameService.Game).Empires.Length)
		{
			Region = base.WorldPositionningService.GetRegion(cityPosition),
			WorldPosition = cityPosition
		};
		city.AddDescriptor(descriptors.GetValue("ClassCity"), true);
		city.Ownership[base.Empire.Index] = ownership;
		city.Militia = new Militia(base.GameEntityRepositoryService.GenerateGUID());
		city.Militia.AddDescriptor(descriptors.GetValue("ClassMilitia"), true);
		city.AddChild(city.Militia);
		foreach (WorldPosition tile in city.Region.WorldPositions)
		{
			DistrictType type = (tile == cityPosition) ? DistrictType.Center : (extensions.Contains(tile) ? DistrictType.Extension : DistrictType.Exploitation);
			District district = new District(base.GameEntityRepositoryService.GenerateGUID(), city, type, tile);
			district.AddDescriptor(descriptors.GetValue("District" + type), true);
			city.Districts.Add(district);
			city.AddChild(district);
			base.GameEntityRepositoryService.Register(district);
		}
		base.GameEntityRepositoryService.Register(city);
		base.GameEntityRepositoryService.Register(city.Militia);
		this.AddCity(city);
		city.SetPropertyBaseValue(SimulationProperties.CityDefensePoint, city.GetPropertyValue(SimulationProperties.MaximumCityDefensePoint));
		city.Refresh(false);
		return city;
	}

	/// <summary>
	/// An army of the empire with a unit that can resettle may found a city where it stands, in
	/// a region that may take one.
	/// </summary>
	private bool ResettlePreprocessor(OrderResettle order)
	{
		Army army;
		return base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGuid, out army) && army.Empire == base.Empire && army.Units.Any((Unit unit) => unit.CheckUnitAbility(UnitAbility.ReadonlyResettle, -1)) && this.CanColonizeRegion(army.WorldPosition, null, true);
	}

	/// <summary>
	/// The unit that resettles founds the city where the army stands, whose whole ownership the
	/// empire holds; it is the city's first garrison.
	/// </summary>
	private void ResettleProcessor(OrderResettle order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGuid];
		Unit settler = army.Units.First((Unit unit) => unit.CheckUnitAbility(UnitAbility.ReadonlyResettle, -1));
		City city = this.FoundCity(army.WorldPosition, new WorldPosition[0], 1f);
		city.AddUnit(settler);
		city.Refresh(false);
		if (army.UnitsCount == 0)
		{
			base.Empire.GetAgency<DepartmentOfDefense>().RemoveArmy(army);
			base.GameEntityRepositoryService.Unregister(army);
			army.Dispose();
		}
	}

	/// <summary>
	/// An army of the empire may besiege a city that it may besiege, or lift the siege that its
	/// empire holds.
	/// </summary>
	private bool ToggleSiegePreprocessor(OrderToggleSiege order)
	{
		Army army;
		City city;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGuid, out army) || army.Empire != base.Empire || !base.GameEntityRepositoryService.TryGetValue<City>(order.CityGuid, out city))
		{
			return false;
		}
		return order.State ? base.Empire.GetAgency<DepartmentOfDefense>().CanBesiegeCity(army, city, !army.IsPrivateers, true) : city.BesiegingEmpire == base.Empire;
	}

	/// <summary>
	/// The empire besieges the city, the army bearing the besieger's status; or lifts its siege,
	/// its armies losing that status.
	/// </summary>
	private void ToggleSiegeProcessor(OrderToggleSiege order)
	{
		City city = (City)base.GameEntityRepositoryService[order.CityGuid];
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGuid];
		if (order.State)
		{
			city.BesiegingEmpire = (Empire)base.Empire;
			army.AddDescriptor(base.SimulationDescriptorDatabase.GetValue(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName), false);
		}
		else
		{
			city.BesiegingEmpire = null;
			foreach (Army besieger in base.Empire.GetAgency<DepartmentOfDefense>().Armies.Where((Army match) => city.Districts.Any((District district) => district.WorldPosition == match.WorldPosition)))
			{
				besieger.RemoveDescriptorByName(DepartmentOfTheInterior.ArmyStatusBesiegerDescriptorName);
			}
		}
		army.Refresh(false);
	}

	private bool ChangeDryDockWorldPositionPreprocessor(OrderChangeDryDockWorldPosition order)
	{
		City city;
		return base.GameEntityRepositoryService.TryGetValue<City>(order.CityGuid, out city) && city.Empire == base.Empire && base.WorldPositionningService.IsWaterTile(order.WorldPosition) && city.Districts.Any((District district) => district.WorldPosition == order.WorldPosition);
	}

	private void ChangeDryDockWorldPositionProcessor(OrderChangeDryDockWorldPosition order)
	{
		((City)base.GameEntityRepositoryService[order.CityGuid]).DryDockWorldPosition = order.WorldPosition;
	}

	/// <summary>
	/// An army of the empire may place a terraform device where it stands, with the action
	/// points and the resources that its action costs.
	/// </summary>
	private bool BuyoutAndPlaceTerraformationDevicePreprocessor(OrderBuyoutAndPlaceTerraformationDevice order)
	{
		Army army;
		ArmyAction armyAction;
		if (!base.GameEntityRepositoryService.TryGetValue<Army>(order.ArmyGuid, out army) || army.Empire != base.Empire || !Databases.GetDatabase<ArmyAction>(true).TryGetValue(order.ArmyActionName, out armyAction) || !army.HasEnoughActionPoint(armyAction.GetCostInActionPoints()) || !armyAction.CanAfford(army))
		{
			return false;
		}
		order.TerraformDeviceGUID = base.GameEntityRepositoryService.GenerateGUID();
		return true;
	}

	/// <summary>
	/// The empire pays the action's costs and the device stands on the army's tile.
	/// </summary>
	private void BuyoutAndPlaceTerraformationDeviceProcessor(OrderBuyoutAndPlaceTerraformationDevice order)
	{
		Army army = (Army)base.GameEntityRepositoryService[order.ArmyGuid];
		ArmyAction armyAction = Databases.GetDatabase<ArmyAction>(true).GetValue(order.ArmyActionName);
		foreach (ConstructionCost cost in armyAction.ComputeConstructionCost((Empire)base.Empire))
		{
			base.Empire.SetPropertyBaseValue(cost.ResourceName, base.Empire.GetPropertyBaseValue(cost.ResourceName) - cost.Value);
		}
		ArmyAction.SpendSomeNumberOfActionPoints(army, armyAction.GetCostInActionPoints());
		base.GameEntityRepositoryService.Register(new TerraformDevice(order.TerraformDeviceGUID)
		{
			Empire = (Empire)base.Empire,
			WorldPosition = army.WorldPosition
		});
		base.Empire.Refresh(false);
	}

	/// <summary>
	/// A kaiju that the empire has tamed may settle from its army into its garrison, or rise from
	/// its garrison as an army, whose GUID the server gives.
	/// </summary>
	private bool KaijuChangeModePreprocessor(OrderKaijuChangeMode order)
	{
		Kaiju kaiju;
		if (!base.GameEntityRepositoryService.TryGetValue<Kaiju>(order.KaijuGUID, out kaiju) || kaiju.MajorEmpire != base.Empire || kaiju.OnArmyMode() == order.ToArmyMode)
		{
			return false;
		}
		if (order.ToArmyMode)
		{
			order.ArmyGUID = base.GameEntityRepositoryService.GenerateGUID();
			return true;
		}
		return order.ToGarrisonMode && KaijuCouncil.IsPositionValidForSettleKaiju(kaiju.KaijuArmy.WorldPosition, kaiju);
	}

	/// <summary>
	/// The kaiju's troops go from its garrison into a new army of the empire on the garrison's
	/// tile, or from its army back into its garrison, which rests where the army stood.
	/// </summary>
	private void KaijuChangeModeProcessor(OrderKaijuChangeMode order)
	{
		Kaiju kaiju = (Kaiju)base.GameEntityRepositoryService[order.KaijuGUID];
		DepartmentOfDefense departmentOfDefense = base.Empire.GetAgency<DepartmentOfDefense>();
		if (order.ToArmyMode)
		{
			KaijuArmy kaijuArmy = new KaijuArmy(order.ArmyGUID)
			{
				Kaiju = kaiju
			};
			kaijuArmy.AddDescriptor(base.SimulationDescriptorDatabase.GetValue("ClassArmy"), true);
			departmentOfDefense.AddArmy(kaijuArmy);
			foreach (Unit unit in kaiju.KaijuGarrison.Units.ToArray())
			{
				kaijuArmy.AddUnit(unit);
			}
			kaijuArmy.SetWorldPositionAndTeleport(kaiju.KaijuGarrison.WorldPosition, true);
			kaiju.KaijuArmy = kaijuArmy;
			base.GameEntityRepositoryService.Register(kaijuArmy);
			kaijuArmy.Refresh(false);
			kaiju.KaijuGarrison.OnConvertedToArmy();
			kaijuArmy.OnConvertedToArmy();
			return;
		}
		KaijuArmy army = kaiju.KaijuArmy;
		foreach (Unit unit in army.Units.ToArray())
		{
			kaiju.KaijuGarrison.AddUnit(unit);
		}
		kaiju.KaijuArmy = null;
		departmentOfDefense.RemoveArmy(army);
		base.GameEntityRepositoryService.Unregister(army);
		army.Dispose();
		if (order.UpdateRegion)
		{
			kaiju.KaijuEmpire.GetAgency<KaijuCouncil>().MoveKaiju(army.WorldPosition);
		}
		else
		{
			kaiju.KaijuGarrison.MoveTo(army.WorldPosition);
		}
		kaiju.KaijuGarrison.Refresh(false);
		kaiju.KaijuGarrison.OnConvertedToGarrison();
		army.OnConvertedToGarrison();
	}
}
