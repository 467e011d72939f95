using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using NordeRix.Revit.FramingDimensioning.DataAccess.Repositories;
using Xunit;

namespace NordeRix.Tests.FramingDimensioning
{
    public class FramingDimensioningTests
    {
        [Fact]
        public void LinesInTheSameOrOppositeDirectionAreEqual()
        {
            var comparer = new ParallelLinesDirectionEqualityComparer();
            Line line = Line.CreateBound(XYZ.Zero, new XYZ(4, 2, 0));
            Line parallel = Line.CreateBound(new XYZ(0, 5, 1), new XYZ(2, 6, 1));
            Line opposite = Line.CreateBound(new XYZ(4, 2, 0), XYZ.Zero);

            Assert.True(comparer.Equals(line, parallel));
            Assert.True(comparer.Equals(line, opposite));
            Assert.Equal(comparer.GetHashCode(line), comparer.GetHashCode(opposite));
            Assert.False(comparer.Equals(line, Line.CreateBound(XYZ.Zero, new XYZ(4, 2, 1))));
        }

        [Fact]
        public void MoveToShiftsTheMeasureLineAcrossThroughThePoint()
        {
            var measurement = new MeasurementBase { MeasureLine = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)) };

            measurement.MoveTo(new XYZ(5, 3, 0));

            Assert.True(measurement.MeasureLine.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 3, 0)));
            Assert.True(measurement.MeasureLine.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 3, 0)));
        }

        [Fact]
        public void SingleElementMeasurerDimensionsAWallAlongItsLengthAndGivesNullForNoItem()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            var docH = new DocumentContainer(uiApp);
            DimensionType dimensionType = new FilteredElementCollector(docH.Doc).OfClass(typeof(DimensionType)).Cast<DimensionType>().First();
            var measurer = new SingleElementMeasurerGeneric(docH, new ElementMeasureRule { DimensionType = dimensionType },
                new DimensionTypesRepository(docH.Doc), docH.UiDoc.ActiveView);
            docH.StartTransaction("Measure");
            Wall wall = RevitStandIn.NewWall(docH.Doc, XYZ.Zero, new XYZ(20, 0, 0));

            Dimension dimension = measurer.Measure(wall).Single();

            Assert.Equal(20, dimension.Curve.Length, 9);
            Assert.Same(dimensionType, dimension.DimensionType);
            Assert.All(dimension.References, r => Assert.Equal(wall.Id, r.ElementId));
            Assert.Null(measurer.Measure(null));
            docH.CommitTransaction();
        }
    }
}
