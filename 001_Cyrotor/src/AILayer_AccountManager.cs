using Cyrotor;

/// <summary>
/// The accounts that the AI's requests are paid from.
/// </summary>
public class AILayer_AccountManager : AILayer
{
	public static readonly StaticString MilitaryAccountName = new StaticString("Military");
}
