using NordeRix.Geometry.Extentions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using NordeRix.Geometry.Extentions.Profile;
using Autodesk.Revit.DB.Architecture;

namespace NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces
{
    /// <summary>
    /// Should hold wall profile.
    /// </summary>
    public interface IWallProfile
    {
        /// <summary>
        /// As wall profile normal
        /// </summary>
        XYZ Normal { get; set; }

        /// <summary>
        /// The same wall profile in its ProfileByVectors form, alongside the curve properties
        /// below.
        /// </summary>
        ProfileByVectors ProfileByVectors { get; set; }
        /// <summary>
        /// Wall profile curve as per its location line (external, internal, center)
        /// </summary>
        Curve ProfileCurve { get; set; }
        /// <summary>
        /// Wall profile curve by internal location line parameter
        /// </summary>
        Curve ProfileCurveByLocationLineParam { get; set; }
        /// <summary>
        /// Wall profile curve internal
        /// </summary>
        Curve ProfileCurveInternal { get; set; }
        /// <summary>
        /// Wall profile curve external
        /// </summary>
        Curve ProfileCurveExternal { get; set; }

    }
}
