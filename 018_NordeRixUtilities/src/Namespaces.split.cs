// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Utilities.Extensions.Internal
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.GlobalConstants.Geometry.General.Line
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Repository.Data.GenericDataStorageAdapters.Adapters
{
    internal static class NamespaceMarker
    {
    }
}
