/*
 * Data passed into and out of the interlocking rules. A rule receives the walls and a work mode.
 * It returns the walls it updated, each paired with its source info and applied settings.
 */
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking
{
    public class InterlockingRuleArgs
    {
        public InterlockUpdateType WorkMode { get; set; }
        public List<WallInfo> Walls { get; private set; }
        /// <summary>
        /// WorkMode keeps its default enum value when this constructor is used.
        /// </summary>
        public InterlockingRuleArgs(List<WallInfo> walls)
        {
            Walls = walls;
        }
        public InterlockingRuleArgs(List<WallInfo> walls, InterlockUpdateType workMode) : this(walls)
        {
            WorkMode = workMode;
        }
    }

    public class InterlockingRuleResult
    {
        public List<WallAndAppliedInterlockingConfig> UpdatedWalls { get; private set; }

        public InterlockingRuleResult(List<WallAndAppliedInterlockingConfig> updatedWalls)
        {
            UpdatedWalls = updatedWalls;
        }
    }

    public class WallAndAppliedInterlockingConfig
    {
        public WallInfo CreatedFromWallInfo { get; private set; }
        public Wall W { get; private set; }
        public WallAppliedInterlockSetting AppliedConfig { get; private set; }   
        /// <summary>
        /// Holds the wall info the wall came from, the wall itself and the interlock setting
        /// applied to it.
        /// </summary>
        public WallAndAppliedInterlockingConfig(WallInfo createdFromWallInfo, Wall w, WallAppliedInterlockSetting appliedConfig)
        {
            CreatedFromWallInfo = createdFromWallInfo;
            W = w;
            AppliedConfig = appliedConfig;

        }
    }
}
