// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        private double _elevation;

        private Level(Document document, double elevation) : base(document)
        {
            _elevation = elevation;
            Category = Category.GetCategory(document, BuiltInCategory.OST_Levels);
            Name = Datum.FreeName(document, "Level ", Document.Elements.OfType<Level>().Count());
        }

        public static Level Create(Document document, double elevation) => new Level(document, elevation);

        public double Elevation
        {
            get => _elevation;
            set
            {
                Document.EnsureModifiable();
                _elevation = value;
            }
        }

        public double ProjectElevation => _elevation;

        internal override IEnumerable<Parameter> CreateParameters() => new[] { Datum.NameParameter(this) };
    }

    public class Grid : Element
    {
        private Curve _curve;

        private Grid(Document document, Curve curve) : base(document)
        {
            _curve = curve.Clone();
            Category = Category.GetCategory(document, BuiltInCategory.OST_Grids);
            Name = Datum.FreeName(document, "", Document.Elements.OfType<Grid>().Count());
        }

        public static Grid Create(Document document, Line line) => new Grid(document, line);

        public static Grid Create(Document document, Arc arc) => new Grid(document, arc);

        public Curve Curve
        {
            get
            {
                Curve curve = _curve.Clone();
                curve.Reference = new Reference(this);
                return curve;
            }
        }

        internal override IEnumerable<GeometryObject> CreateGeometry() => new[] { Curve };

        internal override IEnumerable<Parameter> CreateParameters() => new[] { Datum.NameParameter(this) };
    }

    /// <summary>A plane through the line from BubbleEnd to FreeEnd and along the cut vector.</summary>
    public class ReferencePlane : Element
    {
        private XYZ _cutVector;

        internal ReferencePlane(Document document, XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec) : base(document)
        {
            BubbleEnd = bubbleEnd;
            FreeEnd = freeEnd;
            _cutVector = cutVec.Normalize();
            Category = Category.GetCategory(document, BuiltInCategory.OST_CLines);
        }

        public XYZ BubbleEnd { get; set; }
        public XYZ FreeEnd { get; set; }
        public XYZ Direction => (FreeEnd - BubbleEnd).Normalize();
        public XYZ Normal => Direction.CrossProduct(_cutVector).Normalize();

        public Plane GetPlane() => Plane.CreateByOriginAndBasis(BubbleEnd, Direction, Normal.CrossProduct(Direction));

        internal override IEnumerable<GeometryObject> CreateGeometry() => new[] { Line.CreateBound(BubbleEnd, FreeEnd) };

        internal override IEnumerable<Parameter> CreateParameters() => new[] { Datum.NameParameter(this) };
    }

    internal static class Datum
    {
        internal static Parameter NameParameter(Element datum) =>
            datum.Computed(BuiltInParameter.DATUM_TEXT, StorageType.String, null, () => datum.Name, v => datum.Name = (string)v);

        /// <summary>The first of prefix + 1, prefix + 2, ... after the given count that no element uses.</summary>
        internal static string FreeName(Document document, string prefix, int count)
        {
            var names = new HashSet<string>(document.Elements.Select(e => e.Name));
            int number = count;
            while (names.Contains(prefix + number))
            {
                number++;
            }
            return prefix + number;
        }
    }

    public class View : Element
    {
        internal View(Document document, string name) : base(document)
        {
            Name = name;
            Category = Category.GetCategory(document, BuiltInCategory.OST_Views);
        }
    }

    public class ViewPlan : View
    {
        internal ViewPlan(Document document, Level level) : base(document, level.Name)
        {
            LevelId = level.Id;
        }
    }
}
