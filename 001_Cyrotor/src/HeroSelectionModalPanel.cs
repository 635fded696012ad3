using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lists the player's heroes that can be assigned, a card each; the one the player picks goes to
/// the client that opened the panel ("ValidateHeroChoice"). Shown with its client, a garrison or
/// null, and whether the choice is of a spy: then heroes already spying are left out.
/// </summary>
public class HeroSelectionModalPanel : GuiPlayerControllerModalPanel
{
	public AgeTransform HeroesTable;

	public Transform HeroCardPrefab;

	private readonly List<Unit> heroes = new List<Unit>();

	private GameObject client;

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		this.client = (parameters.Length > 0) ? (parameters[0] as GameObject) : null;
		bool spies = parameters.Length > 2 && parameters[2] is bool && (bool)parameters[2];
		Empire empire = base.PlayerController.Empire;
		DepartmentOfIntelligence departmentOfIntelligence = empire.GetAgency<DepartmentOfIntelligence>();
		this.heroes.Clear();
		this.heroes.AddRange(empire.GetAgency<DepartmentOfEducation>().Heroes.Where((Unit hero) => DepartmentOfEducation.CanAssignHero(hero) && (!spies || departmentOfIntelligence.GetHeroInfiltrationProcessusState(hero.GUID) == InfiltrationProcessus.InfiltrationState.None)));
		this.HeroesTable.ReserveChildren(this.heroes.Count, this.HeroCardPrefab, "HeroCard");
		this.HeroesTable.RefreshChildrenIList<Unit>(this.heroes, delegate(AgeTransform tableItem, Unit hero, int index)
		{
			HeroCard heroCard = tableItem.GetComponent<HeroCard>();
			heroCard.Bind(new GuiHero(hero, empire), empire, base.gameObject);
			heroCard.HeroToggle.State = false;
			heroCard.RefreshContent(true, true);
		}, true, false);
	}

	/// <summary>
	/// The hero of the switched card is chosen.
	/// </summary>
	private void OnHeroToggle(GameObject obj)
	{
		HeroCard heroCard = this.HeroesTable.GetChildren<HeroCard>(false).FirstOrDefault((HeroCard card) => card.HeroToggle.gameObject == obj);
		if (heroCard == null)
		{
			return;
		}
		base.Hide(false);
		if (this.client != null)
		{
			this.client.SendMessage("ValidateHeroChoice", heroCard.Hero);
		}
	}
}
