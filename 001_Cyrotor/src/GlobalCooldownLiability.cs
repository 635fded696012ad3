/// <summary>
/// Overrides for global cooldown checking: Default (0), ForceIgnore or ForceCheck.
/// </summary>
public enum GlobalCooldownLiability
{
	Default,
	ForceIgnore,
	ForceCheck
}
