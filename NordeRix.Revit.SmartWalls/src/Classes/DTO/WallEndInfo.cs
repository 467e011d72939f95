namespace NordeRix.Revit.SmartWalls.Classes.DTO
{
    using NordeRix.Revit.SmartWalls.Classes.WallInformation;

    using Autodesk.Revit.DB;

    using ElementUtils.WallUtils;

    using XYZ = Autodesk.Revit.DB.XYZ;
    using Solid = Autodesk.Revit.DB.Solid;

    /// <summary>
    /// Represents information about the end of a wall.
    /// </summary>
    public class WallEndInfo {

        /// <summary>
        /// Gets or sets the current wall solid.
        /// </summary>
        /// <value>
        /// The current wall solid.
        /// </value>
        public Solid CurrentWallSolid { get; set; }

        /// <summary>
        /// Gets or sets the wi.
        /// </summary>
        /// <value>
        /// The wi.
        /// </value>
        public WallInfo Wi { get; set; }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public XYZ EndPoint { get; set; }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        /// <value>
        /// The end.
        /// </value>
        public WallEndType End { get; set; }

        /// <summary>
        /// Gets or sets the intersection point.
        /// </summary>
        /// <value>
        /// The intersection point.
        /// </value>
        public XYZ IntersectionPoint { get; set; }

        /// <summary>
        /// Gets or sets the vector from wall end.
        /// </summary>
        /// <value>
        /// The vector from wall end.
        /// </value>
        public XYZ VectorFromEnd { get; set; }

    }
}
