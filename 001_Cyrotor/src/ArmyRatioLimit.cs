/// <summary>
/// The AI's limit on the ratio of an army's units.
/// </summary>
public class ArmyRatioLimit
{
}
