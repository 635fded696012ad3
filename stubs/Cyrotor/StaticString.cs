// Framework replacement: Cyrotor.StaticString, a string compared by value, used for names
// and keys.
namespace Cyrotor
{
    using System;

    /// <summary>
    /// An immutable name; two static strings with the same text are equal.
    /// </summary>
    public sealed class StaticString : IEquatable<StaticString>
    {
        public static readonly StaticString Empty = new StaticString(string.Empty);

        private readonly string value;

        /// <summary>
        /// An empty name; XML serialization makes them before it sets the text.
        /// </summary>
        public StaticString() : this(string.Empty)
        {
        }

        public StaticString(string value)
        {
            this.value = value ?? string.Empty;
        }

        public static implicit operator StaticString(string value)
        {
            return value == null ? null : new StaticString(value);
        }

        public static implicit operator string(StaticString value)
        {
            return value == null ? null : value.value;
        }

        public static bool operator ==(StaticString left, StaticString right)
        {
            return object.ReferenceEquals(left, right) || (left is object && left.Equals(right));
        }

        public static bool operator !=(StaticString left, StaticString right)
        {
            return !(left == right);
        }

        public static bool IsNullOrEmpty(StaticString value)
        {
            return value == null || value.value.Length == 0;
        }

        public bool Equals(StaticString other)
        {
            return other is object && string.Equals(this.value, other.value, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as StaticString);
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
