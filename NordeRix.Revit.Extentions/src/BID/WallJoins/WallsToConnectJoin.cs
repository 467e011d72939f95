using Autodesk.Revit.DB;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;

namespace NordeRix.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// A wall joined at an end of another wall, with the end of its own that meets it (Unknown
    /// when the end meets its side).
    /// </summary>
    public class WallsToConnectJoin
    {
        public WallsToConnectJoin(Wall wall, WallEndType end, WallConnectionType connectionType, bool isLConnection)
        {
            Wall = wall;
            End = end;
            ConnectionType = connectionType;
            IsLConnection = isLConnection;
        }

        public Wall Wall { get; set; }

        public WallEndType End { get; set; }

        public WallConnectionType ConnectionType { get; set; }

        public bool IsLConnection { get; set; }
    }
}
