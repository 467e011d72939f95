using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.Revit.SmartWalls.Classes.Extensions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.ElementUtils.StorageClasses;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules;

/// <inheritdoc cref="IInterlockingRule"/>
public class LConnectingWallsInterlockRule : IInterlockingRule
{
    private DocumentContainer _docH;
    private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;

    public DocumentContainer DocH
    {
        get => _docH;
        set => _docH = value;
    }

    public WallByProfileByVectorsCreator WallByProfileByVectorsCreator
    {
        get => _wallByProfileByVectorsCreator;
        set => _wallByProfileByVectorsCreator = value;
    }

    public WallEndInterlockConfiguration Config { get; set;  }
    public InterlockingSplitSchemaProvider InterlockingSchemaProvider { get; set; }

    /// <inheritdoc cref="IInterlockingRule.Calculate"/>
    public InterlockingRuleResult Calculate(InterlockingRuleArgs args)
    {
        // Stays null when any step fails or throws, so the caller gets null and no walls are
        // touched unless recreation succeeds.
        InterlockingRuleResult result = null;
        try
        {
            //Arrange walls
            var c = HelperInterlockingUtils.ReorderWallsByEndPointFirst(args);
            // The tooth cuts are measured from each wall's intersection point, so a missing point
            // on either wall ends the rule before any geometry is built.
            if (c == null || c.MainWall.IntersectionPoint == null || c.ConnectedWall.IntersectionPoint == null) return null;

            //Remove main wall
            var mainWallSolid = RemoveToothFromWall(c.MainWall, c.ConnectedWall, Config.InterlockSettings);
            // Both walls must be cut before either is recreated; stopping here leaves the model
            // unchanged.
            if (mainWallSolid == null) return null;

            //Remove connected wall
            var connectedWallSolid = RemoveToothFromWall(c.ConnectedWall, c.MainWall, Config.InterlockSettings);
            if (connectedWallSolid == null) return null;

            //Define Tooth position
            var mainToothPosition = InterlockToothPosition.Top;
            var conToothPosition = InterlockToothPosition.Bottom;

            //Create cutting Tooth profile
            var newMainWallProfile = CreateCuttingProfileWithTooth(Config, mainWallSolid, c.MainWall, c.ConnectedWall,
                mainToothPosition);

            //Create cutting Tooth profile
            var newConWallProfile = CreateCuttingProfileWithTooth(Config, connectedWallSolid, c.ConnectedWall,
                c.MainWall, conToothPosition);

            //Delete old walls, recreate with new profiles 
            if (newMainWallProfile != null && newConWallProfile != null)
                result = RecreateWallsWithTooths(Config, c, newMainWallProfile, newConWallProfile, mainToothPosition,
                    conToothPosition);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <inheritdoc cref="IInterlockingRule.Modify"/>
    public InterlockingRuleResult Modify(InterlockingRuleArgs args)
    {
        InterlockingRuleResult result = null;
        try
        {
            //Arrange walls
            var c = HelperInterlockingUtils.CollectSelectedWallsInfo(args);
            // Modify reads the walls as currently selected rather than reordering them, so the
            // main wall's stored end settings describe this joint.
            if (c == null || c.MainWall.IntersectionPoint == null || c.ConnectedWall.IntersectionPoint == null)
                return null;

            //Define config
            var currentEndSettings = c.MainWall.Wi.AppliedInterlockingSettings.GetEndSettings(c.MainWall.Wi.InterlockingWallEndType);
            var modifiedConfig = HelperInterlockingUtils.DefineConfig(_docH, args.WorkMode, Config, currentEndSettings.AppliedConfiguration);
            // A null configuration from the work mode and stored settings ends the modification
            // before any geometry changes.
            if (modifiedConfig == null) return null;

            //Remove main tooth and fill main gap by from not interlocked wall
            var mainWallSolid = RemoveToothFromWallAndFillGap(currentEndSettings.AppliedConfiguration, c.MainWall, c.ConnectedWall);
            if (mainWallSolid == null) return null;

            //Remove connected tooth and fill connected gap by from not interlocked wall
            var connectedWallSolid = RemoveToothFromWallAndFillGap(currentEndSettings.AppliedConfiguration, c.ConnectedWall, c.MainWall);
            if (connectedWallSolid == null) return null;
            
            //Set final walls solids info
            c.MainWall.CurrentWallSolid = mainWallSolid;
            c.ConnectedWall.CurrentWallSolid = connectedWallSolid;

            //Cutt main wall by new solid
            var cuttedSolidMain = RemoveToothFromWall(c.MainWall, c.ConnectedWall, modifiedConfig.InterlockSettings);
            if (cuttedSolidMain == null) return null;

            //Cutt connected wall by new solid
            var cuttedSolidConn = RemoveToothFromWall(c.ConnectedWall, c.MainWall, modifiedConfig.InterlockSettings);
            if (cuttedSolidConn == null) return null;

            //Define new teeth positions
            InterlockToothPosition mainToothPosition = HelperInterlockingUtils.DefineToothPosition(args.WorkMode, currentEndSettings.ToothPosition);
            InterlockToothPosition secondToothPosition = mainToothPosition == InterlockToothPosition.Top ? InterlockToothPosition.Bottom : InterlockToothPosition.Top;

            //Create cutting Tooth profile
            var cuttedMainProfile = CreateCuttingProfileWithTooth(modifiedConfig, cuttedSolidMain, c.MainWall, c.ConnectedWall, mainToothPosition);
            var cuttedConnProfile = CreateCuttingProfileWithTooth(modifiedConfig, cuttedSolidConn, c.ConnectedWall, c.MainWall, secondToothPosition);

            //Delete old walls, recreate with new profiles 
            if (cuttedMainProfile != null && cuttedConnProfile != null)
                result = RecreateWallsWithTooths(modifiedConfig, c, cuttedMainProfile, cuttedConnProfile, mainToothPosition, secondToothPosition);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Removes a tooth from a main wall, fills the resulting gap, and validates against a connected wall
    /// </summary>
    /// <param name="appliedConfiguration">Interlock configuration containing gap settings</param>
    /// <param name="mainWall">Wall end information for the main wall</param>
    /// <param name="connectedWall">Wall end information for the connected wall</param>
    /// <returns>The modified solid with tooth removed and gap filled, or null if operation fails</returns>
    /// <remarks>
    /// The method performs the following operations:
    /// 1. Creates solid from main wall profile
    /// 2. Checks that the tooth can be removed from main wall using connected wall geometry
    /// 3. Creates gap geometry by projecting main wall onto offset connected wall planes
    /// 4. Combines all geometry to form contour for gap
    /// 5. Fills the gap by uniting wall solid with gap solid
    /// </remarks>
    private Solid RemoveToothFromWallAndFillGap(WallEndInterlockConfiguration appliedConfiguration,
        WallEndInfo mainWall, WallEndInfo connectedWall)
    {
        Solid result = null;
        try
        {
            //Cut tooth from original wall.
            var z = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
            var extent = .3;
            var solid = mainWall.Wi.WallProfile.ProfileByVectors.GetSolidForContour(z, extent);
            if (solid == null) return null;

            //Create tooth
            var newMainWallSolid = RemoveToothFromWall(mainWall, connectedWall, appliedConfiguration.InterlockSettings);
            if(newMainWallSolid==null) return null;

            #region Create gap geometry for figure 

            //Create offsets
            var offset = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
            // The plane is moved along the wall direction by the old vertical gap, so the filled
            // block covers the gap that was left beside the connected wall.
            offset = PointExtensions.NewPlane(offset.Origin+(mainWall.VectorFromEnd * appliedConfiguration.InterlockSettings.VerticalGap), offset.Normal);

            var offsetNeg = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
            var distance = offset.DistanceTo(offsetNeg);

            //Create lines
            var xLine = mainWall.IntersectionPoint.NewLine(XYZ.BasisZ, false);

            var xTop = mainWall.Wi.TopP.Intersect(xLine, true);
            var xBot = mainWall.Wi.BaseP.Intersect(xLine, true);
            // Projecting onto the wall's profile plane keeps the gap outline in the same plane as
            // the wall contour.
            var x0 = mainWall.Wi.WallProfile.ProfileByVectors.P.Project(PointExtensions.NewLine(xBot, xTop, true));

            //Project to offset
            var x2 = offset.Project(x0);
            // The same vertical edge projected onto both bounding planes gives the two long sides
            // of the gap rectangle.
            var x3 = offsetNeg.Project(x0);

            //Create solid for gap
            var line0 = x2.GetEndPoint(0).NewLine(x3.GetEndPoint(0), true);
            // The end-to-end lines close the rectangle; FindContourLoop orders the four curves
            // into one loop starting at x2.
            var line1 = x2.GetEndPoint(1).NewLine(x3.GetEndPoint(1), true);
            var gapSolid = SolidUtilities.GetInflatedSolid(
                CurvesAnalyzer.FindContourLoop(x2, new List<Curve>(){x2, line1, x3, line0}), z, extent);
            #endregion

            // Uniting the gap block with the wall solid restores the wall body that reaches into
            // the connected wall's thickness.
            result = BooleanOperationsUtils.ExecuteBooleanOperation(solid, gapSolid, BooleanOperationsType.Union);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Removes a tooth (gap) from the main wall by cutting through the connected wall
    /// </summary>
    /// <param name="mainWall">Wall end information for the main wall to be modified</param>
    /// <param name="connectedWall">Wall end information for the connected wall that defines the cut plane</param>
    /// <param name="interlockSettings">Interlock configuration containing the vertical gap value</param>
    /// <returns>The modified solid with tooth removed, or null if the operation fails</returns>
    /// <remarks>
    /// The method performs the following operations:
    /// 1. Creates initial solid from main wall if not exists
    /// 2. Determines cut planes using connected wall geometry and interlock settings
    /// 3. Performs boolean subtraction to create the tooth gap
    /// 
    /// Cut depth is the distance between the offset cut plane and the opposite plane of the connected wall
    /// </remarks>
    private Solid RemoveToothFromWall(WallEndInfo mainWall, WallEndInfo connectedWall,
        EndInterlockSettings interlockSettings)
    {
        Solid result = null;
        try
        {
            //Take current solid of main wall
            var solid = mainWall.CurrentWallSolid;
            // A solid left by an earlier step is reused so cuts add up; otherwise one is built
            // from the wall profile with the same 0.3 extrusion.
            if (solid == null)
            {
                //Cut tooth from original wall.
                var z = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                var extent = .3;
                solid = mainWall.Wi.WallProfile.ProfileByVectors.GetSolidForContour(z, extent);
            }

            if (solid == null) return null;

            //Find planes to cut
            var planeToCutTop = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
            // Shifting by VerticalGap along the end direction widens the removed region, leaving
            // clearance between the two walls.
            planeToCutTop =
                PointExtensions.NewPlane(
                    planeToCutTop.Origin + (mainWall.VectorFromEnd * interlockSettings.VerticalGap),
                    planeToCutTop.Normal);
            var planeToCutBottom = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());

            // The cut depth runs from the shifted plane across the connected wall's thickness to
            // its opposite face, e.g. a 0.2 wall plus a 0.01 gap gives 0.21.
            var cutDepth = planeToCutTop.DistanceTo(planeToCutBottom);
            
            // The 10000 by 10000 face only needs to exceed any wall so the extrusion cuts through
            // the whole wall end.
            var cutSolid = PlaneExtensions.ConvertToPlanarFace(planeToCutTop, 10000, 10000).GetSolid(planeToCutBottom.Normal, cutDepth); // 10000 - magic const
            if (cutSolid == null) return null;

            result = BooleanOperationsUtils.ExecuteBooleanOperation(solid, cutSolid,
                BooleanOperationsType.Difference);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Creates a cutting profile with a tooth geometry for a wall using wall solid and position parameters
    /// </summary>
    /// <param name="config">Configuration containing interlock settings and vertical spacing</param>
    /// <param name="wallSolid">The 3D solid representation of the wall</param>
    /// <param name="mainWall">Main wall information containing base and top planes</param>
    /// <param name="connectedWall">Connected wall information for gap calculation</param>
    /// <param name="toothPosition">Vertical position of the tooth (top or bottom)</param>
    /// <returns>
    /// A ProfileByVectors containing the cutting profile with tooth geometry, or null if unsuccessful
    /// </returns>
    /// <remarks>
    /// The method:
    /// 1. Calculates tooth dimensions based on position and wall geometry
    /// 2. Creates offset profile with vertical gap consideration
    /// 3. Combines with original wall solid to get single profile
    /// </remarks>
    private ProfileByVectors CreateCuttingProfileWithTooth(WallEndInterlockConfiguration config, Solid wallSolid, WallEndInfo mainWall, WallEndInfo connectedWall, InterlockToothPosition toothPosition)
    {
        try
        {
            //Calculate cutting solid for wall by tooth
            var z = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
            var extent = .3;
            Curve toothUpCurve = null;

            // The tooth height and its vertical curve come from the settings and the wall's base
            // and top planes at the intersection point.
            var toothUpHeight = HelperInterlockingUtils.CalculateToothHeight(config.InterlockSettings, mainWall.IntersectionPoint, mainWall.Wi.BaseP, mainWall.Wi.TopP, out toothUpCurve);

            // The curve is flattened onto the wall's profile plane so the tooth solid lies in that
            // plane.
            toothUpCurve = mainWall.Wi.WallProfile.ProfileByVectors.P.Project(toothUpCurve);

            var plOff = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
            // This offset matches the one in RemoveToothFromWall, so the tooth fills exactly the
            // region that was cut.
            plOff = PointExtensions.NewPlane(plOff.Origin.Add(mainWall.VectorFromEnd.Multiply(config.InterlockSettings.VerticalGap)), plOff.Normal);
            var plOffNeg = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
            var distance = plOff.DistanceTo(plOffNeg);

            var curveToothOff = plOff.Project(toothUpCurve);
            // Moving the curve by the plane distance along the far plane's normal carries it
            // across to the opposite face of the connected wall.
            var transform = Transform.CreateTranslation(plOffNeg.Normal.Multiply(distance));

            // The curve is trimmed to the tooth's part of the height, upper or lower as set by
            // toothPosition.
            var neweCurve = HelperInterlockingUtils.ResizeFirstCurveByTooth(config.InterlockSettings, toothUpHeight, curveToothOff, toothPosition);

            //Creates up tooth
            var prCurve1 = neweCurve.CreateTransformed(transform);
            var line0 = neweCurve.GetEndPoint(0).NewLine(prCurve1.GetEndPoint(0), true);
            var line1 = neweCurve.GetEndPoint(1).NewLine(prCurve1.GetEndPoint(1), true);
            var toothSolidUp = SolidUtilities.GetInflatedSolid(
                CurvesAnalyzer.FindContourLoop(neweCurve,new List<Curve>(){neweCurve,line1,prCurve1,line0}), z, extent);
            // Adding the tooth block back onto the cut wall leaves a tooth over part of the height
            // and a notch over the rest.
            var solid = BooleanOperationsUtils.ExecuteBooleanOperation(wallSolid, toothSolidUp, BooleanOperationsType.Union);
            var posProfile = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(solid, mainWall.Wi.WallProfile.ProfileByVectors.P, mainWall.Wi.WallProfile.ProfileByVectors.PV, DocH.ShortCurveTolerance);
            // Only one profile is accepted; several or none means the solid split or failed, so
            // null is returned.
            if (posProfile is { Count: 1 }) return posProfile[0];
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Recreates walls with new cutting and cut profiles
    /// </summary>
    /// <param name="config">Interlock configuration specifying cutting parameters</param>
    /// <param name="connectedWallsEndsInfo">Information about the main and connected walls</param>
    /// <param name="cuttingNewProfile">New profile geometry for the cutting wall</param>
    /// <param name="cuttedNewProfile">New profile geometry for the cut wall</param>
    /// <param name="cuttingToothPosition">Position of tooth geometry for cutting wall (Top/Bottom)</param>
    /// <param name="cuttedToothPosition">Position of tooth geometry for cut wall (Top/Bottom)</param>
    /// <returns>InterlockingRuleResult containing both recreated walls or null if operation fails</returns>
    /// <remarks>
    /// The method:
    /// 1. Deletes original walls
    /// 2. Regenerates document and recreates walls with new profiles
    /// 3. Stores applied interlock settings for both new walls
    /// </remarks>
    private InterlockingRuleResult RecreateWallsWithTooths(WallEndInterlockConfiguration config,
        ConnectedWallsEndsInfo connectedWallsEndsInfo, ProfileByVectors cuttingNewProfile,
        ProfileByVectors cuttedNewProfile, InterlockToothPosition cuttingToothPosition, InterlockToothPosition cuttedToothPosition)
    {
        InterlockingRuleResult result = null;
        try
        {
            if (cuttingNewProfile != null && cuttedNewProfile != null)
            {
                // The stored settings and old element data are read before deletion, because the
                // elements cannot be read after they are deleted.
                var wallAppliedInterlockSettingsInfoCutting =
                    InterlockingSchemaProvider.Provide().GetInfo(connectedWallsEndsInfo.MainWall.Wi
                        .WallElement);
                var wallAppliedInterlockSettingsInfoCutted =
                    InterlockingSchemaProvider.Provide().GetInfo(connectedWallsEndsInfo.ConnectedWall.Wi
                        .WallElement);
                var cuttingWallDto =
                    new ElementDto(connectedWallsEndsInfo.MainWall.Wi.WallElement);
                var cuttedWallDto =
                    new ElementDto(connectedWallsEndsInfo.ConnectedWall.Wi.WallElement);

                //Delete old walls
                DocH.StartSubTransaction();
                DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId>(1){connectedWallsEndsInfo.MainWall.Wi.WallElement.Id});
                DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId>(1){connectedWallsEndsInfo.ConnectedWall.Wi.WallElement.Id});
                // Regeneration runs before the new walls are created so the deleted walls no
                // longer affect the model.
                DocH.RegenerateDocument();

                var endCutting = connectedWallsEndsInfo.MainWall.End;
                var endCutted = connectedWallsEndsInfo.ConnectedWall.End;
                Wall wCutted = null;
                // The end is passed by ref because the new wall's end can differ from the old one;
                // the updated value is stored in the settings below.
                var wCutting = _wallByProfileByVectorsCreator.RecreateWallWithTooth(connectedWallsEndsInfo.MainWall.Wi, cuttingNewProfile , ref endCutting);
                // The second wall is created only if the first succeeded, so a single failure
                // skips further changes.
                if (wCutting != null)
                    wCutted = _wallByProfileByVectorsCreator.RecreateWallWithTooth(connectedWallsEndsInfo.ConnectedWall.Wi, cuttedNewProfile , ref endCutted);

                if (wCutting != null && wCutted != null)
                {
                    DocH.CommitSubTransaction();

                    var cuttingWallDtoNew =
                        new ElementDto(wCutting);
                    var cuttedWallDtoNew =
                        new ElementDto(wCutted);

                    // FixIds is called after commit because the new element ids exist then; it
                    // maps the stored data from the old walls to the new ones.
                    InterlockingSchemaProvider.FixIds(wallAppliedInterlockSettingsInfoCutting, cuttingWallDto,
                        cuttingWallDtoNew, wallAppliedInterlockSettingsInfoCutted, cuttedWallDto, cuttedWallDtoNew);

                    // Each wall's settings point to the other new wall, so the joint can be found
                    // again from either side.
                    var cuttingEndSettings = new AppliedInterlockSetting(
                        config,
                        cuttingToothPosition, WallConnectionType.Interlocked, endCutting,
                        cuttedWallDtoNew, 0);

                    var groupedInfoCutting =
                        WallAppliedInterlockSetting.CombineExistingWithNew(connectedWallsEndsInfo.MainWall.Wi,
                            wallAppliedInterlockSettingsInfoCutting, wCutting, cuttingEndSettings);

                    var cuttedEndSettings = new AppliedInterlockSetting(
                        config,
                        cuttedToothPosition, WallConnectionType.Interlocked, endCutted,
                        cuttingWallDtoNew, 0);

                    var groupedInfoCutted =
                        WallAppliedInterlockSetting.CombineExistingWithNew(connectedWallsEndsInfo.ConnectedWall.Wi,
                            wallAppliedInterlockSettingsInfoCutted, wCutted, cuttedEndSettings);

                    var dto1 = new WallAndAppliedInterlockingConfig(
                        connectedWallsEndsInfo.MainWall.Wi,
                        wCutting,
                        groupedInfoCutting);

                    var dto2 = new WallAndAppliedInterlockingConfig(
                        connectedWallsEndsInfo.ConnectedWall.Wi,
                        wCutted,
                        groupedInfoCutted);

                    result = new InterlockingRuleResult(new List<WallAndAppliedInterlockingConfig>(2)
                    {
                        dto1, dto2
                    });
                }
                else
                    DocH.CommitSubTransaction(true);
            }
        }
        catch (Exception)
        {
            DocH.CommitSubTransaction(true);
        }

        return result;
    }

    /// <summary>
    /// Checks if geometry conditions meet requirements for L-type interlocking
    /// </summary>
    /// <param name="args">Contains walls and operation parameters for validation</param>
    /// <returns>True if walls form valid L-connection configuration, false otherwise</returns>
    /// <remarks>
    /// Performs three checks:
    /// 1. Both walls are linear
    /// 2. Walls share identical base and top planes
    /// 3. Walls are perpendicular and other wall is at their endpoints
    /// </remarks>
    public bool Predicate(InterlockingRuleArgs args)
    {
        try
        {
            // In modify modes only the first wall's stored end settings are checked; the joint
            // must already be interlocked.
            if (args.WorkMode != InterlockUpdateType.New)
            {
                return args.Walls[0].AppliedInterlockingSettings.GetEndSettings(args.Walls[0].InterlockingWallEndType)
                    .ConnectionType == WallConnectionType.Interlocked;
            }else
            if (args.Walls.All(x => x?.WallProfile?.ProfileCurve != null && x.WallProfile.ProfileCurve is Line))
            {
                var planeBase0 = args.Walls[0].BaseP;
                var planeTop0 = args.Walls[0].TopP;

                // All walls must have the same base and top planes as the first, so the tooth
                // heights line up on both walls.
                if (args.Walls.All(x => x.BaseP.ArePlanesEqual(planeBase0) && x.TopP.ArePlanesEqual(planeTop0)))
                {
                    // Clones are used so checking the connection does not change the walls'
                    // profile curves.
                    var c1 = args.Walls[0].WallProfile.ProfileCurve.Clone();
                    var c2 = args.Walls[1].WallProfile.ProfileCurve.Clone();

                    var xyz = c1.GetConnectionPoint(c2);
                    if (xyz != null && c1.IsPerpendicularTo(c2))
                    {
                        // Both directions are checked so each wall ends at the corner and neither
                        // joins it in its middle.
                        return IsOtherWallOnEnd(args.Walls[0], xyz, args.Walls[1]) &&
                               IsOtherWallOnEnd(args.Walls[1], xyz, args.Walls[0]);
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return false;
    }

    /// <summary>
    /// Verifies that a wall has another wall connected at its specified endpoint
    /// </summary>
    /// <param name="wCurrent">Wall to be checked for connections</param>
    /// <param name="connectionP">Point where the connection is expected</param>
    /// <param name="wOther">Wall that should be connected at the endpoint</param>
    /// <returns>True if the specified wall is connected at the endpoint, false otherwise</returns>
    /// <remarks>
    /// Uses the wall's location curve to find connected elements at the joint point.
    /// Excludes the current wall itself when checking connections.
    /// </remarks>
    private bool IsOtherWallOnEnd(WallInfo wCurrent, XYZ connectionP, WallInfo wOther)
    {
        var locationCurve = wCurrent.WallElement.GetLocationCurve();

        // The index of the end that touches the connection point picks which end's joins are read.
        var endIndex = locationCurve.Curve.IndexOfEndPoint(connectionP);
        var joinedElements =
            locationCurve.get_ElementsAtJoin(endIndex).ConvertToList();

        // The wall's own element is removed from the joined list before it is checked.
        joinedElements.RemoveAll(x => x.UniqueId == wCurrent.WallElement.UniqueId);

        if (joinedElements == null)
            return false;

        // All joined elements must be the other wall; with no elements left, All returns true.
        return joinedElements.All(e => e.UniqueId == wOther.WallElement.UniqueId);
    }
}
