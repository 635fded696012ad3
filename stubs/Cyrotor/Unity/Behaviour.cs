// Framework replacement: Cyrotor.Unity.Framework.Behaviour, the framework's base of scene
// components: Start runs as a coroutine, and a coroutine can hand its exception to a handler; and
// the attributes that mark the properties holding the services a component binds.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// A scene component of the framework.
    /// </summary>
    public class Behaviour : MonoBehaviour
    {
        /// <summary>
        /// Starts a coroutine whose exception, if one is thrown, ends it and goes to the handler.
        /// </summary>
        public UnityEngine.Coroutine StartCoroutine(IEnumerator routine, EventHandler<CoroutineExceptionEventArgs> exceptionHandler)
        {
            return this.StartCoroutine(this.Guard(routine, exceptionHandler));
        }

        protected virtual void Awake()
        {
        }

        protected virtual IEnumerator Start()
        {
            yield break;
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Runs the routine and the routines it yields in place, so that an exception in any of
        /// them is caught; what else it yields goes on to the engine.
        /// </summary>
        private IEnumerator Guard(IEnumerator routine, EventHandler<CoroutineExceptionEventArgs> exceptionHandler)
        {
            Stack<IEnumerator> routines = new Stack<IEnumerator>();
            routines.Push(routine);
            while (routines.Count > 0)
            {
                IEnumerator current = routines.Peek();
                bool moved;
                try
                {
                    moved = current.MoveNext();
                }
                catch (Exception exception)
                {
                    if (exceptionHandler == null)
                    {
                        throw;
                    }

                    exceptionHandler(this, new CoroutineExceptionEventArgs(exception));
                    yield break;
                }

                if (!moved)
                {
                    routines.Pop();
                    continue;
                }

                IEnumerator nested = current.Current as IEnumerator;
                if (nested != null)
                {
                    routines.Push(nested);
                    continue;
                }

                yield return current.Current;
            }
        }
    }

    /// <summary>
    /// Marks a property that holds an ancillary service (of the game or of the view) that its owner
    /// binds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AncillaryAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that holds a service that its owner binds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ServiceAttribute : Attribute
    {
    }
}
