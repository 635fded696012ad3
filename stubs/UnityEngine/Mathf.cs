// Stand-in for the Unity engine's maths helpers (UnityEngine.Mathf) and animation curves.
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

        public static float Cos(float value)
        {
            return (float)Math.Cos(value);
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
    /// A curve through its keys, straight between them and flat past the first and last.
    /// </summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(key => key.time).ToArray();
        }

        public float Evaluate(float time)
        {
            if (this.keys.Length == 0)
            {
                return 0f;
            }

            if (time <= this.keys[0].time)
            {
                return this.keys[0].value;
            }

            for (int index = 1; index < this.keys.Length; index++)
            {
                if (time <= this.keys[index].time)
                {
                    Keyframe start = this.keys[index - 1];
                    Keyframe end = this.keys[index];
                    return start.value + ((end.value - start.value) * (time - start.time) / (end.time - start.time));
                }
            }

            return this.keys[this.keys.Length - 1].value;
        }
    }
}
