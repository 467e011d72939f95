// Namespaces that SmartWalls files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Revit.Extentions.Geometry.Generator
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.BID.WallSplits
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.Extentions.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.Extentions.Common
{
    internal static class NamespaceMarker
    {
    }
}
