/*
 * Captures a Revit wall's state before the wall is split or rebuilt, then applies that state to
 * the resulting walls. The constructor reads the location curve, type, level, normal, flip state,
 * height, base offset, copyable instance and writable type parameters, openings, other hosted
 * family instances, attachment flags and end-join permissions. Later calls apply this snapshot to
 * a new wall. RestoreParameters writes the parameters back and can recompute base offset, top
 * offset and height from a profile's Z range. RestoreHostInserts and ReinsertFamilyInstance
 * recreate openings and hosted instances and flip them to match the saved facing and hand, while
 * the Remove methods prune the saved opening lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.CreateElementUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using NordeRix.Utilities;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.ElementExtentions;
using NordeRix.Utilities.Extensions;
using Autodesk.Revit.DB.Structure;

namespace NordeRix.Revit.SmartWalls.Classes.WallInformation
{
    /// <summary>
    /// Snapshot of one wall, filled once by the constructor and then read by the restore methods.
    /// The opening lists in Inserts are changed afterwards by the Remove methods and by the
    /// WasRestored flags set during restore.
    /// </summary>
    public class OriginalWallInformation
    {
        #region Fields

        private long _id;
        private string _uid;
        /// <summary>
        /// Start as true, but the constructor always overwrites both from
        /// WallUtils.IsWallJoinAllowedAtEnd, so these defaults only hold for values assigned later
        /// through the setters.
        /// </summary>
        private bool _startJoinIsAllowed = true;
        private bool _endJoinIsAllowed = true;
        private bool _bottomIsAttached;
        private bool _topIsAttached;
        /// <summary>
        /// Collections of openings, system openings and other hosted elements, replaced in the
        /// constructor by the result of ElementOpeningsInfo.CollectOpenings.
        /// </summary>
        private ElementOpeningsInfo _inserts = new ElementOpeningsInfo();
        /// <summary>
        /// The wall's host-object normal as read at construction; GetOrientation decides whether to
        /// return it or its negation.
        /// </summary>
        private XYZ _orientation;

        private List<ParameterInformation> _parameters;
        private List<ParameterInformation> _typeParameters;
        private WallType _type;
        private bool _isFlipped;
        private Level _wallLevel;
        #endregion
        #region Properties

        /// <summary>
        /// Live wall the snapshot was taken from; RemoveOpeningsWithDifferentHost compares saved
        /// host guids against its UniqueId.
        /// </summary>
        public Wall WallElement { get; set; }

        public String UID
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public bool StartJoinIsAllowed
        {
            get { return _startJoinIsAllowed; }
            set { _startJoinIsAllowed = value; }
        }
        public bool EndJoinIsAllowed
        {
            get { return _endJoinIsAllowed; }
            set { _endJoinIsAllowed = value; }
        }

        public bool TopIsAttached
        {
            get { return _topIsAttached; }
            set { _topIsAttached = value; }
        }
        public bool BottomIsAttached
        {
            get { return _bottomIsAttached; }
            set { _bottomIsAttached = value; }
        }

        /// <summary>
        /// Lazily recreates an empty ElementOpeningsInfo when the field was set to null, so callers
        /// reading Inserts.Openings never start from a null container.
        /// </summary>
        public ElementOpeningsInfo Inserts
        {
            get
            {
                if (_inserts == null) _inserts = new ElementOpeningsInfo();
                return _inserts;
            }
            set { _inserts = value; }
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public WallType Type
        {
            get { return _type; }
            set { _type = value; }
        }


        public Level WallLevel
        {
            get { return _wallLevel; }
            set { _wallLevel = value; }
        }

        public XYZ Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        public bool IsFlipped
        {
            get { return _isFlipped; }
            set { _isFlipped = value; }
        }

        /// <summary>
        /// Unconnected height and base offset of the original wall, as raw doubles in Revit
        /// internal units from WALL_USER_HEIGHT_PARAM and WALL_BASE_OFFSET.
        /// </summary>
        public double Height { get; set; }
        public double Offset { get; set; }
        public List<ParameterInformation> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
        public List<ParameterInformation> TypeParameters
        {
            get { return _typeParameters; }
            set { _typeParameters = value; }
        }

        /// <summary>
        /// Location curve of the original wall; StartPoint and EndPoint read its endpoints 0 and 1,
        /// so both throw if LC is null.
        /// </summary>
        public Curve LC { get; set; }
        public XYZ StartPoint
        {
            get { return LC.GetEndPoint(0); }
        }
        public XYZ EndPoint
        {
            get { return LC.GetEndPoint(1); }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The order matters: Inserts must be filled by CollectOpenings before
        /// CollectOtherHostedElements runs, because that method leaves out anything already listed
        /// as an opening.
        /// </summary>
        public OriginalWallInformation(Wall wall)
        {
            LC = wall.GetLocationCurveCurveAsCopy();
            WallElement = wall;
            Id = wall.Id.IntOrLong();
            _uid = wall.UniqueId.ToString();

            Type = wall.WallType;
            WallLevel = wall.GetLevel();
            Orientation = wall.GetHostObjectNormal();

            this.IsFlipped = wall.Flipped;

            // Both parameters are read without a null check, so a wall lacking either one makes
            // the constructor throw.
            this.Height = wall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            this.Offset = wall.GetParameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();

            // Instance and type parameters are stored as ParameterInformation objects so
            // RestoreParameters can write them to another wall later.
            this.SaveParameters(wall);
            Inserts = ElementOpeningsInfo.CollectOpenings(wall);
            CollectOtherHostedElements(wall);

            this.BottomIsAttached = wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_BOTTOM_IS_ATTACHED);
            this.TopIsAttached = wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_TOP_IS_ATTACHED);

            // End index 0 is the location curve start and 1 its end, the same indexing StartPoint
            // and EndPoint use.
            this.StartJoinIsAllowed = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
            this.EndJoinIsAllowed = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Matches p against the start point first, then the end point, each within 0.0001 per
        /// coordinate comparison. A point near neither end returns false, as if joins were
        /// disallowed there.
        /// </summary>
        public bool IsJoinAllowedAtPoint(XYZ p)
        {
            if (PointUtils.IsTwoPointsEqualByDoubleComparison(p, this.StartPoint, 0.0001))
                return this.StartJoinIsAllowed;

            if (PointUtils.IsTwoPointsEqualByDoubleComparison(p, this.EndPoint, 0.0001))
                return this.EndJoinIsAllowed;

            return false;
        }

        /// <summary>
        /// Any enum value other than Start or End falls through to false.
        /// </summary>
        public bool IsJoinAllowedAtEnd(NordeRix.ElementUtils.WallUtils.WallEndType end)
        {
            switch (end)
            {
                case NordeRix.ElementUtils.WallUtils.WallEndType.Start: 
                    return this.StartJoinIsAllowed;
                case NordeRix.ElementUtils.WallUtils.WallEndType.End: 
                    return this.EndJoinIsAllowed;
            }
            return false;
        }

        /// <summary>
        /// Builds Inserts.HostedElements from scratch, replacing whatever list was there. It keeps
        /// only family instances that are not openings themselves and whose super component, if
        /// any, is not one of the saved openings, so parts nested in an opening family are not
        /// recreated separately.
        /// </summary>
        private void CollectOtherHostedElements(Wall wall)
        {
            var others = wall.GetHostedElements(ElementInfoCS.GetHostElement).Where(he => !Inserts.Openings.Any(o=>o.Id==he.Id) && he is FamilyInstance);
            Inserts.HostedElements = new List<HostedElementInformation>();
            foreach (var h in others)
            {
                if (h is FamilyInstance)
                {
                    var fi1 = (h as FamilyInstance).GetSuperComponentFromElement();
                    if (fi1 == null || !Inserts.Openings.Any(o => o.Id == fi1.Id))
                    {
                        Inserts.HostedElements.Add(new HostedElementInformation(h as FamilyInstance));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the negated stored normal when the wall is not flipped and the stored normal
        /// as-is when it is flipped.
        /// </summary>
        public XYZ GetOrientation()
        {
            if (!IsFlipped)
            {
                return Orientation.Negate();
            }
            else
            {
                return Orientation;
            }
        }
        /// <summary>
        /// Instance parameters pass through ParameterInformation.IsValidParameterForCopying,
        /// whereas type parameters are kept whenever they are writable.
        /// </summary>
        private void SaveParameters(Wall wall)
        {
            this._parameters = new List<ParameterInformation>();
            foreach (var p in wall.ParametersSet())
            {
                if (ParameterInformation.IsValidParameterForCopying(p))
                {
                    var newPI = new ParameterInformation(p);
                    this._parameters.Add(newPI);
                }
            }

            this._typeParameters = new List<ParameterInformation>();
            // With no wall type, _typeParameters stays an empty list rather than null.
            if(wall.WallType is null)
                return;

            foreach (var p in wall.WallType.ParametersSet())
            {
                if (!p.IsReadOnly)
                {
                    var newPI = new ParameterInformation(p);
                    this._typeParameters.Add(newPI);
                }
            }
        }
        /// <summary>
        /// Writes the saved values onto wall in three stages: the top and base level constraints
        /// first (rectangular walls only), then every saved parameter through
        /// RestoreParameterSplitWall, then a height adjustment. The adjustment is profile-driven
        /// for a non-cyclic, non-rectangular wall with a non-empty profile; otherwise it runs only
        /// when the original top or bottom was attached. Failures in the first and third stages are
        /// swallowed.
        /// </summary>
        public void RestoreParameters(Wall wall, CurveArray profile = null, bool isWallRectangle = false)
        {
            if(this._parameters != null&isWallRectangle)
            {
                try
                {
                    //Restore top and base constraints first
                    var topOffset = LabelUtils.GetLabelFor(BuiltInParameter.WALL_HEIGHT_TYPE);
                    // Parameters are matched by definition name against the localized label of the
                    // built-in parameter, so a saved entry whose name differs from that label is
                    // simply not found and skipped.
                    var ptopOffset = this._parameters.Find(x => x.definition.Name == topOffset);
                    ptopOffset?.RestoreParameter(wall);

                    var bottomOffset = LabelUtils.GetLabelFor(BuiltInParameter.WALL_BASE_CONSTRAINT);
                    var pbottomOffset = this._parameters.Find(x => x.definition.Name == bottomOffset);
                    pbottomOffset?.RestoreParameter(wall);
                }
                catch
                {
                }
            }

            // Each parameter decides for itself, given isWallRectangle, whether and how to apply
            // to the split wall.
            foreach (var p in this._parameters)
            {
                p.RestoreParameterSplitWall(wall, isWallRectangle);
            }

            var LC = (wall.Location as LocationCurve).Curve;
            // This branch takes the wall's vertical extent from the lowest and highest Z of the
            // profile curves instead of from the saved parameters.
            if (!LC.IsCyclic && !isWallRectangle && profile != null && profile.Size > 0)
            {
                try
                {
                    var line = wall.GetLocationCurveLineAsCopy();

                    var bottom = profile.FindSmallestZ();

                    var wallBottom = wall.GetParameter(BuiltInParameter.WALL_BASE_OFFSET);
                    if (wallBottom != null && !wallBottom.IsReadOnly)
                    {
                        // Converts the absolute profile bottom into an offset from the wall's base
                        // line; for example, a profile bottom at Z 10 over a line at Z 8 gives a
                        // base offset of 2, while a result within 0.001 of zero is not written.
                        bottom -= line.GetEndPoint(0).Z;

                        if (Math.Abs(bottom) > 0.001)
                        {
                            wallBottom.Set(bottom);
                        }
                    }

                    var top = profile.FindBiggestZ();

                    var wallTop = wall.GetParameter(BuiltInParameter.WALL_TOP_OFFSET);
                    if (wallTop != null && !wallTop.IsReadOnly)
                    {
                        // The top is made relative to the level the top is constrained to; for
                        // example, a profile top at Z 20 under a top level with project elevation
                        // 18 gives a top offset of 2.
                        var level = wall.GetParameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();

                        if (level != null)
                        {
                            var doc = wall.Document;
                            var l = doc.GetElement(level) as Level;
                            if (l != null)
                            {
                                top -= l.ProjectElevation;
                            }
                        }

                        // An id value of -1 is Revit's invalid element id, meaning no top level is
                        // set, so the top is measured from the wall's base line Z instead.
                        var wallBaseIsBase = level.IntOrLong() == -1;
                        if (wallBaseIsBase)
                        {
                            var cc = wall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
                            top -= line.GetEndPoint(0).Z;
                        }

                        wallTop.Set(top);
                    }

                    // The height is written from the top and bottom values as they stand after the
                    // adjustments above.
                    var wallHeight = wall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    if (wallHeight != null && !wallHeight.IsReadOnly)
                    {
                        wallHeight.Set(top - bottom);
                    }
                }
                catch
                {
                }
            }
            else if (TopIsAttached || BottomIsAttached)
            {
                try
                {
                    var lc = wall.GetLocationCurveCurve();

                    double bottom = 0;

                    if (BottomIsAttached)
                    {
                        // The bottom keeps the value 0 when the base was not attached, and the
                        // height is only written when both sides were attached.
                        bottom = profile.FindSmallestZ();

                        var wallBottom = wall.GetParameter(BuiltInParameter.WALL_BASE_OFFSET);
                        if (wallBottom != null && !wallBottom.IsReadOnly)
                        {
                            bottom -= lc.GetEndPoint(0).Z;

                            if (Math.Abs(bottom) > 0.001)
                            {
                                wallBottom.Set(bottom);
                            }
                        }
                    }

                    // The top is read from the profile even when only the base is attached, but it
                    // is written to the top offset only when TopIsAttached.
                    var top = profile.FindBiggestZ();

                    if (TopIsAttached)
                    {
                        var wallTop = wall.GetParameter(BuiltInParameter.WALL_TOP_OFFSET);
                        if (wallTop != null && !wallTop.IsReadOnly)
                        {
                            var level = wall.GetParameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
        
                            if (level != null)
                            {
                                var doc = wall.Document;
                                var l = doc.GetElement(level) as Level;
                                if (l != null)
                                {
                                    top -= l.ProjectElevation;
                                }
                            }

                            // Same rule as the profile branch: an id value of -1 means no top
                            // level, so the top is taken relative to the wall's base line Z.
                            var wallBaseIsBase = level.IntOrLong() == -1;
                            if (wallBaseIsBase)
                            {
                                var userHeight = wall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
                                top -= lc.GetEndPoint(0).Z;
                            }

                            wallTop.Set(top);
                        }
                    }

                    if (BottomIsAttached && TopIsAttached)
                    {
                        var wallHeight = wall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                        if (wallHeight != null && !wallHeight.IsReadOnly)
                        {
                            // Height is the top minus the base offset, as for the profile-driven
                            // path above.
                            wallHeight.Set(top - bottom);
                        }
                    }
                }
                catch
                {
                }
            }

        }
        /// <summary>
        /// Restores inserts onto a split wall in a fixed order: family-instance openings (only when
        /// reinsertInstnceOpenings is set), then system openings, then other hosted family
        /// instances. The results are concatenated into one list. An exception from a later step
        /// keeps what earlier steps already added.
        /// </summary>
        public List<RestoredFamilyInstance> RestoreHostInserts(Wall splittedWall, double gap = 0, bool tryToInsert = false, bool reinsertInstnceOpenings = false)
        {
            List<RestoredFamilyInstance> restoredInserts = new List<RestoredFamilyInstance>();
            try
            {
                if(reinsertInstnceOpenings)
                {
                    restoredInserts.AddRange(RestoreFamilyInstanceOpenings(splittedWall, gap, tryToInsert));
                }
                restoredInserts.AddRange(RestoreSystemOpenings(splittedWall));
                restoredInserts.AddRange(RestoreFamilyInstanceHostedElements(splittedWall, gap));
            }
            catch
            {
            }
            return restoredInserts;
        }

        /// <summary>
        /// For each saved system opening, a line is cast through its virtual location point along
        /// the split wall's orientation. The opening is recreated between its saved Max and Min
        /// corners only when that line crosses the split wall's location curve. A failure on one
        /// opening is logged and the loop moves on to the next.
        /// </summary>
        public List<RestoredFamilyInstance> RestoreSystemOpenings(Wall splittedWall)
        {
            List<RestoredFamilyInstance> restoredInserts = new List<RestoredFamilyInstance>();
            try
            {
                foreach (var ho in Inserts.SystemOpenings)
                {
                    try
                    {
                        var lc = splittedWall.GetLocationCurveCurve();
                        // The point is lowered or raised to the wall's base Z so the crossing test
                        // works in the plane of the location curve.
                        var line = LineUtils.NewLineUnbound(ho.VirtualLocationPoint().GetXYZWithZ(lc.GetEndPoint(0).Z), splittedWall.Orientation);
                        if (lc.GetCurvesIntersectionPoint(line) != null)
                        {
                            var newO = splittedWall.Document.Create.NewOpening(splittedWall, ho.Max, ho.Min);
                            if (newO != null)
                            {
                                ho.RestoreParameters(newO);
                                // WasRestored marks the saved opening as handled, and the result
                                // carries no split results.
                                ho.WasRestored = true;
                                restoredInserts.Add(new RestoredFamilyInstance(newO, splittedWall, new List<WallSplitResult>(), ho));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FileLogigng.WriteLine("Unexpected error:", ex);
                    }
                }
            }
            catch
            {
            }
            return restoredInserts;
        }

        /// <summary>
        /// Recreates every saved family-instance opening not already restored. If any was created,
        /// it regenerates and then moves each restored instance back to its saved location point,
        /// since a hosted instance can end up away from the requested point once the document
        /// regenerates.
        /// </summary>
        public List<RestoredFamilyInstance> RestoreFamilyInstanceOpenings(Wall splittedWall, double gap, bool tryToInsert = false)
        {
            List<RestoredFamilyInstance> restoredInserts = new List<RestoredFamilyInstance>();
            try
            {
                var lc = splittedWall.GetLocationCurveCurveAsCopy();
                foreach (var op in Inserts.Openings)
                {
                    if (!op.WasRestored)
                    {
                        RestoreFamilyInstance(splittedWall, lc, op, gap, tryToInsert, true);
                        if (op.RestoredFamilyInstance != null)
                        {
                            restoredInserts.Add(new RestoredFamilyInstance (op.RestoredFamilyInstance, splittedWall, new List<WallSplitResult>(), op));
                        }
                    }
                }

                // Checks RestoredFamilyInstance on all saved openings, so instances restored by
                // earlier calls are also re-positioned here.
                if (Inserts.Openings.Any(op=>op.RestoredFamilyInstance!=null))
                {
                    splittedWall.Document.RegenerateDocument();

                    foreach (var op in Inserts.Openings)
                    {
                        try
                        {
                            if (op.RestoredFamilyInstance != null)
                            {
                                var resLocP = op.RestoredFamilyInstance.GetLocationPoint();
                                if (resLocP != null)
                                {
                                    if (!resLocP.Point.AreEqual(op.LocationP))
                                    {
                                        resLocP.Point = op.LocationP;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return restoredInserts;
        }

        /// <summary>
        /// Same as the opening restore but for other hosted instances, with tryToInsert and facing
        /// correction both off, so an instance whose projection lies farther than gap from the wall
        /// is skipped.
        /// </summary>
        public List<RestoredFamilyInstance> RestoreFamilyInstanceHostedElements(Wall splittedWall, double gap)
        {
            List<RestoredFamilyInstance> restoredInserts = new List<RestoredFamilyInstance>();
            try
            {
                var lc = splittedWall.GetLocationCurveCurve();
                foreach (var he in Inserts.HostedElements)
                {
                    if (!he.WasRestored)
                    {
                        RestoreFamilyInstance(splittedWall, lc, he, gap, false, false);
                        if (he.RestoredFamilyInstance != null)
                        {
                            restoredInserts.Add(new RestoredFamilyInstance(he.RestoredFamilyInstance, splittedWall, new List<WallSplitResult>(), he));
                        }
                    }
                }
            }
            catch
            {
            }
            return restoredInserts;
        }

        /// <summary>
        /// Decides whether the saved instance belongs on this split wall and recreates it there. A
        /// line through the saved point, at wall base Z and along the wall's orientation, must
        /// cross the location curve. Otherwise the point is projected onto the curve and, unless
        /// tryToInsert is set, kept only if the projection is within gap. On success it fixes
        /// facing and hand, copies parameters and marks the info restored; errors are logged.
        /// </summary>
        private void RestoreFamilyInstance(Wall splittedWall, Curve splittedWallLc, FamilyInstanceInformation instanceInfo, double gap, bool tryToInsert = false, bool flipFacingIfNotSame=false)
        {
            try
            {
                var pRes = instanceInfo.LocationP.GetXYZWithZ(splittedWallLc.GetEndPoint(0).Z);
                var line = LineUtils.NewLineUnbound(pRes, splittedWall.Orientation);
                var pInters = splittedWallLc.GetCurvesIntersectionPoint(line);
                if (pInters == null)
                {
                    pInters = splittedWallLc.GetPointProjected(pRes);
                    if (pInters != null && !tryToInsert)
                    {
                        var dist = pInters.DistanceTo(pRes);
                        // For example, with gap 0.5 a projection distance of 0.3 continues and 0.8
                        // returns; a distance equal to gap within tolerance continues.
                        if(!DoubleUtilities.IsDoublesEqual(dist, gap) && dist > gap) 
                            return;
                    }
                }

                var ep = splittedWallLc.GetEndPoint(1);
                var sp = splittedWallLc.GetEndPoint(0);
                // For a flipped wall the two endpoints are swapped, so ep is the end that comes
                // last in the wall's flipped sense.
                if (splittedWall.Flipped)
                {
                    (ep, sp) = (sp, ep);
                }
                var end = pInters.EqualsXYZ(ep) || pInters.EqualsXYZ(sp);

                if (pInters != null)
                {
                    // An instance away from the ends is always placed. One exactly on an end is
                    // placed when gap is positive, and with gap 0 only on ep; for example, with
                    // gap 0 a point equal to sp is skipped and one equal to ep is placed.
                    if (!end || (end && (gap > 0 || gap == 0 && pInters.EqualsXYZ(ep))))
                    {
                        FamilyInstance newFI = null;
                        if (instanceInfo.IsBasedOnHostFace)
                        {
                            // Face-based instances are recreated on whichever wall side face,
                            // interior or exterior, is closer to the original point, and then the
                            // original is deleted. If the check fails, the interior face is used.
                            var shellLayerType = ShellLayerType.Interior;
                            try
                            {
                                var curveInter = splittedWall.GetWallInteriorLocationCurve();
                                var curveExt = splittedWall.GetWallExteriorLocationCurve();
                                curveInter.MakeUnbound();
                                curveExt.MakeUnbound();
                                var pInter = curveInter.GetCurvesIntersectionPoint(line);
                                var pExt = curveExt.GetCurvesIntersectionPoint(line);
                                // Both side curves are unbound so the cross line meets them even
                                // beyond the wall's ends.
                                shellLayerType = pInter.DistanceTo(pRes) < pExt.DistanceTo(pRes) ? ShellLayerType.Interior : ShellLayerType.Exterior;
                            }
                            catch
                            {
                            }
                            // The new face-based instance uses the saved location point and the
                            // saved transform's X axis as its reference direction. The original
                            // element is then deleted by its saved id, so this must run only once
                            // per saved instance.
                            var reference = HostObjectUtils.GetSideFaces(splittedWall, shellLayerType).First();
                            newFI = CreateFamilyInstanceUtils.NewFamilyInstance(splittedWall.Document, reference, instanceInfo.LocationP, instanceInfo.CurrentTransfom.BasisX, instanceInfo.familySymbol);
                            splittedWall.Document.DeleteElement(instanceInfo.Id);
                        }
                        else
                        {
                            newFI = CreateFamilyInstanceUtils.NewFamilyInstance(
                                                      splittedWall.Document,
                                                      instanceInfo.LocationP,
                                                      instanceInfo.familySymbol, splittedWall, splittedWall.GetLevel(), StructuralType.NonStructural);
                        }

                        // Regeneration comes before RestoreFacing and RestoreHand so that they
                        // read the new instance's actual orientation.
                        splittedWall.Document.RegenerateDocument();

                        if (newFI != null)
                        {
                            RestoreFacing(instanceInfo, newFI, flipFacingIfNotSame);
                            RestoreHand(instanceInfo, newFI);

                            instanceInfo.RestoreParameters(newFI);
                            instanceInfo.RestoredFamilyInstance = newFI;
                            instanceInfo.WasRestored = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("Unexpected error:", e);
            }
        }

        /// <summary>
        /// Recreates a saved instance at its location point moved by translation, instead of
        /// testing it against the wall curve. Face-based instances pick the nearer side face and
        /// the original is deleted, as in RestoreFamilyInstance. Returns the new instance, or null
        /// when creation failed or threw; failures are logged with the instance's category and id.
        /// </summary>
        public FamilyInstance ReinsertFamilyInstance(Wall splittedWall, FamilyInstanceInformation instanceInfo, Transform translation, bool flipFacingIfNotSame = false, bool restoreParameters = true)
        {
            FamilyInstance newFI = null;
            try
            {
                var NewL = translation.OfPoint(instanceInfo.LocationP);
                if (instanceInfo.IsBasedOnHostFace)
                {
                    var lc = splittedWall.GetLocationCurveCurveAsCopy();
                    var pRes = NewL.GetXYZWithZ(lc.GetEndPoint(0).Z);
                    var line = LineUtils.NewLineUnbound(pRes, splittedWall.Orientation);
                    var shellLayerType = ShellLayerType.Interior;
                    try
                    {
                        var curveInter = splittedWall.GetWallInteriorLocationCurve();
                        var curveExt = splittedWall.GetWallExteriorLocationCurve();
                        curveInter.MakeUnbound();
                        curveExt.MakeUnbound();
                        var pInter = curveInter.GetCurvesIntersectionPoint(line);
                        var pExt = curveExt.GetCurvesIntersectionPoint(line);

                        shellLayerType = pInter.DistanceTo(pRes) < pExt.DistanceTo(pRes) ? ShellLayerType.Interior : ShellLayerType.Exterior;
                    }
                    catch
                    {
                    }
                    var reference = HostObjectUtils.GetSideFaces(splittedWall, shellLayerType).First();
                    newFI = CreateFamilyInstanceUtils.NewFamilyInstance(splittedWall.Document, reference, NewL, instanceInfo.CurrentTransfom.BasisX, instanceInfo.familySymbol);
                    splittedWall.Document.DeleteElement(instanceInfo.Id);
                }
                else
                {
                    newFI = CreateFamilyInstanceUtils.NewFamilyInstance(
                                              splittedWall.Document,
                                              NewL,
                                              instanceInfo.familySymbol, splittedWall, splittedWall.GetLevel(), StructuralType.NonStructural);
                }

                splittedWall.Document.RegenerateDocument();

                if (newFI != null)
                {
                    RestoreFacing(instanceInfo, newFI, flipFacingIfNotSame);
                    RestoreHand(instanceInfo, newFI);

                    // When restoreParameters is false the instance keeps the symbol's defaults but
                    // is still marked as restored.
                    if (restoreParameters)
                    {
                        instanceInfo.RestoreParameters(newFI);
                    }
                    instanceInfo.RestoredFamilyInstance = newFI;
                    instanceInfo.WasRestored = true;
                }

            }
            catch (Exception e)
            {
                FileLogigng.WriteLine($"ReinsertFamilyInstance unexpected error for instance of Category - {instanceInfo.Category.Name}, with Id - {instanceInfo.Id.IntOrLong()}", e);
            }
            return newFI;
        }
        /// <summary>
        /// Applies the saved facing and hand flips to the new instance, regenerating after each
        /// flip so the next check reads current orientations. When flipFacingIfNotSame is set and
        /// the resulting facing still differs from the saved facing, it flips facing once more.
        /// Errors are swallowed.
        /// </summary>
        public void RestoreFacing(FamilyInstanceInformation fi, FamilyInstance opening, bool flipFacingIfNotSame)
        {
            try
            {
                if (fi.FacingFlipped)
                {
                    opening.flipFacing();
                    opening.Document.RegenerateDocument();
                }
                if (fi.HandFlipped)
                {
                    opening.flipHand();
                    opening.Document.RegenerateDocument();
                }
                if (flipFacingIfNotSame)
                {
                    if (!(opening.FacingOrientation.AreEqual(fi.FacingOrientation)))
                    {
                        opening.flipFacing();
                        opening.Document.RegenerateDocument();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Compares effective hand directions, each negated when its flip flag is set, and flips
        /// the new instance's hand when they differ. For example, a saved hand of (1,0,0) unflipped
        /// against a new hand of (1,0,0) flipped gives (-1,0,0), which differs, so the hand is
        /// flipped.
        /// </summary>
        public void RestoreHand(FamilyInstanceInformation fi, FamilyInstance opening)
        {
            try
            {
                var op1 = opening.HandOrientation;
                if (opening.HandFlipped)
                {
                    op1 = opening.HandOrientation.Negate();
                }
                var op2 = fi.HandOrientation;
                if (fi.HandFlipped)
                {
                    op2 = fi.HandOrientation.Negate();
                }
                if (!op1.AreEqual(op2))
                {
                    {
                        opening.flipHand();
                        opening.Document.RegenerateDocument();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes from this snapshot every opening and system opening whose id also appears in
        /// wallInfo, so an opening shared by two snapshots is restored from only one of them.
        /// </summary>
        public void RemoveDuplicateOpenings(OriginalWallInformation wallInfo)
        {
            try
            {
                // With a null wallInfo the null-conditional yields null, and null compared with
                // true is false, so nothing is removed.
                if (!wallInfo?.Inserts.Openings.IsNullOrEmptyIList() == true)
                {
                    foreach (var op in wallInfo.Inserts.Openings)
                    {
                        Inserts.Openings?.RemoveAll(x => x.Id == op.Id);
                    }
                }
                if (!wallInfo?.Inserts.SystemOpenings.IsNullOrEmptyIList() == true)
                {
                    foreach (var op in wallInfo.Inserts.SystemOpenings)
                    {
                        Inserts.SystemOpenings?.RemoveAll(x => x.Id == op.Id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Drops saved openings whose recorded host guid is not this wall's UniqueId, leaving only
        /// inserts hosted by the original wall.
        /// </summary>
        public void RemoveOpeningsWithDifferentHost()
        {
            try
            {
                Inserts.Openings?.RemoveAll(x => x.HostGuid != WallElement.UniqueId);
                Inserts.SystemOpenings?.RemoveAll(x => x.HostGuid != WallElement.UniqueId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only the saved openings whose ids no longer resolve to an element in doc, that is,
        /// those that were deleted and so need reinsertion; openings still present are removed from
        /// the lists.
        /// </summary>
        public void CheckAndRemoveOpeningsForReinsert(Document doc)
        {
            try
            {
                Inserts.Openings?.RemoveAll(x => doc.GetElement(x.Id.IntOrLong()) != null);
                Inserts.SystemOpenings?.RemoveAll(x => doc.GetElement(x.Id.IntOrLong()) != null);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
