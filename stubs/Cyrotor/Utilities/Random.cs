// Framework replacement: Cyrotor.Utilities.Random, a generator of random numbers that its owner
// seeds, so that what it draws can be drawn again.
namespace Cyrotor.Utilities
{
    /// <summary>
    /// A seeded random number generator.
    /// </summary>
    public class Random : System.Random
    {
        public Random(int seed) : base(seed)
        {
        }
    }
}
