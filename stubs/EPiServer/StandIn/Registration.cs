// Stand-in for the CMS start-up: registers the host services over one content store and scans loaded assemblies for [ServiceConfiguration] and [Options] classes.
using System.Reflection;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace EPiServer.StandIn
{
    public static class CmsStandInServiceCollectionExtensions
    {
        private const string ContentFileKey = "CmsStandIn:ContentFile";

        /// <summary>
        /// Registers the CMS services over a content store loaded (on first use) from the file named by "CmsStandIn:ContentFile", and
        /// every class of a loaded assembly marked [ServiceConfiguration] (with a Func&lt;T&gt; accessor per service) or [Options].
        /// </summary>
        public static IServiceCollection AddCmsStandIn(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton(sp => Start(sp, sp.GetService<IConfiguration>() ?? configuration));
            services.AddSingleton<ContentRepository>();
            services.AddSingleton<IContentRepository>(sp => sp.GetRequiredService<ContentRepository>());
            services.AddSingleton<IContentLoader>(sp => sp.GetRequiredService<ContentRepository>());
            services.AddSingleton<IContentVersionRepository, ContentVersionRepository>();
            services.AddSingleton<IContentTypeRepository, ContentTypeRepository>();
            services.AddSingleton<ILanguageBranchRepository, LanguageBranchRepository>();
            services.AddSingleton<SiteDefinitionRepository>();
            services.AddSingleton<ISiteDefinitionRepository>(sp => sp.GetRequiredService<SiteDefinitionRepository>());
            services.AddSingleton<ISiteDefinitionResolver>(sp => sp.GetRequiredService<SiteDefinitionRepository>());
            services.AddSingleton<UrlResolver>();
            services.AddSingleton<IUrlResolver>(sp => sp.GetRequiredService<UrlResolver>());
            services.AddSingleton<IUriSupport, UriSupport>();
            services.AddSingleton<IUrlSegmentGenerator, UrlSegmentGenerator>();
            services.AddSingleton<ISearchProviderManager, SearchProvidersManager>();
            services.AddSingleton<IContentSoftLinkRepository, ContentSoftLinkRepository>();
            services.AddSingleton<ProjectRepository>();
            services.AddSingleton<ContentAssetHelper>();
            services.AddSingleton<ContentRootService>();
            services.TryAddEnumerable(ServiceDescriptor.Transient<IStartupFilter, StartFilter>());
            Scan(services);
            return services;
        }

        private static ContentStore Start(IServiceProvider services, IConfiguration configuration)
        {
            LogManager.LoggerFactory ??= services.GetService<ILoggerFactory>();
            var file = configuration[ContentFileKey];
            if (string.IsNullOrWhiteSpace(file))
                throw new InvalidOperationException($"Setting \"{ContentFileKey}\" (the CMS stand-in's content file) is missing");
            var tried = new[] { Environment.CurrentDirectory, AppContext.BaseDirectory, services.GetService<IHostEnvironment>()?.ContentRootPath }
                .Where(d => d != null).Select(d => Path.GetFullPath(file, d)).Distinct().ToList();
            var path = tried.FirstOrDefault(File.Exists) ?? throw new FileNotFoundException($"Content file not found; tried {string.Join(", ", tried)}");
            LogManager.GetLogger(typeof(ContentStore)).Information($"Loading CMS stand-in content from {path}");
            return ContentStore.Load(path);
        }

        private static void Scan(IServiceCollection services)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic
                && (a == typeof(ContentStore).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == typeof(ContentStore).Assembly.GetName().Name)));
            foreach (var type in assemblies.SelectMany(ContentStore.ExportedTypes).Where(t => t.IsClass && !t.IsAbstract))
            {
                foreach (var attribute in type.GetCustomAttributes<ServiceConfigurationAttribute>(false))
                {
                    // A lifecycle other than Singleton, Scoped included, is registered as
                    // transient here, whereas the CMS registers a service marked Scoped with a
                    // scoped lifetime.
                    services.Add(new ServiceDescriptor(attribute.ServiceType, type,
                        attribute.Lifecycle == ServiceInstanceScope.Singleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient));
                    typeof(CmsStandInServiceCollectionExtensions).GetMethod(nameof(AddAccessor), BindingFlags.NonPublic | BindingFlags.Static)
                        .MakeGenericMethod(attribute.ServiceType).Invoke(null, new object[] { services });
                }
                if (type.GetCustomAttribute<OptionsAttribute>() != null)
                    typeof(CmsStandInServiceCollectionExtensions).GetMethod(nameof(AddOptions), BindingFlags.NonPublic | BindingFlags.Static)
                        .MakeGenericMethod(type).Invoke(null, new object[] { services });
            }
        }

        private static void AddAccessor<T>(IServiceCollection services) where T : class =>
            services.TryAddTransient<Func<T>>(sp => () => sp.GetRequiredService<T>());

        private static void AddOptions<T>(IServiceCollection services) where T : class =>
            services.AddOptions<T>().BindConfiguration(typeof(T).Name);

        private sealed class StartFilter : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
            {
                LogManager.LoggerFactory = app.ApplicationServices.GetService<ILoggerFactory>();
                next(app);
            };
        }
    }
}
