/*
 * Splits the given walls into groups with one provider, then joins each group of two or more walls
 * with a chained join provider, inside one document transaction. Both providers are built from the
 * same DocumentContainer in the constructor. The transaction is committed only when the joined
 * groups yield at least one wall; otherwise Failed is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Grouping;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls
{
    public class JoinManager
    {
        private DocumentContainer _docH;
        private IValueProvider<List<Wall>, List<List<Wall>>> _grouper;
        private IValueProvider<List<Wall>, List<Wall>> _joiner;

        public JoinManager(DocumentContainer docH)
        {
            _docH = docH;
            _grouper = new GroupedWallsForJoinProvider(_docH);
            _joiner = new WallChainedJoinProviderFactory().Construct(_docH);
        }
        public Result Join(List<Wall> walls)
        {
            var groupedWalls = _grouper.Provide(walls);
            // If no group holds two or more walls, no transaction is started and Failed is
            // returned at once.
            if (groupedWalls.Any(x => x.Count > 1))
            {
                _docH.StartTransaction(Localization.GetString("cJoinWalls"));
                try
                {
                    var createdWalls = JoinGroupedWalls(groupedWalls.FindAll(x => x.Count > 1));

                    // A null list also fails this test, because null?.Count compares as false.
                    if (createdWalls?.Count > 0)
                    {
                        _docH.CommitTransaction();
                        return Result.Succeeded;
                    }
                }
                finally
                {
                    // Otherwise, or when joining throws, it is rolled back.
                    _docH.CommitTransaction(true);
                }
            }
            // Also reached after the rollback when joining created no walls.
            return Result.Failed;
        }
        private List<Wall> JoinGroupedWalls(List<List<Wall>> groupedWalls)
        {
            var createdWalls = new List<Wall>();
            foreach (var wallGroup in groupedWalls)
            {
                if (wallGroup.Count > 1)
                {                                        
                    var joinResult = _joiner.Provide(wallGroup);
                    // Null or empty join results are skipped, so the returned list is empty when
                    // no group joined.
                    if (joinResult?.Count > 0)
                    {
                        createdWalls.AddRange(joinResult);
                    }                    
                }                
            }

            return createdWalls;
        }
    }
}
