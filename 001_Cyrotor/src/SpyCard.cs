using Cyrotor.Unity.Framework;
using UnityEngine;

/// <summary>
/// The card of a spy on the espionage screen: its hero card, the city it infiltrates and how far
/// it got: the turns its infiltration still takes, then its level in the city.
/// </summary>
public class SpyCard : MonoBehaviour
{
	public HeroCard HeroCard;

	public AgePrimitiveLabel CityName;

	public AgePrimitiveLabel InfiltrationProgress;

	public InfiltrationLevel InfiltrationLevel;

	private Empire empire;

	public Unit Spy { get; private set; }

	public void Bind(Unit spy, Empire empire, GameObject client)
	{
		this.Spy = spy;
		this.empire = empire;
		this.HeroCard.Bind(new GuiHero(spy, empire), empire, client);
	}

	public void RefreshContent()
	{
		this.HeroCard.RefreshContent(false, false);
		DepartmentOfIntelligence departmentOfIntelligence = this.empire.GetAgency<DepartmentOfIntelligence>();
		InfiltrationProcessus process = departmentOfIntelligence.GetInfiltrationProcessus(this.Spy.GUID);
		IGarrison garrison;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		departmentOfIntelligence.TryGetGarrisonForSpy(this.Spy, out garrison, out infiltrationState);
		City city = garrison as City;
		this.CityName.Text = (city == null) ? string.Empty : city.Region.LocalizedName;
		this.InfiltrationLevel.AgeTransform.Visible = (infiltrationState == InfiltrationProcessus.InfiltrationState.Infiltrated);
		this.InfiltrationLevel.Rank.Text = (process == null) ? string.Empty : GuiFormater.FormatGui(process.Level);
		this.InfiltrationProgress.Text = (infiltrationState == InfiltrationProcessus.InfiltrationState.OnGoing) ? AgeLocalizer.Instance.LocalizeString("%EspionageInfiltrationTurnsLeft").Replace("$Turns", GuiFormater.FormatGui(process.TurnsLeft)) : string.Empty;
	}
}
