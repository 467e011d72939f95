/*
 * Looks up each wall's spacing type in a list of (UniqueId, spacing type) pairs and delegates the
 * split-point computation to a SplitPointsProvider built with that type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    internal class SplitPointsProviderByReferenseEnd : IValueProvider<WallInfo, List<XYZ>>
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Pairs of wall UniqueId and spacing type; walls are matched by exact string equality on
        /// Item1.
        /// </summary>
        private List<Tuple<string, SpacingType>> _wallAnSpacingType;

        public SplitPointsProviderByReferenseEnd(DocumentContainer docH, List<Tuple<string, SpacingType>> wallAnSpacingType)
        {
            _docH = docH;
            _wallAnSpacingType = wallAnSpacingType;
        }

        public List<XYZ> Provide(WallInfo item)
        {
            try
            {
                // Only the first entry matching the UniqueId is used. A wall with no entry, or any
                // exception (logged), gives null.
                var spTuple = _wallAnSpacingType.Find(x => x.Item1 == item.WallElement.UniqueId);
                if (spTuple != null)
                {
                    // A new SplitPointsProvider is made on each call, so each wall uses its own
                    // spacing type with the same document.
                    var splitPointsProvider = new SplitPointsProvider(_docH, spTuple.Item2);
                    return splitPointsProvider.Provide(item);
                }
            }
            catch (Exception ex)
            {
                FileLogigng.WriteLine("Unexpected error:", ex);
            }

            return null;
        }
    }
}
