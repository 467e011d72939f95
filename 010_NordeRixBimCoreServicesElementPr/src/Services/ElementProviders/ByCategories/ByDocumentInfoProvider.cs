using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.Common.Filtering.Interfaces;
using NordeRix.ElementExtentions;

namespace NordeRix.BimCore.Services.ElementProviders.ByCategories
{
    /// <summary>
    /// Collects the elements (not types) of the added categories from the given documents, keeping
    /// those the additional filter lets through.
    /// </summary>
    public partial class ByDocumentInfoProvider
    {
        private readonly List<DocumentInfo> _documents;
        private readonly List<BuiltInCategory> _categories = new List<BuiltInCategory>();
        private IFilter<Element> _filter;

        private ByDocumentInfoProvider(IEnumerable<DocumentInfo> documents)
        {
            _documents = documents.ToList();
        }

        public static ByDocumentInfoProvider Create(DocumentInfo document)
        {
            return new ByDocumentInfoProvider(new[] { document });
        }

        public ByDocumentInfoProvider AddCategory(BuiltInCategory category)
        {
            _categories.Add(category);
            return this;
        }

        public ByDocumentInfoProvider WithAdditionalElementFilter(IFilter<Element> filter)
        {
            _filter = filter;
            return this;
        }

        public IEnumerable<IBimElement> Provide()
        {
            List<IBimElement> result = new List<IBimElement>();
            foreach (DocumentInfo document in _documents)
            {
                foreach (BuiltInCategory category in _categories)
                {
                    foreach (Element element in new FilteredElementCollector(document.Doc).OfCategory(category).WhereElementIsNotElementType())
                    {
                        if (_filter == null || _filter.IsValid(element))
                        {
                            result.Add(ElementAndDocInstance.Create(element, document.Doc));
                        }
                    }
                }
            }

            return result;
        }
    }
}
