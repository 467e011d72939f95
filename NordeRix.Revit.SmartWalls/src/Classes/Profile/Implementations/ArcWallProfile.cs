/*
 * Builds the geometric profile of a wall whose location curve is an arc. Normal, ProfileCurve and
 * ProfilePlane are computed from the wall the first time they are read, then cached. InitProfile
 * must be called after the wall is set. It forces those cached values, adds planes perpendicular
 * to the arc at both ends and the interior and exterior location curves, and then chooses the
 * curve that matches the wall's location-line parameter. The parameterless constructor leaves the
 * wall unset, so WallElement must be assigned before any derived property is read.
 */
using NordeRix.CompoundStructureExtensions.Utilities;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using Autodesk.Revit.DB;
using Reference = Autodesk.Revit.DB.Reference;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.ElementUtils;
using NordeRix.Geometry.CurveGeometry;
using NordeRix.ElementUtils.ParameterUtils;

namespace NordeRix.Revit.SmartWalls.Classes.Profile.Implementations
{
    public class ArcWallProfile : IWallProfile
    {
        private Wall _wall;
        private double _width;
        private XYZ _normal;
        private CylindricalFace _profilePlane;

        /// <summary>
        /// Cached copy of the wall's location curve. It is filled on the first read of ProfileCurve
        /// unless a value has been assigned first.
        /// </summary>
        private Curve _profileCurve;


        /// <summary>
        /// Planes perpendicular to the arc at its start point (parameter 0) and end point
        /// (parameter 1), set by InitProfile.
        /// </summary>
        private Plane StartPlane { get; set; }
        private Plane EndPlane { get; set; }

        /// <summary>
        /// Location curve that matches the wall's location-line parameter. It falls back to
        /// ProfileCurve when the parameter is missing, unhandled or fails.
        /// </summary>
        public Curve ProfileCurveByLocationLineParam{ get; set; }

        public Curve ProfileCurveInternal { get; set; }

        public Curve ProfileCurveExternal { get; set; }

        public XYZ Normal
        {
            get
            {
                if (_normal == null)
                {
                    _normal = WallElement.GetHostObjectNormal();
                }

                return _normal;
            }

            set { _normal = value; }
        }

        public Curve ProfileCurve
        {
            get
            {
                if (_profileCurve == null)
                {
                    // The curve is cloned so that the cached curve is a separate Revit object from
                    // the one read off the wall.
                    _profileCurve = _wall.GetLocationCurveCurve().Clone();
                }
                return _profileCurve;
            }
            set { _profileCurve = value; }
        }

        public Wall WallElement
        {
            get { return _wall; }
            set { _wall = value; }
        }

        public CylindricalFace ProfilePlane
        {
            get
            {
                if (_profilePlane == null)
                {
                    // The cast expects an Arc. WallProfileProvider builds this class only for
                    // walls whose location curve is an Arc.
                    _profilePlane = (ProfileCurve as Arc).GetCylindricalFaceOnArc();
                }
                return _profilePlane;
            }
        }

        public ProfileByVectors ProfileByVectors { get; set; }

        public ArcWallProfile()
        {
        }

        public ArcWallProfile(Wall wall)
        {
            _wall = wall;
            _width = wall.GetThickness();
        }

        public void InitProfile()
        {
            // Reading each property triggers its lazy computation. The assignment only stores the
            // cached result back into the field.
            _normal = Normal;
            _profileCurve = ProfileCurve;
            _profilePlane = ProfilePlane;
            StartPlane = (_profileCurve as Arc).GetPerpendicularPlaneOnArcInPoint(CurveUtils.GetEndPoint(_profileCurve, 0));
            EndPlane = (_profileCurve as Arc).GetPerpendicularPlaneOnArcInPoint(CurveUtils.GetEndPoint(_profileCurve, 1));
            ProfileCurveInternal = _wall.GetWallInteriorLocationCurve();
            ProfileCurveExternal = _wall.GetWallExteriorLocationCurve();
            // Must run after ProfileCurveInternal and ProfileCurveExternal are set, because the
            // switch below hands those curves out.
            CalculateProfileSplitCurve();
        }

        private void CalculateProfileSplitCurve()
        {
            try
            {
                // This built-in parameter stores the location line as an integer, which is cast to
                // the WallLocationLine enum.
                var pl = _wall.GetParameter(BuiltInParameter.WALL_KEY_REF_PARAM);
                if (pl != null)
                {
                    var wallLCPosition = (WallLocationLine)pl.AsInteger();

                    // There is no default branch. An unmatched value leaves the property null, and
                    // the fallback below catches that.
                    switch (wallLCPosition)
                    {
                        case WallLocationLine.WallCenterline:
                            ProfileCurveByLocationLineParam = ProfileCurve;
                            break;
                        case WallLocationLine.FinishFaceExterior:
                            ProfileCurveByLocationLineParam = ProfileCurveExternal;
                            break;
                        case WallLocationLine.FinishFaceInterior:
                            ProfileCurveByLocationLineParam = ProfileCurveInternal;
                            break;
                        case WallLocationLine.CoreCenterline:
                        case WallLocationLine.CoreExterior:
                        case WallLocationLine.CoreInterior:
                            ProfileCurveByLocationLineParam = CalculateByCore(wallLCPosition);
                            break;
                    }
                }
            }
            catch
            {
            }
            
            // The empty catch swallows failures from the parameter read and from CalculateByCore,
            // so this fallback covers both the missing case and the failing case.
            if (ProfileCurveByLocationLineParam == null)
            {
                ProfileCurveByLocationLineParam = ProfileCurve;
            }
            
        }

        /// <summary>
        /// Starts from a clone of the core layer's centre curve and swaps in the interior or
        /// exterior core curve when asked. The result is always passed through
        /// GetArcInWallSideBounds before it is returned.
        /// </summary>
        private Curve CalculateByCore(WallLocationLine wallLcPosition)
        {

            var coreLayer = _wall.GetCoreLayer(true);

            var c = coreLayer.CenterCurve.Clone();

            if (wallLcPosition == WallLocationLine.CoreInterior)
            {
                c = coreLayer.GetInteriorCurve(Normal);
            }
            else if (wallLcPosition == WallLocationLine.CoreExterior)
            {
                c = coreLayer.GetExteriorCurve(Normal);
            }

            c = _wall.GetArcInWallSideBounds(c);

            return c;
        }
    }


}
