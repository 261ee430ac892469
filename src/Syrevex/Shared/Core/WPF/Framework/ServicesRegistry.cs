using System;
using System.Collections.Generic;

namespace Syrevex.Shared.Core.ComponentServices
{
    /// <summary>
    /// Finds services by the type they serve. Service classes may be internal, so they are
    /// created by reflection; each lookup key gets one shared instance.
    /// </summary>
    public class ServicesRegistry
    {
        /// <summary>
        /// The instance of the class marked as default for serviceType, or null when none is.
        /// </summary>
        public object GetServiceFor(Type serviceType)
        {
            return GetInstance(_defaultClasses, serviceType, String.Empty);
        }

        /// <summary>
        /// One instance per name, of the class marked for serviceType, or null when none is.
        /// </summary>
        public object GetServiceFor(Type serviceType, string name)
        {
            return GetInstance(_classes, serviceType, name);
        }

        /// <summary>
        /// A class registered later for the same service type replaces the earlier one.
        /// </summary>
        internal void Register(Type serviceClass, ServiceClassAttribute mark)
        {
            _classes[mark.ServiceType] = serviceClass;
            if (mark.IsDefault)
                _defaultClasses[mark.ServiceType] = serviceClass;
        }

        private object GetInstance(Dictionary<Type, Type> classes, Type serviceType, string name)
        {
            Type serviceClass;
            if (!classes.TryGetValue(serviceType, out serviceClass))
                return null;

            string key = serviceType.FullName + "|" + name;
            object instance;
            if (!_instances.TryGetValue(key, out instance))
            {
                instance = Activator.CreateInstance(serviceClass, true);
                _instances[key] = instance;
            }
            return instance;
        }

        private readonly Dictionary<Type, Type> _classes = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Type> _defaultClasses = new Dictionary<Type, Type>();
        private readonly Dictionary<string, object> _instances = new Dictionary<string, object>();
    }
}
