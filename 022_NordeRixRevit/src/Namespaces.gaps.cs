// A namespace that a SmartWalls UI file imports without using anything of it.
namespace NordeRix.Revit.MenuBuilder
{
    internal static class NamespaceMarker
    {
    }
}
