using System;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.PersistanceUtils;
using NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.Extentions.BID.WallSplits
{
    /// <summary>
    /// The split records of a wall piece, kept on the wall in extensible storage.
    /// </summary>
    public static class WallSplitPersistance
    {
        private static readonly GeneralElementSchema<WallSplitPersitInformation> Schema = new GeneralElementSchema<WallSplitPersitInformation>(
            new Guid("6A3C2E8D-4B1F-4D7A-9E25-0C8B7F1D3A64"), "SmartWallsWallSplits", "Split records of a wall piece", "WallSplitsInformation");

        public static void SetWallSplitsInformation(Wall wall, WallSplitPersitInformation info) => Schema.SaveInfo(wall, info);

        /// <summary>
        /// The wall's records, or null for a wall that was not split.
        /// </summary>
        public static WallSplitPersitInformation GetWallSplitsInformation(Wall wall) => Schema.GetInfo(wall);
    }

    /// <summary>
    /// The record of each end of a wall piece.
    /// </summary>
    public class WallSplitPersitInformation
    {
        public WallSplitPersitInfo Start { get; set; }

        public WallSplitPersitInfo End { get; set; }

        public void AddSplit(WallEndType end, WallSplitPersitInfo info)
        {
            if (end == WallEndType.Start)
            {
                Start = info;
            }
            else if (end == WallEndType.End)
            {
                End = info;
            }
        }

        /// <summary>
        /// Sets the gap at each end that borders a piece beyond a gap: the wall end and the
        /// neighbour's facing end each move by half the change, so the gap between them becomes
        /// the new distance; the neighbour's record follows. Needs an open transaction.
        /// </summary>
        public void ChangeGapDistanceBothEnds(double gapDistance, DocumentContainer docH)
        {
            ChangeGapDistance(Start, WallEndType.Start, gapDistance, docH);
            ChangeGapDistance(End, WallEndType.End, gapDistance, docH);
        }

        private static void ChangeGapDistance(WallSplitPersitInfo info, WallEndType end, double gapDistance, DocumentContainer docH)
        {
            if (info == null || string.IsNullOrEmpty(info.SplittedWallAfterGapUID)
                || !(docH.GetElement(info.WallUID) is Wall wall) || !(docH.GetElement(info.SplittedWallAfterGapUID) is Wall next))
            {
                return;
            }
            WallSplitPersitInformation nextInfo = WallSplitPersistance.GetWallSplitsInformation(next);
            WallSplitPersitInfo nextEnd = nextInfo?.Start?.SplittedWallAfterGapUID == wall.UniqueId ? nextInfo.Start
                : nextInfo?.End?.SplittedWallAfterGapUID == wall.UniqueId ? nextInfo.End : null;
            double gap = System.Math.Max(info.GapDistance, nextEnd?.GapDistance ?? 0);
            double shortening = (gapDistance - gap) / 2;
            wall.MakeWallShorter((int)end, shortening);
            XYZ point = ((LocationCurve)wall.Location).Curve.GetEndPoint((int)end);
            next.MakeWallShorter((int)WallUtilities.GetWallEndFromClickedPoint(next, point), shortening);
            info.GapDistance = gapDistance;
            if (nextEnd != null)
            {
                nextEnd.GapDistance = 0;
                WallSplitPersistance.SetWallSplitsInformation(next, nextInfo);
            }
            docH.RegenerateDocument();
        }
    }

    /// <summary>
    /// One end of a wall piece: the gap left there, the wall it was split from, the piece itself
    /// and the piece beyond the gap; and a gap opened at a join there.
    /// </summary>
    public class WallSplitPersitInfo
    {
        public double GapDistance { get; set; }

        public string OriginalWallUID { get; set; }

        public string WallUID { get; set; }

        public string SplittedWallAfterGapUID { get; set; }

        /// <summary>The gap opened at a join at this end; the end moved back by it and by JoinOverlap.</summary>
        public double JoinGapDistance { get; set; }

        /// <summary>How far the end reached into the joined wall's body before that gap was opened.</summary>
        public double JoinOverlap { get; set; }
    }
}
