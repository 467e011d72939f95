namespace NordeRix.Revit.SmartWalls.Classes.DTO {
    using NordeRix.Revit.SmartWalls.Classes.WallJoins;
    using NordeRix.Revit.SmartWalls.Classes.WallInformation;
    using XYZ = Autodesk.Revit.DB.XYZ;
    using Solid = Autodesk.Revit.DB.Solid;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Represents the information about the ends of connected walls.
    /// </summary>
    public class ConnectedWallsEndsInfo {

        /// <summary>
        /// Gets or sets the main wall end.
        /// </summary>
        /// <value>
        /// The main wall end.
        /// </value>
        public WallEndInfo MainWall { get; set; }

        /// <summary>
        /// Gets or sets the end of the connected wall.
        /// </summary>
        /// <value>
        /// The end of the connected wall.
        /// </value>
        public WallEndInfo ConnectedWall { get; set; }
    }
}
