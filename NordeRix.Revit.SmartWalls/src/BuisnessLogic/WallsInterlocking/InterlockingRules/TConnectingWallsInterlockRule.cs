/*
 * Turns two walls that meet in a T into an interlocked pair. The wall whose end butts against the
 * other wall keeps a tooth that reaches across that wall, and the other wall gets a matching
 * notch. Predicate decides whether a pair qualifies. Calculate builds a first interlock, and
 * Modify rebuilds an existing one after restoring both walls' previous shapes. Both edit thin
 * solids made from wall profiles with Revit boolean operations, read exactly one profile back, and
 * then RecreateWallsWithTooths replaces both walls and records the applied settings. DocH,
 * WallByProfileByVectorsCreator, Config and InterlockingSchemaProvider must be set before use, and
 * exceptions are caught here and turned into null, false or an unchanged plane.
 */
using Autodesk.Revit.DB;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.GeometryAnalyzer.Analyzers;
using System;
using System.Linq;
using NordeRix.Geometry;
using System.Collections.Generic;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.ElementUtils.StorageClasses;
using NordeRix.BimCore;
using NordeRix.ElementExtentions;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Startup;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.FramingExtensions.OperabilityTask;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using WallUtils = NordeRix.ElementUtils.WallUtils;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules
{
    /// <summary>
    /// Interlocking rule for T connections; the wall reported as MainWall is the cutting wall
    /// (tooth) and ConnectedWall is the cut wall (notch).
    /// </summary>
    public class TConnectingWallsInterlockRule : IInterlockingRule
    {
        /// <summary>
        /// Document wrapper used for sub-transactions, regeneration, the short-curve tolerance and
        /// config resolution in Modify; must be assigned before Calculate or Modify run.
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Rebuilds walls from edited profiles; used only in RecreateWallsWithTooths, once per
        /// wall.
        /// </summary>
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

        /// <summary>
        /// Configuration used unchanged by Calculate, and passed to DefineConfig in Modify together
        /// with the stored configuration.
        /// </summary>
        public WallEndInterlockConfiguration Config { get ; set ; }

        /// <summary>
        /// Reads and rewrites the interlock data kept on the wall elements; used only when the
        /// walls are recreated.
        /// </summary>
        public InterlockingSplitSchemaProvider InterlockingSchemaProvider { get; set; }

        public TConnectingWallsInterlockRule()
        {
        }

        /// <summary>
        /// Builds a new interlock: removes the main wall's part inside the connected wall, adds a
        /// tooth back, cuts the notch into the connected wall, then recreates both walls. Returns
        /// null if any step yields nothing.
        /// </summary>
        public InterlockingRuleResult Calculate(InterlockingRuleArgs args)
        {
            InterlockingRuleResult resultRule = null;
            try
            {
                // The rest of the method relies on this helper's ordering: MainWall receives the
                // tooth and ConnectedWall receives the notch.
                ConnectedWallsEndsInfo connectedWallsEndsInfo = HelperInterlockingUtils.ReorderWallsForTConnection(args);
                // A new interlock always puts both tooth and notch at the Top position; Modify
                // takes the position from stored settings instead.
                var cuttingToothPosition = InterlockToothPosition.Top;
                var cuttedToothPosition = InterlockToothPosition.Top;
                // Uses MainWall.CurrentWallSolid when it is set, otherwise a fresh solid from the
                // main wall's profile.
                var cuttingNewSolid = RemoveToothFromCuttingWall(connectedWallsEndsInfo.MainWall, connectedWallsEndsInfo.ConnectedWall, Config.InterlockSettings);
                if (cuttingNewSolid == null)
                {
                    return null;
                }

                Curve? middleCurve = null;
                // Height and middle curve are computed once and passed to both profile builders,
                // so the tooth and the notch are sized from the same values.
                double toothH = HelperInterlockingUtils.CalculateToothHeight(Config.InterlockSettings,
                    connectedWallsEndsInfo.MainWall.IntersectionPoint, connectedWallsEndsInfo.MainWall.Wi.BaseP,
                    connectedWallsEndsInfo.MainWall.Wi.TopP, out middleCurve);

                var cuttingNewProfile = CreateCuttingProfileWithTooth(Config, connectedWallsEndsInfo, cuttingNewSolid, toothH, middleCurve, cuttingToothPosition);
                if (cuttingNewProfile == null)
                {
                    return null;
                }

                // The connected wall starts from its untouched profile, turned into a thin solid
                // the same way as the main wall (0.3 along the negated profile normal).
                var deformationNormal = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                double deformationHeight = 0.3;
                var cuttedNewSolid = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileByVectors.GetSolidForContour(deformationNormal, deformationHeight, true);
                if (cuttedNewSolid == null)
                {
                    return null;
                }

                // Subtracts the notch solid; the same toothH and middleCurve as the tooth keep the
                // two parts aligned.
                var cuttedNewProfile = CreateCuttedProfileByTooth(Config, connectedWallsEndsInfo, cuttedNewSolid, toothH, middleCurve, cuttedToothPosition);
                if (cuttedNewProfile == null)
                {
                    return null;
                }

                if (cuttingNewProfile != null && cuttedNewProfile != null)
                {
                    // Only this step touches the document; every earlier failure returns before
                    // any wall is deleted.
                    resultRule = RecreateWallsWithTooths(Config, connectedWallsEndsInfo, cuttingNewProfile, cuttedNewProfile, cuttingToothPosition, cuttedToothPosition);
                }
            }
            catch (Exception)
            {
            }

            return resultRule;
        }

        /// <summary>
        /// Rebuilds an existing interlock with possibly new settings. It first restores the main
        /// wall's full end and fills the connected wall's old notch, then applies the new tooth and
        /// notch exactly as Calculate does.
        /// </summary>
        public InterlockingRuleResult Modify(InterlockingRuleArgs args)
        {
            InterlockingRuleResult resultRule = null;
            try
            {
                // Walls[0] is taken as the main wall here, not reordered; a null result makes the
                // next line throw, which the catch turns into a null result.
                ConnectedWallsEndsInfo connectedWallsEndsInfo = CollectWallEndsInfo(args);
                // The settings stored for the main wall's interlocked end describe the interlock
                // now in place and are needed to undo it.
                var appliedInterlockSetting = connectedWallsEndsInfo.MainWall.Wi.AppliedInterlockingSettings.GetEndSettings(connectedWallsEndsInfo.MainWall.Wi.InterlockingWallEndType);
                // DefineConfig resolves the configuration to build from the work mode, Config and
                // the stored one; null stops the update.
                var creationInterlockingConfig = HelperInterlockingUtils.DefineConfig(_docH, args.WorkMode, Config, appliedInterlockSetting.AppliedConfiguration);
                if (creationInterlockingConfig == null)
                {
                    return null;
                }

                // Both positions come from the same call with the same arguments, so in Modify the
                // tooth and notch always share one position.
                var cuttingToothPosition = HelperInterlockingUtils.DefineToothPosition(args.WorkMode, appliedInterlockSetting.ToothPosition);
                var cuttedToothPosition = HelperInterlockingUtils.DefineToothPosition(args.WorkMode, appliedInterlockSetting.ToothPosition);

                // Must run before the next cut: it stores the restored solid in
                // MainWall.CurrentWallSolid, which RemoveToothFromCuttingWall then starts from. It
                // uses the old settings so the old gap is what gets filled.
                RemoveToothFromCuttingWallAndFillGap(connectedWallsEndsInfo.MainWall, connectedWallsEndsInfo.ConnectedWall, appliedInterlockSetting.AppliedConfiguration.InterlockSettings);
                if (connectedWallsEndsInfo.MainWall.CurrentWallSolid == null)
                {
                    return null;
                }

                // Cuts the restored solid again with the new settings' VerticalGap.
                var cuttingNewSolid = RemoveToothFromCuttingWall(connectedWallsEndsInfo.MainWall, connectedWallsEndsInfo.ConnectedWall, creationInterlockingConfig.InterlockSettings);
                if (cuttingNewSolid == null)
                {
                    return null;
                }

                Curve? middleCurve = null;
                double toothH = HelperInterlockingUtils.CalculateToothHeight(creationInterlockingConfig.InterlockSettings,
                    connectedWallsEndsInfo.MainWall.IntersectionPoint, connectedWallsEndsInfo.MainWall.Wi.BaseP,
                    connectedWallsEndsInfo.MainWall.Wi.TopP, out middleCurve);

                var cuttingNewProfile = CreateCuttingProfileWithTooth(creationInterlockingConfig, connectedWallsEndsInfo, cuttingNewSolid, toothH, middleCurve, cuttingToothPosition);
                if (cuttingNewProfile == null)
                {
                    return null;
                }

                // Fills the old notch using the old configuration and old tooth position; the new
                // notch is cut from that filled solid in the next step.
                var cuttedNewSolid = RemoveToothFromCuttedWall(appliedInterlockSetting.AppliedConfiguration, connectedWallsEndsInfo, appliedInterlockSetting.ToothPosition);
                if (cuttedNewSolid == null)
                {
                    return null;
                }

                var cuttedNewProfile = CreateCuttedProfileByTooth(creationInterlockingConfig, connectedWallsEndsInfo, cuttedNewSolid, toothH, middleCurve, cuttedToothPosition);
                if (cuttedNewProfile == null)
                {
                    return null;
                }

                if (cuttingNewProfile != null && cuttedNewProfile != null)
                {
                    resultRule = RecreateWallsWithTooths(creationInterlockingConfig, connectedWallsEndsInfo, cuttingNewProfile, cuttedNewProfile, cuttingToothPosition, cuttedToothPosition);
                }
            }
            catch (Exception)
            {
            }

            return resultRule;
        }

        /// <summary>
        /// Restores the main wall's end to full height. It removes its part inside the connected
        /// wall (old gap applied), then adds back a block spanning that slab over the main wall's
        /// whole height. The result goes into mainWall.CurrentWallSolid; on failure the property
        /// keeps its previous value.
        /// </summary>
        private void RemoveToothFromCuttingWallAndFillGap(WallEndInfo mainWall, WallEndInfo connectedWall, EndInterlockSettings appliedInterlockSettings)
        {
            try
            {
                var cuttingNewSolid = RemoveToothFromCuttingWall(mainWall, connectedWall, appliedInterlockSettings);
                if (cuttingNewSolid == null)
                {
                    return;
                }

                // Connected wall face planes on either side along the main wall's direction; the
                // first is shifted by VerticalGap so the filled block matches the region just
                // removed.
                Plane startP = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
                startP = PointExtensions.NewPlane(startP.Origin + mainWall.VectorFromEnd * appliedInterlockSettings.VerticalGap, startP.Normal);
                Plane endP = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
                double dist = startP.DistanceTo(endP);

                // A vertical line through the intersection point, clipped by the main wall's base
                // and top planes and projected onto its profile plane, gives the wall's
                // full-height middle line there.
                Curve middlePointLine = mainWall.IntersectionPoint.NewLine(XYZ.BasisZ, false);
                XYZ topPIntersectP = mainWall.Wi.TopP.Intersect(middlePointLine, true);
                XYZ basePIntersectP = mainWall.Wi.BaseP.Intersect(middlePointLine, true);
                Curve mainWallCefOnPlane = mainWall.Wi.WallProfile.ProfileByVectors.P.Project(basePIntersectP.NewLine(topPIntersectP));
                // Copies of that middle line on each face plane form two opposite sides of the
                // fill rectangle; endLine and endLine2 join their matching ends.
                Curve s1 = startP.Project(mainWallCefOnPlane);
                Curve s2 = endP.Project(mainWallCefOnPlane);

                Curve endLine = s1.GetEndPoint(0).NewLine(s2.GetEndPoint(0));
                Curve endLine2 = s1.GetEndPoint(1).NewLine(s2.GetEndPoint(1));

                // FindContourLoop orders the four curves into a closed loop starting at s1, as
                // GetInflatedSolid needs.
                var contourLoop = CurvesAnalyzer.FindContourLoop(s1, new List<Curve>() { s1, endLine2, s2, endLine });

                XYZ deformationNormal = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                double deformationHeight = 0.3;

                // Inflated with the same normal and 0.3 depth as the main wall's profile solid, so
                // the union stays one thin slab.
                Solid cuttingGapSolid = contourLoop.GetInflatedSolid(deformationNormal, deformationHeight);
                mainWall.CurrentWallSolid = BooleanOperationsUtils.ExecuteBooleanOperation(cuttingNewSolid, cuttingGapSolid, BooleanOperationsType.Union);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces both walls with walls built from the new profiles inside a sub-transaction and
        /// returns the data to save for each. Returns null if either wall cannot be recreated.
        /// </summary>
        private InterlockingRuleResult RecreateWallsWithTooths(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo, ProfileByVectors cuttingNewProfile,
            ProfileByVectors cuttedNewProfile, InterlockToothPosition cuttingToothPosition, InterlockToothPosition cuttedToothPosition)
        {
            InterlockingRuleResult resultRule = null;

            try
            {
                if (cuttingNewProfile != null && cuttedNewProfile != null)
                {
                    // GetInfo reads data from the existing elements, so it must run before they
                    // are deleted below.
                    WallAppliedInterlockSetting mainWallData = InterlockingSchemaProvider.Provide().GetInfo(connectedWallsEndsInfo.MainWall.Wi.WallElement);
                    WallAppliedInterlockSetting connectedWallData = InterlockingSchemaProvider.Provide().GetInfo(connectedWallsEndsInfo.ConnectedWall.Wi.WallElement);
                    // These DTOs keep the old walls' identity after deletion, for RemoveAll and
                    // FixIds.
                    ElementDto cuttingCurrentDto = new ElementDto(connectedWallsEndsInfo.MainWall.Wi.WallElement);
                    ElementDto cuttedCurrentDto = new ElementDto(connectedWallsEndsInfo.ConnectedWall.Wi.WallElement);

                    // Once started, the sub-transaction is ended on every path: normally on
                    // success, with true when a wall is not created or an exception is thrown.
                    DocH.StartSubTransaction();
                    DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId>() { connectedWallsEndsInfo.MainWall.Wi.WallElement.Id });
                    DocumentUtils.DeleteElement(DocH.Doc, new List<ElementId>() { connectedWallsEndsInfo.ConnectedWall.Wi.WallElement.Id });
                    DocH.RegenerateDocument();

                    Wall createdWallProfileByVectors = null;
                    WallUtils.WallEndType creatingEnd = connectedWallsEndsInfo.MainWall.End;
                    // creatingEnd is passed by ref; its value after the call is the one recorded
                    // in the main wall's applied setting.
                    var createdWall = _wallByProfileByVectorsCreator.RecreateWallWithTooth(connectedWallsEndsInfo.MainWall.Wi, cuttingNewProfile, ref creatingEnd);
                    if (createdWall != null)
                    {
                        WallUtils.WallEndType modifyingEnd = WallUtils.WallEndType.Unknown;
                        // The connected wall is recreated only if the main wall was; its end type
                        // is passed as Unknown.
                        createdWallProfileByVectors = _wallByProfileByVectorsCreator.RecreateWallWithTooth(connectedWallsEndsInfo.ConnectedWall.Wi, cuttedNewProfile, ref modifyingEnd);
                    }

                    if (createdWall != null && createdWallProfileByVectors != null)
                    {
                        DocH.CommitSubTransaction();
                        ElementDto mainNewDto = new ElementDto(createdWall);
                        ElementDto connectedNewDto = new ElementDto(createdWallProfileByVectors);
                        if (connectedWallData == null)
                        {
                            connectedWallData = new WallAppliedInterlockSetting();
                        }
                        // Drops middle entries that pointed at the old main wall, so rebuilding
                        // the same junction does not leave a stale or duplicate entry.
                        connectedWallData.MiddleAppliedConfigs.RemoveAll(x => x.ConnectedTo.Equals(cuttingCurrentDto));

                        // Given old and new DTOs of both walls, this updates the stored references
                        // to the recreated elements.
                        InterlockingSchemaProvider.FixIds(mainWallData, cuttingCurrentDto, mainNewDto, connectedWallData, cuttedCurrentDto, connectedNewDto);
                        // The connected wall records the T connection as a middle entry that
                        // points to the new main wall.
                        connectedWallData.MiddleAppliedConfigs.Add(new AppliedInterlockSetting(config, cuttedToothPosition, WallConnectionType.TConnection, WallUtils.WallEndType.End, mainNewDto, 0));

                        // The main wall's entry points to the new connected wall and uses the end
                        // returned by the creator.
                        AppliedInterlockSetting appliedInterlockSetting = new AppliedInterlockSetting(config, cuttingToothPosition, WallConnectionType.TConnection, creatingEnd, connectedNewDto, 0);

                        // Merges this end's new setting with whatever the main wall already
                        // stored, so settings for its other end are carried over.
                        WallAppliedInterlockSetting newAppliedSetting = WallAppliedInterlockSetting.CombineExistingWithNew(connectedWallsEndsInfo.MainWall.Wi, mainWallData, createdWall, appliedInterlockSetting);
                        WallAndAppliedInterlockingConfig wallForSave = new WallAndAppliedInterlockingConfig(connectedWallsEndsInfo.MainWall.Wi, createdWall, newAppliedSetting);
                        List<WallAndAppliedInterlockingConfig> configs = new List<WallAndAppliedInterlockingConfig>() { wallForSave };
                        if (connectedWallData != null)
                        {
                            var secondWallForSave = new WallAndAppliedInterlockingConfig(connectedWallsEndsInfo.ConnectedWall.Wi, createdWallProfileByVectors, connectedWallData);
                            configs.Add(secondWallForSave);
                        }
                        resultRule = new InterlockingRuleResult(configs);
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

            return resultRule;
        }

        /// <summary>
        /// Removes from the main wall solid the slab between the connected wall's two face planes
        /// along the main wall's direction, with the near plane shifted by VerticalGap. Returns
        /// null if any step fails.
        /// </summary>
        private Solid RemoveToothFromCuttingWall(WallEndInfo mainWall, WallEndInfo connectedWall, EndInterlockSettings interlockSettings)
        {
            Solid resultSolid = null;
            try
            {
                // Prefers the solid left by RemoveToothFromCuttingWallAndFillGap; without it, the
                // wall's profile is turned into a thin solid.
                Solid currentMainSolid = mainWall.CurrentWallSolid;

                if (currentMainSolid == null)
                {
                    var deformationNormal = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                    double deformationHeight = 0.3;
                    currentMainSolid = mainWall.Wi.WallProfile.ProfileByVectors.GetSolidForContour(deformationNormal, deformationHeight, true);
                }


                if (currentMainSolid == null)
                {
                    return null;
                }


                Plane startP = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
                // Shifting the near plane by VerticalGap changes the slab thickness: faces 0.5
                // apart with a 0.02 gap give 0.48 when the shift is toward the far face.
                startP = PointExtensions.NewPlane(startP.Origin + mainWall.VectorFromEnd * interlockSettings.VerticalGap, startP.Normal);
                Plane endP = connectedWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
                double dist = startP.DistanceTo(endP);
                // A 10000 by 10000 face extruded by dist gives a slab far wider than any wall, so
                // the difference removes everything of the main wall between the two planes.
                Face startFace = startP.ConvertToPlanarFace(10000, 10000);

                var cuttingSolid = startFace.GetSolid(endP.Normal, dist);
                if (cuttingSolid == null)
                {
                    return null;
                }

                resultSolid = BooleanOperationsUtils.ExecuteBooleanOperation(currentMainSolid, cuttingSolid, BooleanOperationsType.Difference);
            }
            catch (Exception)
            {
            }


            return resultSolid;
        }

        /// <summary>
        /// Rebuilds the connected wall's solid from its profile and unions in the notch loop built
        /// from the given (old) configuration and position, which fills a previously cut notch.
        /// </summary>
        private Solid RemoveToothFromCuttedWall(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo, InterlockToothPosition toothPosition)
        {
            Solid resultSolid = null;
            try
            {
                var deformationNormal = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                double deformationHeight = 0.3;
                var currentMainSolid = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileByVectors.GetSolidForContour(deformationNormal, deformationHeight, true);
                
                if (currentMainSolid == null)
                {
                    return null;
                }

                Curve middleCurve = null;
                // Uses the same height calculation as the cut, so the filled region matches the
                // notch made with this configuration.
                double toothH = HelperInterlockingUtils.CalculateToothHeight(config.InterlockSettings,
                    connectedWallsEndsInfo.MainWall.IntersectionPoint, connectedWallsEndsInfo.MainWall.Wi.BaseP,
                    connectedWallsEndsInfo.MainWall.Wi.TopP, out middleCurve);

                var loop = CreateCuttedToothLoop(config, connectedWallsEndsInfo, toothH, middleCurve, toothPosition);
                if (loop == null)
                {
                    return null;
                }

                // The loop lies on the connected wall's face; projecting it onto the profile plane
                // lets it be inflated like the profile solid.
                loop = connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileByVectors.P.Project(loop);
                if (loop == null)
                {
                    return null;
                }

                var inflatedSolid = loop.GetInflatedSolid(deformationNormal, deformationHeight);
                resultSolid = BooleanOperationsUtils.ExecuteBooleanOperation(currentMainSolid, inflatedSolid, BooleanOperationsType.Union);
            }
            catch (Exception)
            {
            }

            return resultSolid;
        }

        /// <summary>
        /// Adds the tooth back to the cut main wall solid. The main wall's middle line is resized
        /// to the tooth and copied across the connected wall's thickness to form a rectangle, which
        /// is inflated and unioned. The single profile read back from the result is returned.
        /// </summary>
        private ProfileByVectors CreateCuttingProfileWithTooth(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo,
            Solid wallSolid, double toothH, Curve middleCurve, InterlockToothPosition toothPosition)
        {
            try
            {
                WallEndInfo mainWall = connectedWallsEndsInfo.MainWall;
                WallEndInfo topWall = connectedWallsEndsInfo.ConnectedWall;
                var deformationNormal = mainWall.Wi.WallProfile.ProfileByVectors.PV.N.Negate();
                double deformationHeight = 0.3;

                // The middle curve goes first onto the main wall's profile plane and then onto the
                // shifted near face, so the tooth starts where the cut ended.
                var planeMiddleCurve = mainWall.Wi.WallProfile.ProfileByVectors.P.Project(middleCurve);

                Plane startP = topWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);
                startP = PointExtensions.NewPlane(startP.Origin + mainWall.VectorFromEnd * config.InterlockSettings.VerticalGap, startP.Normal);
                Plane endP = topWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
                double dist = startP.DistanceTo(endP);
                planeMiddleCurve = startP.Project(planeMiddleCurve);
                // Trims the middle line to the tooth's extent for the requested position.
                var resizedCurveByTooth = HelperInterlockingUtils.ResizeFirstCurveByTooth(config.InterlockSettings, toothH, planeMiddleCurve, toothPosition);

                // Moves the trimmed line by the slab thickness onto the far face; with endLine1
                // and endLine2 it closes the tooth rectangle.
                var transform = Transform.CreateTranslation(endP.Normal * dist);
                var middleEnd = resizedCurveByTooth.CreateTransformed(transform);
                Curve endLine1 = resizedCurveByTooth.GetEndPoint(0).NewLine(middleEnd.GetEndPoint(0));
                Curve endLine2 = resizedCurveByTooth.GetEndPoint(1).NewLine(middleEnd.GetEndPoint(1));

                var contourLoop = CurvesAnalyzer.FindContourLoop(resizedCurveByTooth, new List<Curve>() { resizedCurveByTooth, endLine2, middleEnd, endLine1 });
                Solid profileSolid = contourLoop.GetInflatedSolid(deformationNormal, deformationHeight);

                // The union is read back into profiles on the main wall's plane and direction.
                wallSolid = BooleanOperationsUtils.ExecuteBooleanOperation(wallSolid, profileSolid, BooleanOperationsType.Union);
                var profiles = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(
                                                        wallSolid,
                                                        mainWall.Wi.WallProfile.ProfileByVectors.P,
                                                        mainWall.Wi.WallProfile.ProfileByVectors.PV,
                                                        DocH.ShortCurveTolerance, false);

                // Only a single resulting profile is accepted; none or several return null.
                if (profiles != null && profiles.Count == 1)
                {
                    return profiles[0];
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Subtracts the notch solid from the connected wall solid and returns the single profile
        /// read back on that wall's plane, or null.
        /// </summary>
        private ProfileByVectors CreateCuttedProfileByTooth(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo,
            Solid wallSolid, double toothH, Curve middleCurve, InterlockToothPosition toothPosition)
        {
            try
            {
                WallEndInfo botWall = connectedWallsEndsInfo.ConnectedWall;

                var cuttingSolid = CreateCuttedToothSolid(config, connectedWallsEndsInfo, toothH, middleCurve, toothPosition);

                wallSolid = BooleanOperationsUtils.ExecuteBooleanOperation(wallSolid, cuttingSolid, BooleanOperationsType.Difference);
                var profiles = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(
                                                                wallSolid,
                                                                botWall.Wi.WallProfile.ProfileByVectors.P,
                                                                botWall.Wi.WallProfile.ProfileByVectors.PV,
                                                                DocH.ShortCurveTolerance, false);

                if (profiles != null && profiles.Count == 1)
                {
                    return profiles[0];
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Extrudes the notch loop along the far face's normal by the connected wall's thickness,
        /// so the notch passes through the whole wall.
        /// </summary>
        private Solid CreateCuttedToothSolid(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo, double toothH, Curve middleCurve,
            InterlockToothPosition toothPosition)
        {
            Solid resultSolid = null;
            try
            {
                WallEndInfo mainWall = connectedWallsEndsInfo.MainWall;
                WallEndInfo botWall = connectedWallsEndsInfo.ConnectedWall;

                Plane startP = botWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);

                Plane endP = botWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
                // Here the planes are not shifted by VerticalGap, so dist is the full distance
                // between the connected wall's faces.
                double dist = startP.DistanceTo(endP);
                var toothLoop = CreateCuttedToothLoop(config, connectedWallsEndsInfo, toothH, middleCurve, toothPosition);
                resultSolid = toothLoop.GetInflatedSolid(endP.Normal, dist);
            }
            catch (Exception)
            {
            }

            return resultSolid;
        }

        /// <summary>
        /// Builds the notch outline on the connected wall's near face. It is a rectangle as tall as
        /// the tooth plus gap, and as wide as the main wall between its side planes, each moved out
        /// by VerticalGap when possible.
        /// </summary>
        private List<Curve> CreateCuttedToothLoop(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo, double toothH, Curve middleCurve,
            InterlockToothPosition toothPosition)
        {
            List<Curve> resultCurves = null;
            try
            {
                WallEndInfo mainWall = connectedWallsEndsInfo.MainWall;
                WallEndInfo botWall = connectedWallsEndsInfo.ConnectedWall;

                Plane startP = botWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd);

                Plane endP = botWall.Wi.Bp.FindPlaneByNormal(mainWall.VectorFromEnd.Negate());
                // The notch holds the tooth plus HorizontalGap. For the bottom position
                // ResizeFirstCurveByTooth keeps the height less that figure and one more gap, two
                // gaps short, so the notch is lengthened by twice the gap at its top.
                var resizedCurveByTooth = HelperInterlockingUtils.ResizeFirstCurveByTooth(config.InterlockSettings,
                    toothH + config.InterlockSettings.HorizontalGap, middleCurve, toothPosition);

                // Example: toothH 1.0 and HorizontalGap 0.05 resize the curve for 1.05, and a
                // Bottom notch is then lengthened by a further 0.1.
                if (toothPosition == InterlockToothPosition.Bottom)
                {
                    resizedCurveByTooth = resizedCurveByTooth.LengthenCurve(0, 2 * config.InterlockSettings.HorizontalGap);
                }

                // Puts the resized line on the connected wall's near face before it is moved to
                // the main wall's sides.
                resizedCurveByTooth = startP.Project(resizedCurveByTooth);

                // Both side planes of the main wall are pushed outward by VerticalGap, so the
                // notch is wider than the wall on each side.
                var backWall = mainWall.Wi.Bp.Back;
                backWall = GetOffsetedSidePlane(config, connectedWallsEndsInfo, backWall);

                var frontWall = mainWall.Wi.Bp.Front;
                frontWall = GetOffsetedSidePlane(config, connectedWallsEndsInfo, frontWall);

                // Projecting onto the front side plane and then the back one gives the notch's two
                // vertical edges; backLine1 and backLine2 join their ends.
                var planeFront = frontWall.Project(resizedCurveByTooth);
                var planeEnd = backWall.Project(planeFront);
                var backLine1 = planeFront.GetEndPoint(0).NewLine(planeEnd.GetEndPoint(0));
                var backLine2 = planeFront.GetEndPoint(1).NewLine(planeEnd.GetEndPoint(1));

                resultCurves = CurvesAnalyzer.FindContourLoop(planeFront, new List<Curve>() { planeFront, backLine2, planeEnd, backLine1 });
            }
            catch (Exception)
            {
            }

            return resultCurves;
        }

        /// <summary>
        /// Moves a side plane along its own normal by VerticalGap. The moved plane is kept only if
        /// it still crosses the connected wall's profile curve; otherwise the original plane is
        /// returned, which is also the result on exceptions.
        /// </summary>
        private Plane GetOffsetedSidePlane(WallEndInterlockConfiguration config, ConnectedWallsEndsInfo connectedWallsEndsInfo, Plane plane)
        {
            try
            {
                Plane offsetedPlane = PointExtensions.NewPlane(plane.Origin + plane.Normal * config.InterlockSettings.VerticalGap, plane.Normal);
                if (offsetedPlane.Intersect(connectedWallsEndsInfo.ConnectedWall.Wi.WallProfile.ProfileCurve, false) != null)
                {
                    return offsetedPlane;
                }
            }
            catch (Exception)
            {
            }

            return plane;
        }

        /// <summary>
        /// Decides whether this rule applies to the walls in args. Outside creation it reads the
        /// stored connection type. When creating, it checks the geometry for a T formed by Walls[0]
        /// and Walls[1].
        /// </summary>
        public bool Predicate(InterlockingRuleArgs args)
        {
            try
            {
                // Outside creation, whether this rule applies is read from the setting already
                // stored on the first wall's end; the geometric test below runs only when creating.
                if (args.WorkMode != InterlockUpdateType.New)
                {
                    var appliedSettingToA = args.Walls[0].AppliedInterlockingSettings.GetEndSettings(args.Walls[0].InterlockingWallEndType);
                    return appliedSettingToA.ConnectionType == WallConnectionType.TConnection;
                }

                // Every wall needs a straight profile curve, and every wall must share Walls[0]'s
                // base and top planes.
                if (args.Walls.All(x => x?.WallProfile?.ProfileCurve != null && x.WallProfile.ProfileCurve is Line))
                {
                    var basePlane = args.Walls[0].BaseP;
                    var topPlane = args.Walls[0].TopP;

                    if (args.Walls.All(x => x.BaseP.ArePlanesEqual(basePlane) && x.TopP.ArePlanesEqual(topPlane)))
                    {
                        #region profilesIntersection

                        var planeACurve = args.Walls[0].WallProfile.ProfileCurve.Clone();
                        var planeBCurve = args.Walls[1].WallProfile.ProfileCurve.Clone();

                        // The two profile curves must intersect and be perpendicular.
                        var connectionP = planeACurve.GetIntersectionPoint(planeBCurve);
                        if (connectionP != null && planeACurve.IsPerpendicularTo(planeBCurve))
                        {
                            var oneWallEndOnMiddleA =
                                CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(planeACurve, connectionP);
                            var oneWallEndOnMiddleB =
                                CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(planeBCurve, connectionP);

                            // Exactly one curve may have the point strictly between its ends: that
                            // is the through wall, and the other wall ends there. A crossing (both
                            // in the middle) or an L (neither) fails.
                            if ((oneWallEndOnMiddleA && !oneWallEndOnMiddleB) || (!oneWallEndOnMiddleA && oneWallEndOnMiddleB))
                            {
                                // The junction must be a clean join at a wall end, checked from
                                // either wall's side.
                                return IsOtherWallOnEnd(args.Walls[0], connectionP, args.Walls[1]) || IsOtherWallOnEnd(args.Walls[1], connectionP, args.Walls[0]);
                            }
                        }

                        #endregion
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true when, at the end of wCurrent's location curve nearest connectionP, no
        /// element other than wOther is joined.
        /// </summary>
        private bool IsOtherWallOnEnd(WallInfo wCurrent, XYZ connectionP, WallInfo wOther)
        {
            LocationCurve locationCurve = LocationUtils.GetLocationCurve(wCurrent.WallElement);
            
            // The end index is found with a 0.0001 tolerance against the intersection point.
            int indexEnd = locationCurve.Curve.IndexOfEndPoint(connectionP, 0.0001);
            
            List<Element> elsAtEnd = locationCurve.get_ElementsAtJoin(indexEnd).ConvertToList();
            // The wall itself is removed from the elements reported at its own join.
            elsAtEnd.RemoveAll(x => x.UniqueId == wCurrent.WallElement.UniqueId);

            if (elsAtEnd == null)
            {
                return false;
            }

            // All is true on an empty list, so an end joined to nothing also passes.
            return elsAtEnd.All(e => e.UniqueId == wOther.WallElement.UniqueId);
        }

        /// <summary>
        /// Builds the wall pair for Modify from stored data: Walls[0] is the main wall at its
        /// interlocked end, and Walls[1] is the connected wall. Both start at the same end point.
        /// </summary>
        private ConnectedWallsEndsInfo CollectWallEndsInfo(InterlockingRuleArgs args)
        {
            ConnectedWallsEndsInfo connectedWallsEndsInfo = null;
            try
            {
                WallInfo wCurrent = args.Walls[0];
                WallInfo wOther = args.Walls[1];

                // The end type is cast straight to the curve end index, so it must be 0 or 1 here.
                XYZ unitedP = wCurrent.WallProfile.ProfileCurve.GetEndPoint((int)wCurrent.InterlockingWallEndType);

                connectedWallsEndsInfo = new ConnectedWallsEndsInfo()
                {
                    MainWall = new WallEndInfo()
                    {
                        Wi = wCurrent,
                        End = wCurrent.InterlockingWallEndType,
                        EndPoint = unitedP
                    },
                    ConnectedWall = new WallEndInfo()
                    {
                        Wi = wOther,
                        End = WallUtils.WallEndType.End,
                        EndPoint = unitedP
                    }
                };

                // The helper fills in the intersection point and direction vectors that the
                // cutting steps read.
                HelperInterlockingUtils.FillConnectionPointAndVector(connectedWallsEndsInfo);
            }
            catch (Exception)
            {
                // Any failure yields null, which makes Modify's next access throw and return a
                // null result.
                connectedWallsEndsInfo = null;
            }

            return connectedWallsEndsInfo;
        }
    }
}
