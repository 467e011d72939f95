// Namespaces that SmartWalls Classes files import without using anything of theirs. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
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

namespace NordeRix.Revit.UnitUtilities
{
    internal static class NamespaceMarker
    {
    }
}
