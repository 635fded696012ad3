// Framework replacement: Cyrotor.Unity.Simulation.SimulationObjectWrapper, the base of game
// objects that live in the simulation: it owns a simulation object and forwards to it.
namespace Cyrotor.Unity.Simulation
{
    using System;
    using System.Linq;

    /// <summary>
    /// A game object with a simulation object of its own.
    /// </summary>
    public class SimulationObjectWrapper : IDisposable
    {
        public SimulationObjectWrapper(StaticString name)
        {
            this.SimulationObject = new SimulationObject(name);
        }

        protected SimulationObjectWrapper() : this(StaticString.Empty)
        {
        }

        public delegate void PropertiesRefreshedEventHandler(object sender);

        /// <summary>
        /// Raised after each refresh that is not silent.
        /// </summary>
        public event PropertiesRefreshedEventHandler Refreshed;

        public SimulationObject SimulationObject { get; private set; }

        public virtual StaticString Name
        {
            get
            {
                return this.SimulationObject.Name;
            }

            set
            {
                this.SimulationObject.Name = value;
            }
        }

        public float GetPropertyValue(StaticString name)
        {
            return this.SimulationObject.GetPropertyValue(name);
        }

        public float GetPropertyBaseValue(StaticString name)
        {
            return this.SimulationObject.GetPropertyBaseValue(name);
        }

        public void SetPropertyBaseValue(StaticString name, float value)
        {
            this.SimulationObject.SetPropertyBaseValue(name, value);
        }

        /// <summary>
        /// Adds a descriptor; with addOnlyOnce, one that is already held is not added again.
        /// </summary>
        public void AddDescriptor(SimulationDescriptor descriptor, bool addOnlyOnce = true)
        {
            if (descriptor == null || (addOnlyOnce && this.SimulationObject.Descriptors.Contains(descriptor)))
            {
                return;
            }

            this.SimulationObject.AddDescriptor(descriptor);
        }

        public void RemoveDescriptor(SimulationDescriptor descriptor)
        {
            this.SimulationObject.RemoveDescriptor(descriptor);
        }

        public void RemoveDescriptorByName(StaticString name)
        {
            this.SimulationObject.RemoveDescriptorByName(name);
        }

        /// <summary>
        /// Puts the descriptor in place of those of the same type.
        /// </summary>
        public void SwapDescriptor(SimulationDescriptor descriptor)
        {
            foreach (SimulationDescriptor held in this.SimulationObject.Descriptors.Where(item => item.Type == descriptor.Type && item != descriptor).ToArray())
            {
                this.SimulationObject.RemoveDescriptor(held);
            }

            this.AddDescriptor(descriptor, true);
        }

        public void AddChild(SimulationObjectWrapper child)
        {
            this.SimulationObject.AddChild(child.SimulationObject);
        }

        public void RemoveChild(SimulationObjectWrapper child)
        {
            this.SimulationObject.RemoveChild(child.SimulationObject);
        }

        /// <summary>
        /// Works out the values again and tells the listeners.
        /// </summary>
        public virtual void Refresh(bool forceImmediate = false)
        {
            this.SimulationObject.Refresh();
            if (this.Refreshed != null)
            {
                this.Refreshed(this);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.SimulationObject.Dispose();
            }
        }
    }
}
