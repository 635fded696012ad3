// Stand-in for the Unity engine's script attributes: markers that the editor reads, and the
// required components that adding a component adds.
namespace UnityEngine
{
    using System;

    /// <summary>
    /// Marks a private field that the scene data sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// The editor's tooltip for a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }

        public string tooltip { get; private set; }
    }

    /// <summary>
    /// Makes adding a component add the component it requires first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            this.RequiredType = requiredComponent;
        }

        internal Type RequiredType { get; private set; }
    }

    /// <summary>
    /// The editor's range for a number field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float min { get; private set; }

        public float max { get; private set; }
    }
}
