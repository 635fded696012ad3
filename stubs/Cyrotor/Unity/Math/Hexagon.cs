// Framework replacement: Cyrotor.Unity.Math's hexagon, the shape of the world's tiles: a regular
// hexagon with a corner pointing north, given by its radius (centre to corner).
namespace Cyrotor.Unity.Math
{
    using System;

    /// <summary>
    /// A regular hexagon of a given radius.
    /// </summary>
    public class Hexagon
    {
        /// <summary>
        /// The hexagon of radius one, the size of a tile of the world.
        /// </summary>
        public static readonly Hexagon One = new Hexagon(1f);

        public Hexagon(float radius)
        {
            this.Radius = radius;
        }

        public float Radius { get; private set; }

        /// <summary>
        /// Gets the distance from the centre to the middle of a side: half the distance between
        /// the centres of two neighbouring tiles.
        /// </summary>
        public float Apothem
        {
            get
            {
                return this.Radius * (float)System.Math.Sqrt(3.0) / 2f;
            }
        }
    }
}
