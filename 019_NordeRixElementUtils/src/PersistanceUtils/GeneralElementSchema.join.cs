using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.PersistanceUtils
{
    public partial class GeneralElementSchema<T> where T : class
    {
        /// <summary>The element holds data of this schema.</summary>
        public bool HasInfo(Element element) => GetInfo(element) != null;
    }
}
