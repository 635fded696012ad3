// Framework replacement: Cyrotor.Unity.Simulation.Advanced's prerequisites on a simulation path
// and on a formula.
namespace Cyrotor.Unity.Simulation.Advanced
{
    using System.Xml.Serialization;

    /// <summary>
    /// Holds when its simulation path leads somewhere from the object (or, inverted, nowhere).
    /// </summary>
    public class PathPrerequisite : Prerequisite
    {
        [XmlText]
        public string Path { get; set; }

        public override bool Check(SimulationObject simulationObject)
        {
            return new SimulationPath(this.Path ?? string.Empty).IsSimulationObjectValid(simulationObject) != this.Inverted;
        }

        public override bool Check(InterpreterContext context)
        {
            return this.Check(context.SimulationObject);
        }
    }

    /// <summary>
    /// Holds when its formula, worked out on the object, is not zero (or, inverted, is zero).
    /// </summary>
    public class InterpreterPrerequisite : Prerequisite
    {
        [XmlText]
        public string Formula { get; set; }

        public override bool Check(SimulationObject simulationObject)
        {
            return this.Check(new InterpreterContext(simulationObject));
        }

        public override bool Check(InterpreterContext context)
        {
            float value = (float)Interpreter.Execute(Interpreter.InfixTransform(this.Formula ?? "0"), context);
            return (value != 0f) != this.Inverted;
        }
    }
}
