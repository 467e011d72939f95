using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;

namespace NordeRix.Revit.Extentions.BID.WallJoins
{
    public static class WallConnections
    {
        /// <summary>
        /// The walls Revit joins at the end: one whose end meets it in line is an inline
        /// connection, at an angle an L connection, and one whose side it meets a T connection.
        /// </summary>
        public static List<WallsToConnectJoin> InvestigateWallsConnectionsOneEnd(Wall wall, WallEndType end)
        {
            var connections = new List<WallsToConnectJoin>();
            if (!(wall.Location is LocationCurve location) || (end != WallEndType.Start && end != WallEndType.End))
            {
                return connections;
            }
            Curve curve = location.Curve;
            XYZ point = curve.GetEndPoint((int)end);
            XYZ direction = curve.ComputeDerivatives((int)end, true).BasisX.Normalize();
            foreach (Element element in location.get_ElementsAtJoin((int)end))
            {
                if (!(element is Wall other) || other.Id == wall.Id || !(other.Location is LocationCurve otherLocation))
                {
                    continue;
                }
                Curve otherCurve = otherLocation.Curve;
                XYZ flat = new XYZ(point.X, point.Y, otherCurve.GetEndPoint(0).Z);
                WallEndType nearEnd = WallUtilities.GetWallEndFromClickedPoint(other, flat);
                if (otherCurve.GetEndPoint((int)nearEnd).DistanceTo(flat) <= (wall.Width + other.Width) / 2)
                {
                    XYZ otherDirection = otherCurve.ComputeDerivatives((int)nearEnd, true).BasisX.Normalize();
                    bool inline = direction.CrossProduct(otherDirection).GetLength() < 1e-6;
                    connections.Add(new WallsToConnectJoin(other, nearEnd, inline ? WallConnectionType.InlineConnection : WallConnectionType.Undefined, !inline));
                }
                else
                {
                    connections.Add(new WallsToConnectJoin(other, WallEndType.Unknown, WallConnectionType.TConnection, false));
                }
            }
            return connections;
        }
    }
}
