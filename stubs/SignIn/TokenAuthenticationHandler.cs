// Stands in for the site's token server: a bearer token known from configuration signs in with the scopes it carries.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace SignIn;

/// <summary>
/// "Authorization: Bearer {token}" with SignIn:Tokens:{token} = "scope1 scope2" in configuration gives a user
/// with one claim "scope" holding that value. Nothing else is checked.
/// </summary>
public class TokenAuthenticationHandler(
    IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "Bearer";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        string? header = Request.Headers.Authorization;
        if (header == null || !header.StartsWith(SchemeName + " ", StringComparison.OrdinalIgnoreCase))
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var token = header[(SchemeName.Length + 1)..].Trim();
        var scopes = configuration[$"SignIn:Tokens:{token}"];
        if (scopes == null)
        {
            return Task.FromResult(AuthenticateResult.Fail("Unknown token"));
        }

        var identity = new ClaimsIdentity([new Claim("sub", token), new Claim("scope", scopes)], SchemeName);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
    }
}
