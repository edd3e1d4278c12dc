// Stand-in for the native license client that the mixed-mode Syrofen.LicensingFacade linked in
// (the maker's licensing library, outside code). It keeps the client's settings (server name,
// activation key, log file) and answers every license as the client does when no license server
// grants one and the site holds no activation: each start and initialisation is refused, no
// feature or size is enabled, and each refusal is written to the license log once its path is set.
using System;
using System.IO;
using System.Runtime.InteropServices;

using Syrofen.Licensing;
using Syrofen.LicensingFacade;

internal partial class Module1
{
    private static string s_serverName;
    private static string s_activationKey;
    private static string s_licenseLogFilePath;

    internal static void LicenseClient_SetServerName(IntPtr serverName)
    {
        s_serverName = Marshal.PtrToStringUni(serverName);
    }

    internal static string LicenseClient_GetServerName()
    {
        return s_serverName;
    }

    internal static void LicenseClient_SetActivationKey(IntPtr activationKey)
    {
        s_activationKey = Marshal.PtrToStringUni(activationKey);
    }

    internal static string LicenseClient_GetActivationKey()
    {
        return s_activationKey;
    }

    /// <summary>
    /// The site id comes with an activation, which this client never holds.
    /// </summary>
    internal static string LicenseClient_GetSiteID()
    {
        return null;
    }

    internal static void LicenseClient_SetLicenseLogFilePath(IntPtr path)
    {
        s_licenseLogFilePath = Marshal.PtrToStringUni(path);
    }

    internal unsafe static bool LicenseClient_Initialize(LicenseNative* license, int productId, IntPtr version, IntPtr windowOwner)
    {
        license->Status = (int)LicenseStatus.NotEntitled;
        WriteLog("Initialize", productId, version, license->Status);
        return false;
    }

    internal unsafe static int LicenseClient_StartDesktop(LicenseNative* license, int productId, IntPtr version, IntPtr featureString, IntPtr projectId, IntPtr windowOwner, bool interactive)
    {
        // No server grants a license, so the record keeps no feature and the product may only read.
        license->Status = (int)LicenseStatus.NotEntitled;
        license->RunStatus = (int)RunStatus.NotLicensedRead;
        WriteLog("StartDesktop", productId, version, license->Status);
        return license->Status;
    }

    /// <summary>
    /// True when a license was checked out for the record and is now given back; this client
    /// checks none out.
    /// </summary>
    internal unsafe static bool LicenseClient_ReleaseLicense(LicenseNative* license)
    {
        return false;
    }

    internal unsafe static void LicenseClient_DeleteLicense(LicenseNative* license)
    {
        *license = new LicenseNative();
    }

    internal unsafe static bool LicenseClient_IsFeatureEnabled(LicenseNative* license, IntPtr key)
    {
        return false;
    }

    internal unsafe static int LicenseClient_GetFeatureSize(LicenseNative* license, IntPtr key, int missingSize)
    {
        // Without a license there is no size at all, not even the product's missing size.
        return 0;
    }

    /// <summary>
    /// The client installs no Feature Level Selector tool.
    /// </summary>
    internal static string LicenseClient_GetFeatureLevelSelectorToolPath()
    {
        return null;
    }

    /// <summary>
    /// The client installs no license management tool either, so none is started.
    /// </summary>
    internal static bool LicenseClient_StartManagementTool(ProductRelease product, bool wait)
    {
        return false;
    }

    /// <summary>
    /// No proxy is configured in this client, so the values are left as they are.
    /// </summary>
    internal static bool LicenseClient_GetProxyInformation(ref string proxyServerName, ref bool useWindowsAuthentication, ref string user, ref string password, string handshake)
    {
        return false;
    }

    /// <summary>
    /// Feature-usage tracking (which the storm-sewer engine (090) asks for): the client tracks a
    /// feature only under a license it granted, and grants none, so no feature is tracked and the
    /// cookie is 0.
    /// </summary>
    internal unsafe static int LicenseClient_StartFeatureTracking(LicenseNative* license, Guid featureId)
    {
        return 0;
    }

    internal unsafe static void LicenseClient_FeatureTrackingMark(LicenseNative* license, Guid featureId)
    {
    }

    internal unsafe static void LicenseClient_StopFeatureTracking(LicenseNative* license, int cookie)
    {
    }

    internal static string LicenseClient_GetComputerName()
    {
        return Environment.MachineName;
    }

    private static void WriteLog(string request, int productId, IntPtr version, int status)
    {
        if (!String.IsNullOrEmpty(s_licenseLogFilePath))
        {
            File.AppendAllText(s_licenseLogFilePath, String.Format("{0:s} {1} product {2} version {3}: {4}{5}",
                DateTime.Now, request, productId, Marshal.PtrToStringUni(version), (LicenseStatus)status, Environment.NewLine));
        }
    }
}
