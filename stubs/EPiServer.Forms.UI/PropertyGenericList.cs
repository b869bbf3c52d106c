// Stand-in for EPiServer Forms' generic list property (assembly "EPiServer.Forms.UI").
namespace EPiServer.Forms.EditView
{
    public class PropertyGenericList<T> : EPiServer.Core.PropertyLongString { }
}
