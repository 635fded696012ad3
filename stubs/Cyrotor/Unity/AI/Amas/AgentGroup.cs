// Framework replacement: Cyrotor.Unity.AI.Amas.AgentGroup, a group of agents of the AI's
// multi-agent system, which the built files name only in the communication helper's contract.
namespace Cyrotor.Unity.AI.Amas
{
    /// <summary>
    /// Agents that decide together.
    /// </summary>
    public class AgentGroup
    {
    }
}
