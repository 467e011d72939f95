using System;

namespace NordeRix.Licensing
{
    public static class Licenses
    {
        /// <summary>Asks the licence server whether this user holds a Smart Walls licence.</summary>
        public static bool CheckForSmartWallsLicense()
        {
            return LicenceServer.HasLicence("SmartWalls", Environment.UserName);
        }
    }
}
