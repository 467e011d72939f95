/*
 * Holds a joined wall's outer profile, its opening loops and the profiles of the walls it was
 * built from. The GeneratingProfile getter merges the curves into one CurveArray on first read:
 * the Profile curves come first, then every opening loop in list order. Profile must be set before
 * that first read. The merged array is cached, so later edits to Profile or OpeningsProfiles show
 * up only after GeneratingProfile is reassigned, for example to null.
 */
using NordeRix.Geometry;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using NordeRix.ElementUtils.ParameterUtils;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;

namespace NordeRix.Revit.SmartWalls.Classes.Profile.Implementations
{
    public class JoinedStraightWallProfile : IJoinedWallProfile
    {
        private CurveArray _generatingProfile;

        public CurveArray Profile { get; set; }

        public CurveArray GeneratingProfile
        {
            get
            {
                if (_generatingProfile == null)
                {
                    _generatingProfile = new CurveArray();
                    foreach (Curve curve in Profile)
                    {
                        _generatingProfile.Append(curve);
                    }

                    foreach (CurveArray ca in OpeningsProfiles)
                    {
                        foreach (Curve curve in ca)
                        {
                            _generatingProfile.Append(curve);
                        }
                    }
                }

                return _generatingProfile;
            }
            set { _generatingProfile = value; }
        }

        /// <summary>
        /// Both lists start empty rather than null, so GeneratingProfile can loop over
        /// OpeningsProfiles without a null check.
        /// </summary>
        public List<IWallProfile> GeneratingProfiles { get; set; } = new List<IWallProfile>();

        public List<CurveArray> OpeningsProfiles { get; set; } = new List<CurveArray>();

        public ProfileByVectors ProfileByV { get; set; }

    }
}
