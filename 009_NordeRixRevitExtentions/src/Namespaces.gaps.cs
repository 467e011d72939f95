// A namespace that a SmartWalls UI file imports without using anything of it.
namespace NordeRix.Revit.Extentions.Common
{
    internal static class NamespaceMarker
    {
    }
}
