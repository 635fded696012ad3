/// <summary>
/// The definition of a strategic agent; named only in the strategic agent's contract.
/// </summary>
public class StrategicAgentDefinition
{
}
