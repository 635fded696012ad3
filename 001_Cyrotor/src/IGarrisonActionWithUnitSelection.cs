/// <summary>
/// A garrison action that acts on the units selected in the garrison.
/// </summary>
public interface IGarrisonActionWithUnitSelection
{
}
