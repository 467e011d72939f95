using Autodesk.Revit.DB;

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>Places the dimension of a measurement in a view, in its dimension type.</summary>
    public class Dimensioner
    {
        private readonly Document _doc;

        public Dimensioner(Document doc)
        {
            _doc = doc;
        }

        /// <summary>Null leaves the choice to the document.</summary>
        public DimensionType DimensionType { get; set; }

        public Dimension CreateDimension(View view, MeasurementBase measurement) =>
            _doc.Create.NewDimension(view, measurement.MeasureLine, measurement.References, DimensionType);
    }
}
