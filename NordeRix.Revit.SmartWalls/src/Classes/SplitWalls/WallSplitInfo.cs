/*
 * Carries the data for one piece of a split wall: the original wall information, the piece's
 * profile with and without opening loops, gap distances, the two bounding grid planes in
 * PreSplitInfo, and flags telling which ends are new cuts and which may join. All four flags start
 * true. IsPointOnStartingPlane checks both Gp0 and Gp1 and returns true only for a point lying on
 * one that is a wall end plane. A null PreSplitInfo throws inside the try block, which logs the
 * exception and returns false.
 */
using System;
using System.Collections.Generic;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.Geometry.Extensions;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.SmartWalls.Classes.Profile;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using Autodesk.Revit.DB;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.LoggingUtility;
using NordeRix.GeometryAnalyzer.ValueObjects;
using NordeRix.Revit.SmartWalls.Classes.Profile.Interfaces;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class WallSplitInfo
    {
        private CurveArray _splitProfile;
        private CurveArray _splitOutsideProfile;
        
        private OriginalWallInformation _originalWallInfo;
        private double _gapDistance;
        private double _gapDistanceHorizontal;


        public Curve NewLC { get; set; }


        public double GapDistance
        {
            get { return _gapDistance; }
            set { _gapDistance = value; }
        }


        public double GapDistanceHorizontal
        {
            get { return _gapDistanceHorizontal; }
            set { _gapDistanceHorizontal = value; }
        }

        public OriginalWallInformation OriginalWallInfo
        {
            get { return _originalWallInfo; }
            set { _originalWallInfo = value; }
        }

       

        public Curve SplitProfileCurve { get; set; }

        public CurveArray SplitProfile
        {
            get { return _splitProfile; }
            set { _splitProfile = value; }
        }

        public CurveArray SplitOutsideProfile
        {
            get { return _splitOutsideProfile; }
            set { _splitOutsideProfile = value; }
        }

        public List <GridPlane> OriginalWallSplitGridPlanes
        {
            get;
            set;
        }

        public PreSplitInfo PreSplitInfo { get; set; }

        public ProfileByVectors ProfileByV { get; set; }
        /// <summary>
        /// CalculateSplitInfo sets these two flags to false for ends that sit on the wall's
        /// original ends.
        /// </summary>
        public bool StartIsNewEnd = true;

        public bool EndIsNewEnd = true;
        //flags..............
        public bool StartIsAllowedJoin = true;
        public bool EndIsAllowedJoin = true;

        public WallSplitInfo()
        {
        }

        public WallSplitInfo(Wall wall)
        {
            OriginalWallInfo = new OriginalWallInformation(wall);
        }

        public WallSplitInfo(OriginalWallInformation originalWallInformation)
        {
            OriginalWallInfo = originalWallInformation;
        }

        public bool IsPointOnStartingPlane(XYZ p)
        {
            try
            {
                {
                    // A grid plane that is not a wall end plane never counts, even when the point
                    // lies on it.
                    if (PreSplitInfo.Gp0.IsWallEndPlane && PreSplitInfo.Gp0.GridsPlane.IsOnPlane(p))
                    {
                        return true;
                    }
                }
                {
                    if (PreSplitInfo.Gp1.IsWallEndPlane && PreSplitInfo.Gp1.GridsPlane.IsOnPlane(p))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("Unexpected error:", e);
            }

            return false;
        }
    }
}
