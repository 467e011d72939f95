/*
 * Helpers for the interlocking rules take the two walls of an InterlockingRuleArgs. They decide
 * which one is the main wall and which end of each wall meets the other, and pack the result into
 * a ConnectedWallsEndsInfo. Each of the three builders ends by calling
 * FillConnectionPointAndVector, which adds the shared joint point and a direction from it along
 * each wall. The other helpers pick the interlock configuration for a work mode, size the tooth
 * between a bottom and a top plane, trim the vertical middle curve to that tooth, and flip the
 * tooth side when only its position changes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.UI.InterlockSplit;
using NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels;
using NordeRix.Utilities;
using NordeRix.ElementUtils;
using System;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Geometry.Extensions;
using NordeRix.Utilities.GenericUtils;
using NordeRix.Geometry;
using NordeRix.Utilities.SerializationUtils;
using Ac.Mui;
using WallUtils = NordeRix.ElementUtils.WallUtils;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules;

internal static class HelperInterlockingUtils
{
    /// <summary>
    /// Makes the wall whose touching end has index endIndexToSwap the main wall. The nearest pair
    /// of profile-curve end points is found first. If the second wall's end equals endIndexToSwap,
    /// the walls, their end indexes and their points are swapped together. Example with the default
    /// 1: ends (0, 1) become main = second wall at end 1 and connected = first wall at end 0; ends
    /// (1, 1) still swap the walls. Any exception yields null.
    /// </summary>
    internal static ConnectedWallsEndsInfo ReorderWallsByEndPointFirst(InterlockingRuleArgs args, int endIndexToSwap = 1)
    {
        ConnectedWallsEndsInfo connectedEndsInfo = null;

        try
        {
            #region indexes swaps

            WallInfo wi1 = args.Walls[0];
            WallInfo wi2 = args.Walls[1];

            connectedEndsInfo = ByGapProfileJoinProvider.GetNearestToEndPointsOfProfilesLocationCurves(wi1, wi2);

            XYZ wi1Point = connectedEndsInfo.MainWall.EndPoint;
            XYZ wi2Point = connectedEndsInfo.ConnectedWall.EndPoint;

            int wi1End = (int)connectedEndsInfo.MainWall.End;
            int wi2End = (int)connectedEndsInfo.ConnectedWall.End;

            if (wi2End == endIndexToSwap)
            {
                SwapUtills.Swap(ref wi1End, ref wi2End);
                SwapUtills.Swap(ref wi1, ref wi2);
                SwapUtills.Swap(ref wi1Point, ref wi2Point);
            }

            #endregion

            connectedEndsInfo = new ConnectedWallsEndsInfo
            {
                MainWall = new WallEndInfo
                {
                    Wi = wi1,
                    End = (WallUtils.WallEndType)wi1End,
                    EndPoint = wi1Point
                },

                ConnectedWall = new WallEndInfo()
                {
                    Wi = wi2,
                    End = (WallUtils.WallEndType)wi2End,
                    EndPoint = wi2Point
                }
            };

            FillConnectionPointAndVector(connectedEndsInfo);
        }
        catch (Exception)
        {
            connectedEndsInfo = null;
        }

        return connectedEndsInfo;
    }
    /// <summary>
    /// Builds the pair from a wall end already chosen by the user. Walls[0] must carry
    /// InterlockingWallEndType; that end's point on its profile curve decides which end of Walls[1]
    /// is treated as connected. Exceptions are swallowed, so the result stays null if anything
    /// throws before the object is built.
    /// </summary>
    internal static ConnectedWallsEndsInfo CollectSelectedWallsInfo(InterlockingRuleArgs args)
    {
        ConnectedWallsEndsInfo connectedEndsInfo = null;

        try
        {
            WallInfo selectedWallInfo = args.Walls[0];
            WallInfo connectedWallInfo = args.Walls[1];

            XYZ selectedWallOrientedPoint = selectedWallInfo.WallProfile.ProfileCurve.GetEndPoint((int)selectedWallInfo.InterlockingWallEndType);
            WallUtils.WallEndType connectedWallEnd = WallUtilities.GetWallEndFromClickedPoint(connectedWallInfo.WallElement, selectedWallOrientedPoint);
            XYZ connectedWallOrientedPoint = connectedWallInfo.WallProfile.ProfileCurve.GetEndPoint((int)connectedWallEnd);

            connectedEndsInfo = new ConnectedWallsEndsInfo
            {
                MainWall = new WallEndInfo
                {
                    Wi = selectedWallInfo,
                    End = selectedWallInfo.InterlockingWallEndType,
                    EndPoint = selectedWallOrientedPoint
                },

                ConnectedWall = new WallEndInfo()
                {
                    Wi = connectedWallInfo,
                    End = connectedWallEnd,
                    EndPoint = connectedWallOrientedPoint
                }
            };

            FillConnectionPointAndVector(connectedEndsInfo);
        }
        catch (Exception)
        {

        }
        return connectedEndsInfo;
    }

    /// <summary>
    /// For a T joint, the main wall is the one whose profile curve ends at the intersection of the
    /// two curves, within 0.0001. If Walls[0] does not end there, Walls[1] is tested and the walls
    /// are swapped. The other wall is recorded with WallEndType.Both and the intersection as its
    /// end point. Exceptions give null.
    /// </summary>
    internal static ConnectedWallsEndsInfo ReorderWallsForTConnection(InterlockingRuleArgs args)
    {
        ConnectedWallsEndsInfo connectedEndsInfo = null;

        try
        {
            #region indexes swaps

            WallInfo wi1 = args.Walls[0];
            WallInfo wi2 = args.Walls[1];

            Curve wi1Curve = wi1.WallProfile.ProfileCurve.Clone();
            Curve wi2Curve = wi2.WallProfile.ProfileCurve.Clone();

            XYZ wi1Point = wi1Curve.GetIntersectionPoint(wi2Curve);

            int wi1End = wi1Curve.IndexOfEndPoint(wi1Point, 0.0001);

            if (wi1End == -1)
            {
                wi1End = wi2Curve.IndexOfEndPoint(wi1Point, 0.0001);
                SwapUtills.Swap(ref wi1, ref wi2);
                SwapUtills.Swap(ref wi1Curve, ref wi2Curve);
            }
            #endregion

            connectedEndsInfo = new ConnectedWallsEndsInfo
            {
                MainWall = new WallEndInfo
                {
                    Wi = wi1,
                    End = (WallUtils.WallEndType)wi1End,
                    EndPoint = wi1Point
                },

                ConnectedWall = new WallEndInfo()
                {
                    Wi = wi2,
                    End = WallUtils.WallEndType.Both,
                    EndPoint = wi1Point
                }
            };


            FillConnectionPointAndVector(connectedEndsInfo);
        }
        catch (Exception)
        {
            connectedEndsInfo = null;
        }
        return connectedEndsInfo;
    }

    /// <summary>
    /// Sets IntersectionPoint and VectorFromEnd on both sides in place. Both curves are lengthened
    /// by 1000 at each end, and unbound copies of them are intersected, so walls that stop short of
    /// each other still get a meeting point. When there is no intersection, as with parallel
    /// curves, the midpoint of the two end points is used instead. Each vector runs from that point
    /// to the lengthened curve's end furthest from it, which is along the wall away from the joint.
    /// On an exception the fields stay unset.
    /// </summary>
    internal static void FillConnectionPointAndVector(ConnectedWallsEndsInfo connectedWallsEndsInfo)
    {
        try
        {
            #region calculate vector for first
            Curve w1c = connectedWallsEndsInfo.MainWall.Wi.WallProfile.ProfileCurve.Clone();
            Curve w2c = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileCurve.Clone();

            w1c = w1c.LengthenCurve(1000, 1000);
            w2c = w2c.LengthenCurve(1000, 1000);

            Curve w1cUnbound = w1c.Clone();
            Curve w2cUnbound = w2c.Clone();

            w1cUnbound.MakeUnbound();
            w2cUnbound.MakeUnbound();

            XYZ firstP = w1cUnbound.GetIntersectionPoint(w2cUnbound);

            //build in cases when wal1c and wall2c are oriented in one vector
            if (firstP == null)
            {
                firstP = connectedWallsEndsInfo.MainWall.EndPoint.GetMiddlePoint(connectedWallsEndsInfo.ConnectedWall.EndPoint);
            }

            XYZ firstFurthest = firstP.FindFurthestPoint(w1c.GetEndPoints());
            XYZ firstVect = firstP.GetVector(firstFurthest);

            XYZ secondFurthest = firstP.FindFurthestPoint(w2c.GetEndPoints());
            XYZ secondVect = firstP.GetVector(secondFurthest);
            #endregion

            connectedWallsEndsInfo.MainWall.IntersectionPoint = firstP;
            connectedWallsEndsInfo.MainWall.VectorFromEnd = firstVect;

            connectedWallsEndsInfo.ConnectedWall.IntersectionPoint = firstP;
            connectedWallsEndsInfo.ConnectedWall.VectorFromEnd = secondVect;
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Update reuses the current configuration and ChangePosition reuses the applied one. Modify
    /// edits a copy of the applied one, made by an XML serialization round trip, in a dialog, so
    /// usedConfiguration itself is never changed. A cancelled dialog in Modify, or any other mode,
    /// gives null.
    /// </summary>
    internal static WallEndInterlockConfiguration DefineConfig(
        DocumentContainer docH,
        InterlockUpdateType workMode,
        WallEndInterlockConfiguration currentConfiguration,
        WallEndInterlockConfiguration usedConfiguration
        )
    {
        WallEndInterlockConfiguration interlockConfiguration;

        switch (workMode)
        {
            case InterlockUpdateType.Update:
                interlockConfiguration = currentConfiguration;
                break;
            case InterlockUpdateType.ChangePosition:
                interlockConfiguration = usedConfiguration;
                break;
            case InterlockUpdateType.Modify:

                WallEndInterlockConfiguration clonedConfiguration = usedConfiguration.CloneObjectByXmlSerialization();
                interlockConfiguration = ModifyConfiguration(docH, clonedConfiguration);
                break;
            default:
                interlockConfiguration = null;
                break;
        }

        return interlockConfiguration;
    }

    /// <summary>
    /// Shows a modal dialog bound to a view model holding config, and the view model's Close event
    /// closes the view. Only an accepted dialog, where ShowDialog returns true, returns the view
    /// model's CurrentConfig; otherwise the result is null.
    /// </summary>
    internal static WallEndInterlockConfiguration ModifyConfiguration(DocumentContainer docH, WallEndInterlockConfiguration config)
    {
        var modifyInterlockVM = new ModifyWallEndInterlockViewModel(new Prism.Events.EventAggregator(), docH, config);
        var modifyInterlockView = new ModifyInterlockSplitSettingMainView(true);

        modifyInterlockView.Title = Localization.GetString("cSplitByInterlockingSettings");
        modifyInterlockVM.Close += modifyInterlockView.CloseView;

        modifyInterlockView.DataContext = modifyInterlockVM;

        if (modifyInterlockView.ShowDialog() == true)
        {
            return modifyInterlockVM.CurrentConfig;
        }

        return null;
    }

    /// <summary>
    /// The height is the distance between the points where a vertical unbound line through
    /// connectionPoint meets bottomP and topP, and that bottom-to-top segment is returned as
    /// middleCurve. Equal splits the height into halves, each less half the horizontal gap. Other
    /// types use TopToothHeight but fall back to the equal split when it exceeds the height.
    /// Example: height 3000 and gap 20 give 1490, and TopToothHeight 3500 on the same wall also
    /// gives 1490.
    /// </summary>
    internal static double CalculateToothHeight(EndInterlockSettings interlockSettings, XYZ connectionPoint, Plane bottomP, Plane topP, out Curve middleCurve)
    {
        Curve verticalLine = connectionPoint.NewLine(XYZ.BasisZ, isBound: false);

        XYZ xyzOnTop = topP.Intersect(verticalLine, true);
        XYZ xyzOnBottom = bottomP.Intersect(verticalLine, true);

        middleCurve = xyzOnBottom.NewLine(xyzOnTop, isBound: true);

        double fullSize = xyzOnBottom.DistanceTo(xyzOnTop);

        double toothH = interlockSettings.Type == InterlockType.Equal ?
            fullSize / 2d - interlockSettings.HorizontalGap / 2d :
            interlockSettings.TopToothHeight;

        if (interlockSettings.Type != InterlockType.Equal && fullSize < toothH)
        {
            toothH = fullSize / 2d - interlockSettings.HorizontalGap / 2d;
        }

        return toothH;
    }

    /// <summary>
    /// Bottom trims f1Height (tooth plus gap) through the second argument, and Top trims f2Height,
    /// which reduces to length minus tooth, through the first. Example: length 3000, tooth 1490,
    /// gap 20: each case removes 1510 and leaves 1490. Any other position returns null.
    /// </summary>
    internal static Curve ResizeFirstCurveByTooth(EndInterlockSettings interlockSettings, double toothH, Curve middleCurve, InterlockToothPosition toothPosition)
    {
        double f1Height = toothH + interlockSettings.HorizontalGap;
        double f2Height = middleCurve.ApproximateLength - toothH - interlockSettings.HorizontalGap + interlockSettings.HorizontalGap;

        Curve updCurve = null;
        switch (toothPosition)
        {
            case InterlockToothPosition.Bottom:
                updCurve = middleCurve.LengthenCurve(0, -f1Height);
                break;
            case InterlockToothPosition.Top:
                updCurve = middleCurve.LengthenCurve(-f2Height, 0);
                break;
        }

        return updCurve;
    }

    /// <summary>
    /// ChangePosition flips the side: Top becomes Bottom and any other value becomes Top. Every
    /// other work mode keeps the given position.
    /// </summary>
    public static InterlockToothPosition DefineToothPosition(InterlockUpdateType workMode, InterlockToothPosition toothPosition)
    {
        if (workMode == InterlockUpdateType.ChangePosition)
        {
            if(toothPosition != InterlockToothPosition.Top)
            {
                return InterlockToothPosition.Top;
            }

            return InterlockToothPosition.Bottom;
        }

        return toothPosition;
    }
}
