/*
 * Settings for authorizing API calls: base route, allowed scopes, the claim type that holds
 * scopes, a name, and a switch to skip scope validation.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Security.Internal;

internal interface IApiAuthorizationOptions
{
    PathString BaseRoute { get; }
    bool DisableScopeValidation { get; }
    ISet<string> AllowedScopes { get; }
    string ScopeClaimType { get; }
    string Name { get; }
}
