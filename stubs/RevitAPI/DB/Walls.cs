// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum WallKind
    {
        Basic = 0,
    }

    public enum WallLocationLine
    {
        WallCenterline = 0,
        CoreCenterline = 1,
        FinishFaceExterior = 2,
        FinishFaceInterior = 3,
        CoreExterior = 4,
        CoreInterior = 5,
    }

    public enum ShellLayerType
    {
        Exterior = 0,
        Interior = 1,
    }

    public enum MaterialFunctionAssignment
    {
        None = 0,
        Structure = 1,
        Finish1 = 4,
        Finish2 = 5,
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    /// <summary>Layers from the exterior to the interior; the core runs from the first to the last structure layer.</summary>
    public class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers;

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) =>
            new CompoundStructure { _layers = layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList() };

        public IList<CompoundStructureLayer> GetLayers() => CreateSimpleCompoundStructure(_layers)._layers;
        public double GetWidth() => _layers.Sum(l => l.Width);

        public int GetFirstCoreLayerIndex() => Math.Max(0, _layers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure));

        public int GetLastCoreLayerIndex()
        {
            int index = _layers.FindLastIndex(l => l.Function == MaterialFunctionAssignment.Structure);
            return index < 0 ? _layers.Count - 1 : index;
        }

        /// <summary>The distance from the middle of the structure to a location line, positive towards the exterior.</summary>
        public double GetOffsetForLocationLine(WallLocationLine wallLocationLine)
        {
            double half = GetWidth() / 2;
            double coreExterior = half - _layers.Take(GetFirstCoreLayerIndex()).Sum(l => l.Width);
            double coreInterior = -half + _layers.Skip(GetLastCoreLayerIndex() + 1).Sum(l => l.Width);
            double[] offsets = { 0, (coreExterior + coreInterior) / 2, half, -half, coreExterior, coreInterior };
            return offsets[(int)wallLocationLine];
        }
    }

    public class WallType : ElementType
    {
        private CompoundStructure _structure;

        internal WallType(Document document, string name, CompoundStructure structure) : base(document)
        {
            _structure = structure;
            Name = name;
            FamilyName = "Basic Wall";
            Category = Category.GetCategory(document, BuiltInCategory.OST_Walls);
        }

        public WallKind Kind => WallKind.Basic;
        public double Width => _structure.GetWidth();

        public CompoundStructure GetCompoundStructure() => CompoundStructure.CreateSimpleCompoundStructure(_structure.GetLayers());

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Document.EnsureModifiable();
            _structure = CompoundStructure.CreateSimpleCompoundStructure(structure.GetLayers());
        }

        protected override ElementType CreateCopy() => new WallType(Document, Name, GetCompoundStructure());

        internal override IEnumerable<Parameter> CreateParameters() =>
            new[] { Computed(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, StorageType.Double, SpecTypeId.Length, () => Width) };
    }

    public class HostObject : Element
    {
        protected HostObject(Document document) : base(document)
        {
        }

        /// <summary>The family instances hosted here, and the rectangular openings when asked for.</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            Document.Elements.Where(e => (e as FamilyInstance)?.Host?.Id == Id || (addRectOpenings && (e as Opening)?.Host?.Id == Id)).Select(e => e.Id).ToList();
    }

    /// <summary>
    /// A wall along its location line. Height, constraints, offsets, location line and flip live
    /// in its built-in parameters; the geometry is a prism of its width around the
    /// centre line, from the base to the top (for a wall made from a profile, the profile).
    /// </summary>
    public class Wall : HostObject
    {
        private readonly LocationCurve _location;
        private readonly bool[] _joinAllowed = { true, true };
        private WallLocationLine _keyRef = WallLocationLine.WallCenterline;
        private double _userHeight, _baseOffset, _topOffset;
        private ElementId _topLevelId = ElementId.InvalidElementId;
        private List<List<UV>> _profile;
        private double _profileLength;
        private bool _flipped;

        private Wall(Document document, Curve curve, WallType type, Level level, bool structural) : base(Checked(document, curve))
        {
            Category = Category.GetCategory(document, BuiltInCategory.OST_Walls);
            TypeId = type.Id;
            LevelId = level.Id;
            _location = new LocationCurve(this, null);
            _location.Raw = PlaceLocation(curve);
            Stored(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT, StorageType.Integer, 0).Set(structural ? 1 : 0);
        }

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            if (height <= 0)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(nameof(height));
            }
            return new Wall(document, curve, TypeOf(document, wallTypeId), LevelOf(document, levelId), structural)
            {
                _userHeight = height,
                _baseOffset = offset,
                _flipped = flip,
            };
        }

        /// <summary>
        /// A wall whose shape is the given profile: closed loops in a vertical plane (the first the
        /// outline, the others openings). The location line runs along the bottom of the profile on
        /// the level; the normal gives the exterior side.
        /// </summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural, XYZ normal)
        {
            XYZ n = new XYZ(normal.X, normal.Y, 0).Normalize();
            XYZ d = n.CrossProduct(XYZ.BasisZ);
            var points = profile.SelectMany(c => c.Tessellate()).ToList();
            if (n.IsZeroLength() || points.Any(p => Math.Abs((p - points[0]).DotProduct(n)) > Application.VertexToleranceValue))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The profile must lie in a vertical plane normal to the given normal.");
            }
            var loops = new List<CurveLoop> { new CurveLoop() };
            foreach (Curve curve in profile)
            {
                if (!loops.Last().IsOpen())
                {
                    loops.Add(new CurveLoop());
                }
                loops.Last().Append(curve);
            }
            if (loops.Any(l => l.IsOpen()))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The profile must be made of closed loops.");
            }
            Level level = LevelOf(document, levelId);
            double uMin = points.Min(p => p.DotProduct(d)), uMax = points.Max(p => p.DotProduct(d));
            double zMin = points.Min(p => p.Z), zMax = points.Max(p => p.Z);
            XYZ start = points[0] + d * (uMin - points[0].DotProduct(d));
            start = new XYZ(start.X, start.Y, level.Elevation);
            return new Wall(document, Line.CreateBound(start, start + d * (uMax - uMin)), TypeOf(document, wallTypeId), level, structural)
            {
                _userHeight = zMax - zMin,
                _baseOffset = zMin - level.Elevation,
                _profile = loops.Select(l => l.Polygon().Select(p => new UV(p.DotProduct(d) - uMin, p.Z - zMin)).ToList()).ToList(),
                _profileLength = uMax - uMin,
            };
        }

        private static Document Checked(Document document, Curve curve)
        {
            if (!curve.IsBound || !(curve is Line || curve is Arc) || Math.Abs(curve.GetEndPoint(0).Z - curve.GetEndPoint(1).Z) > 1e-9
                || (curve is Arc arc && Math.Abs(Math.Abs(arc.Normal.Z) - 1) > 1e-9))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The wall's curve must be a bound horizontal line or arc.");
            }
            return document;
        }

        private static WallType TypeOf(Document document, ElementId id) =>
            document.GetElement(id) as WallType ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not a wall type.");

        private static Level LevelOf(Document document, ElementId id) =>
            document.GetElement(id) as Level ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not a level.");

        public override Location Location => _location;
        public bool Flipped => _flipped;
        public double Width => WallType.Width;
        public override string Name => WallType?.Name ?? "";

        public WallType WallType
        {
            get => Document.GetElement(TypeId) as WallType;
            set => ChangeTypeId(value.Id);
        }

        /// <summary>The exterior side: left of the location line seen from above (at the middle of an arc).</summary>
        public XYZ Orientation => ExteriorAt(_location.Raw.Evaluate(0.5, true));

        public void Flip()
        {
            Document.EnsureModifiable();
            _flipped = !_flipped;
        }

        internal bool IsJoinAllowedAtEnd(int end) => _joinAllowed[end];

        internal void SetJoinAllowed(int end, bool allowed)
        {
            Document.EnsureModifiable();
            _joinAllowed[end] = allowed;
        }

        private Level BaseLevel => Document.GetElement(LevelId) as Level;
        private double BaseElevation => (BaseLevel?.Elevation ?? 0) + _baseOffset;

        private double TopElevation =>
            Document.GetElement(_topLevelId) is Level top ? top.Elevation + _topOffset : BaseElevation + _userHeight;

        private double Height => TopElevation - BaseElevation;

        private XYZ ExteriorAt(XYZ point)
        {
            Curve curve = _location.Raw;
            XYZ tangent = curve is Arc arc ? arc.Normal.CrossProduct(point - arc.Center).Normalize() : ((Line)curve).Direction;
            return XYZ.BasisZ.CrossProduct(tangent).Normalize() * (_flipped ? -1 : 1);
        }

        /// <summary>The curve moved sideways towards the exterior by the distance.</summary>
        private Curve Offset(Curve curve, double distance)
        {
            if (curve is Arc arc)
            {
                XYZ middle = arc.Evaluate(0.5, true);
                double radius = (middle + ExteriorAt(middle) * distance).DistanceTo(arc.Center);
                return Arc.Create(arc.Center, radius, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
            }
            return curve.CreateTransformed(Transform.CreateTranslation(ExteriorAt(curve.GetEndPoint(0)) * distance));
        }

        internal Curve CentreLine => Offset(_location.Raw, -LocationOffset);

        private double LocationOffset => WallType.GetCompoundStructure().GetOffsetForLocationLine(_keyRef);

        /// <summary>A new location curve: flattened onto the base level; a profile follows a change of length.</summary>
        internal Curve PlaceLocation(Curve curve)
        {
            double z = (BaseLevel?.Elevation ?? 0) - curve.GetEndPoint(0).Z;
            Curve placed = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, z)));
            if (_profile != null)
            {
                double length = placed.Length;
                _profile = _profile.Select(l => l.Select(p => Math.Abs(p.U - _profileLength) < Application.VertexToleranceValue ? new UV(length, p.V) : p).ToList()).ToList();
                _profileLength = length;
            }
            return placed;
        }

        internal ElementArray ElementsAtJoin(int end)
        {
            var joined = new ElementArray();
            if (!_joinAllowed[end])
            {
                return joined;
            }
            joined.Append(this);
            XYZ point = _location.Raw.GetEndPoint(end);
            foreach (Wall other in Document.Elements.OfType<Wall>().Where(w => w.Id != Id && w.TopElevation > BaseElevation && w.BaseElevation < TopElevation))
            {
                Curve curve = other._location.Raw;
                XYZ flat = new XYZ(point.X, point.Y, curve.GetEndPoint(0).Z);
                double reach = other.Width / 2 + Application.VertexToleranceValue;
                int nearEnd = curve.GetEndPoint(0).DistanceTo(flat) <= curve.GetEndPoint(1).DistanceTo(flat) ? 0 : 1;
                bool atEnd = curve.GetEndPoint(nearEnd).DistanceTo(flat) <= reach;
                if (curve.Distance(flat) <= reach && (!atEnd || other._joinAllowed[nearEnd]))
                {
                    joined.Append(other);
                }
            }
            return joined;
        }

        internal override IEnumerable<GeometryObject> CreateGeometry()
        {
            Curve centre = CentreLine.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, _baseOffset)));
            double width = Width, height = Height;
            if (centre is Arc arc)
            {
                Arc outer = Arc.Create(arc.Center, arc.Radius + width / 2, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
                Arc inner = Arc.Create(arc.Center, arc.Radius - width / 2, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
                var loop = CurveLoop.Create(new List<Curve>
                {
                    outer, Line.Between(outer.GetEndPoint(1), inner.GetEndPoint(1)), inner.CreateReversed(), Line.Between(inner.GetEndPoint(0), outer.GetEndPoint(0)),
                });
                return new[] { Solid.Create(new List<CurveLoop> { loop }, XYZ.BasisZ, height, this) };
            }
            XYZ d = ((Line)centre).Direction, across = d.CrossProduct(XYZ.BasisZ);
            XYZ origin = centre.GetEndPoint(0) - across * (width / 2);
            double length = centre.Length;
            var profile = _profile ?? new List<List<UV>> { new List<UV> { new UV(0, 0), new UV(length, 0), new UV(length, height), new UV(0, height) } };
            var loops = profile.Select(l =>
            {
                var points = l.Select(p => origin + d * p.U + XYZ.BasisZ * p.V).ToList();
                return CurveLoop.Create(points.Select((p, i) => (Curve)Line.Between(p, points[(i + 1) % points.Count])).ToList());
            }).ToList();
            return new[] { Solid.Create(loops, across, width, this) };
        }

        internal override IEnumerable<Parameter> CreateParameters()
        {
            ForgeTypeId length = SpecTypeId.Length;
            bool connected = Document.GetElement(_topLevelId) is Level;
            return new[]
            {
                Computed(BuiltInParameter.WALL_BASE_CONSTRAINT, StorageType.ElementId, null, () => LevelId, v =>
                {
                    LevelId = LevelOf(Document, (ElementId)v).Id;
                    _location.Raw = PlaceLocation(_location.Raw);
                }),
                Computed(BuiltInParameter.WALL_BASE_OFFSET, StorageType.Double, length, () => _baseOffset, v => _baseOffset = (double)v),
                Computed(BuiltInParameter.WALL_HEIGHT_TYPE, StorageType.ElementId, null, () => _topLevelId, v =>
                {
                    ProfileKept();
                    _userHeight = Height;
                    _topLevelId = v is ElementId id && Document.GetElement(id) is Level top ? top.Id : ElementId.InvalidElementId;
                }),
                Computed(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, length, () => Height, connected ? null : (Action<object>)(v =>
                {
                    ProfileKept();
                    _userHeight = (double)v;
                })),
                Computed(BuiltInParameter.WALL_TOP_OFFSET, StorageType.Double, length, () => _topOffset, connected ? (Action<object>)(v =>
                {
                    ProfileKept();
                    _topOffset = (double)v;
                }) : null),
                Computed(BuiltInParameter.WALL_KEY_REF_PARAM, StorageType.Integer, null, () => (int)_keyRef, v =>
                {
                    // The wall stays where it is; its location line moves to the chosen line.
                    Curve centre = CentreLine;
                    _keyRef = (WallLocationLine)(int)v;
                    _location.Raw = Offset(centre, LocationOffset);
                }),
                Computed(BuiltInParameter.WALL_TOP_IS_ATTACHED, StorageType.Integer, null, () => 0),
                Computed(BuiltInParameter.WALL_BOTTOM_IS_ATTACHED, StorageType.Integer, null, () => 0),
                Stored(BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM, StorageType.Double, 0.0, length),
                Stored(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING, StorageType.Integer, 1),
                Stored(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT, StorageType.Integer, 0),
                Computed(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, StorageType.Double, length, () => Width),
            };
        }

        /// <summary>A wall made from a profile keeps its shape when its height changes; Revit warns so.</summary>
        private void ProfileKept()
        {
            if (_profile != null)
            {
                var failure = new FailureMessage(BuiltInFailures.WallFailures.ParameterChangeNotAffectingGeometry);
                failure.SetFailingElement(Id);
                Document.PostFailure(failure);
            }
        }
    }

    public static class WallUtils
    {
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => wall.IsJoinAllowedAtEnd(end);
        public static void AllowWallJoinAtEnd(Wall wall, int end) => wall.SetJoinAllowed(end, true);
        public static void DisallowWallJoinAtEnd(Wall wall, int end) => wall.SetJoinAllowed(end, false);
    }

    public static class HostObjectUtils
    {
        /// <summary>The wall's side face on the exterior or the interior.</summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType side)
        {
            XYZ outward = ((Wall)hostObject).Orientation * (side == ShellLayerType.Exterior ? 1 : -1);
            return hostObject.CreateGeometry().OfType<Solid>().SelectMany(s => s.Faces)
                .Where(f => (f is PlanarFace p ? p.FaceNormal : ((CylindricalFace)f).MiddleNormal).DotProduct(outward) > 1 - 1e-9).Select(f => f.Reference).ToList();
        }
    }

    public static class JoinGeometryUtils
    {
        private static (ElementId, ElementId) Pair(Element first, Element second) =>
            first.Id < second.Id ? (first.Id, second.Id) : (second.Id, first.Id);

        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            document.EnsureModifiable();
            if (firstElement.Id == secondElement.Id || !document.GeometryJoins.Add(Pair(firstElement, secondElement)))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements are already joined.");
            }
        }

        public static void UnjoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            document.EnsureModifiable();
            if (!document.GeometryJoins.Remove(Pair(firstElement, secondElement)))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements are not joined.");
            }
        }
    }
}
