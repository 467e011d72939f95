/*
 * Records an element to be put back after a wall split, together with its host wall, the split
 * results it crosses and one kind of opening or hosted-element information. Every constructor
 * chains to the three-argument one, so E, Host and IntersectingSplits are always assigned, and the
 * passed list replaces the empty default even when it is null. Each other overload fills exactly
 * one of the four information properties and leaves the other three null.
 */
using Autodesk.Revit.DB;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.SplitExtentions.SplitBusinessLogic;
using System.Collections.Generic;


namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class RestoredFamilyInstance
    {
        public Element E { get; set; }
        public Wall Host { get; set; }

        public OpeningInformation OpeningInfo { get; set; }
        public SystemOpeningInformation SystemOpeningInfo { get; set; }
        public ProfileOpeningInformation ProfileOpeningInfo { get; set; }

        public HostedElementInformation HostetElementInfo { get; set; }

        public List<WallSplitResult> IntersectingSplits { get; set; } = new List<WallSplitResult>();
        public RestoredFamilyInstance(Element instance, Wall host, List<WallSplitResult> intersectingSplits)
        {
            E = instance;
            Host = host;
            IntersectingSplits = intersectingSplits;
        }
        public RestoredFamilyInstance(Element instance, Wall host, List<WallSplitResult> intersectingSplits, OpeningInformation openingInfo) :
            this(instance, host, intersectingSplits)
        {
            OpeningInfo = openingInfo;
        }
        public RestoredFamilyInstance(Element instance, Wall host, List<WallSplitResult> intersectingSplits, SystemOpeningInformation systemOpeningInfo) :
            this(instance, host, intersectingSplits)
        {
            SystemOpeningInfo = systemOpeningInfo;
        }
        public RestoredFamilyInstance(Element instance, Wall host, List<WallSplitResult> intersectingSplits, ProfileOpeningInformation profileOpeningInfo) :
            this(instance, host, intersectingSplits)
        {
            ProfileOpeningInfo = profileOpeningInfo;
        }


        public RestoredFamilyInstance(Element instance, Wall host, List<WallSplitResult> intersectingSplits, HostedElementInformation hostetElementInfo) :
            this(instance, host, intersectingSplits)
        {
            HostetElementInfo = hostetElementInfo;
        }
    }
}
