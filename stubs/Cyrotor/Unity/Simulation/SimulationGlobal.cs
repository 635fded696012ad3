// Framework replacement: Cyrotor.Unity.Simulation.SimulationGlobal, the tags that hold for the
// whole simulation (a season's weather, say).
namespace Cyrotor.Unity.Simulation
{
    /// <summary>
    /// Tags of the whole simulation.
    /// </summary>
    public static class SimulationGlobal
    {
        private static readonly Tags GlobalTags = new Tags();

        public static bool GlobalTagsContains(StaticString tag)
        {
            return SimulationGlobal.GlobalTags.Contains(tag);
        }

        public static void AddGlobalTag(StaticString tag)
        {
            SimulationGlobal.GlobalTags.AddTag(tag);
        }

        public static void RemoveGlobalTag(StaticString tag)
        {
            SimulationGlobal.GlobalTags.RemoveTag(tag);
        }
    }
}
