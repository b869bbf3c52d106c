using System;
using System.Linq;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Configuration;
using Lanvodex.Translation.Core.Controllers;
using Lanvodex.Translation.Core.Security.Internal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Lanvodex.Translation.Core.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// The plug-in's start: its controllers under LanvodexApiOptions.BaseRoute and the policy they require.
    /// The host still adds authentication, the controllers' endpoints and LanvodexApiOptions' binding.
    /// </summary>
    public static IServiceCollection AddLanvodexTranslation(this IServiceCollection services)
    {
        // The controllers' query parameters are optional even where their type is a non-nullable string.
        services.AddMvcCore(mvc => mvc.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true)
            .AddApplicationPart(typeof(SmtBaseController).Assembly);
        services.TryAddEnumerable(ServiceDescriptor.Transient<IApplicationModelProvider, LanvodexApiApplicationModelProvider>());
        services.AddOptions<ApiConventionOptions>()
            .Configure<IOptions<LanvodexApiOptions>>((conventions, api) => conventions.BaseRoute = api.Value.BaseRoute.Value);

        services.AddAuthorization();
        services.AddOptions<AuthorizationOptions>().Configure<IOptions<LanvodexApiOptions>>((authorization, api) =>
            authorization.AddPolicy("LanvodexAuthorizationPolicy", policy =>
            {
                IApiAuthorizationOptions options = api.Value;
                policy.RequireAuthenticatedUser();
                if (!options.DisableScopeValidation)
                {
                    // A claim may carry several scopes separated by spaces, e.g. "openid lanvodex_api".
                    policy.RequireAssertion(context => context.User.FindAll(options.ScopeClaimType)
                        .SelectMany(claim => claim.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        .Any(options.AllowedScopes.Contains));
                }
            }));
        return services;
    }
}
