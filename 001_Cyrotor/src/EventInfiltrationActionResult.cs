/*
 * Describes the outcome of an infiltration action as seen by one empire. The first constructor
 * records the action, the city and the anti-spy result. When the city GUID is valid, it asks the
 * acting empire's DepartmentOfIntelligence for its spy on that garrison and decides Suffered. The
 * second constructor adds a transferred resource amount.
 */
using Cyrotor.Unity.Event;
using Cyrotor.Unity.Game;

public class EventInfiltrationActionResult : GameEvent
{
	public static Cyrotor.StaticString Name = "EventInfiltrationActionResult";

	public EventInfiltrationActionResult(Cyrotor.Unity.Game.Empire empire, Empire actingEmpire, InfiltrationAction infiltrationAction, GameEntityGUID infiltratedCityGUID, DepartmentOfIntelligence.AntiSpyResult antiSpyResult) : base(empire, Name)
	{
		InfiltratedCityGUID = infiltratedCityGUID;
		// Starts at GameEntityGUID.Zero, so it has a defined value when no spy is found or the
		// city GUID is invalid.
		InfiltratedHeroUnitGUID = GameEntityGUID.Zero;
		InfiltrationAction = infiltrationAction;
		AntiSpyResult = antiSpyResult;

		// With an invalid city GUID the spy lookup is skipped and Suffered stays false.
		// actingEmpire is only dereferenced inside this branch, so it must be non-null whenever
		// the GUID is valid.
		if (infiltratedCityGUID.IsValid)
		{
			var doi = actingEmpire.GetAgency<DepartmentOfIntelligence>();
			Unit unit;
			InfiltrationProcessus.InfiltrationState state;
			if (doi != null && doi.TryGetSpyOnGarrison(infiltratedCityGUID, out unit, out state))
			{
				InfiltratedHeroUnitGUID = unit.GUID;
			}
			// Casting both to object forces a reference comparison and ignores any overloaded
			// equality. For example, an event built for an empire other than the acting one gets
			// Suffered set to true.
			Suffered = (object)actingEmpire != (object)empire;
		}
	}

	/// <summary>
	/// Runs the whole first constructor, then records the amount. The other constructor leaves
	/// TransferResourceAmount at 0.
	/// </summary>
	public EventInfiltrationActionResult(Cyrotor.Unity.Game.Empire empire, Empire actingEmpire, InfiltrationAction infiltrationAction, GameEntityGUID infiltratedCityGUID, DepartmentOfIntelligence.AntiSpyResult antiSpyResult,
		float transferResourceAmount) : this(empire, actingEmpire, infiltrationAction, infiltratedCityGUID, antiSpyResult)
	{
		TransferResourceAmount = transferResourceAmount;
	}

	public DepartmentOfIntelligence.AntiSpyResult AntiSpyResult { get; private set; }

	public float TransferResourceAmount { get; private set; }

	public InfiltrationAction InfiltrationAction { get; private set; }

	public GameEntityGUID InfiltratedCityGUID { get; private set; }

	public GameEntityGUID InfiltratedHeroUnitGUID { get; private set; }

	public bool Suffered { get; set; }
}
