// Namespaces the horizontal and door split files import without using anything of them. A
// namespace only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Repository.CleanUp
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Repository.Data.Report
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Common.Mapping
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Repository.Helpers
{
    internal static class NamespaceMarker
    {
    }
}
