// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE = 0,
        REFERENCE_TYPE_LINEAR = 1,
        REFERENCE_TYPE_SURFACE = 2,
        REFERENCE_TYPE_FOREIGN = 3,
        REFERENCE_TYPE_INSTANCE = 4,
        REFERENCE_TYPE_CUT_EDGE = 5,
        REFERENCE_TYPE_MESH = 6,
    }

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
            ElementReferenceType = faceIndex < 0 ? ElementReferenceType.REFERENCE_TYPE_NONE : ElementReferenceType.REFERENCE_TYPE_SURFACE;
        }

        internal int FaceIndex { get; }
        public ElementId ElementId { get; }
        public ElementId LinkedElementId => ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; }
        public UV UVPoint { get; internal set; }
        public ElementReferenceType ElementReferenceType { get; }

        public bool EqualTo(Reference other) => other != null && other.ElementId == ElementId && other.FaceIndex == FaceIndex;

        public string ConvertToStableRepresentation(Document document) =>
            document.GetElement(ElementId).UniqueId + (FaceIndex < 0 ? "" : ":" + FaceIndex.ToString(CultureInfo.InvariantCulture) + ":SURFACE");

        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            string[] parts = representation.Split(':');
            Element element = document.GetElement(parts[0]) ??
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The representation names no element of the document.");
            return new Reference(element, parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : -1, null);
        }
    }
}
