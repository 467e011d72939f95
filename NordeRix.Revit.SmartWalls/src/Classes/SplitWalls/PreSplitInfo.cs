/*
 * Holds what one planned wall piece needs before a split and turns it into that piece's new
 * profile. This covers the two bounding grid planes, the wall profile, the strip corners between
 * the grids and the gap distances. CalculateNewProfile needs StraightWallProfile and
 * PolygonBetweenGrids to be set first. It returns null when any step throws, and an empty
 * CurveArray when the strip misses the profile.
 */
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry.Polygons;
using NordeRix.Geometry.Polygons.PolygonCut;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using System.Collections.Generic;
using System.Windows;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.GeometryAnalyzer.ValueObjects;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class   PreSplitInfo
    {
        public CurveArray CalculateNewProfile()
        {
            try
            {
                // The strip and the original profile are flattened with the same transform, so
                // their intersection is taken in one 2D space. CalucateProfileFromPolygon then
                // maps the result back with that same transform.
                Transform XYTransform = PolygonExtraction.GetTransform(_straightWallProfile.ProfilePlane);
                Polygon stripPolygon = PolygonExtraction.GetPolygon(PolygonBetweenGrids, XYTransform);
                Polygon originalPolygon = PolygonUtil.GetProfilePolygon(_straightWallProfile.Profile, _straightWallProfile.ProfilePlane, XYTransform);
                Polygon intersectionPolygon = stripPolygon.Clip(GpcOperation.gpcIntersection, originalPolygon);

                return PolygonExtraction.CalucateProfileFromPolygon(_straightWallProfile, XYTransform, intersectionPolygon);
            }
            catch
            {
            }
            return null;
        }

        private List<XYZ> _polygonBetweenGrids;
        private GridPlane _gp0;
        private GridPlane _gp1;
        private StraightWallProfile _straightWallProfile;
        private SplitWallsConfig _splitConfig;

        private double _gapDistance;
        private double _gapDistanceHorizontal;

        public List<XYZ> PolygonBetweenGrids { get => _polygonBetweenGrids; set => _polygonBetweenGrids = value; }
        public GridPlane Gp0 { get => _gp0; set => _gp0 = value; }
        public GridPlane Gp1 { get => _gp1; set => _gp1 = value; }
        public StraightWallProfile StraightWallProfile { get => _straightWallProfile; set => _straightWallProfile = value; }
        public Curve ArcWallNewLocation { get; set; }
        public double GapDistance { get => _gapDistance; set => _gapDistance = value; }
        public double GapDistanceHorizontal { get => _gapDistanceHorizontal; set => _gapDistanceHorizontal = value; }
        public ProfileByVectors ProfileByV { get; set; }

        public bool IsGapWall { get; set; }
    }
}
