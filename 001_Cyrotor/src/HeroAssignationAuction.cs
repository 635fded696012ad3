using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The auction of the empire's heroes: each hero is offered to each garrison of the empire that
/// takes a hero and needs one, for the fitness it gains there; the best offers are sold first, as
/// long as they gain more than the auction's score to sale. A sale assigns the hero to the
/// garrison; the other offers of that hero, or to that garrison, leave the auction.
/// </summary>
public class HeroAssignationAuction : Auction<HeroAssignation>
{
	private readonly IEnumerable<AIData_Unit> heroes;

	private readonly IEnumerable<AssignationData> assignations;

	public HeroAssignationAuction(IEnumerable<AIData_Unit> heroes, IEnumerable<AssignationData> assignations)
	{
		this.heroes = heroes;
		this.assignations = assignations;
		base.DescendantSort = true;
	}

	public override void GatherAuctionItems(Empire empire)
	{
		base.GatherAuctionItems(empire);
		foreach (AIData_Unit hero in this.heroes)
		{
			AssignationData current = this.assignations.FirstOrDefault((AssignationData match) => match.Garrison == hero.Unit.Garrison);
			float currentFitness = (current == null) ? 0f : current.ComputeHeroFitness(hero);
			foreach (AssignationData assignationData in this.assignations)
			{
				Garrison garrison = assignationData.Garrison as Garrison;
				Garrison.IsAcceptingHeroAssignmentReasonsEnum reason;
				if (garrison != null && garrison.Hero == null && assignationData.GarrisonHeroNeed > 0f && assignationData.CheckValidity(empire) && garrison.IsAcceptingHeroAssignments(out reason))
				{
					base.AuctionItems.Add(new HeroAssignation(hero, assignationData, assignationData.ComputeHeroFitness(hero) - currentFitness));
				}
			}
		}
	}

	protected override Order SellOne(Empire empire, HeroAssignation auctionItem, ref List<AuctionInstruction> instructions)
	{
		base.AuctionItems.RemoveAll((HeroAssignation match) => match != auctionItem && (match.Hero == auctionItem.Hero || match.AssignationData == auctionItem.AssignationData));
		return new OrderChangeHeroAssignment(empire.Index, auctionItem.Hero.GUID, auctionItem.AssignationData.Garrison.GUID);
	}
}
