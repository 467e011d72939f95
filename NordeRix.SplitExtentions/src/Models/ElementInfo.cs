using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.SplitExtentions.Models
{
    /// <summary>What the split point providers know of an element: its curves, inserts, gap and spacing.</summary>
    public class ElementInfo
    {
        public List<HostInsert> Inserts { get; set; } = new List<HostInsert>();

        public Curve ProfileCurveByLocationLineParam { get; set; }

        public Curve ProfileCurve { get; set; }

        public XYZ ProfileCurveDirection { get; set; }

        public XYZ ProfileCurveDirectionNegate { get; set; }

        public double SplitGap { get; set; }

        public double Spacing { get; set; }

        public double MinElementLength { get; set; }

        public bool FitOpeningsInSplitSegments { get; set; }

        /// <summary>The element is flipped: its start and end seen from its exterior side are its location line's.</summary>
        public bool IsFlipped { get; set; }

        public Plane FrontPlane { get; set; }

        public Plane BottomPlane { get; set; }
    }
}
