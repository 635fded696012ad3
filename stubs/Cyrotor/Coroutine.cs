// Framework replacement: Cyrotor.Coroutine, a coroutine that its owner steps by hand, outside
// the engine's frames; nested enumerators run in place.
namespace Cyrotor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// A coroutine run by <see cref="Run"/>, one step at a time.
    /// </summary>
    public class Coroutine
    {
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();

        private readonly EventHandler<CoroutineExceptionEventArgs> exceptionHandler;

        private Coroutine(IEnumerator routine, EventHandler<CoroutineExceptionEventArgs> exceptionHandler)
        {
            this.routines.Push(routine);
            this.exceptionHandler = exceptionHandler;
        }

        public bool IsFinished
        {
            get
            {
                return this.routines.Count == 0;
            }
        }

        /// <summary>
        /// Starts a coroutine and runs it up to its first yield.
        /// </summary>
        public static Coroutine StartCoroutine(IEnumerator routine, EventHandler<CoroutineExceptionEventArgs> exceptionHandler = null)
        {
            Coroutine coroutine = new Coroutine(routine, exceptionHandler);
            coroutine.Run();
            return coroutine;
        }

        /// <summary>
        /// Runs the coroutine up to its next yield; an exception ends it and goes to the handler.
        /// </summary>
        public void Run()
        {
            try
            {
                while (this.routines.Count > 0)
                {
                    IEnumerator routine = this.routines.Peek();
                    if (!routine.MoveNext())
                    {
                        this.routines.Pop();
                        continue;
                    }

                    IEnumerator nested = routine.Current as IEnumerator;
                    if (nested == null)
                    {
                        return;
                    }

                    this.routines.Push(nested);
                }
            }
            catch (Exception exception)
            {
                this.routines.Clear();
                if (this.exceptionHandler == null)
                {
                    throw;
                }

                this.exceptionHandler(this, new CoroutineExceptionEventArgs(exception));
            }
        }

        /// <summary>
        /// Runs the coroutine on this thread until it ends.
        /// </summary>
        public void RunUntilIsFinished()
        {
            this.Run();
            while (!this.IsFinished)
            {
                Thread.Sleep(1);
                this.Run();
            }
        }
    }

    /// <summary>
    /// An exception that ended a coroutine.
    /// </summary>
    public class CoroutineExceptionEventArgs : EventArgs
    {
        public CoroutineExceptionEventArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
