// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Geometry.DataClasses
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Geometry.Primitives
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Geometry.Extensions.Internal
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Geometry.Models
{
    internal static class NamespaceMarker
    {
    }
}
