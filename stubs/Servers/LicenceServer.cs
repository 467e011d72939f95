// Stand-in for the maker's licence server, which is not here: not its code. It answers every
// request with a refusal, so a licensed command never runs on this machine.
namespace NordeRix.Licensing
{
    internal static class LicenceServer
    {
        public static bool HasLicence(string product, string user)
        {
            return false;
        }
    }
}
