// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.SplitExtentions.BusinessLogic.SplitWalls
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.SplitExtentions.EventArgs
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.SplitExtentions.UI.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}
