using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.ElementUtils.ExtensionMethods
{
    public static class ElementArrayExtensions
    {
        public static List<Element> ConvertToList(this ElementArray elements) => elements.Cast<Element>().ToList();
    }
}
