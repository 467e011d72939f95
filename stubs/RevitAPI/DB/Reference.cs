// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A reference to an element, or to the face with a given index in the element's geometry; a
    /// pick gives it the picked point.
    /// </summary>
    public class Reference
    {
        public Reference(Element element) : this(element, -1, null)
        {
        }

        internal Reference(Element element, int faceIndex, XYZ globalPoint) : this(element.Id, faceIndex, globalPoint)
        {
        }

        internal Reference(ElementId elementId, int faceIndex, XYZ globalPoint)
        {
            ElementId = elementId;
            FaceIndex = faceIndex;
            GlobalPoint = globalPoint;
        }

        internal int FaceIndex { get; }
        public ElementId ElementId { get; }
        public XYZ GlobalPoint { get; }
    }
}
