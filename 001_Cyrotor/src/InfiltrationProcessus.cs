/// <summary>
/// A spy's infiltration of a city: the turns it still takes, then the level the spy has reached
/// once infiltrated.
/// </summary>
public class InfiltrationProcessus
{
	public InfiltrationProcessus(GameEntityGUID heroGUID, GameEntityGUID garrisonGUID, int turnsLeft)
	{
		this.HeroGUID = heroGUID;
		this.GarrisonGUID = garrisonGUID;
		this.TurnsLeft = turnsLeft;
		this.State = InfiltrationProcessus.InfiltrationState.OnGoing;
	}

	/// <summary>
	/// Where an infiltration stands.
	/// </summary>
	public enum InfiltrationState
	{
		None,
		OnGoing,
		Infiltrated,
	}

	public GameEntityGUID HeroGUID { get; private set; }

	public GameEntityGUID GarrisonGUID { get; private set; }

	public InfiltrationProcessus.InfiltrationState State { get; set; }

	/// <summary>
	/// Gets or sets the turns the infiltration still takes.
	/// </summary>
	public int TurnsLeft { get; set; }

	/// <summary>
	/// Gets or sets the spy's level in the city: 0 until it is infiltrated.
	/// </summary>
	public int Level { get; set; }
}
