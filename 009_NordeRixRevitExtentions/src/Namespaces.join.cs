// A namespace that the arc join provider imports without using anything of it. A namespace only
// reaches another assembly through a type, so it holds one internal marker.
namespace NordeRix.Revit.Extentions.Base
{
    internal static class NamespaceMarker
    {
    }
}
