/*
 * Builds a WallInfo for a wall by combining several sources. These are its profile, its end
 * connections when the top is attached, the split gaps and settings from configuration, its
 * original inserts split at their intersections, and snapshots of its constraint and other
 * instance parameters. It also adds the base and top planes, the levels, the interlocking settings
 * and the bounding planes. When the provider is built without split configs, the gaps are 0,
 * openings are not fitted, and inserts are gathered with a null config. Provide returns null for a
 * null wall, or for a wall with no profile.
 */
using NordeRix.BimCore.Models.Parameters;
using NordeRix.BimCore.Services.Parameters;
using NordeRix.BimCore.Services.Parameters.ParameterValues;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.CompoundStructureExtensions;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.GeometryAnalyzer.DataClasses;
using NordeRix.GeometryAnalyzer.Services;
using NordeRix.LoggingUtility;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInserts;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
namespace NordeRix.Revit.SmartWalls.Classes.WallInformation
{
    public class WallInfoProvider : IValueProvider<Wall, WallInfo>
    {
        private SplitWallsConfig _splitConfig;
        private SplitSettings _settings;
        private DocumentContainer _docH;
        private IValueProvider<Wall, IWallProfile> _wallProfileProvider;
        private IValueProvider<Element, IEnumerable<Parameter>> _instanceParametersProvider;
        private IParamInfoProvider _paramInfoProvider;
        private InterlockingSplitSchemaProvider _interlockingSplitSchemaProvider; 
        private HostObjectBoundingPlanesCalculator _boundingPlanesCalculator;
        /// <summary>
        /// When initSplitConfigs is false, _settings and _splitConfig stay null. Provide then falls
        /// back to its defaults through null-conditional access.
        /// </summary>
        public WallInfoProvider(DocumentContainer docH, bool initSplitConfigs)
        {
            _docH = docH;
            _wallProfileProvider = new WallProfileProvider();
            if (initSplitConfigs)
            {
                // The settings are opened with the document's display unit system, so stored
                // lengths match the units shown to the user.
                _settings = SplitSettings.Open(_docH.Doc.DisplayUnitSystem);
                _splitConfig = SplitWallsConfig.GetConfig();
            }
            _paramInfoProvider = new ParamInfoProvider(_docH.Doc, new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory());
            _instanceParametersProvider = new ElementInstanceParametersProvider();
            _interlockingSplitSchemaProvider = new InterlockingSplitSchemaProvider(_docH);
            _boundingPlanesCalculator = new HostObjectBoundingPlanesCalculator(_docH);
        }
        public WallInfo Provide(Wall wall)
        {
            if (wall != null)
            {
                WallInfo info = new WallInfo();
                info.WallElement = wall;
                info.Guid = wall.UniqueId;
                info.WallProfile = _wallProfileProvider.Provide(wall);
                if (info.WallProfile != null)
                {
                    info.IsTopAttached = wall.GetParameterValueAsBooleanNullable(BuiltInParameter.WALL_TOP_IS_ATTACHED).GetValueOrDefault(); 
                    // Connections are looked up only for walls with an attached top. WallInfo uses
                    // them only together with IsTopAttached when deciding whether a split end is
                    // allowed.
                    if (info.IsTopAttached)
                    {
                        info.ConnectingWallsOnStart = WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.Start);
                        info.ConnectingWallsOnEnd = WallConnections.InvestigateWallsConnectionsOneEnd(wall, WallEndType.End);
                    }
                    // Without a split config, both gaps become 0.
                    info.SplitGap = _splitConfig?.GetWallTypeGap(wall) ?? 0;
                    info.SplitGapHorizontal = _splitConfig?.GetWallTypeGapHorizontal(wall) ?? 0;
                    info.OriginalWallInfo = new OriginalWallInformation(wall);
                    var hostInserts = info.OriginalWallInfo.GetWallHostInserts(_settings?.SplitByElementsConfig);
                    // Inserts that overlap are split at their intersections before being stored as
                    // the wall's host openings.
                    info.HostOpeningInserts = hostInserts.GetHostInsertSplitedByIntersections();
                    info.FitOpeningsInSplitSegments = _settings?.FitOpeningInCompleteSplitSegment ?? false;
                    // Both parameter lists must be filled before the level lookups below, because
                    // the indexer searches them. The two lists divide the parameters by
                    // IsWallConstrainsParameter, so any one parameter lands in only one of them.
                    info.ConstrainsParameters = CollectConstrainsParameters(wall);
                    info.Parameters = CollectParameters(wall);
                    // The self-assignments force the lazy getters to compute and cache the planes
                    // now, while WallElement is set. Later changes to the wall's geometry no
                    // longer move them.
                    info.BaseP = info.BaseP;
                    info.TopP = info.TopP;
                    // The `as Level` cast gives null when the stored value of the base or top
                    // constraint is not a Level.
                    info.BaseLevel = info[BuiltInParameter.WALL_BASE_CONSTRAINT].P[info.WallElement, true] as Level;
                    info.TopLevel = info[BuiltInParameter.WALL_HEIGHT_TYPE].P[info.WallElement, true] as Level;
                    // The interlocking schema is fetched on every Provide call, and then queried
                    // for this wall's settings.
                    info.AppliedInterlockingSettings = _interlockingSplitSchemaProvider.Provide().GetInfo(wall);
                    // Bp is left null when the profile has no PV vectors, because the bounding
                    // planes are computed relative to them.
                    if (info.WallProfile?.ProfileByVectors?.PV != null)
                    {
                        info.Bp = _boundingPlanesCalculator.Provide(wall, info.WallProfile.ProfileByVectors.PV);
                    }
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// Each parameter that passes IsWallConstrainsParameter is paired with the current value
        /// read through its param info. Parameters with no param info are skipped. An exception
        /// stops the loop, is logged, and leaves the entries gathered so far.
        /// </summary>
        private List<ValueAndParamInfo> CollectConstrainsParameters(Wall wall)
        {
            List<ValueAndParamInfo> list = new List<ValueAndParamInfo>();
            try
            {
                foreach (Parameter param in _instanceParametersProvider.Provide(wall))
                {
                    if (param != null)
                    {
                        if (param.IsWallConstrainsParameter())
                        {
                            var p = _paramInfoProvider.Provide(new ParamInfoProviderArgs(param));
                            if (p != null)
                            {
                                var value = p[wall, true];
                                list.Add(new ValueAndParamInfo() { P = p, Value = value });
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return list;
        }
        /// <summary>
        /// This is the complement of CollectConstrainsParameters. It captures every non-constraint
        /// parameter in the same way, and those values are later written back by RestoreParameters.
        /// </summary>
        private List<ValueAndParamInfo> CollectParameters(Wall wall)
        {
            List<ValueAndParamInfo> list = new List<ValueAndParamInfo>();
            try
            { 
                foreach (Parameter param in _instanceParametersProvider.Provide(wall))
                {
                    if (param != null)
                    {
                        if (!param.IsWallConstrainsParameter())
                        {
                            var p = _paramInfoProvider.Provide(new ParamInfoProviderArgs(param));
                            if (p != null)
                            {
                                var value = p[wall, true];
                                list.Add(new ValueAndParamInfo() { P = p, Value = value });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }
            return list;
        }
        /// <summary>
        /// Lists the insert categories enabled for splitting, always in the order Window, Door,
        /// Generic, System. The list is empty when none are enabled. settings and its
        /// SplitByElementsConfig must not be null.
        /// </summary>
        public static List<InsertCategory> GetSplittingInsertCategories(SplitSettings settings)
        {
            List<InsertCategory> cats = new List<InsertCategory>();
            if (settings.SplitByElementsConfig.IsSplittingByWindowEnabled)
            {
                cats.Add(InsertCategory.Window);
            }
            if (settings.SplitByElementsConfig.IsSplittingByDoorEnabled)
            {
                cats.Add(InsertCategory.Door);
            }
            if (settings.SplitByElementsConfig.IsSplittingByGenericEnabled)
            {
                cats.Add(InsertCategory.Generic);
            }
            if (settings.SplitByElementsConfig.IsSplittingBySystemEnabled)
            {
                cats.Add(InsertCategory.System);
            }
            return cats;
        }
    }
}
