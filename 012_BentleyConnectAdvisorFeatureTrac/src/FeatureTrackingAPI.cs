/*
 * Reports feature usage for one product to a license client library, gated on a desktop license
 * status obtained once when the type is first used. The static constructor initializes the logger,
 * extends PATH with the install folder from the registry, reads this assembly's file version,
 * points the license client at a server and starts a desktop license, which yields the usage id
 * and decides whether tracking is on. The mark, start and end methods forward to LicenseClient
 * under one lock, echo each call to FTConsoleWindow when the session flag asks for it, and log
 * nonzero status codes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Bentley.SelectServer.Client;
using System.Collections.Specialized;
using Bentley.Connect.Advisor.Logging;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using Bentley.Connect.Advisor.Entity;

namespace Bentley.Connect.Advisor.FeatureTracking
{
    public static class FeatureTrackingAPI
    {
        /// <summary>
        /// Product id passed both to the server override and to the desktop license start.
        /// </summary>
        const int ProductId = 2543;
        /// <summary>
        /// Usage id filled by StartDesktopLicense; every mark and start call reports against it.
        /// </summary>
        static Guid s_usageId;
        /// <summary>
        /// Holds only the instance id from the most recent StartFeature call, so overlapping
        /// started features share this one slot, which EndFeature ends.
        /// </summary>
        static int s_instanceId;
        /// <summary>
        /// Assigned only in the static constructor. It stays false unless the license status is one
        /// of three accepted values, and it also stays false when initialization throws.
        /// </summary>
        static readonly bool s_trackFeatures;


        private static string License_Key = "YOUR_LICENSE_KEY";

        /// <summary>
        /// Used as the server only when the session's BuddiUrl is null or empty.
        /// </summary>
        private static string License_Server_Name = "license-server.example";

        /// <summary>
        /// Feature ids already passed through MarkFeatureOnce; the concurrent map makes the
        /// first-caller check atomic without feature_Lock.
        /// </summary>
        static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Serializes every LicenseClient feature call and the writes to s_instanceId.
        /// </summary>
        static readonly Object feature_Lock = new Object();

        static Dictionary<string, string> FTList = new Dictionary<string, string>();

        static FeatureTrackingAPI()
        {
            s_trackFeatures = false;
            try
            {
                if (!Logger.isinitialized)
                {
                    Logger.Initialize();
                }
                String oldstrb = System.Environment.GetEnvironmentVariable("PATH");
                // Appends the registry install folder to this process's PATH; when no folder is
                // found, an empty entry follows the separator.
                System.Environment.SetEnvironmentVariable("PATH", oldstrb + ";" + getCONNECTAdvisorPathfromRegistry());

                // The console window is touched only when the session flag is set, and its
                // exceptions are swallowed so they never stop license setup.
                if (Globals.CASessionInformation.FTConsoleWindow)
                {
                    try
                    {
                        FTConsoleWindow.Instance.ShowXML("========= Start Feature Tracking for Core ============");
                    }
                    catch
                    {
                    }
                }

                var _localPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_localPath);
                string _version = string.Format("{0}.{1}.{2}.{3}",
                    fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
                Logger.Info("Product Version : " + _version);
                Globals.CASessionInformation.Ca_Version = _version;

                string URL = Globals.CASessionInformation.BuddiUrl;
                if (string.IsNullOrEmpty(URL))
                {
                    URL = License_Server_Name;
                }
                string licensekey = License_Key;
                // The override is set ahead of StartDesktopLicense, which then fills s_usageId
                // through its out parameter.
                LicenseClient.SetOverrideServerInformation(ProductId, URL, licensekey, false);
                LicenseStatus licenseStatus = LicenseClient.StartDesktopLicense(ProductId, _version, "", IntPtr.Zero, null, out s_usageId);


            
                if (Globals.CASessionInformation.FTConsoleWindow)
                {
                    try
                    {
                      
                        FTConsoleWindow.Instance.ShowXML("License Status: " + licenseStatus.ToString()
                            + " , Usage ID: " + s_usageId.ToString());
                    }
                    catch
                    {
                    }
                }

                if (s_usageId != null)
                    Logger.Info("UsageID: " + s_usageId);

                // Only LicensedValidated, LicensedUnvalidated and OfflineValidated enable
                // tracking; AdministrativeTesting and every other status leave it off and are
                // logged as errors.
                switch (licenseStatus)
                {
                    case LicenseStatus.LicensedValidated:
                    case LicenseStatus.LicensedUnvalidated:
                    case LicenseStatus.OfflineValidated:
                        s_trackFeatures = true;
                        break;
                    case LicenseStatus.AdministrativeTesting:
                    default:
                        Logger.Error(string.Format("Bad License Status \"{0}\"", licenseStatus));
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.OperationError("initialize FeatureTracking", exception);
            }
        }

        /// <summary>
        /// Reading FTConsoleWindow.Instance creates and shows the window even when the session flag
        /// is off; as this is a static member, the static constructor has already run.
        /// </summary>
        public static void Initialize()
        {
            FTConsoleWindow.Instance.ShowXML("========= Starting Console app for FT logging ============");
        }

        /// <summary>
        /// Returns the InstallDir value of the first installed product whose upper-cased display
        /// name contains CONNECT ADVISOR. It returns an empty string when the key, a match or the
        /// value is missing, or after logging any error.
        /// </summary>
        public static string getCONNECTAdvisorPathfromRegistry()
        {
            string subKeyName;
            RegistryKey InstalledProductRegKey;
            string installdir;

            try
            {
                subKeyName = string.Empty;
                InstalledProductRegKey = Registry.LocalMachine;

                // A 32-bit process on a 64-bit system reads the Wow6432Node path through the
                // 64-bit view. A 64-bit process reads the plain path, and a 32-bit system uses the
                // 32-bit view.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess)
                    {
                        subKeyName = @"SOFTWARE\Bentley\Installed_Products";
                        InstalledProductRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                    else
                    {
                        subKeyName = @"SOFTWARE\Wow6432Node\Bentley\Installed_Products";
                        InstalledProductRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                }
                else
                {
                    subKeyName = @"SOFTWARE\Bentley\Installed_Products";
                    InstalledProductRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                InstalledProductRegKey = InstalledProductRegKey.OpenSubKey(subKeyName);
                if (InstalledProductRegKey != null)
                {
                    var subkey_names = InstalledProductRegKey.GetSubKeyNames();
                    foreach (var product_subkeyname in subkey_names)
                    {
                        RegistryKey rk_product = InstalledProductRegKey.OpenSubKey(product_subkeyname);

                        // Upper-casing makes the match case-insensitive, so "Connect Advisor"
                        // qualifies; subkeys after the first match are not examined.
                        if (rk_product.GetValue("DisplayProductName") != null && rk_product.GetValue("DisplayProductName").ToString().ToUpper().Contains("CONNECT ADVISOR"))
                        {
                            installdir = (string)rk_product.GetValue("InstallDir") ?? "";
                            return installdir;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("getConnectAdvisorPathFormRegistry", ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Reports a one-off feature use against s_usageId with no user data. It does nothing while
        /// tracking is disabled and logs failures instead of throwing.
        /// </summary>
        public static void MarkFeature(Guid feature, string featureName)
        {
            if (s_trackFeatures == false)
                return;
          
            try
            {
                lock (feature_Lock)
                {
                    int status = LicenseClient.MarkFeature(s_usageId, feature, null, DateTime.UtcNow);

                    if (Globals.CASessionInformation.FTConsoleWindow)
                    {
                        try
                        {
                            FTConsoleWindow.Instance.ShowXML("Mark Feature: " + featureName + " - "
                                + feature.ToString());
                        }
                        catch
                        {
                        }
                    }

                    // A nonzero status is logged but not returned, so callers cannot tell whether
                    // the call succeeded.
                    if (status != 0)
                    {
                        Logger.Error(string.Format("SELECTserver error (code = {0})", status));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.OperationError("mark a feature", exception);
            }
        }

        public static void MarkFeature(Guid feature, string featureName, System.Collections.Specialized.StringDictionary userdata)
        {
            if (s_trackFeatures == false)
                return;

            try
            {
                lock (feature_Lock)
                {
                    int status = LicenseClient.MarkFeature(s_usageId, feature, userdata, DateTime.UtcNow);

                    if (Globals.CASessionInformation.FTConsoleWindow)
                    {
                        try
                        {
                            string userdataDesc = string.Empty;
                            // Renders user data as key:value pairs, each followed by a semicolon,
                            // so a=1 and b=2 give "a:1;b:2;". A null userdata throws here, and
                            // only the console line is skipped.
                            foreach (var key in userdata.Keys)
                            {
                                userdataDesc += key.ToString() + ":" + userdata[key.ToString()];
                                userdataDesc += ";";
                            }

                            FTConsoleWindow.Instance.ShowXML("Mark Feature: " + featureName + " - "
                                + feature.ToString() + "," + userdataDesc);
                        }
                        catch
                        {
                        }
                    }

                    if (status != 0)
                    {
                        Logger.Error(string.Format("SELECTserver error (code = {0})", status));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.OperationError("mark a feature", exception);
            }
        }

        /// <summary>
        /// Mark a feature only once until it is reset.
        /// </summary>
        public static void MarkFeatureOnce(Guid feature, string featureName)
        {
            // TryAdd succeeds only on the first call per feature id, so later calls skip
            // MarkFeature until ResetMarkFeatureOnce removes the id. The id is recorded even while
            // tracking is disabled, in which case nothing is sent.
            if (s_markedOnceAlready.TryAdd(feature, true))
            {
                MarkFeature(feature, featureName);
            }
        }

        /// <summary>
        /// Removes the id so the next MarkFeatureOnce reports it again; removing an id that was
        /// never added has no effect.
        /// </summary>
        public static void ResetMarkFeatureOnce(Guid feature, string featureName)
        {
            bool removedValue;
            s_markedOnceAlready.TryRemove(feature, out removedValue);
        }
		
		/// <summary>
        /// Start a feature 
        /// </summary>
        public static void StartFeature(Guid feature, string featureName)
        {
            if (s_trackFeatures == false)
                return;

            try
            {
                lock (feature_Lock)
                {
                    // Overwrites s_instanceId, so the next EndFeature ends this start rather than
                    // any earlier one.
                    int status = LicenseClient.StartFeature(s_usageId, feature, out s_instanceId, null, DateTime.UtcNow);

                    if (Globals.CASessionInformation.FTConsoleWindow)
                    {
                        try
                        {
                            FTConsoleWindow.Instance.ShowXML("Start Feature : " + featureName + " - "
                                + feature.ToString());
                        }
                        catch
                        {
                        }
                    }

                    if (status != 0)
                    {
                        Logger.Error(string.Format("SELECTserver error (code = {0})", status));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.OperationError("mark a feature", exception);
            }
        }
		
		public static void StartFeature(Guid feature, string featureName,
            System.Collections.Specialized.StringDictionary userdata)
        {
            if (s_trackFeatures == false)
                return;

            try
            {
                lock (feature_Lock)
                {
                    int status = LicenseClient.StartFeature(s_usageId, feature, out s_instanceId, userdata, DateTime.UtcNow);

                    if (Globals.CASessionInformation.FTConsoleWindow)
                    {
                        try
                        {
                            string userdataDesc = string.Empty;
                            foreach (var key in userdata.Keys)
                            {
                                userdataDesc += key.ToString() + ":" + userdata[key.ToString()];
                                userdataDesc += ";";
                            }

                            FTConsoleWindow.Instance.ShowXML("Start Feature: " + featureName + " - "
                                + feature.ToString() + "," + userdataDesc);
                        }
                        catch
                        {
                        }
                    }

                    if (status != 0)
                    {
                        Logger.Error(string.Format("SELECTserver error (code = {0})", status));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.OperationError("mark a feature", exception);
            }
        }
		
		/// <summary>
        /// end current feature
        /// </summary>
        public static void EndFeature(Guid feature, string featureName)
        {           
            // Unlike the start and mark methods, this does not check s_trackFeatures and has no
            // catch. It always calls LicenseClient.EndFeature, and its exceptions reach the
            // caller.
            lock (feature_Lock)
            {
                // The feature argument is only shown in the console; the instance ended is the
                // stored s_instanceId, which is the last StartFeature result or zero if none ran.
                int status = LicenseClient.EndFeature(s_instanceId);

                if (Globals.CASessionInformation.FTConsoleWindow)
                {
                    try
                    {
                        FTConsoleWindow.Instance.ShowXML("End Feature: " + featureName + " - "
                            + feature.ToString());
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
