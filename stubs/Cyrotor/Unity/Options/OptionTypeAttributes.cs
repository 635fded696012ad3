// Framework replacement: Cyrotor.Unity.Options, the attributes that make a settings property an
// option: a toggle, a drop list, and the mark of an option whose use is constrained. The options
// service reads them; the title is the option's key.
namespace Cyrotor.Unity.Options
{
    using System;

    /// <summary>
    /// Base of the option kinds: the key, the place in the options screen, and whether a change
    /// waits to be applied later.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class OptionTypeAttribute : Attribute
    {
        protected OptionTypeAttribute(string title)
        {
            this.Title = title;
        }

        public string Title { get; private set; }

        public int Priority { get; set; }

        public bool Latent { get; set; }
    }

    /// <summary>
    /// A boolean option.
    /// </summary>
    public class OptionTypeToggleAttribute : OptionTypeAttribute
    {
        public OptionTypeToggleAttribute(string title) : base(title)
        {
        }
    }

    /// <summary>
    /// An option chosen among items.
    /// </summary>
    public class OptionTypeDropListAttribute : OptionTypeAttribute
    {
        public OptionTypeDropListAttribute(string title) : base(title)
        {
        }

        public virtual string[] Items { get; set; } = new string[0];
    }

    /// <summary>
    /// The quality levels of the post-processing. The renderer is not rebuilt, so the list holds
    /// only the items given to it.
    /// </summary>
    public class OptionTypePostProcessingQualityLevelDropListAttribute : OptionTypeDropListAttribute
    {
        public OptionTypePostProcessingQualityLevelDropListAttribute(string title) : base(title)
        {
        }
    }

    /// <summary>
    /// The kinds of world geometry. The renderer is not rebuilt, so the list holds only the items
    /// given to it.
    /// </summary>
    public class OptionTypeWorldGeometryTypeDefinitionDropListAttribute : OptionTypeDropListAttribute
    {
        public OptionTypeWorldGeometryTypeDefinitionDropListAttribute(string title) : base(title)
        {
        }
    }

    /// <summary>
    /// Marks an option whose use is constrained (by the content available, for example).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionTypeConstrainedAttribute : Attribute
    {
    }
}
