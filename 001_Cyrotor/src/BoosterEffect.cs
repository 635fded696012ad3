/// <summary>
/// An effect of a booster, read with its definition.
/// </summary>
public class BoosterEffect
{
}
