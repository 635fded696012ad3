/// <summary>
/// A spy's infiltration of a city.
/// </summary>
public class InfiltrationProcessus
{
	/// <summary>
	/// Where an infiltration stands.
	/// </summary>
	public enum InfiltrationState
	{
		None,
		OnGoing,
		Infiltrated,
	}
}
