using System;
using System.IO;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.SplitExtentions;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Tests
{
    /// <summary>The user's settings files and folders, set for a test and put back after it.</summary>
    internal static class UserFiles
    {
        /// <summary>Runs the test, then puts the user's file or folder back as it was.</summary>
        public static void KeepingUserPath(string path, Action test)
        {
            string kept = path + ".kept";
            if (Directory.Exists(path)) Directory.Move(path, kept);
            if (File.Exists(path)) File.Move(path, kept);
            try
            {
                test();
            }
            finally
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
                if (File.Exists(path)) File.Delete(path);
                if (Directory.Exists(kept)) Directory.Move(kept, path);
                if (File.Exists(kept)) File.Move(kept, path);
            }
        }

        /// <summary>Runs the test with the gaps stored as the user's wall type gaps.</summary>
        public static void WithWallTypeGaps(WallTypesXmlInformation gaps, Action test) =>
            KeepingUserPath(Path.Combine(ApplicationData.FolderPath, WallJoinsManager.wallTypesXmlFileName), () =>
            {
                ApplicationData.SerializeXml(gaps, WallJoinsManager.wallTypesXmlFileName);
                test();
            });

        /// <summary>The wall's type with this gap, in metres.</summary>
        public static WallTypesXmlInformation Gap(Autodesk.Revit.DB.Wall wall, double gap)
        {
            var gaps = new WallTypesXmlInformation();
            WallTypeGapInformation info = gaps.AddUpdateType(wall);
            info.GapDistance = gap * RevitStandIn.M;
            info.GapDistanceNonStructural = gap * RevitStandIn.M;
            return gaps;
        }

        /// <summary>Runs the test with these split settings, in metres, stored as the user's.</summary>
        public static void WithSplitSettings(double spacing, double maxSpacing, double minLength, Action test, bool fitOpenings = false) =>
            KeepingUserPath(Path.Combine(ApplicationData.FolderPath, SplitSettings.FileName), () =>
            {
                new SplitSettings { StudSpacing = spacing * RevitStandIn.M, MaxStudSpacing = maxSpacing * RevitStandIn.M, MinWallLength = minLength * RevitStandIn.M, FitOpeningInCompleteSplitSegment = fitOpenings }.Save();
                test();
            });
    }
}
