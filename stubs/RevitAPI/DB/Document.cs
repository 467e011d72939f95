// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB, Autodesk.Revit.Creation): not Autodesk
// code. A plain, working replacement so the project's code can run without Revit; see README.md.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A stand-in document: elements kept by id, in creation order. Geometry and joins are worked
    /// out from the elements when asked for, so Regenerate and AutoJoinElements have nothing to redo.
    /// Changes need an open transaction, as in Revit.
    /// </summary>
    public class Document
    {
        private readonly Dictionary<long, Element> _elements = new Dictionary<long, Element>();
        private long _nextId = 100000;
        private Units _units = new Units(UnitSystem.Metric);

        public Document(string title = "Project1")
        {
            Title = title;
            Create = new Autodesk.Revit.Creation.Document(this);
        }

        public string Title { get; set; }
        public string PathName { get; set; } = "";
        public bool IsLinked { get; set; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; internal set; }
        public Autodesk.Revit.Creation.Document Create { get; }
        public DisplayUnit DisplayUnitSystem { get; internal set; } = DisplayUnit.METRIC;
        public View ActiveView { get; internal set; }

        /// <summary>True while a transaction is open (or while the stand-in builds a template).</summary>
        public bool IsModifiable => Building || OpenTransaction != null;

        internal bool Building { get; set; }
        internal Transaction OpenTransaction { get; set; }
        internal List<SubTransaction> OpenSubTransactions { get; } = new List<SubTransaction>();
        internal List<TransactionGroup> OpenGroups { get; } = new List<TransactionGroup>();
        internal List<FailureMessage> Failures { get; } = new List<FailureMessage>();
        internal HashSet<(ElementId, ElementId)> GeometryJoins { get; } = new HashSet<(ElementId, ElementId)>();
        internal HashSet<(ElementId, ElementId)> VoidCuts { get; } = new HashSet<(ElementId, ElementId)>();

        internal void EnsureModifiable()
        {
            if (!IsModifiable)
            {
                throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
            }
        }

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

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public Units GetUnits() => new Units(_units);

        public void SetUnits(Units units)
        {
            EnsureModifiable();
            _units = new Units(units);
        }

        public void Regenerate() => EnsureModifiable();

        public void AutoJoinElements() => EnsureModifiable();

        public FailureMessageKey PostFailure(FailureMessage failure)
        {
            Failures.Add(failure);
            return new FailureMessageKey();
        }

        /// <summary>
        /// Deletes the elements and what depends on them: inserts hosted by them, instances of a
        /// deleted type, elements on a deleted level.
        /// </summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            EnsureModifiable();
            var deleted = new List<ElementId>();
            var pending = new Queue<ElementId>(elementIds.Where(ContainsElement));
            while (pending.Count > 0)
            {
                ElementId id = pending.Dequeue();
                if (!_elements.Remove(id.Value))
                {
                    continue;
                }
                deleted.Add(id);
                foreach (Element dependent in _elements.Values.Where(e => e.GetTypeId() == id || e.LevelId == id
                    || (e as FamilyInstance)?.Host?.Id == id || (e as Opening)?.Host?.Id == id))
                {
                    pending.Enqueue(dependent.Id);
                }
            }
            GeometryJoins.RemoveWhere(j => deleted.Contains(j.Item1) || deleted.Contains(j.Item2));
            VoidCuts.RemoveWhere(j => deleted.Contains(j.Item1) || deleted.Contains(j.Item2));
            return deleted;
        }

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        /// <summary>
        /// A family file can't be read here: loading an existing file adds a generic-model family
        /// named after it, with one symbol of the same name, not yet active. False when the file is
        /// missing or the family is already loaded.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            string name = Path.GetFileNameWithoutExtension(filename);
            if (!File.Exists(filename) || _elements.Values.OfType<Family>().Any(f => f.Name == name))
            {
                return false;
            }
            EnsureModifiable();
            family = new Family(this, name, BuiltInCategory.OST_GenericModel);
            new FamilySymbol(family, name) { IsActive = false };
            return true;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>Document.Create: the factory methods the project's code calls.</summary>
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) =>
            new FamilyInstance(_document, symbol, location, null, null, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            new FamilyInstance(_document, symbol, location, null, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) =>
            new FamilyInstance(_document, symbol, location, host, null, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            new FamilyInstance(_document, symbol, location, host, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType) =>
            new FamilyInstance(_document, symbol, location, host, null, referenceDirection, structuralType);

        /// <summary>Face-based placement: hosted by the referenced element, facing out of the referenced face.</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            Element host = _document.GetElement(reference);
            var instance = new FamilyInstance(_document, symbol, location, host, null, referenceDirection, StructuralType.NonStructural,
                (host.GetGeometryObjectFromReference(reference) as PlanarFace)?.FaceNormal);
            instance.HostFace = reference;
            return instance;
        }

        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd) => new Opening(wall, pntStart, pntEnd);

        /// <summary>A dimension of at least two references, in the given type or else the document's first.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (references == null || references.Size < 2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A dimension needs at least two references.");
            }
            return new Dimension(_document, view, line, references, dimensionType ?? _document.Elements.OfType<DimensionType>().FirstOrDefault());
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) =>
            new ReferencePlane(_document, bubbleEnd, freeEnd, cutVec);
    }
}
