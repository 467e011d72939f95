using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class BoundingBoxUtils
    {
        /// <summary>The element's box in the model, or as shown in the view when one is given.</summary>
        public static BoundingBoxXYZ GetBoundingBox(this Element element, View view = null) => element.get_BoundingBox(view);
    }
}
