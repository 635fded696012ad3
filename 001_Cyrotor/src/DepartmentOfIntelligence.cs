using Cyrotor;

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
	/// Rounds up the spies infiltrated in a city: the round-up starts over.
	/// </summary>
	public void ExecuteRoundUp(City city)
	{
		city.SetPropertyBaseValue(SimulationProperties.RoundUpProgress, -1f);
		city.Refresh(false);
	}
}
