using System;
using System.Collections.Generic;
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

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
    /// <summary>
    /// Reads, for each door or opening, its host wall and the wall's record of that insert. The
    /// result it returns is always the freshly created SplitResult.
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
                // loop goes on to the next.
                foreach (Element opening in openings)
                {
                    try
                    {
                        Wall wall = NordeRix.ElementUtils.CalculatedParams.GetHost(opening) as Wall;

                        // Openings whose host is missing or is not a wall are skipped.
                        if (wall == null)
                            continue;

                        WallInfo wallInfo = _wallInfoProvider.Provide(wall);
                        // The insert is matched by the opening's UniqueId. The null-conditional
                        // yields null when the provider returns no WallInfo.
                        HostInsert insert = wallInfo?.HostOpeningInserts.Find(x => x.Guid == opening.UniqueId);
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
    }
}
