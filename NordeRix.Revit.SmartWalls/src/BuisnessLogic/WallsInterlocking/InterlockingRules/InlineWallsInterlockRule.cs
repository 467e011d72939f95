using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.WallUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.StorageClasses;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.SplitExtentions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules
{
    /// <summary>
    /// Class Inline Interlock Rule Of Two Walls.
    /// </summary>
    public class InlineWallsInterlockRule : IInterlockingRule
    {
        /// <summary> The DocumentContainer. </summary>
        private DocumentContainer _docH;
        /// <summary>Gets or sets the value of the _docH.</summary>
        public DocumentContainer DocH { get => _docH; set => _docH = value; }
        /// <summary> The WallByProfileByVectorsCreator. </summary>
        private WallByProfileByVectorsCreator _wallByProfileByVectorsCreator;

        /// <summary>Gets or sets the value of the _wallByProfileByVectorsCreator.</summary>
        public WallByProfileByVectorsCreator WallByProfileByVectorsCreator { get => _wallByProfileByVectorsCreator; set => _wallByProfileByVectorsCreator = value; }

        /// <summary>Gets or sets the value of the Config.</summary>
        public WallEndInterlockConfiguration Config { get; set; }

        /// <summary>Gets or sets the value of the InterlockingSchemaProvider.</summary>
        public InterlockingSplitSchemaProvider InterlockingSchemaProvider { get; set; }

        /// <summary>
        /// Determines whether the specified arguments environment is eligible for processing or evaluation based on predefined criteria.
        /// </summary>
        /// <param name="args">The environment context or data to be evaluated for eligibility.</param>
        /// <returns>True if the arguments environment is suitable; otherwise, false.</returns>
        public bool Predicate(InterlockingRuleArgs args)
        {
            try
            {
                // When not creating, eligibility comes only from the connection already stored on
                // the first wall's end; an undefined or inline connection qualifies.
                if (args.WorkMode != InterlockUpdateType.New)
                {
                    var connectionType = args.Walls[0].AppliedInterlockingSettings.GetEndSettings(args.Walls[0].InterlockingWallEndType).ConnectionType;
                    return (connectionType == WallConnectionType.Undefined || connectionType == WallConnectionType.InlineConnection);
                }
                else
                {
                    // For creation, every wall must have a straight profile curve, share the first
                    // wall's base and top planes, and lie on the unbounded line of the first wall
                    // within 0.001, meaning the walls are collinear.
                    if (args.Walls.All(x => x?.WallProfile?.ProfileCurve != null && x.WallProfile.ProfileCurve is Line))
                    {
                        var p1 = args.Walls[0].BaseP;
                        var p2 = args.Walls[0].TopP;
                        var lcUnbound = args.Walls[0].WallProfile.ProfileCurve.Clone();
                        lcUnbound.MakeUnbound();
                        if (args.Walls.All(x => x.BaseP.ArePlanesEqual(p1) && x.TopP.ArePlanesEqual(p2) && x.WallProfile.ProfileCurve.IsOnCurve(lcUnbound, 0.001)))
                        {
                            return true;
                        }
                    }
                }                
            }
            catch (Exception)
            {
            }
            
            // Any exception, or a failed check, makes the rule not apply.
            return false;
        }

        /// <summary>
        /// Calculates the result of the interlocking rule for the provided arguments.
        /// </summary>
        /// <param name="args">The arguments required for the interlocking rule calculation.</param>
        /// <returns>The result of the interlocking rule calculation. Returns null if an error occurs.</returns>
        public InterlockingRuleResult Calculate(InterlockingRuleArgs args)
        {
            InterlockingRuleResult result = null;
            try
            {                
                // Sort because this rule (algorithm) expects MainWall to be one which EndPoint is far from another wall 
                //---------------------------------------------
                var walls = HelperInterlockingUtils.ReorderWallsByEndPointFirst(args, 1);

                var p = walls.MainWall.EndPoint.GetMiddlePoint(walls.ConnectedWall.EndPoint);
                var v1 = CurveUtils.GetEndPoint(walls.MainWall.Wi.WallProfile.ProfileCurve, walls.MainWall.End == WallEndType.Start ? 1 : 0);
                var v2 = CurveUtils.GetEndPoint(walls.MainWall.Wi.WallProfile.ProfileCurve, (int)walls.MainWall.End);
                // v points along the main wall from its other end toward the joint end, so the cut
                // slab is oriented across the wall axis.
                var v = v1.GetVector(v2);
                var solid = CreateCutSolid(v, p, Config);
                if (solid == null)//null means exception occured
                {
                    return null;
                }
                // On creation the main wall always gets the top tooth and the connected wall the
                // bottom one.
                result = AddToothForWalls(config: Config, wallsInformation: walls, toothRemoveSolid: solid, cuttingPosition: InterlockToothPosition.Top, cuttedPosition: InterlockToothPosition.Bottom);                
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Removes a specific calculations from previous iteration. Than the method is called recursivelly from InterlockingRule.Modify procedure
        /// until no calculations left.
        /// </summary>
        /// <param name="args">The arguments required to define the base caculations from previous iteration to be removed.</param>
        /// <returns>The result containing information about the final calculation for the requested iteration.
        /// Returns null if an error occurs.</returns>
        public InterlockingRuleResult Modify(InterlockingRuleArgs args)
        {
            InterlockingRuleResult result = null;
            try
            {
                var wallsInformation = HelperInterlockingUtils.CollectSelectedWallsInfo(args);
                if (wallsInformation == null)
                {
                    return null;
                }

                // Define from which configuration from schema it will be deleted (for this check walls info sorted corectelly)
                var endInfo = wallsInformation.MainWall.Wi.AppliedInterlockingSettings.GetEndSettings(wallsInformation.MainWall.Wi.InterlockingWallEndType);
                // The new configuration is resolved from the work mode and the one stored on the
                // main wall's end; a null means there is nothing to change.
                var config = HelperInterlockingUtils.DefineConfig(DocH, args.WorkMode, Config, endInfo.AppliedConfiguration);

                //If from where to remove came from schema.
                if (config == null)
                {
                    //It means that setting are changing but nothing to remove - in this case abort.
                    return null;
                }

                var p = wallsInformation.MainWall.EndPoint.GetMiddlePoint(wallsInformation.ConnectedWall.EndPoint);
                var v1 = CurveUtils.GetEndPoint(wallsInformation.MainWall.Wi.WallProfile.ProfileCurve, wallsInformation.MainWall.End == WallEndType.Start ? 1 : 0);
                var v2 = CurveUtils.GetEndPoint(wallsInformation.MainWall.Wi.WallProfile.ProfileCurve, (int)wallsInformation.MainWall.End);
                var v = v1.GetVector(v2);
                // The slab is first built from the stored configuration so it matches the earlier
                // cut, letting the old teeth be removed and the gap refilled before recutting.
                var solid = CreateCutSolid(v, p, endInfo.AppliedConfiguration);
                if (solid == null)//null means exception occured
                {
                    return null;
                }

                // This solid was cut before so it should be not-null, otherwise it is exception case. 
                // Restore solid from config - it should contain all previous cut removes.                
                var wallSolid1 = RemoveToothFromWallAndFillGap(endInfo.AppliedConfiguration, wallsInformation.MainWall, solid);
                if (wallSolid1 == null)
                {
                    return null;
                }


                // Second wall.
                var wallSolid2 = RemoveToothFromWallAndFillGap(endInfo.AppliedConfiguration, wallsInformation.ConnectedWall, solid);
                if (wallSolid2 == null)
                {
                    return null;
                }


                // Set currentwallsolid in main and connected wallsinformation to restored values.
                wallsInformation.MainWall.CurrentWallSolid = wallSolid1;
                wallsInformation.ConnectedWall.CurrentWallSolid = wallSolid2;

                // Apply new interlock when config for new interlock is defined.

                // Cut resolid with new settings.
                solid = CreateCutSolid(v, p, config);
                if (solid == null)//null means exception occured
                {
                    return null;
                }
                // The stored tooth position may be kept or flipped depending on the work mode; the
                // connected wall always takes the opposite one.
                var cuttingPosition = HelperInterlockingUtils.DefineToothPosition(args.WorkMode, endInfo.ToothPosition);
                var cuttedPosition = cuttingPosition == InterlockToothPosition.Top ? InterlockToothPosition.Bottom : InterlockToothPosition.Top;
                result = AddToothForWalls(config: config, wallsInformation: wallsInformation, toothRemoveSolid: solid, cuttingPosition: cuttingPosition, cuttedPosition: cuttedPosition);
               
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Removes a tooth from a wall and fills the gap left behind using a boolean operation with a specified solid.
        /// </summary>
        /// <param name="config">The configuration settings to apply during the process.
        /// Contains settings such as tooth length and vertical gap needed for the boolean operation.</param>
        /// <param name="wallEndInfo">Information about the wall's end profile, used for transformations and positioning.
        /// Provides the wall's profile by vectors and intersection points for the solid.</param>
        /// <param name="toothRemoveSolid">The solid used for cutting away the tooth from the wall.
        /// Acts as the target for operation in removing parts from the wall.</param>
        /// <returns>Returns the combined solid or null if an error occurs. 
        /// This solid represents the wall without the tooth, with a gap filled using boolean operations.
        /// Returns null to indicate a failure in the solid manipulation process.</returns>
        private Solid RemoveToothFromWallAndFillGap(WallEndInterlockConfiguration config, WallEndInfo wallEndInfo, Solid toothRemoveSolid)
        {
            Solid iResult = null;
            try
            {
                // The extrusion runs opposite to the profile's normal; 0.3 is the same inflate
                // used wherever the wall solid is rebuilt.
                var n = wallEndInfo.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                var inflate = 0.3;//this value is unit independent, because of iterating over values in cm.
                var s = wallEndInfo.Wi.WallProfile.ProfileByVectors.GetSolidForContour(n, inflate, true);
                if (s == null)
                {
                    return null;
                }

                // cut first tooth from this element previously added to this element, if connection was not inline.
                s = BooleanOperationsUtils.ExecuteBooleanOperation(s, toothRemoveSolid, BooleanOperationsType.Difference);
                if (s == null)
                {
                    return null;
                }

                // Restore full original element shape, but with cuttedTooth.
                // Resolve second tooth.
                //-----------------------------------------------
                var size = (config.InterlockSettings.TopToothLength + config.InterlockSettings.VerticalGap) / 2d;
                // Translation and draw part to attach cuted element
                var lineToIntersec = wallEndInfo.IntersectionPoint.NewLine(XYZ.BasisZ, false);
                var topP = wallEndInfo.Wi.TopP.Intersect(lineToIntersec, true);
                var topLinePoint = wallEndInfo.Wi.BaseP.Intersect(lineToIntersec, true).NewLine(topP, true);
                var profileOnTopLine = wallEndInfo.Wi.WallProfile.ProfileByVectors.P.Project(topLinePoint);
                var transTop = Transform.CreateTranslation(wallEndInfo.VectorFromEnd * size);
                var transBottom = profileOnTopLine.CreateTransformed(transTop);
                var lineLeft = profileOnTopLine.GetEndPoint(0).NewLine(transBottom.GetEndPoint(0), true);
                var lineRigh = profileOnTopLine.GetEndPoint(1).NewLine(transBottom.GetEndPoint(1), true);
                // The strip is the top-line profile swept half of (tooth length plus vertical gap)
                // away from the end, which matches the half-width of the cut slab, so the union
                // refills exactly the material the slab removed from this wall.
                var ps = profileOnTopLine.FindContourLoop([profileOnTopLine, lineRigh, transBottom, lineLeft]);
                var solid = ps.GetInflatedSolid(n, inflate);

                iResult = BooleanOperationsUtils.ExecuteBooleanOperation(s, solid, BooleanOperationsType.Union);
            }
            catch (Exception)
            {
            }
            return iResult;
        }

        /// <summary>
        /// Creates a cutting solid based on the provided side direction, connection point, and configuration settings.
        /// </summary>
        /// <param name="sideDir">The direction of the side where the cut will occur, represented as an XYZ.</param>
        /// <param name="connectionPoint">The center or reference point from which the cut is made.</param>
        /// <param name="config">The configuration settings containing parameters such as tooth length and vertical gap needed for the cut.</param>
        /// <returns>The resulting cutting solid based on the configuration and direction provided.</returns>
        private Solid CreateCutSolid(XYZ sideDir, XYZ connectionPoint, WallEndInterlockConfiguration config)
        {
            var size = config.InterlockSettings.TopToothLength + config.InterlockSettings.VerticalGap;
            var midSize = size / 2d;
            var plane = (connectionPoint + (sideDir.Negate() * midSize)).NewPlane(sideDir);
            // The cut slab is centred on the joint: its base plane sits half of size back along
            // sideDir from the connection point and it is extruded size along the normal, so it
            // spans midSize on each side. With a tooth length of 10 and a vertical gap of 2, size
            // is 12 and the slab reaches 6 either way from the joint.
            return plane.ConvertToPlanarFace(10000,10000).GetSolid(plane.Normal, size);
       }


        /// <summary>
        /// Adds a tooth structure for the walls, generating intersecting solids and profile updates.
        /// </summary>
        /// <param name="config">Configuration settings for the wall's end interlock properties.</param>
        /// <param name="wallsInformation">Information about connected walls, including profiles and curves.</param>
        /// <param name="toothRemoveSolid">The solid used for tooth removal during solid construction.</param>
        /// <param name="cuttingPosition">The position indicating where the tooth on wallsInformation.MainWall should be positioned: Top or Bottom.
        /// </param>
        /// <param name="cuttedPosition">The position indicating where the tooth on wallsInformation.ConnectedWall should be positioned: Top or Bottom, a result.
        /// </param>
        /// <returns>The interlocking rule result containing configurations such as tooth height 
        /// and updated wall information, or null on failure.</returns>
        private InterlockingRuleResult AddToothForWalls(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo wallsInformation,
            Solid toothRemoveSolid, InterlockToothPosition cuttingPosition, InterlockToothPosition cuttedPosition)
        {
            InterlockingRuleResult iResult = null;
            try
            {
                var v1 = CurveUtils.GetEndPoint(wallsInformation.MainWall.Wi.WallProfile.ProfileCurve, wallsInformation.MainWall.End == WallEndType.Start ? 1 : 0);
                var v2 = CurveUtils.GetEndPoint(wallsInformation.MainWall.Wi.WallProfile.ProfileCurve, (int)wallsInformation.MainWall.End);
                var v = v1.GetVector(v2);
                var f1 = wallsInformation.MainWall.Wi.Bp.FindPlaneByNormal(v, false);
                var f2 = wallsInformation.ConnectedWall.Wi.Bp.FindPlaneByNormal(v.Negate(), false);
                // The joint point is midway between the main wall's end face and its projection
                // onto the connected wall's end face, then dropped onto the base plane and the
                // profile plane, so the tooth height is measured from one shared point for both
                // walls.
                var intersectingPoint = f1.Origin.GetMiddlePoint(f1.Origin.GetOnPlane(f2)).GetOnPlane(wallsInformation.MainWall.Wi.BaseP).GetOnPlane(wallsInformation.MainWall.Wi.WallProfile.ProfileByVectors.P);
                Curve middleCurve = null;
                var toothHeight = HelperInterlockingUtils.CalculateToothHeight(config.InterlockSettings, intersectingPoint, wallsInformation.MainWall.Wi.BaseP, wallsInformation.MainWall.Wi.TopP, out middleCurve);
                //Now create Tooth for Main and Second Wall.
                //Using same solid.
                var p1 = CreateWallProfileWithTooth(config, wallsInformation.MainWall, toothRemoveSolid, toothHeight, middleCurve, cuttingPosition, wallsInformation.MainWall.End);
                // Both walls are cut with the same slab and tooth height, and the connected wall
                // takes the opposite tooth position, so the two teeth interlock.
                var p2 = CreateWallProfileWithTooth(config, wallsInformation.ConnectedWall, toothRemoveSolid, toothHeight, middleCurve, cuttedPosition, wallsInformation.ConnectedWall.End);
                if (p1 != null && p2 != null)
                {
                    // Get Info To Assign Schema to Result.
                    //---------------------------------
                    var initialSchemaCurrentWallMainSchemaFixes =
                        InterlockingSchemaProvider.Provide().GetInfo(wallsInformation.MainWall.Wi.WallElement);
                    var initialSchemaConnectWallMainSchemaFixes =
                        InterlockingSchemaProvider.Provide().GetInfo(wallsInformation.ConnectedWall.Wi.WallElement);
                    var idsCurrent = new ElementDto(wallsInformation.MainWall.Wi.WallElement);
                    var idsConnected = new ElementDto(wallsInformation.ConnectedWall.Wi.WallElement);
                    
                    
                    // - Delete current Elements
                    // - Create new ones.
                    // - Assign connected schema on Elements creation
                    //---------------------------------------------------------------------

                    DocH.StartSubTransaction();
                    //After code execution from sub transaction delete saved Wall.
                    DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId> { wallsInformation.MainWall.Wi.WallElement.Id });
                    DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId> { wallsInformation.ConnectedWall.Wi.WallElement.Id });    
                    DocH.RegenerateDocument();

                    var endTypeMainNex = wallsInformation.MainWall.End;
                    var endTypeConnNew = wallsInformation.ConnectedWall.End;
                    Wall newWall2 = null;
                    var newWall1 = _wallByProfileByVectorsCreator.RecreateWallWithTooth(wallsInformation.MainWall.Wi, p1,
                        ref endTypeMainNex);
                    // The connected wall is only recreated if the main wall succeeded, so a
                    // failure leaves nothing half-built beyond this sub-transaction.
                    if (newWall1 != null)
                    {
                        newWall2 = _wallByProfileByVectorsCreator.RecreateWallWithTooth(
                            wallsInformation.ConnectedWall.Wi, p2, ref endTypeConnNew);                        
                    }
                    if (newWall1 != null && newWall2 != null)
                    {
                        DocH.CommitSubTransaction(false, false);

                        var idsCurrentNew = new ElementDto(newWall1);
                        var idsConnectedNew = new ElementDto(newWall2);

                        //Assign Schema Connections from Wall1 to Wall2 and vice verca
                        //---------------------------------------
                        InterlockingSchemaProvider.FixIds(
                            initialSchemaCurrentWallMainSchemaFixes, idsCurrent, idsCurrentNew, 
                            initialSchemaConnectWallMainSchemaFixes, idsConnected, idsConnectedNew);

                        var newEndConfigCurrent = new AppliedInterlockSetting(config, cuttingPosition, WallConnectionType.InlineConnection, endTypeMainNex, idsConnectedNew, 0);
                        var networkSchemaCurrent = WallAppliedInterlockSetting
                            .CombineExistingWithNew(wallsInformation.MainWall.Wi,
                                initialSchemaCurrentWallMainSchemaFixes, newWall1,
                                newEndConfigCurrent);

                        var newEndConfigConn = new AppliedInterlockSetting(config, cuttedPosition, WallConnectionType.InlineConnection, endTypeConnNew, idsCurrentNew, 0);
                        var networkSchemaConnected = WallAppliedInterlockSetting
                            .CombineExistingWithNew(wallsInformation.ConnectedWall.Wi,
                                initialSchemaConnectWallMainSchemaFixes, newWall2,
                                newEndConfigConn);
                        //Create result information containing new wall and schema config
                        //--------------------------------------------
                        var w = new WallAndAppliedInterlockingConfig(wallsInformation.MainWall.Wi, newWall1, networkSchemaCurrent);
                        var w2 = new WallAndAppliedInterlockingConfig(wallsInformation.ConnectedWall.Wi, newWall2, networkSchemaConnected);
                        iResult = new InterlockingRuleResult(new List<WallAndAppliedInterlockingConfig>()
                        {
                            w,w2
                        });
                    }
                    else
                    {
                        DocH.CommitSubTransaction(true);
                    }
                }
            }
            catch (Exception)
            {
                DocH.CommitSubTransaction(true);
            }
            return iResult;
        }


        /// <summary>
        /// Creates a wall profile with a tooth based on the given configurations and constraints.
        /// </summary>
        /// <param name="config">Wall end interlock configuration, including wall settings and properties.</param>
        /// <param name="wallEndInfo">Information about the wall end, including profile and positioning details.</param>
        /// <param name="toothRemoveSolid">Solid model used for removing material to create the tooth effect.</param>
        /// <param name="toothH">Height of the tooth.</param>
        /// <param name="middleCurve">Curve that defines the shape or profile of the tooth.</param>
        /// <param name="toothPosition">The position of the tooth, whether it's on the top or the bottom side.</param>
        /// <param name="end">Specifies whether the tooth should be created at the start or end of the wall.</param>
        /// <returns>An instance of ProfileByVectors containing the resulting profile by vectors after modifications,
        ///or null if operations fail or throw exception.</returns>
        private ProfileByVectors CreateWallProfileWithTooth(WallEndInterlockConfiguration config, WallEndInfo wallEndInfo,
            Solid toothRemoveSolid, double toothH, Curve middleCurve, InterlockToothPosition toothPosition, WallEndType end)
        {
            try
            {
                var s = wallEndInfo.CurrentWallSolid;
                // With no current solid, the wall solid is rebuilt from its profile, as in the
                // refill step.
                if (s == null)//restore from line.
                {
                    var n = wallEndInfo.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                    var inflate = 0.3;
                    s = wallEndInfo.Wi.WallProfile.ProfileByVectors.GetSolidForContour(n, inflate, true);
                }
                if (s == null)
                {
                    return null;
                }

                // cut first tooth from this element previously added to this element, if connection was not inline.
                s = BooleanOperationsUtils.ExecuteBooleanOperation(s, toothRemoveSolid, BooleanOperationsType.Difference);
                if (s == null)
                {
                    return null;
                }

                var solid = CreateToothSolid(config, wallEndInfo.Wi, end, toothH, middleCurve, toothPosition);
                if (solid == null)
                {
                    return null;
                }
                
                s = BooleanOperationsUtils.ExecuteBooleanOperation(s, solid, BooleanOperationsType.Union);
                var posibleProfiles = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(s,
                    wallEndInfo.Wi.WallProfile.ProfileByVectors.P, wallEndInfo.Wi.WallProfile.ProfileByVectors.PV, DocH.ShortCurveTolerance);
                // Only a single resulting profile is accepted; zero or several profiles, or a null
                // list, make this method return null so the walls are not rebuilt.
                if (posibleProfiles != null && posibleProfiles.Count == 1)//When boolean operation produce the same wall an exception occurs.
                {
                    return posibleProfiles[0];
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Creates a solid tooth shape based on the provided desealized profile configuration, wall information, and other parameters.
        /// </summary>
        /// <param name="config">Configuration details for the wall's end interlock, such as tooth dimensions and specifications.</param>
        /// <param name="wi">Information about the wall, including direction and curve details.</param>
        /// <param name="end">Specifies which end of the wall, top or bottom, the tooth is to be created on.</param>
        /// <param name="toothH">Height of the tooth to be created.</param>
        /// <param name="middleCurve">The curve representing the middle of the wall profile, used to adjust tooth placement.</param>
        /// <param name="toothPosition">Defines whether the tooth is positioned at the top or bottom of the wall.</param>
        /// <returns>A solid shape representing the tooth, or null if the shape could not be created.</returns>
        private Solid CreateToothSolid(WallEndInterlockConfiguration config, WallInfo wi,
            WallEndType end,
            double toothH, Curve middleCurve, InterlockToothPosition toothPosition)
        {
            var n = wi.WallProfile.ProfileByVectors.PV.N.Negate();
            var inflate = 0.3;
            Solid solid = null;
            try
            {
                // Translation and draw part to attach cuted element
                var size = (config.InterlockSettings.TopToothLength + config.InterlockSettings.VerticalGap) / 2d;
                var v2 = CurveUtils.GetEndPoint(wi.WallProfile.ProfileCurve, (int)end);
                var v1 = CurveUtils.GetEndPoint(wi.WallProfile.ProfileCurve, end == WallEndType.Start ? 1 : 0);
                var v = v2.GetVector(v1);
                // The middle curve is trimmed to the tooth height and position, so the strip
                // covers only the top or bottom part of the end.
                var centerContourLine = HelperInterlockingUtils.ResizeFirstCurveByTooth(config.InterlockSettings, toothH, middleCurve, toothPosition);
                var transTop = Transform.CreateTranslation(v * size);
                var transBottom = centerContourLine.CreateTransformed(transTop);
                // The tooth strip is shifted back by the full tooth length after moving out by
                // half the cut width, so it runs from the outer face of the slab back into the
                // wall by TopToothLength and overlaps the removed region.
                var tr = Transform.CreateTranslation(v.Negate() * config.InterlockSettings.TopToothLength);
                var transBottom2 = transBottom.CreateTransformed(tr);
                var lineLeft = transBottom.GetEndPoint(0).NewLine(transBottom2.GetEndPoint(0), true);
                var lineRigh = transBottom.GetEndPoint(1).NewLine(transBottom2.GetEndPoint(1), true);
                var curveContour = CurvesAnalyzer.FindContourLoop(transBottom, [transBottom, lineRigh, transBottom2, lineLeft]);
                // A closed loop of exactly four curves is required; any other result leaves the
                // solid null, and the caller then treats it as a failure.
                if(curveContour is {Count: 4})
                {
                    solid = curveContour.GetInflatedSolid(n, inflate);
                }
            }
            catch (Exception)
            {

            }

            return solid;
        }
    }

}
