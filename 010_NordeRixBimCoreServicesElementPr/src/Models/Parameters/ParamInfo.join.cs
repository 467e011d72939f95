using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Models.Parameters
{
    public partial class ParamInfo
    {
        /// <summary>
        /// As this[element, resolveElements], with the document regenerated first when
        /// regenerateBefore is set, and after a write when regenerateAfter is set.
        /// </summary>
        public dynamic this[Element element, bool resolveElements, bool regenerateBefore, bool regenerateAfter]
        {
            get
            {
                if (regenerateBefore)
                {
                    element.Document.Regenerate();
                }
                return this[element, resolveElements];
            }
            set
            {
                if (regenerateBefore)
                {
                    element.Document.Regenerate();
                }
                this[element, resolveElements] = (object)value;
                if (regenerateAfter)
                {
                    element.Document.Regenerate();
                }
            }
        }
    }
}
