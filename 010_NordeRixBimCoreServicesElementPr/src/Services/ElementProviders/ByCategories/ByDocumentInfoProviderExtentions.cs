using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Services.ElementProviders.ByCategories
{
    public static class ByDocumentInfoProviderExtentions
    {
        public static ByDocumentInfoProvider AddCategory(this ByDocumentInfoProvider provider, BuiltInCategory category) =>
            provider.ForCategories(new List<BuiltInCategory> { category });

        /// <summary>The provider's elements that the filter also lets through.</summary>
        public static FilteredByDocumentInfoProvider WithAdditionalElementFilter(this ByDocumentInfoProvider provider, IFilter<Element> filter) =>
            new FilteredByDocumentInfoProvider(provider, filter);
    }

    public class FilteredByDocumentInfoProvider
    {
        private readonly ByDocumentInfoProvider _provider;
        private readonly IFilter<Element> _filter;

        public FilteredByDocumentInfoProvider(ByDocumentInfoProvider provider, IFilter<Element> filter)
        {
            _provider = provider;
            _filter = filter;
        }

        public IEnumerable<IBimElement> Provide() => _provider.Provide().Where(e => _filter.IsValid(e.E));
    }
}
