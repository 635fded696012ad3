/// <summary>
/// Records one infiltration choice: hero, spied garrison, chosen action names, its utility and a
/// threshold.
/// </summary>
public class InfiltrationActionData
{
	public Cyrotor.StaticString ChosenActionFirstName { get; set; }

	public Cyrotor.StaticString ChosenActionName { get; set; }

	public float ChosenActionUtility { get; set; }

	public GameEntityGUID HeroGuid { get; set; }

	public GameEntityGUID SpiedGarrisonGuid { get; set; }

	public float UtilityThreshold { get; set; }
}
