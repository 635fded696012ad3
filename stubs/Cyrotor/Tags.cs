// Framework replacement: Cyrotor.Tags, a set of names attached to an object.
namespace Cyrotor
{
    using System.Collections;
    using System.Collections.Generic;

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

        public override string ToString()
        {
            return string.Join(", ", this.tags);
        }
    }
}
