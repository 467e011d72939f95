namespace NordeRix.Revit.SmartWalls.Classes.DTO
{
    using System;
    using System.Linq;

    /// <summary>
    /// The end interlock settings class.
    /// </summary>
    public class EndInterlockSettings
    {
        /// <summary>
        /// Gets or sets the height for first tooth.
        /// </summary>
        public double TopToothHeight { get; set; }

        /// <summary>
        /// Gets or sets the length for first tooth.
        /// </summary>
        public double TopToothLength { get; set; }

        /// <summary>
        /// Gets or sets the initial gap from start of the wall in profile plane normal dircetion.
        /// </summary>
        public double VerticalGap { get; set; }

        /// <summary>
        /// Gets or sets the initial horizontal gap in profile plane.
        /// </summary>
        public double HorizontalGap { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public InterlockType Type { get; set; }
    }
}
