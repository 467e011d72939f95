// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.CommonControls.UI.Controls.ValueFields
{
    internal static class NamespaceMarker
    {
    }
}
