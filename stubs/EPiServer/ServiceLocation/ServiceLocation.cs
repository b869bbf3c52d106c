// Stand-in for EPiServer.ServiceLocation: the registration attributes and Injected<T>.
namespace EPiServer.ServiceLocation
{
    public enum ServiceInstanceScope { Transient, Singleton }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceConfigurationAttribute(Type serviceType) : Attribute
    {
        public ServiceInstanceScope Lifecycle { get; set; }
        public Type ServiceType { get; } = serviceType;
    }

    /// <summary>Marks a class bound from the configuration section named after it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OptionsAttribute : Attribute { }

    /// <summary>Only named by the plug-in's JSON settings (which never write it).</summary>
    public struct Injected<T> where T : class { }
}
