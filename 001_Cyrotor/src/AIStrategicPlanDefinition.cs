/// <summary>
/// The definition of a state of the AI's strategic plan; named only in the plan state's contract.
/// </summary>
public class AIStrategicPlanDefinition
{
}
