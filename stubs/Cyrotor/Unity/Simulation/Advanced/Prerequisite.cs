// Framework replacement: Cyrotor.Unity.Simulation.Advanced.Prerequisite, a condition on the
// simulation that something requires.
namespace Cyrotor.Unity.Simulation.Advanced
{
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Base of prerequisites; an inverted prerequisite requires the opposite.
    /// </summary>
    public abstract class Prerequisite
    {
        [XmlAttribute]
        public bool Inverted { get; set; }

        /// <summary>
        /// Gets the flags that say which checks the prerequisite takes part in.
        /// </summary>
        [XmlIgnore]
        public StaticString[] Flags { get; set; } = new StaticString[0];

        [XmlAttribute("Flags")]
        public string XmlSerializableFlags
        {
            get
            {
                return string.Join(" ", this.Flags.Select(flag => (string)flag));
            }

            set
            {
                this.Flags = (value ?? string.Empty).Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries).Select(flag => new StaticString(flag)).ToArray();
            }
        }

        public abstract bool Check(SimulationObject simulationObject);

        public abstract bool Check(InterpreterContext context);

        public bool Check(SimulationObjectWrapper context)
        {
            return this.Check(context.SimulationObject);
        }
    }
}
