/*
 * Builds one joined profile from two walls whose profile curves connect. It tries three strategies
 * in order: the union of solids extruded from both contours, joining the profile vectors by their
 * common lines, and rebuilding the curves along the vertical seam through the connection point.
 * Only the first two entries of the input list are read. Any exception is swallowed, and the
 * method returns whatever profile has been built so far, or null.
 */
using System.Collections.Generic;
using System.Linq;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Models;
using NordeRix.Utilities;
using Autodesk.Revit.DB;
using Curve = Autodesk.Revit.DB.Curve;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls.Joining.Providers.PofilesJoin
{
    class ConnectedProfileJoinProvider : IValueProvider<List<WallInfo>, IJoinedWallProfile>
    {
        private DocumentContainer _docH;

        public ConnectedProfileJoinProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Needs at least two entries. A shorter list throws inside the try and yields null.
        /// </summary>
        public IJoinedWallProfile Provide( List<WallInfo> wallInfos )
        {
            JoinedStraightWallProfile newWallProfile = null;

            try
            {
                // The first strategy wins whenever it returns a profile. The later strategies run
                // only when it returns null.
                ProfileByVectors profileVectors = JoinBySolids( wallInfos[0], wallInfos[1] );
                if ( profileVectors != null )
                {
                    newWallProfile = new JoinedStraightWallProfile()
                    {
                        Profile = profileVectors.ContourLoop.ConvertToArray(), ProfileByV = profileVectors
                    };
                    // Inner loops of the merged profile become opening profiles of the joined
                    // wall.
                    if ( !profileVectors.InnerLoops.IsNullOrEmptyIList() )
                    {
                        profileVectors.InnerLoops.ForEach( loop => { newWallProfile.OpeningsProfiles.Add( loop.ToCurveArray() ); } );
                    }

                    return newWallProfile;
                }

                // The second strategy is accepted only if its contour closes within the document's
                // short-curve tolerance. Otherwise control falls to the seam rebuild.
                profileVectors = ProfileByVectorsAnalyzer.JoinProfilesByCommonLines( wallInfos[0].WallProfile.ProfileByVectors,
                    wallInfos[1].WallProfile.ProfileByVectors,
                    _docH.ShortCurveTolerance );

                if ( profileVectors != null && profileVectors.ContourLoop.IsClosedLoop( _docH.ShortCurveTolerance ) )
                {
                    profileVectors.MakeInnerLoopsGoFromBottomIfPossible();

                    newWallProfile = new JoinedStraightWallProfile()
                    {
                        Profile = profileVectors.ContourLoop.ConvertToArray(), ProfileByV = profileVectors
                    };
                    if ( !profileVectors.InnerLoops.IsNullOrEmptyIList() )
                    {
                        profileVectors.InnerLoops.ForEach( loop => { newWallProfile.OpeningsProfiles.Add( loop.ToCurveArray() ); } );
                    }
                }
                else
                {
                    // The seam rebuild expects both profiles to be StraightWallProfile. If either
                    // is not, the cast gives null, the next line throws, and the catch below makes
                    // the result null.
                    var firstStStWProfile = wallInfos[0].WallProfile as StraightWallProfile;
                    var secondStStWProfile = wallInfos[1].WallProfile as StraightWallProfile;
                    var connectionPoint = firstStStWProfile.ProfileCurve.GetConnectionPoint( secondStStWProfile.ProfileCurve, 0.0001 );
                    if ( connectionPoint != null )
                    {
                        // The unbound vertical line through the connection point is the seam along
                        // which the two profiles touch.
                        var connectionCurve = connectionPoint.NewLineUnbound( XYZ.BasisZ );

                        var firstWallCurves = firstStStWProfile.Profile.ToList();
                        var secondWallCurves = secondStStWProfile.Profile.ToList();

                        var profileCommonCurves1 = firstWallCurves.FindAll( x => x.IsOnCurve( connectionCurve, 0.001 ) );
                        var profileCommonCurves2 = secondWallCurves.FindAll( x => x.IsOnCurve( connectionCurve, 0.001 ) );

                        // Both walls must have at least one edge lying on the seam, or no profile
                        // is built.
                        if ( profileCommonCurves1?.Count > 0 && profileCommonCurves2?.Count > 0 )
                        {
                            var profileCommonCurves = new List<Curve>();
                            profileCommonCurves.AddRange( profileCommonCurves1 );
                            profileCommonCurves.AddRange( profileCommonCurves2 );


                            // The endpoints of every seam edge are sorted by height and cut into
                            // consecutive segments, so overlapping edges break into separate
                            // pieces.
                            var commonCurves = HelperProfileUtils.CalculateCommonProfileCurves( profileCommonCurves );
                            if ( commonCurves?.Count > 0 )
                            {
                                // A piece is kept only if it lies on a seam edge of exactly one
                                // wall. For example, wall one's seam edge runs 0 to 10 and wall
                                // two's runs 0 to 6, giving points 0, 6 and 10. Piece 0–6 lies on
                                // both and is removed as interior. Piece 6–10 stays as outer
                                // boundary.
                                commonCurves.RemoveAll( x => !x.IsOnCurves( profileCommonCurves, 0.001 ) ||
                                                             ( x.IsOnCurves( profileCommonCurves1, 0.001 ) &&
                                                               x.IsOnCurves( profileCommonCurves2, 0.001 ) ) );
                                
                                List<Curve> joinedCurves = new List<Curve>();
                                joinedCurves.AddRange( commonCurves );
                                // Every edge of either wall that is not on the seam is carried
                                // over unchanged.
                                joinedCurves.AddRange( firstWallCurves.FindAll( x => !x.IsOnCurve( connectionCurve, 0.001 ) ) );
                                joinedCurves.AddRange( secondWallCurves.FindAll( x => !x.IsOnCurve( connectionCurve, 0.001 ) ) );

                                // Candidate loops that do not close are discarded, and the step
                                // stops if none remain.
                                var loops = joinedCurves.FindAllPossibleContourLoops();

                                loops?.RemoveAll( x => !x.CheckIfLoopIsClosed() );

                                if ( !loops.IsNullOrEmptyIList() )
                                {
                                    List<List<Curve>> connectedCurvesLoops = new List<List<Curve>>();
                                    // Connected parallel curves in each loop are merged, so
                                    // collinear pieces left by the split become single edges.
                                    loops.ForEach( x =>
                                    {
                                        connectedCurvesLoops.Add(
                                            x.ConnectConnectedParallelCurves() );
                                    } );

                                    // The loop with the largest total length becomes the outer
                                    // contour, and every other loop becomes an opening. For
                                    // example, loops of length 40 and 8 give contour 40 and one
                                    // opening of 8.
                                    connectedCurvesLoops = connectedCurvesLoops.OrderByDescending( x =>
                                        x.Sum( c => c.ApproximateLength ) ).ToList();

                                    newWallProfile = new JoinedStraightWallProfile()
                                    {
                                        Profile = connectedCurvesLoops[0].ConvertToArray()
                                    };

                                    for ( int i = 1; i < connectedCurvesLoops.Count; i++ )
                                    {
                                        // Each new opening is reordered to start with a line that
                                        // is not horizontal, judged against the direction of the
                                        // first wall's profile curve.
                                        newWallProfile.OpeningsProfiles.Add(
                                            connectedCurvesLoops[i].GetSequenceStartingWithNotHorizontalLine(firstStStWProfile.ProfileCurve.GetVectorOfCurve())
                                                .ConvertToArray() );
                                    }

                                    // Openings that already existed in either wall are appended
                                    // after the openings found in the seam rebuild.
                                    if ( firstStStWProfile.OpeningsProfiles != null )
                                    {
                                        newWallProfile.OpeningsProfiles.AddRange( firstStStWProfile.OpeningsProfiles );
                                    }

                                    if ( secondStStWProfile.OpeningsProfiles != null )
                                    {
                                        newWallProfile.OpeningsProfiles.AddRange( secondStStWProfile.OpeningsProfiles );
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return newWallProfile;
        }

        /// <summary>
        /// Extrudes both contours, unites the two solids and reads the profiles back in the first
        /// wall's plane. The result counts only if exactly one profile comes out; zero or several
        /// profiles, a missing solid, or an exception all give null.
        /// </summary>
        private ProfileByVectors JoinBySolids( WallInfo wallInfo1, WallInfo wallInfo2 )
        {
            try
            {
                // Both solids use the first wall's negated normal, so they are built in the same
                // direction and can be united.
                var normalAxal = wallInfo1.WallProfile.ProfileByVectors.PV.N.Negate();

                // The same extension of 0.3 is passed for both solids.
                double heightExtension = 0.3;
                var solid1 = wallInfo1.WallProfile.ProfileByVectors.GetSolidForContour(
                    normalAxal,
                    heightExtension );
                if ( solid1 == null )
                {
                    return null;
                }

                var solid2 = wallInfo2.WallProfile.ProfileByVectors.GetSolidForContour(
                    normalAxal,
                    heightExtension );
                if ( solid2 == null )
                {
                    return null;
                }

                var posibleProfiles = ProfileByVectorsAnalyzer.GetPosibleProfilesFromSolid(
                    BooleanOperationsUtils.ExecuteBooleanOperation(
                        solid1,
                        solid2,
                        BooleanOperationsType.Union ),
                    wallInfo1.WallProfile.ProfileByVectors.P,
                    wallInfo1.WallProfile.ProfileByVectors.PV,
                    _docH.ShortCurveTolerance );

                if ( posibleProfiles != null && posibleProfiles.Count == 1 )
                {
                    return posibleProfiles[0];
                }
            }
            catch ( System.Exception )
            {
            }

            return null;
        }
    }
}
