// Stand-in for the Unity engine's maths helpers (UnityEngine.Mathf), random numbers and animation
// curves.
namespace UnityEngine
{
    using System;
    using System.Linq;

    /// <summary>
    /// Float maths.
    /// </summary>
    public static class Mathf
    {
        public static int RoundToInt(float value)
        {
            return (int)Math.Round(value, MidpointRounding.ToEven);
        }

        public static int FloorToInt(float value)
        {
            return (int)Math.Floor(value);
        }

        public static int CeilToInt(float value)
        {
            return (int)Math.Ceiling(value);
        }

        public static float Round(float value)
        {
            return (float)Math.Round(value, MidpointRounding.ToEven);
        }

        public static float Floor(float value)
        {
            return (float)Math.Floor(value);
        }

        public static float Ceil(float value)
        {
            return (float)Math.Ceiling(value);
        }

        public static float Cos(float value)
        {
            return (float)Math.Cos(value);
        }

        public static float Sin(float value)
        {
            return (float)Math.Sin(value);
        }

        public static int Min(int left, int right)
        {
            return Math.Min(left, right);
        }

        public static float Min(float left, float right)
        {
            return Math.Min(left, right);
        }

        public static int Max(int left, int right)
        {
            return Math.Max(left, right);
        }

        public static float Max(float left, float right)
        {
            return Math.Max(left, right);
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Clamp01(float value)
        {
            return Mathf.Clamp(value, 0f, 1f);
        }
    }

    /// <summary>
    /// Random numbers from one generator shared by the game.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>
        /// Gets a number from 0 to 1, both included.
        /// </summary>
        public static float value
        {
            get
            {
                return (float)(Random.Generator.Next(16777217) / 16777216.0);
            }
        }

        /// <summary>
        /// Gets a whole number from min (included) to max (excluded); min when they are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min < max ? Random.Generator.Next(min, max) : min;
        }
    }

    /// <summary>
    /// A key of an animation curve: a value at a time.
    /// </summary>
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }

        public float value { get; set; }
    }

    /// <summary>
    /// A curve through its keys, straight between them; before the first key and after the last,
    /// its wrap modes say whether it stays flat, loops or goes back and forth.
    /// </summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(key => key.time).ToArray();
        }

        public WrapMode preWrapMode { get; set; }

        public WrapMode postWrapMode { get; set; }

        public float Evaluate(float time)
        {
            if (this.keys.Length == 0)
            {
                return 0f;
            }

            float start = this.keys[0].time;
            float length = this.keys[this.keys.Length - 1].time - start;
            WrapMode mode = time < start ? this.preWrapMode : this.postWrapMode;
            if (length > 0f && (mode == WrapMode.Loop || mode == WrapMode.PingPong))
            {
                float cycles = (float)Math.Floor((time - start) / length);
                float offset = time - start - (cycles * length);
                bool backward = mode == WrapMode.PingPong && Math.Abs(cycles % 2f) == 1f;
                time = start + (backward ? length - offset : offset);
            }

            if (time <= this.keys[0].time)
            {
                return this.keys[0].value;
            }

            for (int index = 1; index < this.keys.Length; index++)
            {
                if (time <= this.keys[index].time)
                {
                    Keyframe from = this.keys[index - 1];
                    Keyframe to = this.keys[index];
                    return from.value + ((to.value - from.value) * (time - from.time) / (to.time - from.time));
                }
            }

            return this.keys[this.keys.Length - 1].value;
        }
    }
}
