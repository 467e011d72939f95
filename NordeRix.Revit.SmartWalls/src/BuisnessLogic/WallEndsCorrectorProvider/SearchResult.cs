/*
 * Holds the wall found near a searched end, which of its ends is nearest, and where that end lies.
 */
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider
{
    public class SearchResult
    {
        public Wall W { get; set; }
        public XYZ EndPoint { get; set; }
        public WallEndType End { get; set; }
    }
}
