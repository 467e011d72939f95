// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace Ac.AppApi
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Survey
{
    internal static class NamespaceMarker
    {
    }
}
namespace DataAnalyticUtility
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.Revit.MenuBuilder
{
    internal static class NamespaceMarker
    {
    }
}
