using NordeRix.Geometry.Extentions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces
{
    /// <summary>
    /// Should hold wall joined profile.
    /// </summary>
    public interface IJoinedWallProfile
    {
        /// <summary>
        /// Joined wall generating profiles (generating one wall profile). Used for layered walls.
        /// </summary>
        List<IWallProfile> GeneratingProfiles { get; set; }
        /// <summary>
        /// See <see cref="CurveArray"/>.
        /// </summary>
        CurveArray Profile { get; set; }       
        /// <summary>
        /// See <see cref="CurveArray"/>.
        /// </summary>
        List<CurveArray> OpeningsProfiles { get; set; }
        /// <summary>
        /// Single wall joint generating profile (if OpeningsProfiles exists, outer boundary curve +OpeningsProfiles otherwise same as Profile).
        /// </summary>
        CurveArray GeneratingProfile { get; set; }
        /// <summary>
        /// See <see cref="ProfileByVectors"/>.
        /// </summary>
        ProfileByVectors ProfileByV { get; set; }
    }
}
