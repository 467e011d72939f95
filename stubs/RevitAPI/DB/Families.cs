// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal Family(Document document, string name, BuiltInCategory category) : base(document)
        {
            Name = name;
            FamilyCategory = Category.GetCategory(document, category);
        }

        public Category FamilyCategory { get; }

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }

    /// <summary>A type of a family; its width and height size the instances' boxes.</summary>
    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Family family, string name) : base(family.Document)
        {
            Family = family;
            Name = name;
            FamilyName = family.Name;
            Category = family.FamilyCategory;
        }

        public Family Family { get; }
        public bool IsActive { get; internal set; } = true;

        public void Activate()
        {
            Document.EnsureModifiable();
            IsActive = true;
        }

        protected override ElementType CreateCopy() => new FamilySymbol(Family, Name);

        internal override IEnumerable<Parameter> CreateParameters() => new[]
        {
            Stored(BuiltInParameter.FAMILY_WIDTH_PARAM, StorageType.Double, 0.0, SpecTypeId.Length),
            Stored(BuiltInParameter.FAMILY_HEIGHT_PARAM, StorageType.Double, 0.0, SpecTypeId.Length),
        };
    }

    /// <summary>
    /// A placed family symbol. A wall-hosted instance sits on the wall's location line on its level
    /// and faces the wall's exterior; a face-based one sits where placed and faces out of its face.
    /// HandOrientation is FacingOrientation turned a quarter clockwise.
    /// </summary>
    public class FamilyInstance : Element
    {
        private readonly LocationPoint _location;
        private XYZ _hand, _facing;

        internal FamilyInstance(Document document, FamilySymbol symbol, XYZ location, Element host, Level level, XYZ referenceDirection, StructuralType structuralType, XYZ faceNormal = null)
            : base(symbol.IsActive ? document : throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not active."))
        {
            TypeId = symbol.Id;
            Category = symbol.Category;
            Host = host;
            StructuralType = structuralType;
            LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId;
            _facing = XYZ.BasisY;
            _hand = XYZ.BasisX;
            if (host is Wall wall && faceNormal == null && wall.Location is LocationCurve locationCurve)
            {
                XYZ onLine = locationCurve.Curve.Project(new XYZ(location.X, location.Y, locationCurve.Curve.GetEndPoint(0).Z)).XYZPoint;
                location = new XYZ(onLine.X, onLine.Y, (Document.GetElement(LevelId) as Level)?.Elevation ?? onLine.Z);
                _facing = wall.Orientation;
                _hand = _facing.CrossProduct(XYZ.BasisZ);
            }
            if (referenceDirection != null && !referenceDirection.IsZeroLength())
            {
                _hand = referenceDirection.Normalize();
                _facing = faceNormal ?? XYZ.BasisZ.CrossProduct(_hand);
            }
            _location = new LocationPoint(this, location);
        }

        public override Location Location => _location;
        public Element Host { get; }
        public StructuralType StructuralType { get; }
        public Element SuperComponent => null;
        /// <summary>The face a face-based instance was placed on; null for other instances.</summary>
        public Reference HostFace { get; internal set; }
        public bool FacingFlipped { get; private set; }
        public bool HandFlipped { get; private set; }
        public XYZ FacingOrientation => FacingFlipped ? _facing.Negate() : _facing;
        public XYZ HandOrientation => HandFlipped ? _hand.Negate() : _hand;
        public override string Name => Symbol?.Name ?? "";
        internal double RotationAngle => Math.Atan2(_hand.Y, _hand.X);

        public FamilySymbol Symbol
        {
            get => Document.GetElement(TypeId) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }

        public bool flipFacing()
        {
            Document.EnsureModifiable();
            FacingFlipped = !FacingFlipped;
            return true;
        }

        public bool flipHand()
        {
            Document.EnsureModifiable();
            HandFlipped = !HandFlipped;
            return true;
        }

        /// <summary>Origin at the location point; BasisX the hand, BasisY the facing orientation.</summary>
        public Transform GetTransform()
        {
            var transform = Transform.Identity;
            transform.Origin = _location.Point;
            transform.BasisX = HandOrientation;
            transform.BasisY = FacingOrientation;
            transform.BasisZ = HandOrientation.CrossProduct(FacingOrientation).Normalize();
            return transform;
        }

        /// <summary>A box of the symbol's width and height, as deep as the host wall (one foot unhosted).</summary>
        internal override IEnumerable<GeometryObject> CreateGeometry()
        {
            double width = Symbol.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble();
            double height = Symbol.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble();
            if (width <= 0 || height <= 0)
            {
                return Enumerable.Empty<GeometryObject>();
            }
            double depth = (Host as Wall)?.Width ?? 1;
            double sill = get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).AsDouble();
            XYZ centre = Host is Wall wall ? wall.CentreLine.Project(_location.Point).XYZPoint : _location.Point;
            XYZ corner = new XYZ(centre.X, centre.Y, _location.Point.Z) - _hand * (width / 2) - _facing * (depth / 2) + XYZ.BasisZ * sill;
            return new[] { Box.Create(corner, _hand, width, height, _facing, depth, this) };
        }

        internal override IEnumerable<Parameter> CreateParameters() => new[]
        {
            Stored(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, StorageType.Double, 0.0, SpecTypeId.Length),
            Computed(BuiltInParameter.FACING_FLIP, StorageType.Integer, null, () => FacingFlipped ? 1 : 0),
        };
    }

    /// <summary>A rectangular opening cut in a wall between two corner points.</summary>
    public class Opening : Element
    {
        internal Opening(Wall wall, XYZ pntStart, XYZ pntEnd) : base(wall.Document)
        {
            Host = wall;
            LevelId = wall.LevelId;
            BoundaryRect = new List<XYZ> { pntStart, pntEnd };
            Category = Category.GetCategory(wall.Document, BuiltInCategory.OST_SWallRectOpening);
        }

        public Element Host { get; }
        public IList<XYZ> BoundaryRect { get; internal set; }

        internal override IEnumerable<GeometryObject> CreateGeometry()
        {
            var wall = (Wall)Host;
            XYZ across = wall.Orientation, along = across.CrossProduct(XYZ.BasisZ);
            XYZ a = BoundaryRect[0], b = BoundaryRect[1];
            double u0 = Math.Min(a.DotProduct(along), b.DotProduct(along)), u1 = Math.Max(a.DotProduct(along), b.DotProduct(along));
            if (u1 - u0 < 1e-9 || Math.Abs(a.Z - b.Z) < 1e-9)
            {
                return Enumerable.Empty<GeometryObject>();
            }
            XYZ centre = wall.CentreLine.Project(a).XYZPoint;
            XYZ corner = centre + along * (u0 - centre.DotProduct(along)) - across * (wall.Width / 2);
            corner = new XYZ(corner.X, corner.Y, Math.Min(a.Z, b.Z));
            return new[] { Box.Create(corner, along, u1 - u0, Math.Abs(a.Z - b.Z), across, wall.Width, this) };
        }
    }

    internal static class Box
    {
        /// <summary>A box from a corner: along a horizontal direction by length, up by height, across by depth.</summary>
        internal static Solid Create(XYZ corner, XYZ along, double length, double height, XYZ across, double depth, Element owner)
        {
            var points = new[] { corner, corner + along * length, corner + along * length + XYZ.BasisZ * height, corner + XYZ.BasisZ * height };
            var loop = CurveLoop.Create(points.Select((p, i) => (Curve)Line.Between(p, points[(i + 1) % 4])).ToList());
            return Solid.Create(new List<CurveLoop> { loop }, across, depth, owner);
        }
    }

    public static class InstanceVoidCutUtils
    {
        public static bool CanBeCutWithVoid(Element element) => element is HostObject;

        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            document.EnsureModifiable();
            if (!CanBeCutWithVoid(element) || !(cuttingInstance is FamilyInstance) || !document.VoidCuts.Add((element.Id, cuttingInstance.Id)))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be cut by the instance, or already is.");
            }
        }
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            if (document.GetElement(elementToMove)?.Location?.Move(translation) != true)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be moved.");
            }
        }
    }

    public class DimensionType : ElementType
    {
        internal DimensionType(Document document) : base(document)
        {
        }

        protected override ElementType CreateCopy() => new DimensionType(Document);
    }

    /// <summary>A dimension drawn in a view along a line between references.</summary>
    public class Dimension : Element
    {
        internal Dimension(Document document, View view, Line line, ReferenceArray references, DimensionType dimensionType) : base(document)
        {
            View = view;
            Curve = line;
            References = references;
            DimensionType = dimensionType;
        }

        public View View { get; }
        public Curve Curve { get; }
        public ReferenceArray References { get; }
        public DimensionType DimensionType { get; set; }
    }

    public class IndependentTag : Element
    {
        private IndependentTag(Document document) : base(document)
        {
        }
    }

    public class Part : Element
    {
        private Part(Document document) : base(document)
        {
        }
    }
}
