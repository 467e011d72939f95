/*
 * Makes split points for a wall at places set by other walls' cores. There are two sources: faces
 * of core layers picked by reference, or whole splitting walls, whose core center line is used.
 * Either Construct overload first turns each source into a line and takes that line's start point.
 * It projects this point perpendicularly onto the location line of the wall to split, and builds a
 * GridPlane across the wall there. The planes go into a SplitPointsByGridsProvider, and Provide
 * later converts a WallInfo to ElementInfo through SplitPointsProvider and asks that provider for
 * the points. A Construct call that throws logs the error and returns null, so callers must check
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance.Providers;
using NordeRix.SplitExtentions.Enums;
using NordeRix.CompoundStructureExtensions.Utilities;
using NordeRix.CompoundStructureExtensions.Classes;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    public class SplitPointByCoreFacesProvider : IValueProvider<WallInfo, List<XYZ>>
    {
        private DocumentContainer _docH;
        private SplitPointsByGridsProvider _splitPointsByGridsProvider;

        public SplitPointByCoreFacesProvider(DocumentContainer docH, SplitPointsByGridsProvider splitPointsByGridsProvider)
        {
            _docH = docH;
            _splitPointsByGridsProvider = splitPointsByGridsProvider;
        }

        /// <summary>
        /// Uses only the wall passed in and the planes fixed when this object was built.
        /// </summary>
        public List<XYZ> Provide(WallInfo wallInfo)
        {
            ElementInfo elementInfo = new SplitPointsProvider(_docH).GetElementInfoFromWallInfo(wallInfo);
            return _splitPointsByGridsProvider.Provide(elementInfo);
        }

        public static SplitPointByCoreFacesProvider Construct(DocumentContainer docH, Wall wall, List<Reference> coreFaceReferences)
        {
            SplitPointByCoreFacesProvider provider = null;
            try
            {
                SplitSettings settings = SplitSettings.Open(docH.Doc.DisplayUnitSystem);
                double gap = SplitWallsConfig.GetConfig().GetWallTypeGap(wall);

                List<GridPlane> planes = new List<GridPlane>();
                // Picked faces whose offset line does not project onto the wall to split give null
                // and are left out.
                foreach (Reference reference in coreFaceReferences)
                {
                    GridPlane gridPlane = GetGridPlaneByCoreFace(docH, reference, wall, settings, gap);
                    if (gridPlane != null)
                    {
                        planes.Add(gridPlane);
                    }
                }

                provider = new SplitPointByCoreFacesProvider(docH, new SplitPointsByGridsProvider(planes));
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("SplitPointsByGridsProvider construct unexpected error", exception);
            }

            return provider;
        }

        /// <summary>
        /// Same as the core-face overload, except that each splitting wall gives its line through
        /// its core center rather than through a picked face.
        /// </summary>
        public static SplitPointByCoreFacesProvider Construct(DocumentContainer docH, Wall wall, List<Wall> splittingWalls)
        {
            SplitPointByCoreFacesProvider provider = null;
            try
            {
                SplitSettings settings = SplitSettings.Open(docH.Doc.DisplayUnitSystem);
                double gap = SplitWallsConfig.GetConfig().GetWallTypeGap(wall);

                List<GridPlane> planes = new List<GridPlane>();
                foreach (Wall splittingWall in splittingWalls)
                {
                    GridPlane gridPlane = GetGridPlaneByCoreCenter(splittingWall, wall, settings, gap);
                    if (gridPlane != null)
                    {
                        planes.Add(gridPlane);
                    }
                }

                provider = new SplitPointByCoreFacesProvider(docH, new SplitPointsByGridsProvider(planes));
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("SplitPointsByGridsProvider construct unexpected error", exception);
            }

            return provider;
        }

        private static GridPlane GetGridPlaneByCoreCenter(Wall splittingWall, Wall wallToSplit, SplitSettings settings, double gap)
        {
            // Only the start point of this line is used later, to place the plane.
            Line splittingLine = SplitManager.GetCoreCenterLine(splittingWall) as Line;
            return GetGridPlaneOfWallByLine(wallToSplit, splittingLine, settings, gap);
        }

        private static GridPlane GetGridPlaneByCoreFace(DocumentContainer docH, Reference reference, Wall wallToSplit, SplitSettings settings, double gap)
        {
            // The referenced element is read as a Wall, and its core face is offset by the
            // configured distance.
            Line splittingLine = GetCoreLayerLine(docH.Doc.GetElement(reference.ElementId) as Wall, reference, settings.DistanceFromCoreFace);
            return GetGridPlaneOfWallByLine(wallToSplit, splittingLine, settings, gap);
        }

        private static GridPlane GetGridPlaneOfWallByLine(Wall wallToSplit, Line splittingLine, SplitSettings settings, double gap)
        {
            Line lin = LocationUtils.GetLocationCurveLine(wallToSplit);
            // The location line is rebuilt as a bound line between its two end points before
            // projecting onto it.
            lin = LineUtils.NewLineBound(LineUtils.GetEndPoint(lin, 0), LineUtils.GetEndPoint(lin, 1));

            XYZ start = LineUtils.GetEndPoint(splittingLine, 0);

            // A null projection means the start point has no perpendicular foot on the wall's
            // line; the plane is then skipped by Construct.
            XYZ projection = lin.GetPointProjectedPerpendicular(start);
            if (projection == null)
            {
                return null;
            }

            // The grid line is centred on the projection and spans exactly the wall width along
            // its Orientation; for width 0.3 it reaches 0.15 to each side.
            return new GridPlane(LineUtils.NewLineBound(
                projection + wallToSplit.Orientation.Negate() * wallToSplit.Width / 2.0,
                projection + wallToSplit.Orientation * wallToSplit.Width / 2.0));
        }

        private static Line GetCoreLayerLine(Wall wall, Reference reference, double offset)
        {
            CompoundStructureLayerInfo layer = GetCoreLayer(wall, reference);
            XYZ direction;
            // The line moves towards the exterior when the exterior face was picked, and towards
            // the interior otherwise.
            if (IsExteriorFacePicked(wall, reference))
            {
                direction = wall.Orientation;
            }
            else
            {
                direction = wall.Orientation.Negate();
            }

            // Shifting by half the core layer width moves the layer's center line onto the picked
            // face, and the offset moves it beyond that face; for width 0.2 and offset 0.05 the
            // shift is 0.15.
            XYZ start = LineUtils.GetEndPoint(layer.CenterCurve as Line, 0) + direction * ((layer.Layer.Width) / 2.0 + offset);
            XYZ end = LineUtils.GetEndPoint(layer.CenterCurve as Line, 1) + direction * ((layer.Layer.Width) / 2.0 + offset);

            return LineUtils.NewLineBound(start, end);
        }

        private static Line GetCoreLayerCenterLine(Wall wall, Reference reference)
        {
            return GetCoreLayer(wall, reference).CenterCurve as Line;
        }

        private static CompoundStructureLayerInfo GetCoreLayer(Wall wall, Reference reference)
        {
            // Only layers inside the core boundary are kept; the exterior pick takes the first of
            // them in GetAllLayers order, any other pick the last.
            IEnumerable<CompoundStructureLayerInfo> layers = HostObjectProfileUtilities.GetAllLayers(wall).Where(k => k.IsInCoreBoundary);
            if (IsExteriorFacePicked(wall, reference))
            {
                return layers.First();
            }

            return layers.Last();
        }

        private static bool IsExteriorFacePicked(Wall wall, Reference reference)
        {
            // A face counts as exterior only when its normal matches the wall Orientation; every
            // other face is treated as interior.
            return (wall.GetGeometryObjectFromReference(reference) as PlanarFace).FaceNormal.IsAlmostEqualTo(wall.Orientation);
        }
    }
}
