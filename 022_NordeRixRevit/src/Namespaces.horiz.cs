// Namespaces the door split file imports without using anything of them. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Revit.FramingExtensions4D.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}
