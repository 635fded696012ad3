// Stand-in for the Unity engine's particle systems (ParticleSystem, its emission module and
// curves, ParticleSystemRenderer): a system keeps whether it plays and how it emits; no particle
// is simulated or drawn.
namespace UnityEngine
{
    /// <summary>
    /// A particle system; it starts stopped.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool emissionEnabled = true;

        private MinMaxCurve emissionRate = new MinMaxCurve(10f, 10f);

        public bool isPlaying { get; private set; }

        public bool isStopped
        {
            get
            {
                return !this.isPlaying;
            }
        }

        /// <summary>
        /// Gets the emission module, a view on this system's emission settings.
        /// </summary>
        public EmissionModule emission
        {
            get
            {
                return new EmissionModule(this);
            }
        }

        /// <summary>
        /// Plays this system and, when asked, the systems of its children.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in this.Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in this.Systems(withChildren))
            {
                system.isPlaying = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? this.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        /// <summary>
        /// A value between two constants.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float min, float max)
            {
                this.constantMin = min;
                this.constantMax = max;
            }

            public float constantMin { get; set; }

            public float constantMax { get; set; }
        }

        /// <summary>
        /// The emission settings of a particle system; setting them sets the system's.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get
                {
                    return this.system.emissionEnabled;
                }

                set
                {
                    this.system.emissionEnabled = value;
                }
            }

            /// <summary>
            /// Gets or sets the particles emitted per second.
            /// </summary>
            public MinMaxCurve rate
            {
                get
                {
                    return this.system.emissionRate;
                }

                set
                {
                    this.system.emissionRate = value;
                }
            }
        }
    }

    /// <summary>
    /// Draws a particle system's particles; nothing is drawn.
    /// </summary>
    public class ParticleSystemRenderer : Renderer
    {
    }
}
