using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.ElementUtils
{
    public static partial class DocumentUtils
    {
        public static void DeleteElement(this Document doc, List<ElementId> ids) => doc.Delete(ids);
    }
}
