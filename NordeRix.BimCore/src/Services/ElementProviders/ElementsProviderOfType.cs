/*
 * Wraps a Type fixed at construction so each Provide call passes it and a Revit document to
 * CollectorUtils.GetElementsOfCategoryClass.
 */
using System;
using System.Collections.Generic;
using NordeRix.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils;

namespace NordeRix.BimCore.Services.ElementProviders
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        private Type _type;

        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }
        /// <summary>
        /// Nothing is cached, so each call queries the document again.
        /// </summary>
        public List<Element> Provide(Document doc) => CollectorUtils.GetElementsOfCategoryClass(doc, _type);
    }
}
