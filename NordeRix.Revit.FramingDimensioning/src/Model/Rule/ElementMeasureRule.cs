using Autodesk.Revit.DB;

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>How an element is measured: the dimension type of its dimensions.</summary>
    public class ElementMeasureRule
    {
        public DimensionType DimensionType { get; set; }
    }
}
