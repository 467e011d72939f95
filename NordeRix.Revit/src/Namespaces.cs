// Namespaces that SmartWalls files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Revit.FramingExtensions4D.Classes.BuildUpWall.GeneratorProfiles
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.UValue.Model.Mvc.Lcu.Controller.Base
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

namespace NordeRix.Revit.FramingExtensions4D.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Startup
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Revit.FramingExtensions.OperabilityTask
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Licenses
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Licensing.Extentions
{
    internal static class NamespaceMarker
    {
    }
}
