using System;

namespace Syrevex.Shared.Core.ComponentServices
{
    /// <summary>
    /// Marks a class as the service for ServiceType. The default class answers the unnamed lookup;
    /// any marked class answers the named lookups.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceClassAttribute : Attribute
    {
        public ServiceClassAttribute(Type serviceType, bool isDefault)
        {
            ServiceType = serviceType;
            IsDefault = isDefault;
        }

        public Type ServiceType { get; private set; }
        public bool IsDefault { get; private set; }
    }

    /// <summary>
    /// Marks a static method without parameters that the component manager runs once at start.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ComponentInitializerAttribute : Attribute
    {
    }
}
