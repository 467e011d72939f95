// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document)
        {
            _elements = document.Elements;
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            var ids = new HashSet<ElementId>(elementIds);
            _elements = document.Elements.Where(e => ids.Contains(e.Id));
        }

        /// <summary>Every element but the types counts as visible in a view.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            _elements = document.Elements.Where(e => !(e is ElementType) && e.Id != viewId);
        }

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            Where(e => e.Category != null && e.Category.Id.Value == (long)category);

        public FilteredElementCollector OfCategoryId(ElementId categoryId) =>
            Where(e => e.Category != null && e.Category.Id == categoryId);

        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);

        public FilteredElementCollector Excluding(ICollection<ElementId> elementIds)
        {
            var ids = new HashSet<ElementId>(elementIds);
            return Where(e => !ids.Contains(e.Id));
        }

        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();
        public Element FirstElement() => _elements.FirstOrDefault();
        public ElementId FirstElementId() => _elements.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
        public int GetElementCount() => _elements.Count();
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        protected ElementFilter(bool inverted)
        {
            Inverted = inverted;
        }

        public bool Inverted { get; }

        public bool PassesFilter(Element element) => Passes(element);

        public bool PassesFilter(Document document, ElementId elementId) => document.GetElement(elementId) is Element element && Passes(element);

        internal bool Passes(Element element) => Matches(element) != Inverted;

        private protected abstract bool Matches(Element element);
    }

    /// <summary>Elements whose bounding box meets the outline (within the tolerance).</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted = false) : this(outline, 0, inverted)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted = false) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        private protected override bool Matches(Element element) =>
            element.get_BoundingBox(null) is BoundingBoxXYZ box && _outline.Intersects(new Outline(box.Min, box.Max), _tolerance);
    }

    /// <summary>Elements whose solid shares volume with the given solid.</summary>
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid, bool inverted = false) : base(inverted)
        {
            _solid = solid;
        }

        public Solid GetSolid() => _solid;

        private protected override bool Matches(Element element) =>
            element.CreateGeometry().OfType<Solid>().Any(s => BooleanOperationsUtils.Intersects(s, _solid));
    }
}
