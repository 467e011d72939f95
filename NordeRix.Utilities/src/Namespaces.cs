// Namespaces that SmartWalls files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.CollectionExtensions
{
    internal static class NamespaceMarker
    {
    }
}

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

namespace NordeRix.Extentions
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.GlobalConstants
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Logging
{
    internal static class NamespaceMarker
    {
    }
}
