// Namespaces that the project's files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.

namespace NordeRix.Geometry.Extentions
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Geometry.Extentions.Profile
{
    internal static class NamespaceMarker
    {
    }
}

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

namespace NordeRix.Geometry.GeometryInfos
{
    internal static class NamespaceMarker
    {
    }
}
