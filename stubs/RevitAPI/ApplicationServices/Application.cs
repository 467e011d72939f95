// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.ApplicationServices): not Autodesk code. A
// plain, working replacement so the project's code can run without Revit; see README.md.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public double ShortCurveTolerance => Autodesk.Revit.DB.Application.ShortCurveToleranceValue;
        public string VersionNumber { get; set; } = "2024";
        public string LoginUserId { get; set; } = "";
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>Tolerances of the stand-in, shared by geometry and the application object.</summary>
    internal static class Application
    {
        /// <summary>Revit's short-curve tolerance in feet (about 0.8 mm).</summary>
        internal const double ShortCurveToleranceValue = 0.00256;
    }
}
