// Namespaces that SmartWalls files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.

namespace NordeRix.ElementUtils.ParameterUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.ElementUtils.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.CompoundStructureExtensions.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.ElementUtils.VectorUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.ElementUtils.WallUtils.WallJoinsProvider
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.ElementUtils.DocumentUtlis.FailuresPreprocessors
{
    internal static class NamespaceMarker
    {
    }
}
