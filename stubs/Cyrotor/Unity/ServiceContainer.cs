// Framework replacement: service providers and containers of Cyrotor.Unity.Framework, for
// services that belong to something (a game) rather than to the application.
namespace Cyrotor.Unity.Framework
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Gives services by interface.
    /// </summary>
    public interface IServiceProvider
    {
        T GetService<T>() where T : class;
    }

    /// <summary>
    /// Holds services by interface.
    /// </summary>
    public interface IServiceContainer : IServiceProvider
    {
        void AddService<T>(T service) where T : class;
    }

    /// <summary>
    /// A service container, one service per interface.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService<T>(T service) where T : class
        {
            this.services[typeof(T)] = service;
        }

        public T GetService<T>() where T : class
        {
            object service;
            this.services.TryGetValue(typeof(T), out service);
            return service as T;
        }
    }
}
