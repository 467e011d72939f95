/*
 * Supplies one cached extensible-storage schema for interlocking split settings and uses it to
 * rewrite element ids held on connected walls. FixIds walks the start, end and middle applied
 * configs of a setting, looks up each config's connected wall, reads that wall's stored data and
 * asks it to swap ids of the previous element for the current one. Data is saved back only when
 * that swap reports a change. Every level swallows its exceptions, so a failure on one wall leaves
 * the others to be processed.
 */
using System;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.PersistanceUtils;
using NordeRix.ElementUtils.StorageClasses;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance
{
    public class InterlockingSplitSchemaProvider : IProvider<GeneralElementSchema<WallAppliedInterlockSetting>>
    {
        private GeneralElementSchema<WallAppliedInterlockSetting> _schemaInstance;

        private readonly DocumentContainer _docH;

        public InterlockingSplitSchemaProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public GeneralElementSchema<WallAppliedInterlockSetting> Provide()
        {
            // The schema object is built on first request and reused, so GetInfo and SaveInfo in
            // this class go through the same instance.
            if (_schemaInstance == null)
            {
                _schemaInstance = new GeneralElementSchema<WallAppliedInterlockSetting>(
                    new Guid("F08F3922-BC54-4418-9EBD-28140B295E62"),
                    "Tools4Revit_InterlockingSplitSchema",
                    "Schema for Smart Walls interlocking split", "SmartWallsInterlockingOnEndsSplitInfo");
            }

            return _schemaInstance;
        }

        /// <summary>
        /// Runs the id fix for both settings against both element pairs, four passes in all, so
        /// walls connected to either element are updated for either element's change.
        /// </summary>
        public void FixIds(WallAppliedInterlockSetting cuttingWiCurrentSettings, ElementDto cuttingCurrentDto, ElementDto cuttingDto,
            WallAppliedInterlockSetting cuttedWiCurrentSettings, ElementDto cuttedCurrentDto, ElementDto cuttedDto)
        {
            try
            {
                GoByConnectedElementsAndFixIds(_docH, cuttingWiCurrentSettings, cuttingCurrentDto, cuttingDto); //cutting - cutting
                GoByConnectedElementsAndFixIds(_docH, cuttingWiCurrentSettings, cuttedCurrentDto, cuttedDto); //cutting - cutted
                GoByConnectedElementsAndFixIds(_docH, cuttedWiCurrentSettings, cuttingCurrentDto, cuttingDto); //ctted - cutting
                GoByConnectedElementsAndFixIds(_docH, cuttedWiCurrentSettings, cuttedCurrentDto, cuttedDto); //ctted - cutted
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Single-element form: only walls connected through this one setting are updated, for this
        /// one pair.
        /// </summary>
        public void FixIds(WallAppliedInterlockSetting cuttingWiCurrentSettings, ElementDto cuttingCurrentDto, ElementDto cuttingDto)
        {
            try
            {
                GoByConnectedElementsAndFixIds(_docH, cuttingWiCurrentSettings, cuttingCurrentDto, cuttingDto);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// A null setting does nothing; a null middle list is skipped through the null-conditional
        /// call.
        /// </summary>
        private void GoByConnectedElementsAndFixIds(DocumentContainer docH, WallAppliedInterlockSetting previuosAppliedSettings, ElementDto previuos, ElementDto current)
        {
            try
            {
                if (previuosAppliedSettings != null)
                {
                    GoByConnectedElementsAndFixIds(docH, previuosAppliedSettings.StartAppliedConfig, previuos, current);
                    GoByConnectedElementsAndFixIds(docH, previuosAppliedSettings.EndAppliedConfig, previuos, current);
                    previuosAppliedSettings.MiddleAppliedConfigs?.ForEach(x =>
                    {
                        GoByConnectedElementsAndFixIds(docH, x, previuos, current);
                    });
                }
            }
            catch (Exception)
            {
                ;
            }

        }

        /// <summary>
        /// The connected wall is found by UniqueId in the container's document; if it is missing or
        /// not a wall, nothing is changed.
        /// </summary>
        private void GoByConnectedElementsAndFixIds(DocumentContainer docH, AppliedInterlockSetting previuosAppliedSettings, ElementDto previuos, ElementDto current)
        {
            try
            {
                if (previuosAppliedSettings != null)
                {
                    Wall connectedWall = _docH.GetElement(previuosAppliedSettings.ConnectedTo.UniqueId) as Wall;
                    if (connectedWall != null)
                    {
                        var oldSchemaData = Provide().GetInfo(connectedWall);
                        if (oldSchemaData != null)
                        {
                            // SaveInfo is called only when FixIds returns true, so walls whose
                            // stored data holds none of the previous ids are not written.
                            if (oldSchemaData.FixIds(previuos, current))
                            {
                                Provide().SaveInfo(connectedWall, oldSchemaData);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
          
        }
    }
}
