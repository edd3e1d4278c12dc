/*
 * Finds an installed desktop GIS host and AutoCAD installs by reading the local machine registry,
 * and integrates this product with the GIS host. ArcMapIntegrator reads the install folder and
 * version in its constructor, then tests them in Valid. Its Integrate and Uninstall create or
 * remove Start menu and desktop shortcuts through the Windows Script Host. Both then call RunMain,
 * which starts an external registration tool for each product DLL found next to this assembly.
 * AutoCADDetector scans the registry once in its constructor and fills a list of AutoCADProduct
 * records. AutoCADIntegrator reads its properties from one registry key that it opens when
 * constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using IWshRuntimeLibrary;
using File = System.IO.File;


namespace Syrofen.Integrator
{
    /// <summary>
    /// All install state is read once in the constructor, so Valid, the path properties and RunMain
    /// see a snapshot from construction time. Integrate and Uninstall build the same shortcut file
    /// name and pass the same mode flag to RunMain, so one reverses the other.
    /// </summary>
    public class ArcMapIntegrator : IIntegrator
    {
        /// <summary>
        /// Parsed from m_sVersion in the constructor. Both stay 0 when no registry key is found,
        /// which makes IsValidVersion return false.
        /// </summary>
        private int m_iMajor = 0;
        private int m_iMinor = 0;
        private bool m_bArcGISExt = false;

        /// <summary>
        /// Substituted as argument {0} into m_sShortcutFormat to form the shortcut file name.
        /// </summary>
        private string m_sPlatformName = "ArcMap";
        private string m_sPlatformExecutablePath = string.Empty;
        private string m_sPlatformExecutableName = string.Empty;
        /// <summary>
        /// Default used when the key has no RealVersion value. It parses to major 0 and minor 0,
        /// which IsValidVersion rejects.
        /// </summary>
        private string m_sVersion = "0.0.0.0";
        /// <summary>
        /// Composite format string. For example, a format of "{0} Tools" gives the shortcut name
        /// "ArcMap Tools".
        /// </summary>
        private string m_sShortcutFormat = string.Empty;
        private string m_sStartMenuGroup = string.Empty;

        public ArcMapIntegrator(string shortcutFormat, string startMenuGroup, bool bArcGISExt)
        {
            m_sShortcutFormat = shortcutFormat;
            m_sStartMenuGroup = startMenuGroup;
            m_bArcGISExt = bArcGISExt;
            // Starting from null means each later probe runs only while no key has been opened
            // yet. The keys are tried newest first, so the first key that exists wins and older
            // installs are ignored.
            RegistryKey tESRIRegKey = null;

            //arcmap 10.7
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.7");

            //arcmap 10.6
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.6");

            //arcmap 10.5
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.5");

            //arcmap 10.4
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.4");
            
            //arcmap 10.3.1
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.3");

            //arcmap 10.2
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.2");

            //arcmap 10.1
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.1");

            //arcmap 10.0
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\Desktop10.0");

            //arcmap 9.3.1
            if (tESRIRegKey == null)
                tESRIRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcInfo\Desktop\8.0");


            // When no key was found, both paths stay empty and the version stays 0.0. Valid is
            // then false because Directory.Exists on an empty string returns false.
            if (tESRIRegKey != null)
            {
                // The value names are copied into a StringCollection only so that Contains can
                // test them. That test is case-sensitive.
                StringCollection tValueNames = new StringCollection();
                tValueNames.AddRange(tESRIRegKey.GetValueNames());

                if (tValueNames.Contains("InstallDir"))
                {
                    // The executable is looked for in the install folder's bin subfolder. For
                    // example, InstallDir "C:\GIS\Desktop\" gives "C:\GIS\Desktop\bin" and then
                    // "C:\GIS\Desktop\bin\ArcMap.exe".
                    m_sPlatformExecutablePath = Path.Combine(
                                    tESRIRegKey.GetValue("InstallDir", string.Empty).ToString(),
                                    "bin");
                    m_sPlatformExecutableName = Path.Combine(
                                    m_sPlatformExecutablePath,
                                    "ArcMap.exe");    
                }

                if (tValueNames.Contains("RealVersion"))
                {
                    m_sVersion = tESRIRegKey.GetValue("RealVersion", string.Empty).ToString();
                }

                // A RealVersion such as "10.6.1" splits into major 10 and minor 6. The string
                // needs at least two numeric dot-separated parts. Otherwise indexing or int.Parse
                // throws, and the exception leaves the constructor.
                string sMaxVer = m_sVersion;
                string[] asMaxVer = sMaxVer.Split('.');
                m_iMajor = int.Parse(asMaxVer[0], CultureInfo.InvariantCulture);
                m_iMinor = int.Parse(asMaxVer[1], CultureInfo.InvariantCulture);
            }
        }

        #region IIntegrator Methods

        /// <summary>
        /// Does nothing except log a message unless ArcGISStartupTool.exe exists in CurrentPath.
        /// When it exists, shortcuts point to it and the product DLLs are registered.
        /// </summary>
        public virtual void Integrate(string CurrentPath, string iconPath, bool bCreateDesktopShortcut)
        {

            string src = Path.Combine(CurrentPath, "ArcGISStartupTool.exe");
            if (File.Exists(src))
            {
                string fileName = string.Format(CultureInfo.InvariantCulture, m_sShortcutFormat, m_sPlatformName);

                WshShell shell = new WshShell();
                // SpecialFolders.Item takes its argument by ref as an object, so the folder name
                // is held in an object variable and reused for both lookups.
                object allUserPath = "AllUsersPrograms";
                string startMenuPath = Path.Combine(shell.SpecialFolders.Item(ref allUserPath).ToString(), m_sStartMenuGroup);
               
                // The icon location "path,3" takes icon index 3 from the icon file.
                SupportLibrary.CreateLink(startMenuPath, fileName, src, string.Empty, CurrentPath, iconPath + ",3");
                SupportLibrary.DebugMessage("Integrate() ArcGIS / creating shortcuts in Start menu");
                allUserPath = "AllUsersDesktop";
                string desktopPath = shell.SpecialFolders.Item(ref allUserPath).ToString();
                // The desktop shortcut is deleted before it is optionally recreated. Running again
                // with bCreateDesktopShortcut false therefore removes a shortcut left by an
                // earlier run.
                SupportLibrary.DeleteLink(desktopPath, fileName);

                if (bCreateDesktopShortcut)
                {
                    SupportLibrary.CreateLink(desktopPath, fileName, src, string.Empty, CurrentPath, iconPath + ",3");
                    SupportLibrary.DebugMessage("Integrate() ArcGIS / creating shortcuts on desktop");
                    
                }

                // args[0] selects the mode and args[1] is appended to the registration command
                // line. It is empty here, for register, and "/u" in Uninstall, for unregister.
                string[] args = new string[2];
                args[0] = "/gis10";
                args[1] = "";
                RunMain(args);


            }
            else
            {
                SupportLibrary.DebugMessage(src + " doesn't exist");
            }
        }

        /// <summary>
        /// Builds the same file name and folders as Integrate, so the shortcut format and Start
        /// menu group must match the values used at install for the links to be found.
        /// </summary>
        public void Uninstall()
        {
            string fileName = string.Format(CultureInfo.InvariantCulture, m_sShortcutFormat, m_sPlatformName);

            WshShell shell = new WshShell();
            object allUserPath = "AllUsersPrograms";
            string startMenuPath = Path.Combine(shell.SpecialFolders.Item(ref allUserPath).ToString(), m_sStartMenuGroup);
            SupportLibrary.DeleteLink(startMenuPath, fileName);
            allUserPath = "AllUsersDesktop";
            string desktopPath = shell.SpecialFolders.Item(ref allUserPath).ToString();
            SupportLibrary.DeleteLink(desktopPath, fileName);
            
            string[] args = new string[2];  
            args[0] = "/gis10";
            args[1] = "/u";
            RunMain(args);
        }

        public string PlatformExecutablePath
        {
            get { return m_sPlatformExecutablePath; }
        }

        public string PlatformExecutableName
        {
            get { return m_sPlatformExecutableName; }
        }

        public string PlatformName
        {
            get { return m_sPlatformName; }
        }

        public bool Valid
        {
            get
            {
                return Directory.Exists(m_sPlatformExecutablePath) && File.Exists(m_sPlatformExecutableName) && IsValidVersion();
            }
        }

        #endregion

        /// <summary>
        /// Accepts 9.3 and later 9.x, and any major version of 10 or higher. For example, 9.2 gives
        /// false, 9.3 gives true, 10.0 gives true and 8.1 gives false.
        /// </summary>
        private bool IsValidVersion()
        {
            if (m_iMajor == 9)
            {
				return m_iMinor >= 3;
            }
            else
            {
                return m_iMajor >= 10;
            }
        }

        /// <summary>
        /// Picks one list of DLL names from m_bArcGISExt and handles each DLL that exists beside
        /// the executing assembly. Names with no file are skipped silently.
        /// </summary>
        private void RunMain(string [] args)
        {

            string[] aMainDlls = new string[] {};
            if (m_bArcGISExt)
            {
                aMainDlls = new string[] {
                    "Syrofen.SewerGEMS.ArcGIS.Extension.dll",
                    "Syrofen.SewerGEMS.ArcGIS.UI.dll",
                    "Syrofen.WaterGEMS.ArcGIS.Extension.dll",
                    "Syrofen.WaterGEMS.ArcGIS.UI.dll",
			        "Syrofen.HAMMER.ArcGIS.Extension.dll",
			        "Syrofen.HAMMER.ArcGIS.UI.dll"
			    };
            }
            else
            {
                aMainDlls = new string[] {
                    "Syrofen.SewerGEMS.ArcGIS.dll",
                    "Syrofen.SewerGEMS.ArcGIS.UI.dll",
                    "Syrofen.WaterGEMS.ArcGIS.dll",
                    "Syrofen.WaterGEMS.ArcGIS.UI.dll",
			        "Syrofen.HAMMER.ArcGIS.dll",
			        "Syrofen.HAMMER.ArcGIS.UI.dll"
			    };
            }


            // True when any of the probed 10.x installs has a non-empty InstallDir. This decides
            // which registration tool is used.
            bool bArcGIS10 = true;
            string strArcGIS10Path = FindArcGIS10Path();
            if (strArcGIS10Path == string.Empty)
                bArcGIS10 = false;
            foreach (string sMainDll in aMainDlls)
            {
                // Resolved from this assembly's location, not from the CurrentPath given to
                // Integrate, so the DLLs must be deployed beside this assembly.
                string strCurrentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string strMainDLLPath = Path.Combine(strCurrentDir, sMainDll);

                if (File.Exists(strMainDLLPath))
                {
                    if (bArcGIS10)
                    {
					    // Register explicitly with the Desktop runtime.
					    string strESRIRegam = FindESRIRegasmPath();
                        if (strESRIRegam != string.Empty)
                        {
                            ProcessStartInfo myProcess = new ProcessStartInfo();
                            myProcess.UseShellExecute = false;
                            myProcess.FileName = Path.Combine(strESRIRegam, "ESRIRegAsm.exe");
                            // For example, Uninstall produces "\"...\X.dll\" /p:Desktop /s /u".
                            // Integrate ends with "/s " and an empty string.
                            myProcess.Arguments = "\"" + strMainDLLPath + "\"" + " /p:Desktop" + " /s " + args[1];
                            // The process is started but not waited on and its exit code is not
                            // read, so the registrations run concurrently and failures are not
                            // reported.
                            Process.Start(myProcess);
                        }
                    }
                    else
                    {
                        // Integrate and Uninstall both pass "/gis10". When no 10.x install was
                        // found, RunMain returns at the first existing DLL without starting any
                        // registration.
                        if (args[0] == "/gis10") return;

					    // It's okay to use the framework version of regasm.exe because it doesn't load the
					    // framework dll and doing so would cause a mismatch.
					    ProcessStartInfo myProcess = new ProcessStartInfo();
					    myProcess.UseShellExecute = false;
					    myProcess.FileName = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "RegAsm.exe");
					    myProcess.Arguments = "\"" + strMainDLLPath + "\"" + args[1] == "/u" ? " /unregister" : " /codebase";
					    Process.Start(myProcess);
                    }
                }
            }
        }

        /// <summary>
        /// Reads InstallDir from the ArcGIS key and appends "bin\" by plain concatenation. For
        /// example, "C:\GIS\" gives "C:\GIS\bin\". The stored value must therefore end with a path
        /// separator.
        /// </summary>
        private string FindESRIRegasmPath()
        {
            string strPath = String.Empty;
            try
            {
                // Registry.GetValue returns null when the key itself is absent, so CompareTo then
                // throws. The empty catch leaves strPath empty.
                string strArcGIS10Path = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\ArcGIS\", "InstallDir", String.Empty));
                if (strArcGIS10Path.CompareTo(string.Empty) != 0)
                    strPath = strArcGIS10Path;
            }
            catch
            {
            }

            string sFinal = strPath +@"bin\";

            return sFinal;
        }
		/// <summary>
		/// Checks for the single highest installed Desktop version instead of a collection of all supported versions
		/// of ArcGIS, so that only the one currently being used is picked up.
		/// </summary>
        private string FindArcGIS10Path()
        {
            // Each probe runs only while strPath is still empty, newest first, so the first
            // non-empty InstallDir wins. Each probe has its own try because Registry.GetValue
            // returns null for a missing key, and the Length check would throw. The catch lets the
            // next, older key still be tried.
            string strPath = String.Empty;
            // Desktop 10.7
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.7\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }
            // Desktop 10.6
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.6\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }

            // Desktop 10.5
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.5\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }

            // Desktop 10.4
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.4\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }
            
            // Desktop 10.3
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.3\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }

            // Desktop 10.2
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.2\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }

            // Desktop 10.1
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop101 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.1\", "InstallDir", String.Empty));
                    if (strDesktop101.Length > 0)
                        strPath = strDesktop101;
                }
            }
            catch
            {
            }

            // Desktop 10.0
            try
            {
                if (strPath == string.Empty)
                {
                    string strDesktop100 = (string)(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ESRI\Desktop10.0\", "InstallDir", String.Empty));
                    if (strDesktop100.Length > 0)
                        strPath = strDesktop100;
                }
            }
            catch
            {
            }

            // Returns the install root or an empty string. RunMain only tests whether it is empty.
            return strPath;
        }
    }
    /// <summary>
    /// Treats each subkey name under the AutoCAD registry key as a version. It collects one
    /// AutoCADProduct per release subkey whose program file exists on disk and which has a product
    /// name.
    /// </summary>
    public class AutoCADDetector
    {
        /// <summary>
        /// Filled only during construction and returned by reference, so changes made by callers
        /// affect every later reader.
        /// </summary>
        private ArrayList m_installedProducts;

        public AutoCADDetector()
        {
            m_installedProducts = new ArrayList();
            RegistryKey tESRIRegKey = null;

            try
            {
                string[] strRegKeys;

                // When the key is missing, no products are added and InstalledProducts is an empty
                // list.
                tESRIRegKey = Registry.LocalMachine.OpenSubKey("Software\\Autodesk\\AutoCAD");

                if (tESRIRegKey != null)
                {
                    strRegKeys = tESRIRegKey.GetSubKeyNames();

                    for (int i = 0; i < strRegKeys.Length; i++)
                    {
                        // An ApplicationException from any version stops the scan and leaves the
                        // constructor, after the finally block closes the key.
                        InitializeProducts(strRegKeys[i]);
                    }
                }
            }
            finally
            {
                if (tESRIRegKey != null)
                {
                    tESRIRegKey.Close();
                }
            }
        }

        public ArrayList InstalledProducts
        {
            get
            {
                return m_installedProducts;
            }
        }

        /// <summary>
        /// Adds products for one version subkey. Any exception inside, for example from a
        /// non-string registry value, is rethrown as an ApplicationException that names the
        /// version.
        /// </summary>
        private void InitializeProducts(string version)
        {
            RegistryKey tESRIRegKey = null;

            try
            {
                tESRIRegKey = Registry.LocalMachine.OpenSubKey("Software\\Autodesk\\AutoCAD\\" + version);

                if (tESRIRegKey != null)
                {
                    string[] strRelease;

                    strRelease = tESRIRegKey.GetSubKeyNames();

                    for (int i = 0; i < strRelease.Length; i++)
                    {
                        // Only release subkeys whose names start with "ACAD" are considered.
                        // StartsWith(string) is case-sensitive.
                        if (strRelease[i].StartsWith("ACAD"))
                        {
                            RegistryKey tRelRegKey = tESRIRegKey.OpenSubKey(strRelease[i]);
                            // A missing AcadLocation yields "", and that release is skipped. A
                            // value that is not a string makes the cast throw.
                            string path = (string)tRelRegKey.GetValue("AcadLocation", "");

                            if (path.Length > 0)
                            {                            
                                // The location is normalized by GetFullPath before acad.exe is
                                // appended, and the release is listed only if that file exists.
                                path = Path.Combine(Path.GetFullPath(path), "acad.exe");

                                if (File.Exists(path))
                                {
                                    AutoCADProduct tProduct = new AutoCADProduct();

                                    tProduct.ProductName = (string)tRelRegKey.GetValue("ProductName", "");

                                    // A missing ProductName value yields an empty string here, so
                                    // that release is skipped.
                                    if (tProduct.ProductName.Length > 0)
                                    {
                                        // Version records the parent subkey name and ProductCode
                                        // the release subkey name. Together they locate the same
                                        // key that AutoCADIntegrator opens.
                                        tProduct.Version = version;
                                        tProduct.ProductCode = strRelease[i];

                                        m_installedProducts.Add(tProduct); 
                                    }
                                }
                            }

                            tRelRegKey.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new ApplicationException("Error Initializing AutoCAD Products: " + version);
            }
            finally
            {
                if (tESRIRegKey != null)
                {
                    tESRIRegKey.Close();
                }
            }
        }
    }
    /// <summary>
    /// Opens the product key once in the constructor and keeps it for the object's lifetime. The
    /// properties read it again on every access.
    /// </summary>
    public class AutoCADIntegrator : IIntegrator
    {
        #region Private Variable Members

        private string m_sVersion;
        private string m_sProductKey;
        private RegistryKey m_tRegKey;

        #endregion

        public AutoCADIntegrator(string version, string productKey)
        {
            m_sVersion = version;
            m_sProductKey = productKey;
            // OpenSubKey returns null when the key is missing. The path, name and platform
            // properties then all return an empty string.
            m_tRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\AutoCAD\" + m_sVersion + @"\" + m_sProductKey);
        }

        #region IIntegrator Methods

        public void Integrate(string CurrentPath, string iconPath, bool bCreateDesktopShortcut)
        {

        }

        public void Uninstall()
        {

        }

        public string PlatformExecutablePath
        {
            get
            {
                if (m_tRegKey != null)
                {
                    string path = m_tRegKey.GetValue("AcadLocation", string.Empty).ToString();
                    if (path != string.Empty)
                    {
                        return Path.GetFullPath(path);
                    }
                }
                return string.Empty;
            }
        }

        public string PlatformExecutableName
        {
            get
            {
                // PlatformExecutablePath is evaluated twice here, so the registry value is read
                // twice per call.
                if ((m_tRegKey != null) && (PlatformExecutablePath != string.Empty))
                {
                    return Path.Combine(PlatformExecutablePath, "acad.exe");
                }
                return string.Empty;
            }
        }

        public string PlatformName
        {
            get
            {
                if (m_tRegKey != null)
                {
                    string productname = m_tRegKey.GetValue("ProductName", string.Empty).ToString();
                    string release = m_tRegKey.GetValue("Release", string.Empty).ToString();
                    // The product name is returned only when a Release value is also present.
                    // Otherwise the result is empty.
                    if ((productname != string.Empty) && (release != string.Empty))
                    {
                        return productname;
                    }
                }
                return string.Empty;
            }
        }

        public bool Valid
        {
            get
            {
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Returns the version subkey name passed to the constructor, not the registry's Release
        /// value.
        /// </summary>
        public string Release
        {
            get
            {
                return m_sVersion;
            }
        }
    }
    /// <summary>
    /// Plain record filled by AutoCADDetector. Each field stays null until its setter is called.
    /// </summary>
    public class AutoCADProduct
    {
        private string m_version;
        private string m_productCode;
        private string m_productName;

        public AutoCADProduct()
        {

        }

        public string ProductName
        {
            set
            {
                m_productName = value;
            }
            get
            {
                return m_productName;
            }
        }

        public string Version
        {
            set
            {
                m_version = value;
            }
            get
            {
                return m_version;
            }
        }

        public string ProductCode
        {
            set
            {
                m_productCode = value;
            }
            get
            {
                return m_productCode;
            }
        }
    }
}
