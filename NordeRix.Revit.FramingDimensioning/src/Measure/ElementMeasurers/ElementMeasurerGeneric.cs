using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using NordeRix.Revit.FramingDimensioning.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures an element along its direction (its location line, or a placed instance's hand
    /// orientation) between its two outermost faces across that direction.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        private readonly UIDocument _uiDoc;
        private readonly IProvider<View> _viewProvider;

        public ElementMeasurerGeneric(UIDocument uiDoc) : this(uiDoc, null)
        {
        }

        public ElementMeasurerGeneric(UIDocument uiDoc, IProvider<View> viewProvider)
        {
            _uiDoc = uiDoc;
            _viewProvider = viewProvider;
            Dimensioner = new Dimensioner(uiDoc.Document);
        }

        public Dimensioner Dimensioner { get; }

        /// <summary>
        /// The element's dimension in the view (else the provided view, else the active one); empty
        /// when the element has no two faces across its direction. The rule's dimension type is
        /// used when the dimensioner has none.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View view)
        {
            var dimensions = new List<Dimension>();
            View target = view ?? _viewProvider?.Provide() ?? _uiDoc.ActiveView;
            MeasurementBase measurement = CreateMeasurement(element, target);
            if (measurement != null)
            {
                Dimensioner.DimensionType = Dimensioner.DimensionType ?? rule?.DimensionType;
                dimensions.Add(Dimensioner.CreateDimension(target, measurement));
            }
            return dimensions;
        }

        private static MeasurementBase CreateMeasurement(Element element, View view)
        {
            Curve location = (element.Location as LocationCurve)?.Curve;
            XYZ direction = location != null
                ? (location.GetEndPoint(1) - location.GetEndPoint(0)).Normalize()
                : (element as FamilyInstance)?.HandOrientation ?? XYZ.BasisX;
            List<PlanarFace> faces = element.get_Geometry(new Options { ComputeReferences = true, View = view })
                .OfType<Solid>().SelectMany(s => s.Faces).OfType<PlanarFace>()
                .Where(f => f.Reference != null && Math.Abs(f.FaceNormal.DotProduct(direction)) > 1 - 1e-9)
                .OrderBy(f => f.Origin.DotProduct(direction)).ToList();
            if (faces.Count < 2)
            {
                return null;
            }
            PlanarFace first = faces.First(), last = faces.Last();
            XYZ origin = location?.GetEndPoint(0) ?? (element as FamilyInstance)?.GetTransform().Origin ?? first.Origin;
            XYZ start = origin + direction * (first.Origin - origin).DotProduct(direction);
            XYZ end = origin + direction * (last.Origin - origin).DotProduct(direction);
            if (start.IsAlmostEqualTo(end))
            {
                return null;
            }
            var measurement = new MeasurementBase
            {
                MeasureLine = Line.CreateBound(start, end),
                Direction = direction,
                MeasurementCategoryType = Math.Abs(direction.Z) > 1e-9 ? MeasurementCategory.Sloped : MeasurementCategory.Straight,
            };
            measurement.References.Append(first.Reference);
            measurement.References.Append(last.Reference);
            return measurement;
        }
    }
}
