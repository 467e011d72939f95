using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;

namespace NordeRix.ElementUtils
{
    public static class WallUtilities
    {
        /// <summary>A wall along the curve; null when it can't be created.</summary>
        public static Wall NewWall(this Document doc, Curve curve, WallType type, Level level, double height, double offset, bool flip, bool structural = false)
        {
            try
            {
                return Wall.Create(doc, curve, type.Id, level.Id, height, offset, flip, structural);
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("NewWall by curve unexpected error", ex);
                return null;
            }
        }

        /// <summary>
        /// A wall of the profile, its exterior towards the orientation, flipped when flip is set;
        /// null when it can't be created.
        /// </summary>
        public static Wall NewWall(Document doc, IEnumerable<Curve> profile, WallType type, Level level, bool flip = false, XYZ orientation = null)
        {
            try
            {
                var curves = new List<Curve>(profile);
                Wall wall = Wall.Create(doc, curves, type.Id, level.Id, false, orientation ?? XYZ.BasisY);
                if (flip)
                {
                    wall.Flip();
                }
                return wall;
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("NewWall by profile unexpected error", ex);
                return null;
            }
        }

        public static void AllowWallJoinAtEnd(this Wall wall, WallEndType end, bool allow = true)
        {
            if (allow)
            {
                Autodesk.Revit.DB.WallUtils.AllowWallJoinAtEnd(wall, (int)end);
            }
            else
            {
                Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, (int)end);
            }
        }

        public static void DisallowWallJoinAtEnd(this Wall wall, WallEndType end) => Autodesk.Revit.DB.WallUtils.DisallowWallJoinAtEnd(wall, (int)end);

        public static void DisAllowWallJoins(Wall wall)
        {
            wall.DisallowWallJoinAtEnd(WallEndType.Start);
            wall.DisallowWallJoinAtEnd(WallEndType.End);
        }

        /// <summary>The end of the wall's location curve nearer to the point.</summary>
        public static WallEndType GetWallEndFromClickedPoint(Wall wall, XYZ point)
        {
            Curve curve = ((LocationCurve)wall.Location).Curve;
            return curve.GetEndPoint(0).DistanceTo(point) <= curve.GetEndPoint(1).DistanceTo(point) ? WallEndType.Start : WallEndType.End;
        }

        public static double GetThickness(this Wall wall) => wall.Width;

        /// <summary>The wall's interior face line in plan, at its location's height.</summary>
        public static Curve GetWallInteriorLocationCurve(this Wall wall) => WallCurves.Offset(WallCurves.CentreLine(wall), wall.Orientation, -wall.Width / 2);

        /// <summary>The wall's exterior face line in plan, at its location's height.</summary>
        public static Curve GetWallExteriorLocationCurve(this Wall wall) => WallCurves.Offset(WallCurves.CentreLine(wall), wall.Orientation, wall.Width / 2);

        public static XYZ GetWallEndPoint(this Wall wall, int end) => ((LocationCurve)wall.Location).Curve.GetEndPoint(end);

        /// <summary>The wall's location curve lengthened at the end (0 start, 1 end) by the length.</summary>
        public static void MakeWallLonger(this Wall wall, int end, double length)
        {
            var location = (LocationCurve)wall.Location;
            location.Curve = location.Curve.LengthenCurve(end == 0 ? length : 0, end == 1 ? length : 0);
        }

        public static void MakeWallShorter(this Wall wall, int end, double length)
        {
            MakeWallLonger(wall, end, -length);
        }
    }
}
