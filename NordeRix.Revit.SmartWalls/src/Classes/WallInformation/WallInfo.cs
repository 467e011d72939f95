/*
 * WallInfo holds a snapshot of one wall: the element, its profile, its original inserts, the
 * parameter values captured before splitting, its bounding and level data, and its end
 * connections. WallInfoProvider fills it in. Split and rebuild logic then reads it to recreate
 * walls and to restore their parameters. Parameters are kept in two separate lists, constraint and
 * other, and both indexers search the constraint list first. The base and top planes are built
 * lazily from the wall's bounding box. The opening clean-up members hand the work to
 * OriginalWallInfo and swallow any errors.
 */
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.BimCore.Models.Parameters;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInserts;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Models;
using System.Collections.Generic;
using System.Linq;
using NordeRix.GeometryAnalyzer.Services;
using NordeRix.BimCore.Services.Parameters;
using System;
using NordeRix.Utilities;
using NordeRix.SplitExtentions.Utilities;
using NordeRix.BimCore.Services.Parameters.ParameterValues;

namespace NordeRix.Revit.SmartWalls.Classes.WallInformation
{
    public class WallInfo
    {
        /// <summary>
        /// Backing caches for BaseP and TopP, where null means "not computed yet". The connection
        /// lists start empty so their getters never hand back null.
        /// </summary>
        private Plane _baseP;
        private Plane _topP;
        private List<WallsToConnectJoin> _connectingWallsOnStart = new List<WallsToConnectJoin>();
        private List<WallsToConnectJoin> _connectingWallsOnEnd = new List<WallsToConnectJoin>();
        public Wall WallElement { get; set; }
        public string Guid { get; set; }
        public IWallProfile WallProfile { get; set; }
        public OriginalWallInformation OriginalWallInfo { get; set; }
        public List<HostInsert> HostOpeningInserts { get; set; }
        public double SplitGap { get; set; }
        public double SplitGapHorizontal { get; set; }
        public double Spacing { get; set; }
        public bool FitOpeningsInSplitSegments { get; set; }
        public double MinWallLenght { get; set; }
        public int SplitByFixedNumber { get; set; }
        public NordeRix.SplitExtentions.Enums.SpacingType SplitType { get; set; }
        public bool IsTopAttached { get; set; }

        /// <summary>
        /// Returns the first entry for the built-in parameter, looking in ConstrainsParameters and
        /// then in Parameters. It returns null when neither list has it, or when both lists are
        /// null. If both lists hold the parameter, the constraint entry wins.
        /// </summary>
        public ValueAndParamInfo this[Autodesk.Revit.DB.BuiltInParameter bip]
        { get {
                var t = ConstrainsParameters?.Find(x => x.P.BiP == bip);
                if(t == null) t = Parameters?.Find(x => x.P.BiP == bip);
                return t;
            }
        }

        /// <summary>
        /// Works like the built-in-parameter indexer, but the name and the source must both match.
        /// A parameter with the same name but another source is not found.
        /// </summary>
        public ValueAndParamInfo this[string parameterName, NordeRix.BimCore.Enums.ParameterSource source]
        {
            get
            {
                var t = ConstrainsParameters?.Find(x => x.P.Name == parameterName && x.P.Source == source);
                if (t == null) t = Parameters?.Find(x => x.P.Name == parameterName && x.P.Source == source);
                return t;
            }
        }
        public List<ValueAndParamInfo> ConstrainsParameters { get; set; } = new List<ValueAndParamInfo>();
        public List<ValueAndParamInfo> Parameters { get; set; } = new List<ValueAndParamInfo>();
        public Plane BaseP
        {
            get
            {
                // The plane is computed once, at the bounding box's minimum corner with its normal
                // pointing up, and then cached. It stays null while WallElement is unset. Setting
                // it to null makes the next read compute it again.
                if (_baseP == null && WallElement != null)
                {
                    _baseP = BoundingBoxUtils.GetBoundingBox(WallElement).Min.NewPlane(XYZ.BasisZ);

                }

                return _baseP;
            }
            set
            {
                _baseP = value;
            }
        }
        public Plane TopP
        {
            get
            {
                if (_topP == null && WallElement != null)
                {
                    // The top plane sits at the bounding box's maximum corner with its normal
                    // pointing down. The two normals therefore face each other across the wall's
                    // height.
                    _topP = BoundingBoxUtils.GetBoundingBox(WallElement).Max.NewPlane(XYZ.BasisZ.Negate());
                }
                return _topP;
            }
            set
            {
                _topP = value;
            }
        }
        public Plane StartPlane { get; set; }
        public Plane EndPlane { get; set; }
        public Level BaseLevel { get; set; }
        public Level TopLevel { get; set; }
        public BoundingPlanes Bp { get; set; }
        public WallAppliedInterlockSetting AppliedInterlockingSettings { get; set; }
        /// <summary>
        /// Wall connections assigned by Joins class
        /// </summary>
        public List<WallsToConnectJoin> ConnectingWallsOnStart 
        { 
            get { 
                // Putting back an empty list after a null assignment lets callers Add or query
                // this list without checking it first.
                if (_connectingWallsOnStart == null)
                    _connectingWallsOnStart = new List<WallsToConnectJoin>(); 
                return _connectingWallsOnStart; 
            } 
            set
            { _connectingWallsOnStart = value; }
        }
        /// <summary>
        /// Wall connections assigned by Joins class
        /// </summary>
        public List<WallsToConnectJoin> ConnectingWallsOnEnd
        {
            get
            {
                if (_connectingWallsOnEnd == null)
                    _connectingWallsOnEnd = new List<WallsToConnectJoin>();
                return _connectingWallsOnEnd;
            }
            set { _connectingWallsOnEnd = value; }
        }
        public WallEndType InterlockingWallEndType { get; set; } = WallEndType.Unknown; 
        public void IncludeProfileOpenings()
        {
            // This needs OriginalWallInfo, its Inserts and WallProfile to be set, because a null
            // one throws here. Each call adds another inner loop for every opening, so calling it
            // twice doubles them.
            if (!OriginalWallInfo.Inserts.ProfileOpenings.IsNullOrEmptyIList())
            {
                foreach (ProfileOpeningInformation inf in OriginalWallInfo.Inserts.ProfileOpenings)
                {
                    if (inf.ProfileCurves != null && inf.ProfileCurves.Size > 0)
                    {

                        // The opening curves are projected onto the profile plane P so the new
                        // inner loop lies in the same plane as the profile's outer boundary.
                        List<Curve> pc = inf.ProfileCurves.ToList()
                            .Select(c => c.CurveProjectionOnPlane(WallProfile.ProfileByVectors.P))
                            .ToList();
                        WallProfile.ProfileByVectors.InnerLoops.Add(pc);
                    }
                }
            }
        }
        /// <summary>
        /// Writes each value from Parameters back onto newWall. ConstrainsParameters are not
        /// restored here.
        /// </summary>
        public void RestoreParameters(Wall newWall)
        {
            try
            {
                foreach (var param in Parameters)
                {
                    // Each parameter has its own try block, so a failed or read-only parameter is
                    // only logged and the rest are still written.
                    try
                    {
                        param.P[newWall, true] = param.Value;
                    }
                    catch (Exception ex)
                    {
                        FileLogigng.WriteLine($"Restore parameter {param.P.Name} after horizontal split unexpected error. Parameter value {param.Value}", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine($"RestoreParameters after horizontal split unexpected error", ex);
            }
        }
        /// <summary>
        /// Remove duplicate openings. One part of an opening is linked to the host object which has a type identical 
        /// to host object being splited.
        /// This method simply using removes those parts with link to the wall having an identical type
        /// </summary>
        public static void RemoveDuplicateInstanceOpenings(List<WallInfo> wallInfos)
        {
            // Host filtering runs on every wall first. After that, each wall is compared with
            // every other wall whose original UID differs. This makes n·(n−1) comparisons, and
            // pairs that share a UID, including a wall with itself, are skipped.
            wallInfos.ForEach(x => x.RemoveOpeningsWithDifferentHost());
            foreach (WallInfo wallInfo in wallInfos)
            {
                foreach (WallInfo otherWallInfo in wallInfos)
                {
                    if (wallInfo.OriginalWallInfo.UID != otherWallInfo.OriginalWallInfo.UID)
                        wallInfo.RemoveDuplicateOpenings(otherWallInfo);
                }

            }
        }
        /// <summary>
        /// Remove duplicate openings. One part of an opening is linked to the host object which has a type identical 
        /// to host object being splited.
        /// This method checks whether the opening is a part of completly split segment and remove it
        /// </summary>
        public void RemoveDuplicateOpenings(WallInfo wallInfo)
        {
            try
            {
                OriginalWallInfo.RemoveDuplicateOpenings(wallInfo.OriginalWallInfo);
            }
            catch { }
        }
        /// <summary>
        /// Remove duplicate openings. One part of an opening is linked to the host object which has a type identical 
        /// to host object being splited.
        /// This method simply using removes those parts with link to the wall having an identical type
        /// </summary>
        public void RemoveOpeningsWithDifferentHost()
        {
            try
            {
                OriginalWallInfo.RemoveOpeningsWithDifferentHost();
            }
            catch { }
        }
        /// <summary>
        /// Hands the document to OriginalWallInfo for its re-insert check, and suppresses any
        /// exception.
        /// </summary>
        public void CheckAndRemoveOpeningsForReinsert(Document doc)
        {
            try
            {
                OriginalWallInfo.CheckAndRemoveOpeningsForReinsert(doc);
            }
            catch { }
        }

        /// <summary>
        /// Returns a copy of the profile curve, raised by the WALL_BASE_OFFSET value. For example,
        /// an offset of 2 raises every point's Z by 2. If the lookup fails, is missing, or the
        /// value can't be cast to double, the unmoved copy is returned instead.
        /// </summary>
        public Curve GetLocationCurveByBaseOffset()
        {
            Curve newC = WallProfile.ProfileCurve.Clone();
            try
            {
                newC = newC.CreateTransformed(Transform.CreateTranslation((XYZ.BasisZ * (double)this[BuiltInParameter.WALL_BASE_OFFSET].Value)));
            }
            catch(Exception)
            {
                newC = WallProfile.ProfileCurve.Clone();
            }
            return newC;
        }
        /// <summary>
        /// An end counts as an L connection when any wall connected there is a FillWallGap
        /// connection or is flagged IsLConnection. Any other end value, such as Unknown, gives
        /// false. WallInfoProvider fills these lists only for walls whose top is attached, so for
        /// other walls this stays false unless the lists are assigned elsewhere.
        /// </summary>
        public bool IsLConnectionOnEnd(WallEndType end)
        {
            bool isLConnection = false;
            try
            {
                switch (end)
                {
                    case WallEndType.Start:
                        if(!ConnectingWallsOnStart.IsNullOrEmptyIList())
                            if(ConnectingWallsOnStart.Any(x => x.ConnectionType == WallConnectionType.FillWallGap || x.IsLConnection))
                                isLConnection = true;
                        break;
                    case WallEndType.End:
                        if (!ConnectingWallsOnEnd.IsNullOrEmptyIList())
                            if (ConnectingWallsOnEnd.Any(x => x.ConnectionType == WallConnectionType.FillWallGap || x.IsLConnection))
                                isLConnection = true;
                        break;
                }
            }
            catch(Exception)
            {

            }
            return isLConnection;
        }
        /// <summary>
        /// Smart wall splitting algorithm automatically creates walls from split segments.
        /// There are some complications overlooked. Smart wall splitting method made disallowed.
        /// All wall possessing a L connection allowed to have a split on the end.
        /// Attached height and L connection on the end are not allowed together.
        /// This method checks if conditions mentioned above are not violated.
        /// </summary>
        public bool IsConnectionAllowedOnEndByIsAttachedAndConnectingWalls(WallEndType end, Classes.SplitWalls.WallSplitInfo splitInfo)
        {
            // The end is refused only when all three conditions hold. The wall's top is attached.
            // That end has an L connection. At least one top-side curve of the split profile is
            // not parallel to PV.Right, in either direction, within 0.0001. A null ProfileByV, or
            // any exception, gives true.
            bool isConnectionAllowedOnEnd = true;
            try
            {
                if(splitInfo.ProfileByV != null)
                {
                    if(IsTopAttached && IsLConnectionOnEnd(end) && splitInfo?.ProfileByV?.TopSide?.Any(c => !c.Direction().AreEqualInAnyDirection(splitInfo.ProfileByV.PV.Right, 0.0001)) == true)
                        isConnectionAllowedOnEnd = false;
                }
            }
            catch(Exception)
            {

            }
            return isConnectionAllowedOnEnd;
        }
    }
}
