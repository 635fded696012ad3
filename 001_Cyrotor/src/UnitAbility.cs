using Cyrotor;

/// <summary>
/// The names of the unit abilities that the game checks for.
/// </summary>
public static class UnitAbility
{
	public static readonly StaticString ReadonlyUnsalable = new StaticString("UnitAbilityUnsalable");

	public static readonly StaticString ReadonlySpy = new StaticString("UnitAbilitySpy");

	public static readonly StaticString ReadonlyResettle = new StaticString("UnitAbilityResettle");

	public static readonly StaticString ReadonlyRapidMutation = new StaticString("UnitAbilityRapidMutation");

	public static readonly StaticString ReadonlyPortableForge = new StaticString("UnitAbilityPortableForge");
}
