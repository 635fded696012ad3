// Framework replacement: Cyrotor.Unity.Runtime, the application's runtime: a state machine that
// the runtime service creates and steps once a frame, and the registry of its settings.
namespace Cyrotor.Unity.Runtime
{
    using System;
    using System.Collections;
    using System.Linq;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// The runtime; a project derives it to register its states.
    /// </summary>
    public class Runtime
    {
        private static Registry registry;

        public Runtime()
        {
            this.FiniteStateMachine = new FiniteStateMachine();
            this.HashKey = Guid.NewGuid().ToString("N");
        }

        public FiniteStateMachine FiniteStateMachine { get; private set; }

        /// <summary>
        /// Gets the key of this runtime: what was cached for another runtime is out of date.
        /// </summary>
        public string HashKey { get; private set; }

        /// <summary>
        /// Gets the application's registry: the data folder's Registry.xml, read when first asked.
        /// </summary>
        public static Registry Registry
        {
            get
            {
                return Runtime.registry ?? (Runtime.registry = Registry.Load(System.IO.Path.Combine(UnityEngine.Application.dataPath, "Registry.xml")));
            }
        }
    }

    /// <summary>
    /// Gives the running <see cref="Runtime"/>.
    /// </summary>
    public interface IRuntimeService : IService
    {
        Runtime Runtime { get; }
    }

    /// <summary>
    /// The runtime service: creates the runtime type named in the scene and steps its state
    /// machine every frame.
    /// </summary>
    public class RuntimeManager : Manager, IRuntimeService
    {
        [SerializeField]
        private string runtimeTypeName = typeof(Runtime).FullName;

        public Runtime Runtime { get; private set; }

        public override IEnumerator BindServices()
        {
            yield return base.BindServices();
            Type runtimeType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(this.runtimeTypeName))
                .First(type => type != null);
            this.Runtime = (Runtime)Activator.CreateInstance(runtimeType);
            Services.AddService<IRuntimeService>(this);
        }

        protected virtual void Update()
        {
            if (this.Runtime != null)
            {
                this.Runtime.FiniteStateMachine.Update();
            }
        }
    }
}
