/// <summary>
/// An army action that acts on the units selected in the army.
/// </summary>
public interface IArmyActionWithUnitSelection
{
}
