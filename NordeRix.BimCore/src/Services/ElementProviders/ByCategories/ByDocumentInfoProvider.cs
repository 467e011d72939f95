using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.BimCore.Services.ElementProviders.ByCategories
{
    /// <summary>
    /// The elements of the given categories in the given documents, optionally only those
    /// visible in a view and those an extra filter passes.
    /// </summary>
    public class ByDocumentInfoProvider
    {
        private readonly List<Document> _documents;
        private readonly List<BuiltInCategory> _categories = new List<BuiltInCategory>();
        private View _view;
        private IFilter<Element> _filter;

        private ByDocumentInfoProvider(IEnumerable<Document> documents)
        {
            _documents = documents.Where(d => d != null).ToList();
        }

        public static ByDocumentInfoProvider Create(params Document[] documents) => new ByDocumentInfoProvider(documents);

        public ByDocumentInfoProvider ForCategories(List<BuiltInCategory> categories)
        {
            _categories.AddRange(categories);
            return this;
        }

        public ByDocumentInfoProvider AddCategory(BuiltInCategory category)
        {
            _categories.Add(category);
            return this;
        }

        /// <summary>Only the elements the filter passes as well.</summary>
        public ByDocumentInfoProvider WithAdditionalElementFilter(IFilter<Element> filter)
        {
            _filter = filter;
            return this;
        }

        public ByDocumentInfoProvider ByView(View view)
        {
            _view = view;
            return this;
        }

        public IEnumerable<IBimElement> Provide()
        {
            foreach (Document doc in _documents)
            {
                var collector = _view != null && _view.Document == doc ? new FilteredElementCollector(doc, _view.Id) : new FilteredElementCollector(doc);
                foreach (Element element in collector.WhereElementIsNotElementType())
                {
                    if (element.Category != null && _categories.Any(c => element.Category.Id.Value == (long)c) && (_filter == null || _filter.Passes(element)))
                    {
                        yield return ElementAndDocInstance.Create(element, doc);
                    }
                }
            }
        }
    }
}
