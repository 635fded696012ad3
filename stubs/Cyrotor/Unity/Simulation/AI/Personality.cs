// Framework replacement: Cyrotor.Unity.Simulation.AI.Personality, an AI empire's personality, which
// the built files name only in the personality helper's contract.
namespace Cyrotor.Unity.Simulation.AI
{
    /// <summary>
    /// The settings that make an AI empire play its own way.
    /// </summary>
    public class Personality
    {
    }
}
