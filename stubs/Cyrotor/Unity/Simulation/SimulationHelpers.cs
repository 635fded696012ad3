// Framework replacement: Cyrotor.Unity.Simulation.SimulationHelpers, which reads the values that
// a database gives as text.
namespace Cyrotor.Unity.Simulation
{
    using System.Globalization;

    /// <summary>
    /// Helpers of the simulation.
    /// </summary>
    public static class SimulationHelpers
    {
        /// <summary>
        /// Reads a value: a number gives a float; a property, written "$(Name)" or by its bare
        /// name, gives the property's name, to be read on the object it is worked out for.
        /// </summary>
        public static object Evaluate(string value)
        {
            float number;
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }

            string name = value.Trim();
            if (name.StartsWith("$(") && name.EndsWith(")"))
            {
                name = name.Substring(2, name.Length - 3);
            }

            return new StaticString(name);
        }
    }
}
