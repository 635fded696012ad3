// Framework replacement: the finite state machine of Cyrotor.Unity.Framework. A state change
// is posted, then made on the next update: the old state ends, the new one begins; each update
// steps the state's Begin, then its Run coroutine.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A state of a <see cref="FiniteStateMachine"/>.
    /// </summary>
    public abstract class FiniteState
    {
        public FiniteStateMachine FiniteStateMachine { get; internal set; }

        /// <summary>
        /// Runs when the state is entered, with the parameters of the posted change.
        /// </summary>
        public virtual IEnumerator Begin(params object[] parameters)
        {
            yield break;
        }

        /// <summary>
        /// Runs once Begin has ended, until the state changes.
        /// </summary>
        public virtual IEnumerator Run()
        {
            yield break;
        }

        /// <summary>
        /// Runs when the state is left; abort tells whether it was left before Begin ended.
        /// </summary>
        public virtual void End(bool abort)
        {
        }

        protected void PostStateChange(Type type, params object[] parameters)
        {
            this.FiniteStateMachine.PostStateChange(type, parameters);
        }
    }

    /// <summary>
    /// A change of a state machine's state.
    /// </summary>
    public class FiniteStateChangeEventArgs : EventArgs
    {
        public FiniteStateChangeEventArgs(FiniteState oldState, FiniteState newState)
        {
            this.OldState = oldState;
            this.NewState = newState;
        }

        public FiniteState OldState { get; private set; }

        public FiniteState NewState { get; private set; }
    }

    /// <summary>
    /// Holds states by type and runs one at a time.
    /// </summary>
    public class FiniteStateMachine
    {
        private readonly Dictionary<Type, FiniteState> states = new Dictionary<Type, FiniteState>();

        private readonly Queue<KeyValuePair<Type, object[]>> pendingChanges = new Queue<KeyValuePair<Type, object[]>>();

        private Coroutine begin;

        private Coroutine run;

        /// <summary>
        /// Raised when the machine enters a state, before the state begins.
        /// </summary>
        public event EventHandler<FiniteStateChangeEventArgs> StateChange;

        public FiniteState CurrentState { get; private set; }

        public void RegisterState(FiniteState state)
        {
            state.FiniteStateMachine = this;
            this.states.Add(state.GetType(), state);
        }

        /// <summary>
        /// Registers the state that the machine enters on its first update.
        /// </summary>
        public void RegisterInitialState(FiniteState state)
        {
            this.RegisterState(state);
            this.PostStateChange(state.GetType());
        }

        /// <summary>
        /// An exception ends the state's coroutine; it is logged and the machine goes on.
        /// </summary>
        private static void LogException(object sender, CoroutineExceptionEventArgs e)
        {
            Diagnostics.LogError("Exception in a state: {0}", e.Exception);
        }

        public void PostStateChange(Type type, params object[] parameters)
        {
            if (!this.states.ContainsKey(type))
            {
                throw new ArgumentException(string.Format("No state of type '{0}' is registered.", type));
            }

            this.pendingChanges.Enqueue(new KeyValuePair<Type, object[]>(type, parameters));
        }

        /// <summary>
        /// Makes the posted state changes, then steps the current state.
        /// </summary>
        public void Update()
        {
            if (this.pendingChanges.Count > 0)
            {
                KeyValuePair<Type, object[]> change = this.pendingChanges.Dequeue();
                if (this.CurrentState != null)
                {
                    this.CurrentState.End(!this.begin.IsFinished);
                }

                FiniteState oldState = this.CurrentState;
                this.CurrentState = this.states[change.Key];
                this.run = null;
                if (this.StateChange != null)
                {
                    this.StateChange(this, new FiniteStateChangeEventArgs(oldState, this.CurrentState));
                }

                this.begin = Coroutine.StartCoroutine(this.CurrentState.Begin(change.Value), FiniteStateMachine.LogException);
                return;
            }

            if (this.CurrentState == null)
            {
                return;
            }

            if (!this.begin.IsFinished)
            {
                this.begin.Run();
            }
            else if (this.run == null)
            {
                this.run = Coroutine.StartCoroutine(this.CurrentState.Run(), FiniteStateMachine.LogException);
            }
            else if (!this.run.IsFinished)
            {
                this.run.Run();
            }
        }
    }
}
