using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using Lanvodex.Translation.Core.Security.Internal;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Lanvodex.Translation.Core.Configuration;

/// <summary>
/// Specifies options which allow configuring the API service.
/// </summary>
[Options]
public class LanvodexApiOptions : IApiAuthorizationOptions
{
    /// <summary>
    /// This specifies the base route for the JWT configuration. If not present default baseroute is used.
    /// </summary>
    public PathString BaseRoute { get; set; } = new(LanvodexApiOptionsDefaults.BaseRoute);

    //
    // Summary:
    //     The scope(s) required to access API endpoints protected by authorization policies.
    //     Default value is lanvodex_api and should be assumed by the client
    // Example client side claim {"scope" : ["lanvodex_api", "other_scope"]}
    public ISet<string> AllowedScopes { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        LanvodexApiOptionsDefaults.Scope
    };

    /// <summary>
    /// Specifies the claim type containing the scopes. Useful when working with third party IDPs that return the scopes with an alternative claim type, for example `custom_scope`. 
    /// Default value is "scope"
    /// </summary>
    public string ScopeClaimType { get; set; } = LanvodexApiOptionsDefaults.ScopeClaimType;

    /// <summary>
    /// When set to true, the API Service will not check the claim type value on the <see cref="IApiAuthorizationOptions"/> with the access token's scope claim.
    /// </summary>
    public bool DisableScopeValidation { get; set; }
    
    /// <summary>
    /// This specifies the service name.
    /// </summary>
    public string Name { get; } = "Lanvodex API";
}
