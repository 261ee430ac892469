using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syrevex.Shared.Core.ComponentServices
{
    public interface IComponentManager
    {
        ServicesRegistry ServicesRegistry { get; }
    }

    /// <summary>
    /// The one component manager of the process.
    /// </summary>
    public class ComponentManager : IComponentManager
    {
        public static ComponentManager GetInstance()
        {
            return _instance;
        }

        public ServicesRegistry ServicesRegistry
        {
            get { return _registry; }
        }

        /// <summary>
        /// Registers the service classes of the given assemblies, then runs their component
        /// initializers. All classes are registered first, so an initializer can use services of
        /// any of the assemblies. An assembly already started is skipped.
        /// </summary>
        public void Initialize(params Assembly[] assemblies)
        {
            List<Type> types = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                if (_started.Contains(assembly))
                    continue;
                _started.Add(assembly);
                types.AddRange(assembly.GetTypes());
            }

            foreach (Type type in types)
            {
                foreach (ServiceClassAttribute mark in type.GetCustomAttributes(typeof(ServiceClassAttribute), false))
                    _registry.Register(type, mark);
            }

            foreach (Type type in types)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.IsDefined(typeof(ComponentInitializerAttribute), false))
                        method.Invoke(null, null);
                }
            }
        }

        private static readonly ComponentManager _instance = new ComponentManager();
        private readonly ServicesRegistry _registry = new ServicesRegistry();
        private readonly List<Assembly> _started = new List<Assembly>();
    }

    /// <summary>
    /// Access to the component manager through its interface.
    /// </summary>
    public static class ComponentManagerAccess
    {
        public static IComponentManager ComponentManager
        {
            get { return global::Syrevex.Shared.Core.ComponentServices.ComponentManager.GetInstance(); }
        }
    }
}
