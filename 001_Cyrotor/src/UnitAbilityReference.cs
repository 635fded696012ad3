using Cyrotor;

/// <summary>
/// An ability a unit has, at a level.
/// </summary>
public class UnitAbilityReference
{
	public UnitAbilityReference(StaticString name, int level = 0)
	{
		this.Name = name;
		this.Level = level;
	}

	public StaticString Name { get; private set; }

	public int Level { get; private set; }
}
