using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.GlobalConstants;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Repository.Helpers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.SplitExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Revit.FramingExtensions4D.ExtensionMethods;
using NordeRix.Revit.SmartWalls.BuisnessLogic.Providers;
using NordeRix.Common.Extensions;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Persistance.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Utilities;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
    /// <summary>
    /// Splits each door's host wall at the door's sides and, where enough wall is left above the
    /// door, above it. The result succeeds when any wall was split.
    /// </summary>
    public class WallsSplitterAroundDoor
    {
        private DocumentContainer _docH;
        private AroundDoorSplitSettings _splitSettings;
        private Common.ValueProviders.Interfaces.IValueProvider<Wall, WallInfo> _wallInfoProvider;
        private List<Level> _allLevels;
        private IWallInsertsRestorer _insertsRestorer;
        private Providers.WallSplitInfoProvider.Providers.HorizontalWallSplitInfoProvider _wallSplitInfoProvider;
        private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;

        /// <summary>
        /// Settings are read once here, so a settings change takes effect only for a new instance.
        /// </summary>
        public WallsSplitterAroundDoor(DocumentContainer docH)
        {
            _docH = docH;
            _wallInfoProvider = new WallInfoProvider(_docH, true);
            _insertsRestorer = new HorizontallySplitedWallInsertsRestorer(_docH);
            _wallSplitInfoProvider = new Providers.WallSplitInfoProvider.Providers.HorizontalWallSplitInfoProvider(_docH);
            _wallByProfileByVectorsCreator = new WallByProfileByVectorsCreator(_docH);
            _splitSettings = DoorSplitSettingsRepositoryProvider.GetCurrentConfig();
        }

        public SplitResult SplitWalls(List<Element> openings)
        {
            SplitResult result = new SplitResult();

            try
            {
                // Each opening has its own try block, so one failing opening is logged and the
                // loop goes on to the next. A split makes the walls and their doors again under new
                // ids, so each door is looked up again where it stood.
                foreach (XYZ doorPoint in openings.Select(x => (x.Location as LocationPoint)?.Point).ToList())
                {
                    try
                    {
                        Element opening = DoorAt(doorPoint);
                        Wall wall = NordeRix.ElementUtils.CalculatedParams.GetHost(opening) as Wall;

                        // Openings whose host is missing or is not a wall are skipped.
                        if (wall == null)
                            continue;

                        WallInfo wallInfo = _wallInfoProvider.Provide(wall);
                        // The insert is matched by the opening's UniqueId. The null-conditional
                        // yields null when the provider returns no WallInfo.
                        HostInsert insert = wallInfo?.HostOpeningInserts.Find(x => x.Guid == opening.UniqueId);

                        if (insert == null)
                            continue;

                        // The narrowest band whose To takes the door's width gives the height
                        // that must stay above the door; a door wider than every band is skipped.
                        AroundDoorSplitSettingsItem item = _splitSettings.Items.OrderBy(x => x.To)
                            .FirstOrDefault(x => insert.LocationLine.Length.IsLessOrEqual(x.To));

                        if (item == null)
                            continue;

                        XYZ doorMiddle = insert.LocationLine.Evaluate(0.5, true);
                        double doorTop = BoundingBoxUtils.GetBoundingBox(opening).Max.Z;
                        double wallTop = BoundingBoxUtils.GetBoundingBox(wall).Max.Z;

                        // The wall is cut at the door's sides as by planes standing across it
                        // there, the way a split by grids cuts it.
                        List<GridPlane> sides = new List<GridPlane>();
                        for (int end = 0; end < 2; end++)
                        {
                            XYZ side = insert.LocationLine.GetEndPoint(end);
                            sides.Add(new GridPlane(Line.CreateBound(side - wall.Orientation, side + wall.Orientation)));
                        }

                        SplitResult sidesResult = new WallsSpliterBySpacingType(_docH,
                            new SplitPointsByGridsPlanesProvider(_docH, new SplitPointsByGridsProvider(sides))).SplitWalls(new List<Wall> { wall }, SpacingType.GridElements);

                        if (sidesResult.Result != Autodesk.Revit.UI.Result.Succeeded)
                            continue;

                        result.Result = Autodesk.Revit.UI.Result.Succeeded;

                        // The piece the door stands in is cut above the door only when the wall
                        // left above it is at least MinHeightAbove high.
                        if (!(wallTop - doorTop).IsMoreOrEqual(item.MinHeightAbove))
                            continue;

                        Wall doorWall = NordeRix.ElementUtils.CalculatedParams.GetHost(DoorAt(doorPoint)) as Wall;
                        WallInfo doorWallInfo = doorWall == null ? null : _wallInfoProvider.Provide(doorWall);

                        if (doorWallInfo != null)
                        {
                            new WallsSpliterHorizontallyBySpacingType(_docH).CreateSplitsForWallInfo(doorWallInfo,
                                new List<Providers.DatumPlanesByElements.HorizontalSplitDatumPlane> { new Providers.DatumPlanesByElements.HorizontalSplitDatumPlane(new XYZ(doorMiddle.X, doorMiddle.Y, doorTop)) });
                        }
                    }
                    catch (Exception exception)
                    {
                        FileLogigng.WriteLine("SplitWalls around opening unexpected error:", exception);
                    }
                }
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("SplitWalls around opening unexpected error:", exception);
            }

            return result;
        }

        private Element DoorAt(XYZ point) => new FilteredElementCollector(_docH.Doc).OfCategory(BuiltInCategory.OST_Doors).WhereElementIsNotElementType()
            .FirstOrDefault(x => (x.Location as LocationPoint)?.Point.IsAlmostEqualTo(point) == true);
    }
}
