/*
 * Works out the corners of the strip cut between two grid planes and the signed length of wall
 * that such a cut leaves. GetPolygonBetweenGrids and GetPolygonBetweenHorizontalGridPlanes each
 * return four points, or an empty list on error. Their points come in an order that
 * PolygonExtraction.GetPolygon later reorders into a closed rectangle. GetSplittedWallLength
 * measures the piece, and the vertical-grid method hands that value back through its out
 * parameter.
 */
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public static class  PolygonRevit
    {
        /// <summary>
        /// Works like PolygonExtraction.GetPolygonBetweenGrids with three differences: it moves
        /// each end inward by half the gap, it returns untransformed points in the order gp0Plus,
        /// gp0Minus, gp1Plus, gp1Minus, and it leaves the length check to the caller.
        /// splittedWallLength stays -1 if a step throws before the length is measured, and any
        /// exception leaves the list empty.
        /// </summary>
        public static List<XYZ> GetPolygonBetweenGrids(StraightWallProfile straightWallProfile,GridPlane gp0, GridPlane gp1, double gap, out double splittedWallLength)
        {
            splittedWallLength = -1;
            var result = new List<XYZ>();
            try
            {
                XYZ gp0pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp0.GridsPlane.Origin);
                XYZ gp1pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp1.GridsPlane.Origin);

                gp0pp = PointUtils.GetXYZWithZ(gp0pp, 0);
                gp1pp = PointUtils.GetXYZWithZ(gp1pp, 0);
                XYZ wVector = VectorUtils.GetVectorOfCurve(straightWallProfile.ProfileCurve);
                // With a gap of 0.2 each end moves 0.1, so two neighbouring pieces that share a
                // grid and the same gap end up 0.2 apart.
                gp0pp += wVector * gap/ 2;
                gp1pp += wVector.Negate() * gap/ 2;

                //we calucalte the wall length here for avoding malformed walls
                splittedWallLength = GetSplittedWallLength(straightWallProfile.WallElement, gp0, gp1, gp0pp, gp1pp);

                XYZ gp0PlusInf = PointUtils.GetXYZWithZ(gp0pp, 1000);
                XYZ gp0MinusInf = PointUtils.GetXYZWithZ(gp0pp, -1000);
                XYZ gp1PlusInf = PointUtils.GetXYZWithZ(gp1pp, 1000);
                XYZ gp1MinusInf = PointUtils.GetXYZWithZ(gp1pp, -1000);
                result = new List<XYZ>() { gp0PlusInf, gp0MinusInf, gp1PlusInf, gp1MinusInf };
            }
            catch { }
            return result;



        }
        /// <summary>
        /// Returns the distance between the two cut points, or 0 on any exception. The distance is
        /// negative when VectorUtils.GetVector from the first point to the second differs from the
        /// wall's curve vector. A grid plane flagged IsWallEndPlane is replaced by whichever end of
        /// the location curve lies nearer its point, so the gap shift is lost at that end. For a
        /// wall from (0,0) to (10,0), with gp0 an end plane at (0.1,0) and gp1 at (6,0), the length
        /// is 6.
        /// </summary>
        public static double GetSplittedWallLength(Wall wall, GridPlane gp0, GridPlane gp1, XYZ gp0Any, XYZ gp1Any)
        {
            double splittedWallLength = 0;
            try
            {
                Curve originalCurveWithoutUpdatingDocument = LocationUtils.GetLocationCurveCurveAsCopy(wall);
                XYZ wallVector = VectorUtils.GetVectorOfCurve(originalCurveWithoutUpdatingDocument);

                if (gp0.IsWallEndPlane || gp1.IsWallEndPlane)
                {
                    XYZ gp0endpointandtffzero = gp0Any;
                    XYZ gp1endpointandtffzero = gp1Any;

                    if (gp0.IsWallEndPlane)
                    {
                        var startz = PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(originalCurveWithoutUpdatingDocument, 0), 0);
                        var endz = PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(originalCurveWithoutUpdatingDocument, 1), 0);
                        if (startz.DistanceTo(gp0Any) < endz.DistanceTo(gp0Any))
                            gp0endpointandtffzero = startz;
                        else
                            gp0endpointandtffzero = endz;

                    }
                    if (gp1.IsWallEndPlane)
                    {
                        var startz = PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(originalCurveWithoutUpdatingDocument, 0), 0);
                        var endz = PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(originalCurveWithoutUpdatingDocument, 1), 0);
                        if (startz.DistanceTo(gp1Any) < endz.DistanceTo(gp1Any))
                            gp1endpointandtffzero = startz;
                        else
                            gp1endpointandtffzero = endz;
                    }
                    splittedWallLength = gp0endpointandtffzero.DistanceTo(gp1endpointandtffzero);

                    if (!wallVector.IsAlmostEqualTo(
                        VectorUtils.GetVector(gp0endpointandtffzero, gp1endpointandtffzero)))
                        splittedWallLength = -splittedWallLength;
                }
                else
                {
                    splittedWallLength = gp0Any.DistanceTo(gp1Any);
                    if (!wallVector.IsAlmostEqualTo(
                       VectorUtils.GetVector(gp0Any, gp1Any)))
                        splittedWallLength = -splittedWallLength;
                }

            }
            catch
            {

            }
            return splittedWallLength;
        }

        /// <summary>
        /// For horizontal grid planes the strip runs along the wall: each grid origin is extended
        /// 1000 units both ways along the profile curve's Direction(), and Z is not flattened. The
        /// order gp1Minus, gp0Minus, gp1Plus, gp0Plus becomes a closed rectangle once GetPolygon
        /// takes it as 0, 1, 3, 2. Errors are logged and give an empty list.
        /// </summary>
        public static List<XYZ> GetPolygonBetweenHorizontalGridPlanes(StraightWallProfile straightWallProfile, GridPlane gp0, GridPlane gp1)
        {
            var result = new List<XYZ>();
            try
            {

                Curve clonedProfileCurve = straightWallProfile.ProfileCurve.Clone();
                XYZ gp0pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp0.GridsPlane.Origin);
                XYZ gp1pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp1.GridsPlane.Origin);

                XYZ gp0MinusInf = gp0pp + (clonedProfileCurve.Direction().Negate() * 1000);
                XYZ gp1MinusInf = gp1pp + (clonedProfileCurve.Direction().Negate() * 1000);
                XYZ gp0PlusInf = gp0pp + (clonedProfileCurve.Direction() * 1000);
                XYZ gp1PlusInf = gp1pp + (clonedProfileCurve.Direction() * 1000);

                result = new List<XYZ>() { gp1MinusInf, gp0MinusInf, gp1PlusInf, gp0PlusInf };
            }
            catch (System.Exception ex)
            {
                FileLogigng.WriteLine("GetPolygonBetweenGridPlanes unexpected error", ex, FileLogigng.LogLevel.Error);
            }
            return result;
        }
    }
}
