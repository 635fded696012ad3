/// <summary>
/// How many times a unit was given an ability, and whether it is switched off.
/// </summary>
public class UnitAbilityReferenceCount
{
	public UnitAbilityReferenceCount(UnitAbilityReference reference)
	{
		this.Reference = reference;
	}

	public UnitAbilityReference Reference { get; private set; }

	public int Count { get; set; }

	public bool Disabled { get; set; }
}
