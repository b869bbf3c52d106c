// Stand-in for EPiServer.ServiceLocation: the registration attributes, Injected<T> and the service locator behind it.
namespace EPiServer.ServiceLocation
{
    public enum ServiceInstanceScope { Transient, Singleton, Scoped, Hybrid, HttpContext }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute() { }
        public ServiceConfigurationAttribute(Type serviceType) => ServiceType = serviceType;
        public ServiceInstanceScope Lifecycle { get; set; }
        public Type ServiceType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class OptionsAttribute : Attribute
    {
        /// <summary>The configuration section to bind; the class name when not set.</summary>
        public string ConfigurationSection { get; set; }
    }

    public static class ServiceLocator
    {
        /// <summary>The application's root services, set when the CMS stand-in starts.</summary>
        public static IServiceProvider Current { get; set; }
    }

    public struct Injected<T> where T : class
    {
        public T Service => (T)ServiceLocator.Current?.GetService(typeof(T));
    }
}
