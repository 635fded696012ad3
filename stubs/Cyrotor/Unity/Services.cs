// Framework replacement: the service registry of Cyrotor.Unity.Framework, where managers
// register what they serve and everyone looks it up by interface.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Marks what can be registered in <see cref="Services"/>.
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// The application's services, one per interface.
    /// </summary>
    public static class Services
    {
        private static readonly Dictionary<Type, IService> Registered = new Dictionary<Type, IService>();

        /// <summary>
        /// Registers a service under its interface, in place of any earlier one.
        /// </summary>
        public static void AddService<T>(T service) where T : IService
        {
            Services.Registered[typeof(T)] = service;
        }

        /// <summary>
        /// Gets the service registered under an interface, or null.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            IService service;
            Services.Registered.TryGetValue(typeof(T), out service);
            return service as T;
        }

        /// <summary>
        /// Waits, a frame at a time, until the lookup gives a service, then hands it on.
        /// </summary>
        public static IEnumerator WaitForService<T>(Func<T> lookup, Action<T> action) where T : class
        {
            T service = lookup();
            while (service == null)
            {
                yield return null;
                service = lookup();
            }

            action(service);
        }
    }
}
