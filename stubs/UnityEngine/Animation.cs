// Stand-in for the Unity engine's animation (Animator with its parameters and states, the legacy
// Animation with its clips, AnimationClip, WrapMode): components keep what they are told to play
// and their parameters; nothing is animated or drawn.
namespace UnityEngine
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// What a curve or clip does past its ends.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    /// <summary>
    /// An animation; the stand-in holds no keys.
    /// </summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>
    /// A clip as the legacy animation component plays it.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }

        public string name { get; internal set; }

        public float speed { get; set; } = 1f;
    }

    /// <summary>
    /// The legacy animation component: its clips by name and the one it plays.
    /// </summary>
    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Gets or sets the default clip, the one Play plays.
        /// </summary>
        public AnimationClip clip { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Gets the state of the clip added under that name, or null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return this.states.TryGetValue(name, out state) ? state : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            this.states[newName] = new AnimationState { clip = clip, name = newName };
        }

        /// <summary>
        /// Plays the default clip; false when there is none.
        /// </summary>
        public bool Play()
        {
            this.isPlaying = this.clip != null;
            return this.isPlaying;
        }

        internal override Object Clone()
        {
            Animation copy = (Animation)base.Clone();
            copy.states = this.states.ToDictionary(item => item.Key, item => new AnimationState { clip = item.Value.clip, name = item.Value.name, speed = item.Value.speed });
            return copy;
        }
    }

    /// <summary>
    /// The animator: its parameters (bools, integers, triggers) and the state each layer plays.
    /// The stand-in has no controller, so it has no layers beyond the base one.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<int, object> parameters = new Dictionary<int, object>();

        private Dictionary<int, int> playingStates = new Dictionary<int, int>();

        /// <summary>
        /// Gets whether the animator has been set up; here, once it has been rebound.
        /// </summary>
        public bool isInitialized { get; private set; }

        /// <summary>
        /// Gets the number a name stands for in the animator's calls.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char character in name ?? string.Empty)
                {
                    hash = (hash ^ character) * 16777619;
                }

                return hash;
            }
        }

        /// <summary>
        /// Gets the index of the layer of that name, or -1: the stand-in has no named layers.
        /// </summary>
        public int GetLayerIndex(string layerName)
        {
            return -1;
        }

        /// <summary>
        /// Plays the state in the layer (the base layer for -1).
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            this.Play(Animator.StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            this.playingStates[layer < 0 ? 0 : layer] = stateNameHash;
        }

        public void SetBool(string name, bool value)
        {
            this.parameters[Animator.StringToHash(name)] = value;
        }

        /// <summary>
        /// Gets a bool parameter, or whether a trigger is set.
        /// </summary>
        public bool GetBool(string name)
        {
            object value;
            return this.parameters.TryGetValue(Animator.StringToHash(name), out value) && value is bool && (bool)value;
        }

        public void SetInteger(string name, int value)
        {
            this.parameters[Animator.StringToHash(name)] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return this.parameters.TryGetValue(Animator.StringToHash(name), out value) && value is int ? (int)value : 0;
        }

        public void SetTrigger(string name)
        {
            this.SetTrigger(Animator.StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            this.parameters[id] = true;
        }

        /// <summary>
        /// Starts over: parameters and states go back to their defaults.
        /// </summary>
        public void Rebind()
        {
            this.parameters.Clear();
            this.playingStates.Clear();
            this.isInitialized = true;
        }

        internal override Object Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<int, object>(this.parameters);
            copy.playingStates = new Dictionary<int, int>(this.playingStates);
            return copy;
        }
    }
}
