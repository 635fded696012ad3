// Framework replacement: Cyrotor.Unity.Game.GameEntityGUID, the id of a game entity.
namespace Cyrotor.Unity.Game
{
    using System;

    /// <summary>
    /// A game entity's id; zero names no entity.
    /// </summary>
    public struct GameEntityGUID : IEquatable<GameEntityGUID>, IComparable<GameEntityGUID>, IFormattable
    {
        public static readonly GameEntityGUID Zero = new GameEntityGUID(0UL);

        private readonly ulong value;

        public GameEntityGUID(ulong value)
        {
            this.value = value;
        }

        public bool IsValid
        {
            get
            {
                return this.value != 0UL;
            }
        }

        public static implicit operator GameEntityGUID(ulong value)
        {
            return new GameEntityGUID(value);
        }

        public static implicit operator ulong(GameEntityGUID guid)
        {
            return guid.value;
        }

        public static bool operator ==(GameEntityGUID left, GameEntityGUID right)
        {
            return left.value == right.value;
        }

        public static bool operator !=(GameEntityGUID left, GameEntityGUID right)
        {
            return left.value != right.value;
        }

        public bool Equals(GameEntityGUID other)
        {
            return this.value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is GameEntityGUID && this.Equals((GameEntityGUID)obj);
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public int CompareTo(GameEntityGUID other)
        {
            return this.value.CompareTo(other.value);
        }

        public override string ToString()
        {
            return this.value.ToString();
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return this.value.ToString(format, formatProvider);
        }
    }
}
