using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsCorrectorProvider
{
    /// <summary>
    /// Input for the nearby-wall search: the wall, which end to test, and the largest end-to-end
    /// distance that still counts as a match.
    /// </summary>
    public class SearchData
    {
        public Wall W { get; set; }
        /// <summary>
        /// Unknown until a real end is chosen.
        /// </summary>
        public ElementUtils.WallUtils.WallEndType End {get;set;} = ElementUtils.WallUtils.WallEndType.Unknown;
        public double Gap { get; set; }
    }
}
