/*
 * Holds what is recorded about one Revit element: its id, insertion point and host element, plus
 * optional facing and hand orientation vectors and a rotation value. It only stores values and
 * does no calculation; they come from either constructor or the property setters.
 */
using Autodesk.Revit.DB;

namespace NordeRix.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ? _insertionPoint;
        private Element _host;
        private XYZ? _facingOrientation;
        private XYZ? _handOrientation;
        private double _rotation;

        public XYZ? HandOrientation { get => _handOrientation; set => _handOrientation = value; }
        public XYZ? FacingOrientation { get => _facingOrientation; set => _facingOrientation = value; }
        public double Rotation { get => _rotation; set => _rotation = value; }
        public Element Host { get => _host; set => _host = value; }

        /// <summary>
        /// Facing and hand orientation stay null here, and rotation stays 0.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ? insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }

        /// <summary>
        /// Fills every field, including the orientation vectors and the rotation.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ? insertionPoint, Element host, XYZ facing, double rotation, XYZ? handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host; 
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ? InsertionPoint { get => _insertionPoint; set => _insertionPoint = value; }
        public ElementId? Id { get => _id; set => _id = value; }
    }
}
