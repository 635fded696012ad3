// Stand-in for the Unity engine's script attributes: markers that the editor reads.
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
}
