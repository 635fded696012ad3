// Framework replacement: Cyrotor.Unity.Framework.Manager, a scene component that binds its
// services when the application starts.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Base of the scene's managers; the <see cref="Application"/> runs each one's
    /// <see cref="BindServices"/> coroutine.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// Gets the last error code: zero while all is well.
        /// </summary>
        public int LastError { get; private set; }

        /// <summary>
        /// Gets what the manager last said it is doing or what went wrong.
        /// </summary>
        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Waits for the services this manager needs, then registers its own.
        /// </summary>
        public virtual IEnumerator BindServices()
        {
            yield break;
        }

        /// <summary>
        /// Waits, a frame at a time, until a service is registered, then hands it on.
        /// </summary>
        protected IEnumerator BindService<T>(Action<T> action) where T : class
        {
            return Services.WaitForService<T>(Services.GetService<T>, action);
        }

        protected void SetLastError(int errorCode, string errorMessage)
        {
            this.LastError = errorCode;
            this.LastErrorMessage = errorMessage;
        }
    }
}
