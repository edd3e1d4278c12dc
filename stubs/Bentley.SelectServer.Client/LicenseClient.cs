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
        // The desktop client's answers to StartDesktopLicense3 (039's licence check).
        LicenseOk,
        LicenseExpiring,
        LicenseCrippled,
        LicenseOffline,
        LicenseTrial,
        LicenseError,
    }

    /// <summary>The language of the client's own licence messages.</summary>
    public enum MessageLanguage
    {
        English,
        French,
        German,
        Spanish,
        Japanese,
        Chinese,
    }

    /// <summary>Keys of the client attributes passed to StartDesktopLicense3.</summary>
    public enum ClientAttrKey
    {
        ExtendedPlatform,
    }

    public static class LicenseClient
    {
        /// <summary>The code the feature calls return: no licence session is open.</summary>
        public const int NoSession = -1;

        /// <summary>The licence duration of a desktop session.</summary>
        public const int LICCLIENT_DURATION_Desktop = 0;

        public static MessageLanguage GetMessageLanguage(System.Globalization.CultureInfo culture)
        {
            switch (culture == null ? "en" : culture.TwoLetterISOLanguageName)
            {
                case "fr": return MessageLanguage.French;
                case "de": return MessageLanguage.German;
                case "es": return MessageLanguage.Spanish;
                case "ja": return MessageLanguage.Japanese;
                case "zh": return MessageLanguage.Chinese;
                default: return MessageLanguage.English;
            }
        }

        private static readonly System.Collections.Generic.Dictionary<IntPtr, System.Collections.Generic.Dictionary<ClientAttrKey, string>> s_attributes =
            new System.Collections.Generic.Dictionary<IntPtr, System.Collections.Generic.Dictionary<ClientAttrKey, string>>();
        private static int s_nextAttributes;

        public static void InitClientAttributesStruct(ref IntPtr clientAttributes)
        {
            lock (s_attributes)
            {
                clientAttributes = new IntPtr(++s_nextAttributes);
                s_attributes[clientAttributes] = new System.Collections.Generic.Dictionary<ClientAttrKey, string>();
            }
        }

        public static void AddClientAttribute(IntPtr clientAttributes, ClientAttrKey key, string value, object reserved)
        {
            lock (s_attributes)
            {
                System.Collections.Generic.Dictionary<ClientAttrKey, string> attributes;
                if (s_attributes.TryGetValue(clientAttributes, out attributes))
                    attributes[key] = value;
            }
        }

        public static void FreeClientAttributesStruct(ref IntPtr clientAttributes)
        {
            lock (s_attributes)
                s_attributes.Remove(clientAttributes);
            clientAttributes = IntPtr.Zero;
        }

        /// <summary>No licence server is reached: the start answers LicenseError.</summary>
        public static LicenseStatus StartDesktopLicense3(int productId, string version, int duration, string featureString, IntPtr clientAttributes)
        {
            return LicenseStatus.LicenseError;
        }

        /// <summary>No licence is held, so none lasts any days.</summary>
        public static int GetDaysUntilDisabled(int productId)
        {
            return 0;
        }

        public static void DisplayExpirationMessage(IntPtr parentWindow, int productId, string productName, MessageLanguage language)
        {
            System.Diagnostics.Trace.WriteLine("License: " + productName + " has no licence that could expire.");
        }

        public static void DisplayStatusMessage(IntPtr parentWindow, int productId, string featureString, string productName, string message, MessageLanguage language)
        {
            System.Diagnostics.Trace.WriteLine("License: " + productName + ": " + message);
        }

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
        /// <summary>The name of this machine, as the licence client reports it.</summary>
        public static string GetComputerName()
        {
            return Environment.MachineName;
        }

        /// <summary>The proxy that the licence client is configured with: none is configured
        /// here, so every value is left as the caller passed it in.</summary>
        public static void GetProxyInformation(ref string proxyServer, ref bool authentication, ref string userName, ref string password, string handshake)
        {
        }
    }
}
