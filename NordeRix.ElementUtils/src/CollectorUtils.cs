using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    public static class CollectorUtils
    {
        /// <summary>The document's elements of the given class (subclasses included).</summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type) =>
            new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();

        public static Element GetElement(Document doc, long id) => DocumentUtils.GetElement(doc, id);
    }
}
