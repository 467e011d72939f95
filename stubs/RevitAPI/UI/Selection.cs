// Stand-in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI.Selection): not Autodesk code. A plain,
// working replacement so the project's code can run without Revit; see README.md.
// Nobody clicks here: picks take their answers from a queue the caller fills (AddPick, AddPicks);
// an empty queue answers as a user's Esc, with OperationCanceledException.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Element = 1,
        Face = 4,
    }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private readonly UIDocument _uiDocument;
        private readonly Queue<object> _answers = new Queue<object>();
        private List<ElementId> _ids = new List<ElementId>();

        internal Selection(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        public ICollection<ElementId> GetElementIds() => _ids.Where(id => _uiDocument.Document.GetElement(id) != null).ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => _ids = elementIds.ToList();

        /// <summary>Queues the answer to one PickObject: the element or face reference, clicked at the point.</summary>
        public void AddPick(Reference reference, XYZ globalPoint = null) => _answers.Enqueue(Clicked(reference, globalPoint));

        public void AddPick(Element element, XYZ globalPoint = null) => AddPick(new Reference(element), globalPoint);

        /// <summary>Queues the answer to one PickObjects: the references picked before Finish, each clicked at the point.</summary>
        public void AddPicks(IEnumerable<Reference> references, XYZ globalPoint = null) => _answers.Enqueue(references.Select(r => Clicked(r, globalPoint)).ToList());

        public void AddPicks(IEnumerable<Element> elements, XYZ globalPoint = null) => AddPicks(elements.Select(e => new Reference(e)), globalPoint);

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, "");
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, "");

        /// <summary>The next queued pick the filter allows; picks it refuses are passed over, as the user could not make them.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (true)
            {
                Reference reference = Next<Reference>();
                if (Allowed(reference, objectType, selectionFilter))
                {
                    return reference;
                }
            }
        }

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, "");
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, "");

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            Next<List<Reference>>().Where(r => Allowed(r, objectType, selectionFilter)).ToList();

        /// <summary>The next queued answer; none left, or one of another kind, is the user's Esc.</summary>
        private T Next<T>() where T : class
        {
            if (_answers.Count == 0 || !(_answers.Dequeue() is T answer))
            {
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the pick operation.");
            }
            return answer;
        }

        private bool Allowed(Reference reference, ObjectType objectType, ISelectionFilter filter)
        {
            Element element = _uiDocument.Document.GetElement(reference);
            return element != null && (filter == null || (filter.AllowElement(element)
                && (objectType == ObjectType.Element || filter.AllowReference(reference, reference.GlobalPoint))));
        }

        private static Reference Clicked(Reference reference, XYZ globalPoint) =>
            new Reference(reference.ElementId, reference.FaceIndex, globalPoint ?? reference.GlobalPoint);
    }
}
