using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace NordeRix.ElementUtils.CreateElementUtils
{
    /// <summary>Places family instances, activating the symbol first when it isn't yet.</summary>
    public static class CreateFamilyInstanceUtils
    {
        /// <summary>A face-based instance on the referenced face.</summary>
        public static FamilyInstance NewFamilyInstance(Document doc, Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            Activate(symbol);
            return doc.Create.NewFamilyInstance(reference, location, referenceDirection, symbol);
        }

        /// <summary>An instance hosted by the element on the level.</summary>
        public static FamilyInstance NewFamilyInstance(Document doc, XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            Activate(symbol);
            return doc.Create.NewFamilyInstance(location, symbol, host, level, structuralType);
        }

        private static void Activate(FamilySymbol symbol)
        {
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
        }
    }
}
