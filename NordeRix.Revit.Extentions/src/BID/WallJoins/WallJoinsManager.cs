using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.Extentions.BID.WallSplits;

namespace NordeRix.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// Disallows the joins at wall ends and opens there the gap of the wall's type, or allows them
    /// and closes the gap. The gap opened at an end is kept in the join fields of the end's split
    /// record, beside what a split wrote there, so it can be closed or changed later. Each method
    /// opens its own transaction only when none is open.
    /// </summary>
    public class WallJoinsManager
    {
        /// <summary>
        /// The file, in the application data, holding the gaps per wall type.
        /// </summary>
        public static string wallTypesXmlFileName = "WallTypesGapInformation.xml";

        private readonly UIApplication _uiApp;

        public WallJoinsManager(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>Allows the joins at both ends of the walls and closes the gaps opened there.</summary>
        public void AllowWallJoinsToSelectedFormConfig(List<Wall> walls, UIApplication uiApp)
        {
            Run(walls, "Allow wall joins", all => all.ForEach(wall =>
            {
                CloseGap(wall, WallEndType.Start);
                CloseGap(wall, WallEndType.End);
            }));
        }

        /// <summary>
        /// Disallows the joins at both ends of the walls and opens the gap of each wall's type at
        /// the ends that were joined to other walls (at every end when the configuration says so).
        /// </summary>
        public void DisallowWallJoinsToSelectedFormTypesConfig(List<Wall> walls, UIApplication uiApp)
        {
            WallTypesXmlInformation types = WallTypeGapInformationUtils.InitalizeWallTypeGaps();
            bool onlyJoinedEnds = WallJoinsConfiguration.Load().ShortenOnlyJoinedEnds;
            Run(walls, "Disallow wall joins", all =>
            {
                // Ends are looked at before any changes, so walls meeting each other both open their gap.
                var ends = all.SelectMany(w => new[] { WallEndType.Start, WallEndType.End }.Select(end => (w, end, joined: WallConnections.InvestigateWallsConnectionsOneEnd(w, end))))
                    .Where(x => !onlyJoinedEnds || x.joined.Count > 0).ToList();
                all.ForEach(WallUtilities.DisAllowWallJoins);
                foreach (var (wall, end, joined) in ends)
                {
                    OpenGap(wall, end, types.GetGapDistanceForType(wall), joined);
                }
            });
        }

        /// <summary>
        /// Sets the gap of every end with an opened gap to the gap of the wall's type now, and opens
        /// it at the joined ends of walls whose type does not allow joins.
        /// </summary>
        public void ChangeGapDistanceFromTYPEConfig(List<Wall> walls)
        {
            WallTypesXmlInformation types = WallTypeGapInformationUtils.InitalizeWallTypeGaps();
            Run(walls, "Change gap distance", all => all.ForEach(wall =>
            {
                double gap = types.GetGapDistanceForType(wall);
                bool allowJoins = types.AddUpdateType(wall).AllowJoins;
                foreach (WallEndType end in new[] { WallEndType.Start, WallEndType.End })
                {
                    if (GetJoinGap(wall, end) is WallSplitPersitInfo opened)
                    {
                        wall.MakeWallShorter((int)end, gap - opened.JoinGapDistance);
                        SetJoinGap(wall, end, gap, opened.JoinOverlap);
                    }
                    else if (!allowJoins && WallConnections.InvestigateWallsConnectionsOneEnd(wall, end).Count > 0)
                    {
                        OpenGap(wall, end, gap);
                    }
                }
            }));
        }

        /// <summary>Opens the type's gap at the picked end of each wall the user picks, until Esc; with walls given, at both their ends.</summary>
        public void ClickJoinsShorten(List<Wall> walls, UIApplication uiApp)
        {
            ClickJoins(walls, uiApp, "Shorten wall at end", (wall, end, types) => OpenGap(wall, end, types.GetGapDistanceForType(wall)));
        }

        /// <summary>Closes the gap at the picked end and allows the join there, until Esc.</summary>
        public void ClickJoinsLenthen(List<Wall> walls, UIApplication uiApp)
        {
            ClickJoins(walls, uiApp, "Lengthen wall at end", (wall, end, types) => CloseGap(wall, end));
        }

        /// <summary>Toggles the picked end: a joined end is shortened by the gap, a gapped one lengthened back, until Esc.</summary>
        public void ClickJoinsReverse(List<Wall> walls, UIApplication uiApp)
        {
            ClickJoins(walls, uiApp, "Reverse wall end", (wall, end, types) =>
            {
                if (Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, (int)end))
                {
                    OpenGap(wall, end, types.GetGapDistanceForType(wall));
                }
                else
                {
                    CloseGap(wall, end);
                }
            });
        }

        private void ClickJoins(List<Wall> walls, UIApplication uiApp, string name, System.Action<Wall, WallEndType, WallTypesXmlInformation> change)
        {
            WallTypesXmlInformation types = WallTypeGapInformationUtils.InitalizeWallTypeGaps();
            if (walls != null)
            {
                Run(walls, name, all => all.ForEach(wall =>
                {
                    change(wall, WallEndType.Start, types);
                    change(wall, WallEndType.End, types);
                }));
                return;
            }
            UIDocument uiDoc = (uiApp ?? _uiApp).ActiveUIDocument;
            bool isEscaped = false;
            while (true)
            {
                Reference picked = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Element, null, Ac.Mui.Localization.GetString("messageSelectWall"), ref isEscaped);
                if (isEscaped)
                {
                    return;
                }
                if (uiDoc.Document.GetElement(picked) is Wall wall && wall.Location is LocationCurve)
                {
                    WallEndType end = WallUtilities.GetWallEndFromClickedPoint(wall, picked.GlobalPoint);
                    Run(new List<Wall> { wall }, name, all => change(wall, end, types));
                }
            }
        }

        private static void Run(List<Wall> walls, string name, System.Action<List<Wall>> change)
        {
            if (walls == null || walls.Count == 0)
            {
                return;
            }
            Document doc = walls[0].Document;
            Transaction transaction = doc.IsModifiable ? null : new Transaction(doc, name);
            transaction?.Start();
            try
            {
                change(walls);
                doc.Regenerate();
                transaction?.Commit();
            }
            finally
            {
                if (transaction?.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Disallows the join at the end and shortens the end to stand the gap clear of the walls
        /// joined at it (by default those joined now); keeps the gap in the end's record. An end
        /// whose in-line neighbour has opened the gap between them already stays.
        /// </summary>
        private static void OpenGap(Wall wall, WallEndType end, double gap, List<WallsToConnectJoin> joined = null)
        {
            joined = joined ?? WallConnections.InvestigateWallsConnectionsOneEnd(wall, end);
            wall.DisallowWallJoinAtEnd(end);
            if (gap <= 0 || GetJoinGap(wall, end) != null || joined.Any(j => j.ConnectionType == WallConnectionType.InlineConnection && GetJoinGap(j.Wall, j.End) != null))
            {
                return;
            }
            double overlap = joined.Where(j => j.ConnectionType != WallConnectionType.InlineConnection).Select(j => Overlap(wall, end, j.Wall)).DefaultIfEmpty().Max();
            wall.MakeWallShorter((int)end, overlap + gap);
            SetJoinGap(wall, end, gap, overlap);
        }

        /// <summary>How far, along the wall, the end reaches into the other wall's body.</summary>
        private static double Overlap(Wall wall, WallEndType end, Wall other)
        {
            Curve curve = ((LocationCurve)wall.Location).Curve, otherCurve = ((LocationCurve)other.Location).Curve;
            XYZ point = curve.GetEndPoint((int)end);
            XYZ inward = curve.ComputeDerivatives((int)end, true).BasisX.Normalize() * (end == WallEndType.Start ? 1 : -1);
            IntersectionResult nearest = otherCurve.Project(point);
            XYZ across = otherCurve.ComputeDerivatives(nearest.Parameter, false).BasisX.CrossProduct(XYZ.BasisZ).Normalize();
            double sine = inward.DotProduct(across);
            return Math.Abs(sine) < 1e-9 ? 0 : Math.Max(0, (other.Width / 2 - (point - nearest.XYZPoint).DotProduct(across) * Math.Sign(sine)) / Math.Abs(sine));
        }

        /// <summary>Lengthens the end by the gap opened there, forgets it and allows the join.</summary>
        private static void CloseGap(Wall wall, WallEndType end)
        {
            if (GetJoinGap(wall, end) is WallSplitPersitInfo opened)
            {
                wall.MakeWallLonger((int)end, opened.JoinGapDistance + opened.JoinOverlap);
                SetJoinGap(wall, end, 0, 0);
            }
            wall.AllowWallJoinAtEnd(end);
        }

        /// <summary>The end's record when a gap was opened at a join there.</summary>
        private static WallSplitPersitInfo GetJoinGap(Wall wall, WallEndType end)
        {
            WallSplitPersitInformation info = WallSplitPersistance.GetWallSplitsInformation(wall);
            WallSplitPersitInfo endInfo = end == WallEndType.Start ? info?.Start : info?.End;
            return endInfo?.JoinGapDistance + endInfo?.JoinOverlap > 0 ? endInfo : null;
        }

        /// <summary>Sets the join fields of the end's record, keeping what a split wrote there.</summary>
        private static void SetJoinGap(Wall wall, WallEndType end, double gap, double overlap)
        {
            WallSplitPersitInformation info = WallSplitPersistance.GetWallSplitsInformation(wall) ?? new WallSplitPersitInformation();
            WallSplitPersitInfo endInfo = (end == WallEndType.Start ? info.Start : info.End) ?? new WallSplitPersitInfo { WallUID = wall.UniqueId };
            endInfo.JoinGapDistance = gap;
            endInfo.JoinOverlap = overlap;
            info.AddSplit(end, endInfo);
            WallSplitPersistance.SetWallSplitsInformation(wall, info);
        }
    }
}
