// Framework replacement: Cyrotor.Unity.UnityCoroutine, a coroutine started on a scene component
// so that an exception thrown in it is caught there and logged (or handed to the caller's
// handler), and ends only it; it tells when it is finished.
namespace Cyrotor.Unity
{
    using System;
    using System.Collections;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// A coroutine whose exceptions are logged.
    /// </summary>
    public class UnityCoroutine
    {
        private UnityCoroutine()
        {
        }

        public bool IsFinished { get; private set; }

        /// <summary>
        /// Starts the coroutine on the component and runs it up to its first wait.
        /// </summary>
        public static UnityCoroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, EventHandler<CoroutineExceptionEventArgs> exceptionHandler = null)
        {
            UnityCoroutine coroutine = new UnityCoroutine();
            Framework.Behaviour behaviour = owner as Framework.Behaviour;
            if (behaviour != null)
            {
                behaviour.StartCoroutine(coroutine.Run(routine), exceptionHandler ?? new EventHandler<CoroutineExceptionEventArgs>((sender, e) => Diagnostics.LogError("The coroutine has caught an exception: {0}", e.Exception)));
            }
            else
            {
                owner.StartCoroutine(coroutine.Run(routine));
            }

            return coroutine;
        }

        private IEnumerator Run(IEnumerator routine)
        {
            yield return routine;
            this.IsFinished = true;
        }
    }
}
