using Autodesk.Revit.UI;

namespace NordeRix.Revit.Extentions.BID.WallJoins
{
    public static class DocumentRefreshUtils
    {
        /// <summary>Redraws the active view, so changed joins and gaps show.</summary>
        public static void RefreshActiveView(UIDocument uiDoc) => uiDoc?.RefreshActiveView();
    }
}
