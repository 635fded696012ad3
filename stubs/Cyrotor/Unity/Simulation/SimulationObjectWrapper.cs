// Framework replacement: Cyrotor.Unity.Simulation.SimulationObjectWrapper, the base of game
// objects that live in the simulation: it owns a simulation object and forwards to it.
namespace Cyrotor.Unity.Simulation
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Xml;
    using Cyrotor.Xml.Serialization;

    /// <summary>
    /// A game object with a simulation object of its own. Its XML holds its simulation object:
    /// the descriptors, the properties' base values and the tags that no descriptor gives; its
    /// children are the owners' to restore.
    /// </summary>
    public class SimulationObjectWrapper : IDisposable, IXmlSerializable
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

        /// <summary>
        /// Raised when a descriptor is added or removed.
        /// </summary>
        public event CollectionChangeEventHandler DescriptorCollectionChanged;

        public SimulationObject SimulationObject { get; private set; }

        /// <summary>
        /// A wrapper stands for its simulation object where one is expected.
        /// </summary>
        public static implicit operator SimulationObject(SimulationObjectWrapper wrapper)
        {
            return wrapper == null ? null : wrapper.SimulationObject;
        }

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
            this.OnDescriptorCollectionChanged(CollectionChangeAction.Add, descriptor);
        }

        public void RemoveDescriptor(SimulationDescriptor descriptor)
        {
            this.SimulationObject.RemoveDescriptor(descriptor);
            this.OnDescriptorCollectionChanged(CollectionChangeAction.Remove, descriptor);
        }

        public void RemoveDescriptorByName(StaticString name)
        {
            this.SimulationObject.RemoveDescriptorByName(name);
            this.OnDescriptorCollectionChanged(CollectionChangeAction.Remove, name);
        }

        /// <summary>
        /// Gets the first descriptor held of that type, or null.
        /// </summary>
        public SimulationDescriptor GetDescriptorFromType(string type)
        {
            return this.SimulationObject.Descriptors.FirstOrDefault(descriptor => descriptor.Type == type);
        }

        /// <summary>
        /// Gets the name of the first descriptor held of that type, or the empty string.
        /// </summary>
        public string GetDescriptorNameFromType(string type)
        {
            SimulationDescriptor descriptor = this.GetDescriptorFromType(type);
            return descriptor == null ? string.Empty : (string)descriptor.Name;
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

        protected virtual void OnDescriptorCollectionChanged(CollectionChangeAction action, object element)
        {
            if (this.DescriptorCollectionChanged != null)
            {
                this.DescriptorCollectionChanged(this, new CollectionChangeEventArgs(action, element));
            }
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

        /// <summary>
        /// Reads the element's start, then the simulation object.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            this.ReadSimulationObject(reader);
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            this.WriteSimulationObject(writer);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Puts the saved descriptors, base values and tags in place of the object's own.
        /// </summary>
        protected void ReadSimulationObject(XmlReader reader)
        {
            IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
            foreach (SimulationDescriptor descriptor in this.SimulationObject.Descriptors.ToArray())
            {
                this.SimulationObject.RemoveDescriptor(descriptor);
            }

            this.SimulationObject.Tags.Clear();
            bool empty = reader.Reader.IsEmptyElement;
            reader.ReadStartElement("SimulationObject");
            while (reader.IsStartElement("Descriptor"))
            {
                SimulationDescriptor descriptor;
                if (database != null && database.TryGetValue(reader.GetAttribute("Name"), out descriptor))
                {
                    this.SimulationObject.AddDescriptor(descriptor);
                }

                reader.Skip();
            }

            while (reader.IsStartElement("Property"))
            {
                this.SimulationObject.SetPropertyBaseValue(reader.GetAttribute("Name"), reader.GetAttribute<float>("BaseValue"));
                reader.Skip();
            }

            while (reader.IsStartElement("Tag"))
            {
                this.SimulationObject.Tags.AddTag(reader.GetAttribute("Name"));
                reader.Skip();
            }

            if (!empty)
            {
                reader.ReadEndElement("SimulationObject");
            }
        }

        protected void WriteSimulationObject(XmlWriter writer)
        {
            writer.WriteStartElement("SimulationObject");
            foreach (SimulationDescriptor descriptor in this.SimulationObject.Descriptors)
            {
                writer.WriteStartElement("Descriptor");
                writer.WriteAttributeString("Name", descriptor.Name);
                writer.WriteEndElement();
            }

            foreach (SimulationProperty property in this.SimulationObject.Properties)
            {
                writer.WriteStartElement("Property");
                writer.WriteAttributeString("Name", property.Name);
                writer.WriteAttributeString<float>("BaseValue", property.BaseValue);
                writer.WriteEndElement();
            }

            foreach (StaticString tag in this.SimulationObject.Tags.Where(tag => !this.SimulationObject.Descriptors.Any(descriptor => descriptor.Name == tag)))
            {
                writer.WriteStartElement("Tag");
                writer.WriteAttributeString("Name", tag);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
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
