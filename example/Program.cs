using EPiServer.StandIn;
using Lanvodex.Translation.Core.Extensions;
using Microsoft.AspNetCore.Authentication;
using SignIn;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddLanvodexTranslation();
// The plug-in looks for the Commerce and Forms add-ons among the loaded assemblies, so load them before the scan.
Type[] addOns =
[
    typeof(EPiServer.Commerce.Catalog.ContentTypes.NodeContent),
    typeof(Mediachase.Commerce.Catalog.ReferenceConverter),
    typeof(EPiServer.Forms.EditView.PropertyGenericList<>),
];
builder.Services.AddCmsStandIn(builder.Configuration);

builder.Services.AddAuthentication(TokenAuthenticationHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, TokenAuthenticationHandler>(TokenAuthenticationHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddControllers();

var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.MapPageRendererStandIn();
app.Run();

public partial class Program
{
}
