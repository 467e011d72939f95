// Namespaces the views import without using anything from them; declared here so the usings resolve.
// One that SmartWalls imports holds an internal marker: a namespace only reaches another assembly through a type.

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel.Interfaces
{
}

namespace NordeRix.CommonControls.Filtering.Implementations.RecursiveFilter.View.Converter
{
}

namespace NordeRix.Repository.Helpers
{
}

namespace NordeRix.ViewModels
{
}

namespace NordeRix.BimCore.RevitFamilyLoading
{
}

namespace NordeRix.CommonControls.UI.Controls.ValueFields
{
    internal static class NamespaceMarker
    {
    }
}
