// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A stand-in document: elements kept by id, in creation order.
    /// </summary>
    public class Document
    {
        private readonly Dictionary<long, Element> _elements = new Dictionary<long, Element>();
        private long _nextId = 100000;

        public Document(string title = "Project1")
        {
            Title = title;
        }

        public string Title { get; set; }
        public string PathName { get; set; } = "";
        public bool IsFamilyDocument { get; set; }
        public bool IsLinked { get; set; }

        internal ElementId AddElement(Element element)
        {
            long id = _nextId++;
            _elements[id] = element;
            return new ElementId(id);
        }

        internal bool ContainsElement(ElementId id) => id != null && _elements.ContainsKey(id.Value);

        /// <summary>The document's elements in creation order.</summary>
        internal IEnumerable<Element> Elements => _elements.Values.ToList();

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id.Value, out Element element) ? element : null;

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var deleted = new List<ElementId>();
            if (elementId != null && _elements.Remove(elementId.Value))
            {
                deleted.Add(elementId);
            }
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (ElementId id in elementIds.ToList())
            {
                deleted.AddRange(Delete(id));
            }
            return deleted;
        }

        public bool Equals(Document other) => ReferenceEquals(this, other);
    }
}
