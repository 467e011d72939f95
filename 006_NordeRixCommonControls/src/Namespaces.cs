// Namespaces the views import without using anything from them; declared here so the usings resolve.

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
