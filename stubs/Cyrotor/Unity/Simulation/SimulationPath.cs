// Framework replacement: Cyrotor.Unity.Simulation.SimulationPath, a path through the simulation
// tree: segments separated by '/', each a set of tags separated by ',' that a node must hold;
// ".." goes to the parent, "..." to any ancestor. A tag segment matches the children of the
// current nodes, or, first or after "...", the current nodes themselves.
namespace Cyrotor.Unity.Simulation
{
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Path;

    /// <summary>
    /// Finds the simulation objects a path leads to from an object.
    /// </summary>
    public class SimulationPath
    {
        private readonly string[] segments;

        public SimulationPath(string path)
        {
            this.Path = path;
            this.segments = path.Split('/');
        }

        public string Path { get; private set; }

        public bool IsSimulationObjectValid(SimulationObject simulationObject)
        {
            return this.GetValidatedObjects(simulationObject, PathNavigatorSemantic.Default).Length > 0;
        }

        public SimulationObject[] GetValidatedObjects(SimulationObject simulationObject, PathNavigatorSemantic semantic)
        {
            IEnumerable<SimulationObject> nodes = new SimulationObject[] { simulationObject };
            bool matchSelf = true;
            foreach (string segment in this.segments)
            {
                if (segment == "...")
                {
                    nodes = nodes.SelectMany(SimulationPath.AncestorsOrSelf).Distinct().ToArray();
                    matchSelf = true;
                }
                else if (segment == "..")
                {
                    nodes = nodes.Where(node => node.Parent != null).Select(node => node.Parent).Distinct().ToArray();
                    matchSelf = false;
                }
                else if (segment.Length > 0 && segment != ".")
                {
                    string[] tags = segment.Split(',');
                    IEnumerable<SimulationObject> candidates = nodes.SelectMany(node => node.Children);
                    if (matchSelf)
                    {
                        candidates = nodes.Concat(candidates);
                    }

                    nodes = candidates.Where(node => tags.All(tag => node.Tags.Contains(tag.Trim()))).Distinct().ToArray();
                    matchSelf = false;
                }
            }

            return nodes.ToArray();
        }

        public override string ToString()
        {
            return this.Path;
        }

        private static IEnumerable<SimulationObject> AncestorsOrSelf(SimulationObject node)
        {
            for (; node != null; node = node.Parent)
            {
                yield return node;
            }
        }
    }
}
