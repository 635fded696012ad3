// Framework replacement: Cyrotor.Tags, a set of names attached to an object.
namespace Cyrotor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A set of tags; each tag is held once.
    /// </summary>
    public class Tags : IEnumerable<StaticString>
    {
        private readonly HashSet<StaticString> tags = new HashSet<StaticString>();

        public int Count
        {
            get
            {
                return this.tags.Count;
            }
        }

        public int Length
        {
            get
            {
                return this.tags.Count;
            }
        }

        /// <summary>
        /// Gets a tag by its place among the tags, in the order they were added.
        /// </summary>
        public StaticString this[int index]
        {
            get
            {
                return this.tags.ElementAt(index);
            }
        }

        public bool Contains(StaticString tag)
        {
            return tag != null && this.tags.Contains(tag);
        }

        public void AddTag(StaticString tag)
        {
            if (!StaticString.IsNullOrEmpty(tag))
            {
                this.tags.Add(tag);
            }
        }

        public void RemoveTag(StaticString tag)
        {
            if (tag != null)
            {
                this.tags.Remove(tag);
            }
        }

        public void Clear()
        {
            this.tags.Clear();
        }

        public IEnumerator<StaticString> GetEnumerator()
        {
            return this.tags.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Reads tags separated by white space.
        /// </summary>
        public static Tags Parse(string text)
        {
            Tags tags = new Tags();
            foreach (string tag in (text ?? string.Empty).Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries))
            {
                tags.AddTag(tag);
            }

            return tags;
        }

        /// <summary>
        /// Adds the tags of a text, separated by the given character.
        /// </summary>
        public void Parse(string text, char separator)
        {
            foreach (string tag in (text ?? string.Empty).Split(new char[] { separator }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.AddTag(tag.Trim());
            }
        }

        /// <summary>
        /// Gets the tags separated by the given separator.
        /// </summary>
        public string ToString(string separator)
        {
            return string.Join(separator, this.tags);
        }

        /// <summary>
        /// Gets the tags separated by spaces, as Parse reads them.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" ", this.tags);
        }
    }
}
