/*
 * Converts between wall profiles in 3D and flat 2D polygons so that a strip between grids can be
 * clipped against a wall's profile. GetTransform builds a rotation that lays a profile plane flat.
 * GetPolygon and GetPolygonBetweenGrids use that transform to turn four corner points into one
 * rectangular contour. CalucateProfileFromPolygon applies the inverse of the same transform to
 * turn a clipped polygon back into lines on the profile plane. The same Transform has to be used
 * in both directions, otherwise the rebuilt lines land away from the wall.
 */
using NordeRix.Geometry.Polygons.PolygonCut;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Geometry.Polygons;
using NordeRix.LoggingUtility;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class  PolygonExtraction
    {
        #region GetPolygon
        /// <summary>
        /// Expects at least four corners, with corners 0 and 1 on one side of the strip and 2 and 3
        /// on the opposite side, as PolygonRevit returns them. Only the first four are read, and
        /// fewer throw. The list is copied first, so the caller's list keeps its original points.
        /// </summary>
        public static Polygon GetPolygon(List<XYZ> cornerPoints, Transform XYTransform)
        {
            List<XYZ> XYZPolygonTransformed = new List<XYZ>();
            XYZPolygonTransformed.AddRange(cornerPoints);

			Polygon stripPolygon = new Polygon();
			List<Vertex> vertices = new List<Vertex>();

			// The rotation from GetTransform lays the plane flat, but it pivots at z = 0 below the
			// plane origin, so the transformed points can still sit at some height.
			XYZPolygonTransformed[0] = XYTransform.OfPoint(XYZPolygonTransformed[0]);
			XYZPolygonTransformed[1] = XYTransform.OfPoint(XYZPolygonTransformed[1]);
			XYZPolygonTransformed[2] = XYTransform.OfPoint(XYZPolygonTransformed[2]);
			XYZPolygonTransformed[3] = XYTransform.OfPoint(XYZPolygonTransformed[3]);


			// Projecting onto the XY plane drops every corner to z = 0 so that only X and Y carry
			// meaning in the vertices.
			Plane XYPlane = PlaneUtils.NewPlane(XYZ.BasisX, XYZ.BasisY, XYZ.Zero);
			XYZPolygonTransformed[0] = ProjectionUtils.PointProjectionOnPlane(XYPlane, XYZPolygonTransformed[0]);
			XYZPolygonTransformed[1] = ProjectionUtils.PointProjectionOnPlane(XYPlane, XYZPolygonTransformed[1]);
			XYZPolygonTransformed[2] = ProjectionUtils.PointProjectionOnPlane(XYPlane, XYZPolygonTransformed[2]);
			XYZPolygonTransformed[3] = ProjectionUtils.PointProjectionOnPlane(XYPlane, XYZPolygonTransformed[3]);

			// Vertices are taken in the order 0, 1, 3, 2 so that the contour walks around the
			// rectangle; the input order would make it cross itself. For example, {gp0Plus,
			// gp0Minus, gp1Plus, gp1Minus} becomes gp0Plus, gp0Minus, gp1Minus, gp1Plus.
			vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[0].X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[0].Y)));
			vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[1].X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[1].Y)));
			vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[3].X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[3].Y)));
			vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[2].X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(XYZPolygonTransformed[2].Y)));

			VertexList vv = new VertexList();
			vv.NofVertices = vertices.Count;
			vv.Vertex = vertices.ToArray();
			stripPolygon.AddContour(vv, false);
			return stripPolygon;
		}
        #endregion GetPolygon
        #region GetPolygonBetweenGrids

        /// <summary>
        /// Builds the strip between two grid planes, pulled inward by the wall type's gap at each
        /// end. It returns an empty polygon marked invalid when the piece is not longer than
        /// MinLengthOfWall, or when any step throws.
        /// </summary>
        public static Polygon GetPolygonBetweenGrids(
            StraightWallProfile straightWallProfile,
            Transform XYTransform,
            GridPlane gp0,
            GridPlane gp1,
            SplitWallsConfig splitConfig
            )
        {
            Polygon stripPolygon = new Polygon();
            try
            {
                // Both grid origins are dropped onto the wall's profile plane and then flattened
                // to z = 0, which gives two points on the wall line in plan.
                XYZ gp0pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp0.GridsPlane.Origin);
                XYZ gp1pp = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, gp1.GridsPlane.Origin);

                gp0pp = PointUtils.GetXYZWithZ(gp0pp, 0);
                gp1pp = PointUtils.GetXYZWithZ(gp1pp, 0);
                // Each end moves inward by the full gap along the wall's curve vector, whereas
                // PolygonRevit.GetPolygonBetweenGrids moves each end by half. With a gap of 0.5
                // along +X, ends at x = 0 and x = 10 become 0.5 and 9.5.
                var gap = splitConfig.GetWallTypeGap(straightWallProfile.WallElement);
                XYZ wVector = VectorUtils.GetVectorOfCurve(straightWallProfile.ProfileCurve);
                gp0pp += wVector * gap;
                gp1pp += wVector.Negate() * gap;

                //we calucalte the wall length here for avoding malformed walls
                double splittedWallLength = PolygonRevit.GetSplittedWallLength(straightWallProfile.WallElement, gp0, gp1, gp0pp, gp1pp);

                // GetSplittedWallLength gives a negative length when the points run against the
                // wall direction and 0 when it fails. Whenever MinLengthOfWall is zero or more,
                // both cases fall into the invalid branch.
                if (splittedWallLength > splitConfig.MinLengthOfWall)
                {
                    // Each end becomes a vertical edge from z = -1000 to z = 1000, so the later
                    // intersection with the profile sets the real top and bottom. After the
                    // transform, that vertical span lies in the XY plane.
                    XYZ gp0PlusInf = PointUtils.GetXYZWithZ(gp0pp, 1000);
                    XYZ gp0MinusInf = PointUtils.GetXYZWithZ(gp0pp, -1000);
                    XYZ gp1PlusInf = PointUtils.GetXYZWithZ(gp1pp, 1000);
                    XYZ gp1MinusInf = PointUtils.GetXYZWithZ(gp1pp, -1000);

                    List<Vertex> vertices = new List<Vertex>();
                    gp0PlusInf = XYTransform.OfPoint(gp0PlusInf);
                    gp0MinusInf = XYTransform.OfPoint(gp0MinusInf);
                    gp1PlusInf = XYTransform.OfPoint(gp1PlusInf);
                    gp1MinusInf = XYTransform.OfPoint(gp1MinusInf);

                    // The order gp0Plus, gp0Minus, gp1Minus, gp1Plus walks around the strip.
                    // Unlike GetPolygon, there is no projection onto the XY plane here, so Z is
                    // simply dropped.
                    vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp0PlusInf.X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp0PlusInf.Y)));
                    vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp0MinusInf.X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp0MinusInf.Y)));
                    vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp1MinusInf.X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp1MinusInf.Y)));
                    vertices.Add(new Vertex(NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp1PlusInf.X), NordeRix.Utilities.DoubleUtilities.RoundTruncateSplitWall(gp1PlusInf.Y)));
                    VertexList vv = new VertexList();
                    vv.NofVertices = vertices.Count;
                    vv.Vertex = vertices.ToArray();
                    stripPolygon.AddContour(vv, false);
                }
                else
                {
                    stripPolygon.IsValid = false;
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
                stripPolygon.IsValid = false;
            }
            return stripPolygon;
        }

        #endregion GetPolygonBetweenGrids
        #region CalucateProfileBetweenGrids

        /// <summary>
        /// Rebuilds a closed loop of lines on the wall's profile plane from a clipped 2D polygon.
        /// When the polygon has no contours, it returns an empty CurveArray.
        /// </summary>
        public static CurveArray CalucateProfileFromPolygon(StraightWallProfile straightWallProfile, Transform XYTransform, Polygon intersectionPolygon)
        {
            CurveArray profile = new CurveArray();
            if (intersectionPolygon.NofContours > 0)
            {
                VertexList vv = intersectionPolygon.Contour[0];
                VertexList newpolygon = new VertexList();


                List<Vertex> uniqueVertexPoints = new List<Vertex>();
                // Vertices of every contour are merged into one list in first-seen order, dropping
                // any point whose X and Y both match an earlier one under IsDoublesEqual. A
                // closing copy of a contour's first point is removed this way, and extra contours
                // are folded into the same single loop.
                for (int i = 0; i < intersectionPolygon.NofContours; i++)
                {
                    VertexList vx = intersectionPolygon.Contour[i];
                    for (int j = 0; j < vx.Vertex.Length; j++)
                    {
                        if (!uniqueVertexPoints.Any(x => x.X.IsDoublesEqual(vx.Vertex[j].X) && x.Y.IsDoublesEqual(vx.Vertex[j].Y)))
                            uniqueVertexPoints.Add(vx.Vertex[j]);
                    }
                }

                vv = new VertexList();

                vv.Vertex = uniqueVertexPoints.ToArray();
                vv.NofVertices = uniqueVertexPoints.Count;
                for (int j = 0; j < vv.NofVertices; j++)
                {
                    // k wraps to 0 on the last vertex, which closes the loop. With four vertices
                    // A, B, C, D the lines are AB, BC, CD and DA.
                    int k = (j + 1) % vv.NofVertices;
                    Vertex vertex0 = vv.Vertex[j];
                    Vertex vertex1 = vv.Vertex[k];
                    XYZ p1 = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, new XYZ(vertex0.X, vertex0.Y, 0));
                    XYZ p2 = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, new XYZ(vertex1.X, vertex1.Y, 0));
                    p1 = new XYZ(vertex0.X, vertex0.Y, 0);
                    p2 = new XYZ(vertex1.X, vertex1.Y, 0);

                    // The inverse transform carries the flat points back to where the profile
                    // plane sits. The projection then removes any offset left over from rounding
                    // or from flattening to z = 0.
                    p1 = XYTransform.Inverse.OfPoint(p1);
                    p2 = XYTransform.Inverse.OfPoint(p2);


                    p1 = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, p1);
                    p2 = ProjectionUtils.PointProjectionOnPlane(straightWallProfile.ProfilePlane, p2);
                    profile.Append(LineUtils.NewLineBound(p1, p2));
                }

                CurveArray newProfileJoined = new CurveArray();
                // When IsCurveArrayRectangleAndJoinSegments reports a rectangle, or fills
                // newProfileJoined with any curve, the joined array replaces the raw loop;
                // otherwise the per-vertex lines are returned.
                if (BaseProfileManager.IsCurveArrayRectangleAndJoinSegments(ref profile, ref newProfileJoined))
                    profile = newProfileJoined;

                if (newProfileJoined.Size > 0)
                    profile = newProfileJoined;
            }
            return profile;
        }
        /// <summary>
        /// Performs the same conversion as the overload above, for callers that hold only the
        /// profile plane rather than a StraightWallProfile.
        /// </summary>
        public static CurveArray CalucateProfileFromPolygon(Plane profilePlane, Transform XYTransform, Polygon intersectionPolygon)
        {
            CurveArray profile = new CurveArray();
            if (intersectionPolygon.NofContours > 0)
            {
                var vv = intersectionPolygon.Contour[0];
                VertexList newpolygon = new VertexList();


                List<Vertex> uniqueVertexPoints = new List<Vertex>();
                for (int i = 0; i < intersectionPolygon.NofContours; i++)
                {
                    VertexList vx = intersectionPolygon.Contour[i];
                    for (int j = 0; j < vx.Vertex.Length; j++)
                    {
                        if (!uniqueVertexPoints.Any(x => x.X.IsDoublesEqual(vx.Vertex[j].X) && x.Y.IsDoublesEqual(vx.Vertex[j].Y)))
                            uniqueVertexPoints.Add(vx.Vertex[j]);
                    }
                }

                vv = new VertexList();

                vv.Vertex = uniqueVertexPoints.ToArray();
                vv.NofVertices = uniqueVertexPoints.Count;
                for (int j = 0; j < vv.NofVertices; j++)
                {
                    int k = (j + 1) % vv.NofVertices;
                    Vertex vertex0 = vv.Vertex[j];
                    Vertex vertex1 = vv.Vertex[k];
                    XYZ p1 = ProjectionUtils.PointProjectionOnPlane(profilePlane, new XYZ(vertex0.X, vertex0.Y, 0));
                    XYZ p2 = ProjectionUtils.PointProjectionOnPlane(profilePlane, new XYZ(vertex1.X, vertex1.Y, 0));
                    p1 = new XYZ(vertex0.X, vertex0.Y, 0);
                    p2 = new XYZ(vertex1.X, vertex1.Y, 0);

                    p1 = XYTransform.Inverse.OfPoint(p1);
                    p2 = XYTransform.Inverse.OfPoint(p2);


                    p1 = ProjectionUtils.PointProjectionOnPlane(profilePlane, p1);
                    p2 = ProjectionUtils.PointProjectionOnPlane(profilePlane, p2);
                    profile.Append(LineUtils.NewLineBound(p1, p2));
                }

                CurveArray newProfileJoined = new CurveArray();
                if (BaseProfileManager.IsCurveArrayRectangleAndJoinSegments(ref profile, ref newProfileJoined))
                    profile = newProfileJoined;

                if (newProfileJoined.Size > 0)
                    profile = newProfileJoined;
            }
            return profile;
        }

        #endregion CalucateProfileBetweenGrids
        #region GetTransform

        /// <summary>
        /// Builds the rotation that turns the plane's normal onto +Z, so points in the plane can be
        /// read as X and Y. A vertical plane with normal (0, 1, 0) gives an angle of π/2 and an
        /// axis of (1, 0, 0), which turns the normal to (0, 0, 1).
        /// </summary>
        public static Transform GetTransform(Plane plane)
        {
            Transform transform;
            double radAngle = XYZ.BasisZ.AngleTo(plane.Normal);
            // A horizontal plane needs no rotation.
            if (radAngle.IsDoublesEqual(0)) transform = Transform.Identity;
            else
            {
                // A normal of -Z makes the cross product zero, so the π case rotates about X
                // instead. The pivot is the plane origin at z = 0, so rotated points may end up at
                // any height.
                transform = Transform.CreateRotationAtPoint(
                    radAngle.IsDoublesEqual(Math.PI) ? XYZ.BasisX : plane.Normal.CrossProduct(XYZ.BasisZ),
                    radAngle,
                    new XYZ(plane.Origin.X, plane.Origin.Y, 0));
            }
            return transform;
        }

        #endregion GetTransform
    }
}
