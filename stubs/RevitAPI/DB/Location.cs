// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Location
    {
        public virtual bool Move(XYZ translation) => false;
    }

    /// <summary>The curve of an element; reading it gives a copy, setting it moves the element.</summary>
    public class LocationCurve : Location
    {
        private readonly Element _owner;

        public LocationCurve(Curve curve)
        {
            Raw = curve;
        }

        internal LocationCurve(Element owner, Curve curve) : this(curve)
        {
            _owner = owner;
        }

        internal Curve Raw { get; set; }

        public Curve Curve
        {
            get => Raw.Clone();
            set
            {
                _owner?.Document?.EnsureModifiable();
                if (value == null || !value.IsBound)
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The curve must be bound.");
                }
                Raw = _owner is Wall wall ? wall.PlaceLocation(value) : value.Clone();
            }
        }

        /// <summary>The walls joined at an end: the wall itself and those whose ends or sides meet that end.</summary>
        public ElementArray get_ElementsAtJoin(int end) => (_owner as Wall)?.ElementsAtJoin(end) ?? new ElementArray();

        /// <summary>Moves the element; a wall's inserts move with it.</summary>
        public override bool Move(XYZ translation)
        {
            Curve = Raw.CreateTransformed(Transform.CreateTranslation(translation));
            foreach (Element insert in (_owner as Wall)?.FindInserts(true, false, false, false).Select(_owner.Document.GetElement) ?? Enumerable.Empty<Element>())
            {
                if (insert is Opening opening)
                {
                    opening.BoundaryRect = opening.BoundaryRect.Select(p => p + translation).ToList();
                }
                insert.Location?.Move(translation);
            }
            return true;
        }
    }

    /// <summary>The point of an element with its rotation about the vertical axis.</summary>
    public class LocationPoint : Location
    {
        private readonly Element _owner;
        private XYZ _point;

        public LocationPoint(XYZ point)
        {
            _point = point;
        }

        internal LocationPoint(Element owner, XYZ point) : this(point)
        {
            _owner = owner;
        }

        public XYZ Point
        {
            get => _point;
            set
            {
                _owner?.Document?.EnsureModifiable();
                _point = value;
            }
        }

        public double Rotation => (_owner as FamilyInstance)?.RotationAngle ?? 0;

        public override bool Move(XYZ translation)
        {
            Point = _point + translation;
            return true;
        }
    }
}
