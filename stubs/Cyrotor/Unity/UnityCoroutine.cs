// Framework replacement: Cyrotor.Unity.UnityCoroutine, which starts a coroutine on a scene
// component so that an exception thrown in it is caught there and logged, and ends only it.
namespace Cyrotor.Unity
{
    using System.Collections;

    using Cyrotor.Unity.Framework;

    using UnityEngine;

    /// <summary>
    /// Starts coroutines whose exceptions are logged.
    /// </summary>
    public static class UnityCoroutine
    {
        public static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Framework.Behaviour behaviour = owner as Framework.Behaviour;
            if (behaviour != null)
            {
                return behaviour.StartCoroutine(routine, (sender, e) => Diagnostics.LogError("The coroutine has caught an exception: {0}", e.Exception));
            }

            return owner.StartCoroutine(routine);
        }
    }
}
