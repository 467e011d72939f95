/*
 * Groups five curves: a left and a right Reminder for each of two lines, plus the
 * IntersectionLine.
 */
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.Classes.WallInserts
{
    internal class LineIntersectionResult
    {
        public Curve Line1LeftReminder { get; set; }
        
        public Curve Line1RightReminder { get; set; }

        public Curve Line2LeftReminder { get; set; }
        
        public Curve Line2RightReminder { get; set; }

        public Curve IntersectionLine { get; set; }
    }
}
