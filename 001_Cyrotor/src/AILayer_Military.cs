using System.Collections.Generic;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using UnityEngine;

/// <summary>
/// Defends the empire's cities. While foreign armies stand in a city's region, the empire asks
/// for a unit: a request whose interest is the threat (the foreign armies' power against theirs
/// and the garrison's) times the room left in the garrison. The units on sale at the market are
/// evaluated for the request, by what each costs against the money the empire has and the turns
/// of the city's industry that it is worth; the best is bought if its score is high enough, and
/// the request is then being obtained, and obtained once the unit is bought.
/// </summary>
public class AILayer_Military : AILayer
{
	public static readonly StaticString LayerTag = new StaticString("AILayer_Military");

	public override void EvaluateNeeds()
	{
		Empire empire = base.AIEntity.AIPlayer.Empire;
		Blackboard blackboard = base.AIEntity.AIPlayer.Blackboard;
		IGame game = Services.GetService<IGameService>().Game;
		IWorldPositionningService worldPositionningService = game.Services.GetService<IWorldPositionningService>();
		Army[] foreignArmies = ((Game)game).Empires.OfType<MajorEmpire>().Where((MajorEmpire match) => match != empire).SelectMany((MajorEmpire match) => match.GetAgency<DepartmentOfDefense>().Armies).ToArray();
		City city = null;
		float threat = 0f;
		foreach (City candidate in empire.GetAgency<DepartmentOfTheInterior>().Cities)
		{
			float power = foreignArmies.Where((Army army) => worldPositionningService.GetRegion(army.WorldPosition) == candidate.Region).Sum((Army army) => army.GetPropertyValue(SimulationProperties.MilitaryPower));
			if (power > threat)
			{
				city = candidate;
				threat = power;
			}
		}
		EvaluableMessageWithUnitDesign message = blackboard.FindFirst<EvaluableMessageWithUnitDesign>(BlackboardLayerID.Empire, (EvaluableMessageWithUnitDesign match) => match.AccountTag == AILayer_AccountManager.MilitaryAccountName && match.EvaluationState == EvaluableMessage.EvaluableMessageState.Pending);
		if (city == null)
		{
			return;
		}
		float garrisonPower = city.Units.Sum((Unit unit) => unit.GetPropertyValue(SimulationProperties.MilitaryPower));
		float motivation = threat / (threat + garrisonPower);
		float opportunity = Mathf.Clamp01(1f - (float)city.CurrentUnitSlot / (float)city.MaximumUnitSlot);
		if (message == null)
		{
			UnitDesign unitDesign = empire.GetAgency<DepartmentOfDefense>().UnitDesignDatabase.GetAvailableUnitDesignsAsEnumerable().FirstOrDefault();
			message = new EvaluableMessageWithUnitDesign(new HeuristicValue(motivation), new HeuristicValue(opportunity), unitDesign, ((Game)game).Turn, 1, AILayer_AccountManager.MilitaryAccountName);
			blackboard.AddMessage(message);
		}
		else
		{
			message.Refresh(motivation, opportunity);
		}
		this.EvaluateBuyout(empire, city, message);
	}

	/// <summary>
	/// Evaluates each unit on sale for the request, in the city; buys the best if it is worth it.
	/// </summary>
	private void EvaluateBuyout(Empire empire, City city, EvaluableMessageWithUnitDesign message)
	{
		IGame game = Services.GetService<IGameService>().Game;
		ITradeManagementService tradeManagementService = game.Services.GetService<ITradeManagementService>();
		City mainCity = empire.GetAgency<DepartmentOfTheInterior>().MainCity;
		float distance = (float)game.Services.GetService<IWorldPositionningService>().GetDistance(mainCity.WorldPosition, city.WorldPosition);
		float industry = city.GetPropertyValue(SimulationProperties.IndustryPopulation) * city.GetPropertyValue(SimulationProperties.CityIndustryPerPopulation);
		float money = empire.GetPropertyValue(DepartmentOfTheTreasury.Resources.EmpireMoney);
		foreach (TradableUnit tradableUnit in tradeManagementService.TradableUnits.Where((TradableUnit match) => match.IsTradableValid(empire)))
		{
			Unit unit;
			if (tradeManagementService.TryRetrieveUnit(tradableUnit.GameEntityGUID, out unit))
			{
				float price = TradableUnit.GetPriceWithSalesTaxes(unit, TradableTransactionType.Buyout, empire, 1f);
				int turnGain = (industry > 0f) ? Mathf.CeilToInt(price / industry) : (int)BuyEvaluation.MaxTurnGain;
				message.UpdateBuyEvaluation(AILayer_Military.LayerTag, city.GUID, price, turnGain, (1f - distance) / (1f + distance), tradableUnit.GameEntityGUID);
			}
		}
		foreach (BuyEvaluation buyEvaluation in message.BuyEvaluations)
		{
			buyEvaluation.ComputeFinalBuyoutScore(message.Interest, money);
		}
		BuyEvaluation best = message.BuyEvaluations.Where((BuyEvaluation match) => match.State == BuyEvaluation.EvaluationState.Evaluate && tradeManagementService.TradableUnits.Any((TradableUnit tradable) => tradable.GameEntityGUID == match.TradableUID)).OrderByDescending((BuyEvaluation match) => match.BuyoutFinalScore).FirstOrDefault();
		if (best == null || best.BuyoutFinalScore < Cyrotor.Unity.Runtime.Runtime.Registry.GetValue<float>("AI/BuyoutBoundaries/AIMinimumBuyoutScore"))
		{
			return;
		}
		message.ValidateBuyEvaluation(best);
		Ticket ticket;
		empire.PlayerControllers.Client.PostOrder(new OrderBuyoutTradableUnit(empire.Index, best.TradableUID), out ticket, (object sender, TicketRaisedEventArgs e) => this.OrderBuyoutTradableUnit_TicketRaised(message, e));
		message.SetBeingObtained(best.TradableUID);
	}

	private void OrderBuyoutTradableUnit_TicketRaised(EvaluableMessageWithUnitDesign message, TicketRaisedEventArgs e)
	{
		if (e.Result == PostOrderResponse.Processed)
		{
			message.SetObtained();
			return;
		}
		message.RevokeChosenBuyEvaluation();
		message.ResetState();
	}
}
