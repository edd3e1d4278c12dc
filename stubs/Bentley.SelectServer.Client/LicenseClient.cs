// Stand-in for the maker's licensing client (outside code, no registry serves it). No licence server is
// reached: every desktop licence start answers NotLicensed with an empty usage id, and feature calls
// answer an error code.
using System;
using System.Collections.Specialized;

namespace Bentley.SelectServer.Client
{
    public enum LicenseStatus
    {
        NotLicensed,
        LicensedValidated,
        LicensedUnvalidated,
        OfflineValidated,
        AdministrativeTesting,
    }

    public static class LicenseClient
    {
        /// <summary>The code the feature calls return: no licence session is open.</summary>
        public const int NoSession = -1;

        public static void SetOverrideServerInformation(int productId, string serverUrl, string licenseKey, bool useSsl)
        {
        }

        public static LicenseStatus StartDesktopLicense(int productId, string version, string featureString, IntPtr parentWindow, object userData, out Guid usageId)
        {
            usageId = Guid.Empty;
            return LicenseStatus.NotLicensed;
        }

        public static int MarkFeature(Guid usageId, Guid feature, StringDictionary userData, DateTime timeUtc)
        {
            return NoSession;
        }

        public static int StartFeature(Guid usageId, Guid feature, out int instanceId, StringDictionary userData, DateTime timeUtc)
        {
            instanceId = 0;
            return NoSession;
        }

        public static int EndFeature(int instanceId)
        {
            return NoSession;
        }
    }
}
