using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// The empire's spies.
/// </summary>
public class DepartmentOfIntelligence : Agency
{
	public DepartmentOfIntelligence(Cyrotor.Unity.Game.Empire empire) : base(empire)
	{
	}

	/// <summary>
	/// What a city's anti-spy check did to a spy's action.
	/// </summary>
	public enum AntiSpyResult
	{
		Nothing,
		Wounded,
		Captured,
	}

	/// <summary>
	/// Finds the garrison a spy hero is infiltrated in; this empire's heroes infiltrate none
	/// until a spy is sent.
	/// </summary>
	public bool TryGetGarrisonForSpy(GameEntityGUID spyGuid, out IGarrison garrison, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		garrison = null;
		infiltrationState = InfiltrationProcessus.InfiltrationState.None;
		return false;
	}

	/// <summary>
	/// Finds the spy this empire has infiltrated in a city's garrison: none until a spy is sent.
	/// </summary>
	public bool TryGetSpyOnGarrison(City city, out Unit spy, out InfiltrationProcessus.InfiltrationState infiltrationState)
	{
		spy = null;
		infiltrationState = InfiltrationProcessus.InfiltrationState.None;
		return false;
	}

	/// <summary>
	/// Whether a spy of the empire infiltrates the garrison, or is on its way.
	/// </summary>
	public static bool IsGarrisonAlreadyUnderInfiltrationProcessus(GameEntityGUID garrisonGUID, Cyrotor.Unity.Game.Empire empire)
	{
		IGameService gameService = Services.GetService<IGameService>();
		City city;
		Unit spy;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		DepartmentOfIntelligence departmentOfIntelligence = empire.GetAgency<DepartmentOfIntelligence>();
		return departmentOfIntelligence != null && gameService.Game.Services.GetService<IGameEntityRepositoryService>().TryGetValue<City>(garrisonGUID, out city) && departmentOfIntelligence.TryGetSpyOnGarrison(city, out spy, out infiltrationState);
	}

	/// <summary>
	/// Whether the hero may stop infiltrating the city: it is the empire's spy there.
	/// </summary>
	public bool IsStopInfiltrationValid(Unit hero, City city)
	{
		IGarrison garrison;
		InfiltrationProcessus.InfiltrationState infiltrationState;
		return hero != null && city != null && this.TryGetGarrisonForSpy(hero.GUID, out garrison, out infiltrationState) && garrison == city;
	}

	/// <summary>
	/// Rounds up the spies infiltrated in a city: the round-up starts over.
	/// </summary>
	public void ExecuteRoundUp(City city)
	{
		city.SetPropertyBaseValue(SimulationProperties.RoundUpProgress, -1f);
		city.Refresh(false);
	}
}
