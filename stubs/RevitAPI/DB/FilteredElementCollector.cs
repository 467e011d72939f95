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
        public ElementId FirstElementId() => _elements.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
        public int GetElementCount() => _elements.Count();
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        public bool PassesFilter(Document document, ElementId elementId) => document.GetElement(elementId) is Element element && Passes(element);

        internal abstract bool Passes(Element element);
    }

    /// <summary>Elements whose bounding box meets the outline.</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIntersectsFilter(Outline outline)
        {
            _outline = outline;
        }

        internal override bool Passes(Element element) =>
            element.get_BoundingBox(null) is BoundingBoxXYZ box && _outline.Intersects(new Outline(box.Min, box.Max), 0);
    }

    /// <summary>Elements whose solid shares volume with the given solid.</summary>
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid)
        {
            _solid = solid;
        }

        internal override bool Passes(Element element) =>
            element.CreateGeometry().OfType<Solid>().Any(s => BooleanOperationsUtils.Intersects(s, _solid));
    }
}
