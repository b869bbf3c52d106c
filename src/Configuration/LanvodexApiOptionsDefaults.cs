namespace Lanvodex.Translation.Core.Configuration;

public class LanvodexApiOptionsDefaults
{
    public const string BaseRoute = "/api/lanvodex.translation";
    public const string Scope = "lanvodex_api";
    /// <summary>
    /// Default scope claim type
    /// </summary>
    public const string ScopeClaimType = "scope";
}
