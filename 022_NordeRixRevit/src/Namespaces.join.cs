// Namespaces that the interlock rules import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Startup
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.FramingExtensions.OperabilityTask
{
    internal static class NamespaceMarker
    {
    }
}
