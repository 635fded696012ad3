using System.Collections.Generic;
using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// Assigns the empire's heroes: each turn it scores what each of the empire's armies and cities
/// needs of a hero, one score per assignation type, then auctions the heroes to the garrisons
/// where they gain the most. The foreign cities are scored too, as the targets of the empire's
/// spies, which wait to see them.
/// </summary>
public class AILayer_HeroAssignation : AILayer
{
	public static readonly string[] HeroAssignationTypeNames = new string[]
	{
		"HeroSpecialtyExpansion",
		"HeroSpecialtyEconomy",
		"HeroSpecialtyAttack",
		"HeroSpecialtyDefense",
		"HeroSpecialtySpy"
	};

	private const int SpyAssignationType = 4;

	private readonly List<AssignationData> assignations = new List<AssignationData>();

	private readonly List<AIData_Unit> heroes = new List<AIData_Unit>();

	public float GetAssignationScore(IGarrison garrison)
	{
		AssignationData assignationData = this.assignations.FirstOrDefault((AssignationData match) => match.Garrison == garrison);
		return (assignationData == null) ? 0f : assignationData.GarrisonHeroNeed;
	}

	/// <summary>
	/// Tells whether a spy of the empire waits to see the foreign city: the empire has a spy, and
	/// none of its armies has the city within its vision range.
	/// </summary>
	public bool IsSpyWaitingForVisibilityOn(City city)
	{
		Empire empire = base.AIEntity.AIPlayer.Empire;
		if (city.Empire == empire || !this.heroes.Any((AIData_Unit hero) => hero.HeroData.ChosenSpecialty == AILayer_HeroAssignation.SpyAssignationType))
		{
			return false;
		}
		IWorldPositionningService worldPositionningService = Services.GetService<IGameService>().Game.Services.GetService<IWorldPositionningService>();
		return !empire.GetAgency<DepartmentOfDefense>().Armies.Any((Army army) => (float)worldPositionningService.GetDistance(army.WorldPosition, city.WorldPosition) <= army.GetPropertyValue(SimulationProperties.VisionRange));
	}

	/// <summary>
	/// Scores the garrisons' needs (a garrison whose need is below zero takes no hero), then
	/// auctions the heroes, those in the empire's garrisons and those that no garrison holds:
	/// each sale is an order to assign a hero.
	/// </summary>
	public override void EvaluateNeeds()
	{
		Empire empire = base.AIEntity.AIPlayer.Empire;
		IAIDataRepositoryAIHelper aiDataRepository = AIScheduler.Services.GetService<IAIDataRepositoryAIHelper>();
		this.assignations.Clear();
		this.assignations.AddRange(aiDataRepository.AIDataGameEntities.OfType<AIData_Army>().Where((AIData_Army armyData) => armyData.Army.Empire == empire).Select((AIData_Army armyData) => (AssignationData)new AssignationData_Army(armyData)));
		this.assignations.AddRange(aiDataRepository.AIDataGameEntities.OfType<AIData_City>().Where((AIData_City cityData) => cityData.City.Empire is MajorEmpire).Select((AIData_City cityData) => (AssignationData)new AssignationData_City(cityData.City)));
		foreach (AssignationData assignationData in this.assignations)
		{
			assignationData.ComputeSpecialtyNeed();
			if (assignationData.GarrisonHeroNeed >= 0f)
			{
				assignationData.ComputeHeroNeed();
			}
		}
		this.heroes.Clear();
		this.heroes.AddRange(aiDataRepository.AIDataGameEntities.OfType<AIData_Unit>().Where((AIData_Unit unitData) => unitData.HeroData != null && ((unitData.Unit.Garrison != null) ? (unitData.Unit.Garrison.Empire == empire) : empire.GetAgency<DepartmentOfEducation>().Heroes.Contains(unitData.Unit))));
		HeroAssignationAuction auction = new HeroAssignationAuction(this.heroes, this.assignations)
		{
			MaximumNumberOfSale = (float)this.heroes.Count,
			MaximumScoreToSale = 0.1f
		};
		auction.GatherAuctionItems(empire);
		auction.SortAuctionItems();
		List<AuctionInstruction> instructions = new List<AuctionInstruction>();
		for (int sale = 0; (float)sale < auction.MaximumNumberOfSale && auction.SalableItemCount > 0; sale++)
		{
			Order order = auction.SellNext(empire, ref instructions);
			if (order != null)
			{
				empire.PlayerControllers.Client.PostOrder(order);
			}
		}
	}
}
