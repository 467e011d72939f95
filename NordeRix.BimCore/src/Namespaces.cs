// Namespaces that SmartWalls files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.BimCore.Extentions.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.BimCore.Models.GlobalParamsAndValues.Keys
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.BimCore.Models.Common.Constants
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.BimCore.Configuration
{
    internal static class NamespaceMarker
    {
    }
}
