// Stand-in for the Unity engine's coroutines and yield instructions: a coroutine is a stack of
// enumerators stepped once a frame; null waits a frame, an IEnumerator runs nested, a Coroutine
// is waited for, WaitForSeconds waits on Time.time, WaitForEndOfFrame waits for the next step.
namespace UnityEngine
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Base of what a coroutine may yield to wait.
    /// </summary>
    public class YieldInstruction
    {
        /// <summary>
        /// Gets whether the coroutine that yielded this must still wait.
        /// </summary>
        internal virtual bool KeepWaiting
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Waits the given number of seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;

        private float? endTime;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override bool KeepWaiting
        {
            get
            {
                if (this.endTime == null)
                {
                    this.endTime = Time.time + this.seconds;
                }

                return Time.time < this.endTime.Value;
            }
        }
    }

    /// <summary>
    /// Waits for the end of the frame: the coroutine goes on at its next step, as every frame's
    /// drawing is already done (there is none).
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine, as handed out by <see cref="MonoBehaviour.StartCoroutine"/>.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();

        private YieldInstruction waitingFor;

        internal Coroutine(IEnumerator routine)
        {
            this.Routine = routine;
            this.routines.Push(routine);
        }

        /// <summary>
        /// Gets the enumerator the coroutine was started with.
        /// </summary>
        internal IEnumerator Routine { get; private set; }

        internal bool IsDone
        {
            get
            {
                return this.routines.Count == 0;
            }
        }

        internal override bool KeepWaiting
        {
            get
            {
                return !this.IsDone;
            }
        }

        internal void Stop()
        {
            this.routines.Clear();
        }

        /// <summary>
        /// Runs the coroutine up to its next wait.
        /// </summary>
        internal void Step()
        {
            if (this.waitingFor != null)
            {
                if (this.waitingFor.KeepWaiting)
                {
                    return;
                }

                this.waitingFor = null;
            }

            while (this.routines.Count > 0)
            {
                IEnumerator routine = this.routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (System.Exception exception)
                {
                    // As in the engine, an exception ends the coroutine and is logged.
                    this.Stop();
                    Debug.LogException(exception);
                    return;
                }

                if (!moved)
                {
                    this.routines.Pop();
                    continue;
                }

                object current = routine.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    this.routines.Push(nested);
                    continue;
                }

                YieldInstruction instruction = current as YieldInstruction;
                if (instruction != null && instruction.KeepWaiting)
                {
                    this.waitingFor = instruction;
                }

                return;
            }
        }
    }
}
