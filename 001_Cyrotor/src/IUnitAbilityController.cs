using Cyrotor;

/// <summary>
/// What knows the unit abilities it holds: whether it has one (at least at a level), the
/// parameters of one, and all of them.
/// </summary>
public interface IUnitAbilityController
{
	bool CheckUnitAbility(StaticString unitAbilityName, int level = -1);

	StaticString[] GetUnitAbilityParameters(StaticString unitAbilityName);

	UnitAbilityReference[] GetAbilities();
}
