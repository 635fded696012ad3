// Framework replacement: Cyrotor.Unity.Simulation.SimulationObject, a node of the simulation
// tree. A property's value is its base value, plus the additions, times the multiplications of
// the modifiers that reach it (a force sets it outright); a composed property then takes in its
// children's values. Values are worked out again when read after a change.
namespace Cyrotor.Unity.Simulation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Cyrotor.Unity.Simulation.Advanced;

    /// <summary>
    /// Holds descriptors, properties, tags and children.
    /// </summary>
    public class SimulationObject : IDisposable
    {
        private readonly Dictionary<StaticString, SimulationProperty> properties = new Dictionary<StaticString, SimulationProperty>();

        private readonly List<SimulationDescriptor> descriptors = new List<SimulationDescriptor>();

        private readonly List<SimulationObject> children = new List<SimulationObject>();

        private readonly HashSet<StaticString> computing = new HashSet<StaticString>();

        private bool dirty = true;

        public SimulationObject(StaticString name)
        {
            this.Name = name;
            this.Tags = new Tags();
        }

        public StaticString Name { get; set; }

        /// <summary>
        /// Gets the object's tags: each descriptor tags it with its name; other tags are added
        /// directly.
        /// </summary>
        public Tags Tags { get; private set; }

        public SimulationObject Parent { get; private set; }

        public IList<SimulationObject> Children
        {
            get
            {
                return this.children.AsReadOnly();
            }
        }

        public IList<SimulationDescriptor> Descriptors
        {
            get
            {
                return this.descriptors.AsReadOnly();
            }
        }

        public IEnumerable<SimulationProperty> Properties
        {
            get
            {
                return this.properties.Values;
            }
        }

        public Cyrotor.Path.ModifierForwardType ModifierForward { get; set; }

        public void AddChild(SimulationObject child)
        {
            if (child.Parent != null)
            {
                child.Parent.RemoveChild(child);
            }

            child.Parent = this;
            this.children.Add(child);
            this.MarkDirty();
        }

        public void RemoveChild(SimulationObject child)
        {
            if (this.children.Remove(child))
            {
                child.Parent = null;
                child.MarkDirty();
                this.MarkDirty();
            }
        }

        public void AddDescriptor(SimulationDescriptor descriptor)
        {
            this.descriptors.Add(descriptor);
            if (descriptor.SimulationPropertyDescriptors != null)
            {
                foreach (SimulationPropertyDescriptor propertyDescriptor in descriptor.SimulationPropertyDescriptors)
                {
                    if (!this.properties.ContainsKey(propertyDescriptor.Name))
                    {
                        this.properties.Add(propertyDescriptor.Name, new SimulationProperty(propertyDescriptor.Name, propertyDescriptor.BaseValue, propertyDescriptor));
                    }
                }
            }

            this.Tags.AddTag(descriptor.Name);
            this.MarkDirty();
        }

        public void RemoveDescriptor(SimulationDescriptor descriptor)
        {
            if (this.descriptors.Remove(descriptor))
            {
                if (!this.descriptors.Any(item => item.Name == descriptor.Name))
                {
                    this.Tags.RemoveTag(descriptor.Name);
                }

                this.MarkDirty();
            }
        }

        public void RemoveDescriptorByName(StaticString name)
        {
            SimulationDescriptor descriptor = this.descriptors.FirstOrDefault(item => item.Name == name);
            if (descriptor != null)
            {
                this.RemoveDescriptor(descriptor);
            }
        }

        public SimulationProperty GetProperty(StaticString name)
        {
            SimulationProperty property;
            if (!this.properties.TryGetValue(name, out property))
            {
                return null;
            }

            this.Refresh();
            return property;
        }

        public float GetPropertyValue(StaticString name)
        {
            SimulationProperty property = this.GetProperty(name);
            return property == null ? 0f : property.Value;
        }

        public float GetPropertyBaseValue(StaticString name)
        {
            SimulationProperty property;
            return this.properties.TryGetValue(name, out property) ? property.BaseValue : 0f;
        }

        public void SetPropertyBaseValue(StaticString name, float value)
        {
            SimulationProperty property;
            if (this.properties.TryGetValue(name, out property))
            {
                property.BaseValue = value;
            }
            else
            {
                this.properties.Add(name, new SimulationProperty(name, value));
            }

            this.MarkDirty();
        }

        /// <summary>
        /// Works out the values of the properties again, if anything changed since the last time.
        /// </summary>
        public void Refresh()
        {
            if (!this.dirty)
            {
                return;
            }

            this.dirty = false;
            foreach (SimulationProperty property in this.properties.Values)
            {
                property.Value = this.Compute(property);
            }
        }

        public void Dispose()
        {
            if (this.Parent != null)
            {
                this.Parent.RemoveChild(this);
            }

            foreach (SimulationObject child in this.children.ToArray())
            {
                this.RemoveChild(child);
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Gets the value of a property while the values are being worked out; a property that is
        /// asked for again while it is being worked out gives its base value.
        /// </summary>
        internal float Evaluate(StaticString name)
        {
            SimulationProperty property;
            if (!this.properties.TryGetValue(name, out property))
            {
                return 0f;
            }

            return this.computing.Contains(name) ? property.BaseValue : this.Compute(property);
        }

        private float Compute(SimulationProperty property)
        {
            this.computing.Add(property.Name);
            try
            {
                float addition = 0f;
                float multiplication = 1f;
                float? force = null;
                InterpreterContext context = new InterpreterContext(this);
                foreach (SimulationModifierDescriptor modifier in this.ModifiersReaching(property.Name))
                {
                    float value = Interpreter.Evaluate(modifier.Value, context);
                    switch (modifier.Operation)
                    {
                        case SimulationModifierOperation.Addition:
                            addition += value;
                            break;
                        case SimulationModifierOperation.Multiplication:
                            multiplication *= value;
                            break;
                        case SimulationModifierOperation.Force:
                            force = value;
                            break;
                    }
                }

                return this.Compose(property, force ?? ((property.BaseValue + addition) * multiplication));
            }
            finally
            {
                this.computing.Remove(property.Name);
            }
        }

        /// <summary>
        /// Takes in the values of the children that hold the property, as its composition says.
        /// </summary>
        private float Compose(SimulationProperty property, float value)
        {
            SimulationPropertyComposition composition = property.PropertyDescriptor == null ? SimulationPropertyComposition.None : property.PropertyDescriptor.Composition;
            float[] values = this.children.Where(child => child.properties.ContainsKey(property.Name)).Select(child => child.GetPropertyValue(property.Name)).ToArray();
            switch (composition)
            {
                case SimulationPropertyComposition.Sum:
                    return value + values.Sum();
                case SimulationPropertyComposition.Maximum:
                    return values.Length > 0 ? values.Max() : value;
                case SimulationPropertyComposition.Minimum:
                    return values.Length > 0 ? values.Min() : value;
                default:
                    return value;
            }
        }

        /// <summary>
        /// The modifiers on a property: those of this object's own descriptors without a path,
        /// and those of its ancestors' descriptors whose path names one of this object's tags.
        /// </summary>
        private IEnumerable<SimulationModifierDescriptor> ModifiersReaching(StaticString propertyName)
        {
            foreach (SimulationModifierDescriptor modifier in SimulationObject.Modifiers(this, propertyName))
            {
                if (string.IsNullOrEmpty(modifier.Path))
                {
                    yield return modifier;
                }
            }

            for (SimulationObject ancestor = this.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                foreach (SimulationModifierDescriptor modifier in SimulationObject.Modifiers(ancestor, propertyName))
                {
                    if (!string.IsNullOrEmpty(modifier.Path) && this.Tags.Contains(modifier.Path))
                    {
                        yield return modifier;
                    }
                }
            }
        }

        private static IEnumerable<SimulationModifierDescriptor> Modifiers(SimulationObject holder, StaticString propertyName)
        {
            return holder.descriptors
                .Where(descriptor => descriptor.SimulationModifierDescriptors != null)
                .SelectMany(descriptor => descriptor.SimulationModifierDescriptors)
                .Where(modifier => modifier.TargetPropertyName == propertyName);
        }

        private void MarkDirty()
        {
            this.dirty = true;
            foreach (SimulationObject child in this.children)
            {
                child.MarkDirty();
            }

            if (this.Parent != null)
            {
                this.Parent.dirty = true;
            }
        }
    }
}
