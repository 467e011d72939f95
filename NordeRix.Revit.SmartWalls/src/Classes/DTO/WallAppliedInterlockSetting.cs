/*
 * Holds the interlock settings applied to a wall: one slot for its start, one for its end, and a
 * list for walls that cut it in the middle. CombineExistingWithNew builds a new holder from
 * existing settings plus one new end setting, flipping the ends when the cutting wall runs
 * opposite to the profile. FixIds and RemoveIds keep the ConnectedTo references in step when a
 * connected element is replaced or removed. SetFrom merges another holder into this one.
 */
namespace NordeRix.Revit.SmartWalls.Classes.DTO {

    using NordeRix.CollectionExtensions;
    using NordeRix.ElementUtils;
    using NordeRix.ElementUtils.StorageClasses;
    using NordeRix.ElementUtils.WallUtils;
    using NordeRix.Geometry;
    using NordeRix.Geometry.Extensions;
    using NordeRix.Revit.SmartWalls.Classes.WallInformation;
    using NordeRix.Utilities;
    using NordeRix.Utilities.GenericUtils;

    using Autodesk.Revit.DB;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A null slot means that end has no applied interlock, and IsValidEnd tests exactly this.
    /// </summary>
    public class WallAppliedInterlockSetting {

        /// <summary>
        /// The middle applied configs
        /// </summary>
        private List<AppliedInterlockSetting> _middleAppliedConfigs;

        /// <summary>
        /// Gets or sets the start applied configuration.
        /// </summary>
        /// <value>
        /// The start applied configuration.
        /// </value>
        public AppliedInterlockSetting StartAppliedConfig { get; set; }

        /// <summary>
        /// Gets or sets the end applied configuration.
        /// </summary>
        /// <value>
        /// The end applied configuration.
        /// </value>
        public AppliedInterlockSetting EndAppliedConfig { get; set; }

        /// <summary>
        /// Gets or sets the middle applied configurations. (Cuting walls)
        /// </summary>
        /// <value>
        /// The middle applied configs.
        /// </value>
        public List<AppliedInterlockSetting> MiddleAppliedConfigs {
            // The list is created lazily, so reading never returns null. Assigning null only
            // resets it, and the next read makes a new empty list.
            get
            {
                if (this._middleAppliedConfigs == null) {
                    this._middleAppliedConfigs = new List<AppliedInterlockSetting>();               
                }

                return this._middleAppliedConfigs;
            }
            set
            {
                this._middleAppliedConfigs = value;
            }
        }

        public WallAppliedInterlockSetting() { }

        public WallAppliedInterlockSetting(AppliedInterlockSetting startAppliedConfig, AppliedInterlockSetting endAppliedConfig) {
            this.StartAppliedConfig = startAppliedConfig;
            this.EndAppliedConfig = endAppliedConfig;
        }

        /// <summary>
        /// Returns a new holder but reuses the existing setting objects and the same middle list,
        /// so relabelling WallEnd below also changes the objects inside currentSettings.
        /// newEndAppliedSettings must not be null, since its WallEnd is read unguarded.
        /// </summary>
        internal static WallAppliedInterlockSetting CombineExistingWithNew(WallInfo wi, WallAppliedInterlockSetting currentSettings, Wall newCuttingW, AppliedInterlockSetting newEndAppliedSettings) {
            WallAppliedInterlockSetting wallAppliedInterlockSetting = new WallAppliedInterlockSetting();
            #region Combine settings
            AppliedInterlockSetting startAppliedConfig = currentSettings?.StartAppliedConfig;
            AppliedInterlockSetting endAppliedConfig = currentSettings?.EndAppliedConfig;
            // The getter never returns null, so the empty-list fallback only applies when
            // currentSettings is null.
            List<AppliedInterlockSetting> middleAppliedConfigs = currentSettings?.MiddleAppliedConfigs ?? new List<AppliedInterlockSetting>();
            
            if (currentSettings != null) {
                // When the cutting wall's location curve direction differs from the profile curve
                // direction, start and end swap and each moved setting is relabelled with its new
                // end. For example, an old start setting becomes the end setting with WallEnd set
                // to End.
                if (!newCuttingW.GetLocationCurveCurveAsCopy().Direction().AreEqual(wi.WallProfile.ProfileCurve.Direction()))
                {
                    SwapUtills.Swap(ref startAppliedConfig, ref endAppliedConfig);
                    if (startAppliedConfig != null) {
                        startAppliedConfig.WallEnd = WallEndType.End;
                    }

                    if (endAppliedConfig != null)
                    {
                        endAppliedConfig.WallEnd = WallEndType.Start;
                    }               
                }              
            }

            // The new setting replaces whatever is in the slot named by its WallEnd, after any
            // swap, so it wins over an existing setting for that end. Any other WallEnd value
            // leaves both slots unchanged.
            switch (newEndAppliedSettings.WallEnd) {
                case WallEndType.Start:
                    startAppliedConfig = newEndAppliedSettings;
                    break;
                case WallEndType.End:
                    endAppliedConfig = newEndAppliedSettings;
                    break;
            }


            wallAppliedInterlockSetting.StartAppliedConfig = startAppliedConfig;
            wallAppliedInterlockSetting.EndAppliedConfig = endAppliedConfig;
            wallAppliedInterlockSetting.MiddleAppliedConfigs = middleAppliedConfigs;
            #endregion

            return wallAppliedInterlockSetting;
        }

        public bool IsValidEnd(WallEndType end) => this.GetEndSettings(end) != null;

        /// <summary>
        /// Any WallEnd value other than Start or End yields null, so IsValidEnd treats it as
        /// invalid.
        /// </summary>
        public AppliedInterlockSetting GetEndSettings(WallEndType end) {
            switch (end) {
                case WallEndType.Start:
                    return this.StartAppliedConfig;                  
                case WallEndType.End:
                    return this.EndAppliedConfig;                  
                default:
                    return null;
            }
        }

        /// <summary>
        /// Relinks every setting whose ConnectedTo has the previous element's UniqueId to the
        /// current element and reports whether any was changed.
        /// </summary>
        public bool FixIds(ElementDto previuos, ElementDto current)
        {
            // Both end slots are evaluated before the results are combined, so a match in the
            // start slot does not stop the end slot from being relinked.
            var first =  this.StartAppliedConfig?.FixIds(previuos, current) ?? false;
            var second = this.EndAppliedConfig?.FixIds(previuos, current) ?? false;
            bool middle = false;
            if (!this.MiddleAppliedConfigs.IsNullOrEmptyIList()) {
                // Count visits every middle setting, so each one that pointed at the previous element is relinked.
                middle = this.MiddleAppliedConfigs.Count(x => x.FixIds(previuos, current)) > 0;
            }
            return first || second || middle;
        }

        /// <summary>
        /// Clears each end slot connected to the given element and removes every matching middle
        /// setting, comparing ConnectedTo with Equals. Exceptions are swallowed, so the call never
        /// throws.
        /// </summary>
        public void RemoveIds(ElementDto dto)
        {
            try
            {
                if (this.StartAppliedConfig != null && this.StartAppliedConfig.ConnectedTo != null && this.StartAppliedConfig.ConnectedTo.Equals(dto)) {
                    this.StartAppliedConfig = null;               
                }
                if (this.EndAppliedConfig != null && this.EndAppliedConfig.ConnectedTo != null && this.EndAppliedConfig.ConnectedTo.Equals(dto))
                {
                    this.EndAppliedConfig = null;
                }
                if (!this.MiddleAppliedConfigs.IsNullOrEmptyIList())
                {
                    this.MiddleAppliedConfigs.RemoveAll(x => x.ConnectedTo.Equals(dto));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Merges another holder. Its non-null end settings replace this holder's, and null ones
        /// leave the current ones in place. Its middle settings are appended rather than replacing,
        /// so repeated calls can add the same objects twice. A null argument throws inside the try
        /// and is swallowed, leaving this holder unchanged.
        /// </summary>
        public void SetFrom(WallAppliedInterlockSetting appliedInterlockingSettings)
        {
            try
            {
                if (appliedInterlockingSettings.StartAppliedConfig != null)
                {
                    this.StartAppliedConfig = appliedInterlockingSettings.StartAppliedConfig;
                }
                if (appliedInterlockingSettings.EndAppliedConfig != null)
                {
                    this.EndAppliedConfig = appliedInterlockingSettings.EndAppliedConfig;
                }
                if (!appliedInterlockingSettings.MiddleAppliedConfigs.IsNullOrEmptyIList())
                {
                    this.MiddleAppliedConfigs.AddRange(appliedInterlockingSettings.MiddleAppliedConfigs);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// One applied interlock at a wall end or crossing, recording which end it sits on and which
    /// element it connects to.
    /// </summary>
    public class AppliedInterlockSetting {

        public WallEndInterlockConfiguration AppliedConfiguration {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tooth position.
        /// </summary>
        ///  <value>
        /// The tooth position.
        /// </value>
        public InterlockToothPosition ToothPosition {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the connection type.
        /// </summary>
        public NordeRix.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType ConnectionType {
            get;
            set;
        }

        /// <summary>
        /// Defaults to Start, so a setting built with the parameterless constructor counts as a
        /// start setting in CombineExistingWithNew.
        /// </summary>
        public WallEndType WallEnd {
            get; 
            set;
        } = WallEndType.Start;

        /// <summary>
        /// Gets or sets the connected to.
        /// </summary>
        public ElementDto ConnectedTo {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the initial gap.
        /// </summary>
        public double InitialGap {
            get;
            set;
        }

        public AppliedInterlockSetting() { }

        public AppliedInterlockSetting(WallEndInterlockConfiguration appliedConfiguration, InterlockToothPosition toothPosition, NordeRix.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType connectionType, WallEndType wallEnd, ElementDto connectedTo, double initialGap) {
            AppliedConfiguration = appliedConfiguration;
            ToothPosition = toothPosition;
            ConnectionType = connectionType;
            WallEnd = wallEnd;
            ConnectedTo = connectedTo;
            InitialGap = initialGap;
        }

        /// <summary>
        /// Matches on UniqueId only, so any ConnectedTo with the previous element's UniqueId is
        /// replaced by current. ConnectedTo and previuos must not be null.
        /// </summary>
        public bool FixIds(ElementDto previuos, ElementDto current) {
            if (this.ConnectedTo.UniqueId == previuos.UniqueId) {
                this.ConnectedTo = current;
                return true;
            }
            return false;
        }
    }
}
