using System.Collections.Generic;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
    /// <summary>
    /// Should provide functionality for restoring inserts.
    /// </summary>
    public interface IWallInsertsRestorer
    {
        /// <summary>
        /// Should restore inserts given wallInfo.
        /// </summary>
        /// <param name="wallInfo">See <see cref="WallInfo" />.</param>
        /// <param name="splits">See <see cref="WallSplitResult" />.</param>
        List<RestoredFamilyInstance> RestoreInserts(WallInfo wallInfo, List<WallSplitResult> splits);

        /// <summary>
        /// Should restore voids: new voids by restored inserts.
        /// </summary>
        /// <param name="restoredInserts">See <see cref="RestoredFamilyInstance" />.</param>
        void AddVoidCuts(List<RestoredFamilyInstance> restoredInserts);
    }
}
