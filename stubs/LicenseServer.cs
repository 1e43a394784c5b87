// Stand-in for the licence server that CFS.CheckLicense asks. The real server is not part of this
// library and cannot be reached here, so this stand-in always refuses.
namespace LORVIVIO.CFS
{
    internal static class LicenseServer
    {
        /// <summary>Whether a licence is available: this stand-in always answers no.</summary>
        public static bool IsLicenseAvailable()
        {
            return false;
        }
    }
}
