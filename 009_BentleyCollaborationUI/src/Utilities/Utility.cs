/*
 * Resolves service URLs through a BUDDI discovery client and offers small desktop helpers: proxy
 * setup from license-client data, a registry lookup for an install path, file-size text, bitmap
 * conversion and opening a PDF help file. Every region lookup goes through GetUrlFromBUDDI, which
 * shares one lazily created BUDDIClient. Before first use, that client gets its proxy from
 * SetWebProxy, which builds a hashed handshake from the computer name for the license client.
 * Several URL kinds are cached in static fields after the first lookup, so later calls skip the
 * network. Other URL kinds query BUDDI on every call.
 */
using Bentley.SelectServer.Client;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows.Shell;
using System.Net.Http;
using System.ServiceModel;
using System.Drawing.Imaging;
using System.Diagnostics;
using Bentley.Collaboration.UI.Properties;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// Contains several utility methods.
    /// </summary>
    public class Utility
    {   
        #region Private Fields

        /// <summary>
        /// Created on the first online lookup in GetUrlFromBUDDI and reused by every later lookup,
        /// so its proxy settings are applied only once.
        /// </summary>
        private static Bentley.Discovery.BUDDIClient s_buddiClent;
        /// <summary>
        /// Used only by SetWebProxy, so that concurrent callers do not interleave reading proxy
        /// data and writing credentials.
        /// </summary>
        private static object LOCK_SET_WEB_PROXY = new object();
        /// <summary>
        /// Per-region caches, filled on first request; an empty string means "not yet resolved", so
        /// an empty result is looked up again on the next call.
        /// </summary>
        private static string s_activeStsUrl_DEV = string.Empty;
        private static string s_activeStsUrl_QA = string.Empty;
        private static string s_activeStsUrl_PROD = string.Empty;

        private static string s_searchApiUrl_DEV = string.Empty;
        private static string s_searchApiUrl_QA = string.Empty;
        private static string s_searchApiUrl_PROD = string.Empty;
        private static string s_projectCollaborationUrl_DEV = string.Empty;
        private static string s_projectCollaborationUrl_QA = string.Empty;
        private static string s_projectCollaborationUrl_PROD = string.Empty;
        /// <summary>
        /// A single cache for all regions: once set, it is returned whatever region code later
        /// calls pass.
        /// </summary>
        private static string s_youtubeProxyService = string.Empty;

        #endregion Private Fields

        #region Public Methods        

        /// <summary>
        /// Returns the BUDDI URL for urlName, or defaultValue when there is no internet connection,
        /// when BUDDI returns null or empty, or when anything throws. For example, offline,
        /// buddiUrl stays null and the default comes back.
        /// </summary>
        public static async Task<string> GetUrlFromBUDDI(string urlName, int regionCode, string defaultValue)
        {
            string buddiUrl = null;
            try
            {
                     // The synchronous connectivity check and BUDDI call run on a pool thread; an
                     // exception thrown inside is rethrown by await and handled by the catch
                     // below.
                     await Task.Run(() =>
                     {
                         if (NetworkManager.IsConnectedToInternet(true))
                         {
                             // Lazy creation has no lock, so two concurrent first calls may each
                             // build and configure a client, and the last one assigned is kept.
                             if (s_buddiClent == null)
                             {
                                 s_buddiClent = new Bentley.Discovery.BUDDIClient();
                                 // The proxy must be set before the first GetUrl call for that
                                 // call to go through a configured proxy.
                                 SetWebProxy(s_buddiClent);
                             }
                             buddiUrl = s_buddiClent.GetUrl(urlName, regionCode);
                         }
                         else
                         {
                             Logging.Error($"Network is not available, unable to ping google.com");
                         }
                     });

                     return string.IsNullOrEmpty(buddiUrl) ? defaultValue : buddiUrl;

            }
            catch (Exception e)
            { Logging.OperationError("Exception in GetUrlFromBUDDI method of Utility.", e); }

            // Reached only after an exception.
            return defaultValue;
        }

        /// <summary>
        /// Values defined in License.config(C:\ProgramData\Bentley\liblicense9server\crs\eaoffline\License.config)
        /// </summary>
        public static void SetWebProxy(Bentley.Discovery.BUDDIClient buddiClient = null)
        {
            // The whole read-and-apply sequence runs under one lock because it also writes the
            // process-wide WebRequest.DefaultWebProxy credentials.
            lock (LOCK_SET_WEB_PROXY)
            {
                string proxyServer = null;
                string userName = null;
                string password = null;
                bool auth = false;

                // The license client fills the four values by reference. The handshake string is
                // generated fresh for each call.
                LicenseClient.GetProxyInformation(ref proxyServer, ref auth, ref userName, ref password,
                    GenerateProxyHandshack());

                // With no proxy server configured, neither the client nor the default proxy is
                // changed.
                if (!string.IsNullOrEmpty(proxyServer))
                {
                    if (auth)
                    {
                        NetworkCredential proxyCredentials = new NetworkCredential();
                        if (userName.IndexOf('\\') > 0)
                        {

                            var domain = userName.Substring(0, userName.IndexOf('\\'));
                            userName = userName.Substring(userName.IndexOf('\\') + 1);
                            proxyCredentials = new NetworkCredential(userName, password, domain);

                        }
                        else { proxyCredentials = new NetworkCredential(userName, password); }
                        if (buddiClient != null) { buddiClient.Proxy = new WebProxy(proxyServer, false, null, proxyCredentials); }
                        // Credentials go on the default proxy even when no client is passed, so
                        // other WebRequest-based calls in the process use them too.
                        WebRequest.DefaultWebProxy.Credentials = proxyCredentials;
                    }
                    else
                    {
                        // Without authentication only the client gets a proxy; the default proxy's
                        // credentials are left as they were.
                        if (buddiClient != null) { buddiClient.Proxy = new WebProxy(proxyServer); }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the handshake passed to LicenseClient.GetProxyInformation from the computer name,
        /// a random rotation and repeated SHA-1 hashing. Because of the random rotation, two calls
        /// rarely give the same string.
        /// </summary>
        private static string GenerateProxyHandshack()
        {
            // Padding to at least four characters keeps the four-character substrings below in
            // range for short names.
            string paddedComputerName = LicenseClient.GetComputerName().PadRight(4);
            string lowerCaseComputerName = paddedComputerName.ToLower();
            string upperCaseComputerName = paddedComputerName.ToUpper();

            string combinedComputerName = "";
            // Takes the first four and last four characters in lower case, then the same in upper
            // case, for 16 characters. For "ABCDEFGH" that gives "abcdefghABCDEFGH".
            combinedComputerName = combinedComputerName + lowerCaseComputerName.Substring(0, 4);
            combinedComputerName = combinedComputerName + lowerCaseComputerName.Substring(lowerCaseComputerName.Length - 4, 4);
            combinedComputerName = combinedComputerName + upperCaseComputerName.Substring(0, 4);
            combinedComputerName = combinedComputerName + upperCaseComputerName.Substring(upperCaseComputerName.Length - 4, 4);

            Random randomizer = new Random();
            // Random.Next is non-negative, so rotation is 0 to 9.
            int rotation = randomizer.Next() % 10;
            // Rotates left by rotation characters: with rotation 3, "abcdefghABCDEFGH" becomes
            // "defghABCDEFGHabc".
            string rotatedName = combinedComputerName.Substring(rotation);
            rotatedName += combinedComputerName.Substring(0, rotation);
            byte[] rotatedNameArray;

            byte[] rotatedNameBytes = System.Text.Encoding.Unicode.GetBytes(rotatedName);
            SHA1 sha1 = new SHA1CryptoServiceProvider();
            // Hashes 127 + rotation times, each pass hashing the previous digest. With rotation 3
            // that is 130 passes, starting from the UTF-16 bytes of the rotated name.
            for (int nHashCount = 0; nHashCount < 127 + rotation; nHashCount++)
            {
                rotatedNameArray = rotatedNameBytes;
                rotatedNameBytes = sha1.ComputeHash(rotatedNameArray);
            }
            // The first character has code 67 + rotation (70 for rotation 3), followed by the
            // Base64 of the 20-byte digest, which is 28 characters.
            string handshake = new string((char)(67 + rotation), 1);
            handshake += Convert.ToBase64String(rotatedNameBytes);
            return handshake;
        }

        /// <summary>
        /// Returns the InstallDir of the first installed product whose display name contains
        /// "CONNECT ADVISOR", ignoring case. It returns an empty string when nothing matches, the
        /// value is missing, or any registry access throws.
        /// </summary>
        public static string GetAdvisorPathfromRegistry()
        {
            string advisorInstallationPath = string.Empty;            

            try
            {
                string registryKey;
                RegistryKey installedProducts;
                string installDir = string.Empty;

                registryKey = string.Empty;
                // On a 64-bit OS the 32-bit registry view under Wow6432Node is read.
                if (Environment.Is64BitOperatingSystem)
                    registryKey = @"SOFTWARE\Wow6432Node\Bentley\Installed_Products";
                else
                    registryKey = @"SOFTWARE\Bentley\Installed_Products";

                installedProducts = Registry.LocalMachine;
                installedProducts = installedProducts.OpenSubKey(registryKey);

                if (installedProducts != null)
                {
                    foreach (string productVersion in installedProducts.GetSubKeyNames())
                    {
                        RegistryKey productXXX = installedProducts.OpenSubKey(productVersion);
                        // The name is upper-cased before the substring test, so any casing of the
                        // product name matches.
                        if (productXXX.GetValue("DisplayProductName") != null && productXXX.GetValue("DisplayProductName").ToString().ToUpper().Contains("CONNECT ADVISOR".ToLower().ToUpper()))
                        {
                            installDir = productXXX.GetValue("InstallDir") == null ? "" : productXXX.GetValue("InstallDir").ToString();
                            advisorInstallationPath = installDir;                       
                            return advisorInstallationPath;
                        }
                    }                 
                }
                               
            }
            catch (Exception e)
            {
                Logging.OperationError("Exception in GetAdvisorPathfromRegistry () method of Utility.", e);
            }
            return string.Empty;            
        }

        #region CRS Service 
        /// <summary>
        /// DEV passes 103, QA passes 102, and any other code, including null, falls to the third
        /// branch with 1. The result is cached per region.
        /// </summary>
        public static async Task<string> GetProjectCollaborationUrlByRegionCode(string regioncode)
        {
            if (regioncode == "DEV")
            {
                if (string.IsNullOrEmpty(s_projectCollaborationUrl_DEV))
                {
                    s_projectCollaborationUrl_DEV = await GetUrlFromBUDDI(Constants.ProjectCollaborationServiceURL_BUDDI, 103, Constants.ProjectCollaborationServiceURL_DEV);
                }
                return s_projectCollaborationUrl_DEV;
            }
            else if (regioncode == "QA")
            {
                if (string.IsNullOrEmpty(s_projectCollaborationUrl_QA))
                {
                    s_projectCollaborationUrl_QA = await GetUrlFromBUDDI(Constants.ProjectCollaborationServiceURL_BUDDI, 102, Constants.ProjectCollaborationServiceURL_QA);
                }
                return s_projectCollaborationUrl_QA;
            }
            else
            {
                if (string.IsNullOrEmpty(s_projectCollaborationUrl_PROD))
                {
                    s_projectCollaborationUrl_PROD = await GetUrlFromBUDDI(Constants.ProjectCollaborationServiceURL_BUDDI, 1, Constants.ProjectCollaborationServiceURL_PROD);
                }
                return s_projectCollaborationUrl_PROD;
            }
        }

        #endregion

        #region Services URLs
        /// <summary>
        /// This APi call - Get Bentley Youtube services
        /// </summary>
        public static async Task<string> GetYoutubeProxyServiceUrlByRegionCode(string regioncode)
        {
            // Returns the cached value before looking at regioncode, so the first region resolved
            // is kept.
            if (!string.IsNullOrEmpty(s_youtubeProxyService))
                return s_youtubeProxyService;

            if (regioncode == "DEV")
            {
                s_youtubeProxyService = await GetUrlFromBUDDI(Constants.BuddiName_YoutubeProxyService, 103, Constants.YoutubeProxyServiceURL_DEV);
            }
            else if (regioncode == "QA")
            {
                s_youtubeProxyService = await GetUrlFromBUDDI(Constants.BuddiName_YoutubeProxyService, 102, Constants.YoutubeProxyServiceURL_QA);
            }
            else
            {
                s_youtubeProxyService = await GetUrlFromBUDDI(Constants.BuddiName_YoutubeProxyService, 1, Constants.YoutubeProxyServiceURL_PROD);
            }

            return s_youtubeProxyService;
        }
        #endregion

        /// <summary>
        /// Same per-region lookup and caching pattern as GetProjectCollaborationUrlByRegionCode,
        /// for the active STS URL.
        /// </summary>
        public static async Task<string> GetActiveSTSCUrlByRegionCode(string regioncode)
        {
            if (regioncode == "DEV")
            {
                if (string.IsNullOrEmpty(s_activeStsUrl_DEV))
                {
                    s_activeStsUrl_DEV = await GetUrlFromBUDDI(Constants.ActiveSTSURL_BUDDI, 103, Constants.ActiveSTSURL_DEV);
                }
                return s_activeStsUrl_DEV;
            }
            else if (regioncode == "QA")
            {
                if (string.IsNullOrEmpty(s_activeStsUrl_QA))
                {
                    s_activeStsUrl_QA = await GetUrlFromBUDDI(Constants.ActiveSTSURL_BUDDI, 102, Constants.ActiveSTSURL_QA);
                }
                return s_activeStsUrl_QA;
            }
            else
            {
                if (string.IsNullOrEmpty(s_activeStsUrl_PROD))
                {
                    s_activeStsUrl_PROD = await GetUrlFromBUDDI(Constants.ActiveSTSURL_BUDDI, 1, Constants.ActiveSTSURL_PROD);
                }
                return s_activeStsUrl_PROD;
            }
        }

        /// <summary>
        /// Not cached: each call queries BUDDI again, or falls back to the region's default.
        /// </summary>
        public static async Task<string> GetRBACUrlByRegionCode(string regioncode)
        {
            string rbacUrl = string.Empty;
            if (regioncode == "DEV")
            {
                rbacUrl = await GetUrlFromBUDDI(Constants.RBACServiceURL_BUDDI, 103, Constants.RBACServiceURL_DEV);
            }
            else if (regioncode == "QA")
            {
                rbacUrl = await GetUrlFromBUDDI(Constants.RBACServiceURL_BUDDI, 102, Constants.RBACServiceURL_QA);
            }
            else
            {
                rbacUrl = await GetUrlFromBUDDI(Constants.RBACServiceURL_BUDDI, 1, Constants.RBACServiceURL_PROD);
            }
            return rbacUrl;
        }

        /// <summary>
        /// Cached per region in the same way as the STS lookup above.
        /// </summary>
        public static async Task<string> GetSearchAPICUrlByRegionCode(string regioncode)
        {
            if (regioncode == "DEV")
            {
                if (string.IsNullOrEmpty(s_searchApiUrl_DEV))
                {
                    s_searchApiUrl_DEV = await GetUrlFromBUDDI(Constants.SearchAPIURL_BUDDI, 103, Constants.SearchAPIURL_DEV);
                }
                return s_searchApiUrl_DEV;
            }
            else if (regioncode == "QA")
            {
                if (string.IsNullOrEmpty(s_searchApiUrl_QA))
                {
                    s_searchApiUrl_QA = await GetUrlFromBUDDI(Constants.SearchAPIURL_BUDDI, 102, Constants.SearchAPIURL_QA);
                }
                return s_searchApiUrl_QA;
            }
            else
            {
                if (string.IsNullOrEmpty(s_searchApiUrl_PROD))
                {
                    s_searchApiUrl_PROD = await GetUrlFromBUDDI(Constants.SearchAPIURL_BUDDI, 1, Constants.SearchAPIURL_PROD);
                }
                return s_searchApiUrl_PROD;
            }
        }

        /// <summary>
        /// Not cached; each call goes to BUDDI.
        /// </summary>
        public static async Task<string> GetProductSettingsServiceUrlByRegionCode(string regioncode)
        {
            if (regioncode == "DEV")
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceUrlBuddiName, 103, Constants.ProductSettingsServiceURL_DEV);
            }
            else if (regioncode == "QA")
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceUrlBuddiName, 102, Constants.ProductSettingsServiceURL_QA);
            }
            else
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceUrlBuddiName, 1, Constants.ProductSettingsServiceURL_PROD);
            }
        }

        /// <summary>
        /// Not cached, and the same region-code mapping as the settings URL above.
        /// </summary>
        public static async Task<string> GetProductSettingsServiceRelyingPartyUrlByRegionCode(string regioncode)
        {
            if (regioncode == "DEV")
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceRPBuddiName, 103, Constants.ProductSettingsServiceRPURL_DEV);
            }
            else if (regioncode == "QA")
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceRPBuddiName, 102, Constants.ProductSettingsServiceRPURL_QA);
            }
            else
            {
                return await GetUrlFromBUDDI(Constants.ProductSettingsServiceRPBuddiName, 1, Constants.ProductSettingsServiceRPURL_PROD);
            }
        }

        #endregion

        /// <summary>
        /// Formats a byte count with one unit. Up to 1024 bytes it is a whole number of bytes, so
        /// 1024 gives "1024 B". Below 1048576 it is KB with one decimal, so 1536 gives "1.5 KB".
        /// Anything larger is MB, so 5 GB gives "5120.0 MB". The decimal separator follows the
        /// current culture.
        /// </summary>
        public static string GetStringFileSizeFromBytes(long bytes)
        {
            StringBuilder sbSize = new StringBuilder();
            string unit = "B";
            float number = 0F;
            // Negative counts fall to the bytes branch, so -5 gives "-5 B".
            if (bytes > 1024L)
            {
                if (bytes < 1048576L)
                {
                    unit = "KB";
                    number = Convert.ToSingle(bytes) / 1024F;
                }
                else
                {
                    unit = "MB";
                    number = Convert.ToSingle(bytes) / 1048576F;
                }
                sbSize.AppendFormat("{0:0.0} {1}", number, unit);
            }
            else
            {
                number = Convert.ToSingle(bytes);
                sbSize.AppendFormat("{0:0} {1}", number, unit);
            }

            return sbSize.ToString();
        }

        /// <summary>
        /// Converts a GDI+ bitmap into a WPF BitmapImage by saving it as BMP into memory and
        /// decoding that. It returns null if saving or decoding throws.
        /// </summary>
        public static BitmapImage GetBitmapImageFromBitmap(System.Drawing.Bitmap bitmap)
        {
            BitmapImage image = null;
            try
            {
                // We need to re-create the bitmap sourceimage because the bitmap is defined in imagelist control.
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                // Save leaves the stream positioned at its end, so it has to be rewound before the
                // image reads it.
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                // Reset the stream to start position
                stream.Position = 0;

                image = new BitmapImage();
                image.BeginInit();
                // The memory stream is not disposed here; it stays assigned as the image source.
                image.StreamSource = stream;
                image.EndInit();
            }
            catch (Exception exc)
            {
                Logging.OperationError("execute method GetBitmapImageFromBitmap () in Utility", exc);
                
            }
            return image;
        }

        /// <summary>
        /// Shows the advisor help file.
        /// </summary>
        public static void ShowEAHelp()
        {
            // Opens the help PDF that sits next to the executing assembly. Any failure is logged
            // and swallowed.
            try
            {
                Logging.Debug("Display advisor help document.");
                // CodeBase is a URI, so it is turned into a local file path before taking its
                // directory.
                string APP_PATH = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                if (!string.IsNullOrEmpty(APP_PATH))
                {
                    // Asks the shell which executable opens .pdf files; an empty result means no
                    // association was found.
                    string associationName = FileExtentionInfo(Utility.AssocStr.Executable, Constants.File_Extension_Pdf);
                    string advisorHelpPath = APP_PATH + "\\" + Constants.CAHelpFilePath;


                    if (string.IsNullOrEmpty(associationName))
                    {
                        string programFiles = System.Environment.GetEnvironmentVariable("PROGRAMFILES");
                        // Without a PDF handler, the help path is passed as an argument to
                        // Internet Explorer under the PROGRAMFILES folder.
                        System.Diagnostics.Process.Start(programFiles + @"\Internet Explorer\IExplore.exe",
                                                         advisorHelpPath);

                        Logging.Debug("Cannot find application associated for viewing PDF files.");
                    }
                    else
                    {
                        Logging.Debug("Help Doc Path is {" + advisorHelpPath + "}");
                        // Starting the document path directly lets the shell open it with the
                        // associated application.
                        System.Diagnostics.Process.Start(advisorHelpPath);
                    }
                }
                else 
                {
                    Logging.Debug("ConnectAdvisor not installed on this machine.");
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in ShowEAHelp method of Utility.", ex);
            }
        }

        /// <summary>
        /// Queries the shell association string for a file type in two calls. The first call has no
        /// buffer and receives the required length in pcchOut. The second fills a buffer of that
        /// size. An empty string is returned when the first call reports a length of zero.
        /// </summary>
        public static string FileExtentionInfo(AssocStr assocStr, string doctype)
        {   
            uint pcchOut = 0;
            // The Verify flag asks the shell to check the association before reporting it.
            AssocQueryString(AssocF.Verify, assocStr, doctype, null, null, ref pcchOut);

            if (pcchOut > 0)
            {
                StringBuilder pszOut = new StringBuilder((int)pcchOut);
                AssocQueryString(AssocF.Verify, assocStr, doctype, null, pszOut, ref pcchOut);
                return pszOut.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Declares the shell association query from Shlwapi.dll; pcchOut carries the buffer size
        /// in and the required or written length out.
        /// </summary>
        [DllImport("Shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In][Out] ref uint pcchOut);
     
        /// <summary>
        /// Values match the shell's association flags. Init_ByExeName and Open_ByExeName share 0x2,
        /// and they can be combined as bits.
        /// </summary>
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        /// <summary>
        /// Numbering starts at 1, so Executable is 2 and each later member is one more than the one
        /// before it.
        /// </summary>
        public enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

    }
}
