using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using API = Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
{
    /// <summary>
    /// Represents a Bentley product that hosts the IModel runtime.
    /// </summary>
    public class IModelEngine : API.IIModelEngine
    {
        private string _name;
        /// <summary>
        /// Held as the registry's hex-digit string; CompareVersion reads it as hexadecimal and
        /// compares only its first six digits.
        /// </summary>
        private string _version; // 0x9A9C5 => 08.11.09.53(Wvz4) // 0x929C5 => 08.11.02.53(Wwz1) // 0x928FB => 08.11.02.51 // 0x91f6b => 08.11.01.51 // 0x14245 => 08.06.03.37 // 0x12245 => 08.06.02.37
        private string _displayName;
        private string _displayVersion;
        private string _programPath;
        private string _programFullPath;
        private string _workspacePath;
        private string _displayIcon;

        /// <summary>
        /// Product Name, internally used for version check and library names etc.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Version of the engine. (e.g: XXYYZZKW)
        /// XX unsigned 1 byte for major version
        /// YY unsigned 1 byte for minor version
        /// ZZ unsigned 1 byte for build versin
        /// K  half byte for K version flag
        /// W  half byte for W version flag
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// The user readable form of ProductName
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// The user readable form of Version
        /// </summary>
        public string DisplayVersion
        {
            get { return _displayVersion; }
            set { _displayVersion = value; }
        }

        /// <summary>
        /// ...\Bentley\"product"
        /// </summary>
        public string ProgramPath
        {
            get { return _programPath; }
            set { _programPath = value; }
        }

        /// <summary>
        /// Fullpath of product
        /// </summary>
        public string ProgramFullPath
        {
            get { return _programFullPath; }
            set { _programFullPath = value; }
        }

        /// <summary>
        /// Os path where the product's config files and workspaces are stored.
        /// </summary>
        public string WorkspacePath
        {
            get { return _workspacePath; }
            set { _workspacePath = value; }
        }

        /// <summary>
        /// Path of the product's main executable, as registered for the product.
        /// </summary>
        public string DisplayIcon
        {
            get { return _displayIcon; }
            set { _displayIcon = value; }
        }


        /// <summary>
        /// Validates whether this engine is compatible, suitable, and allowed
        /// to be spun off for a given IModelProduct
        /// 
        /// It validate version, check for missing resources and
        /// verify that the imodel has sufficient permissions to use this engine
        /// based on the license of the product.
        /// </summary>
        /// <param name="imodelProduct"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool Validate(API.IIModelProduct imodelProduct, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Null check
            if (null == imodelProduct)
            {
                errorMessage = LocalizedStrings.IModelProductInvalid;
                IModelLogger.fatal(errorMessage);
                return false;
            }
            if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(imodelProduct.Name))
            {
                errorMessage = LocalizedStrings.IModelProductOrEngineInvalid;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // Version check: we need engines with version 08.11.05.xx
            // 08.11.04.xx and prior versions cannot be used with IModel 1.0.6 and on
            // because for IModel software we need version adjustment to accomodate
            // generation of geometric primitives
            if (CompareVersion(Version, 0x081105) < 0)
            {
                errorMessage = string.Format(CultureInfo.CurrentUICulture, LocalizedStrings.IModelEngineWrongVersion, "08.11.05.xx");
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // Only major, minor and build must match exactly; digits after the sixth in Version
            // are shifted away. For Version "08110953" and a product at 8, 11, 9, both sides
            // become 0x081109.
            if (CompareVersion(Version, imodelProduct.MajorVersion, imodelProduct.MinorVersion, imodelProduct.BuildVersion) != 0)
            {
                errorMessage = LocalizedStrings.IModelProductOrEngineNotCompatibleVersion;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            string dll = DisplayIcon;

            // DisplayIcon holds the registered executable path; the engine counts as installed
            // only if that file exists.
            if (!File.Exists(dll))
            {
                errorMessage = LocalizedStrings.EngineNotInstalled;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // ProgramPath comes from ToValidPath, lowercased and without a trailing separator, so
            // Path.Combine supplies the separator. An empty ProgramPath leaves a path relative to
            // the current directory.
            string asneededPath = Path.Combine(ProgramPath, @"mdlsys\asneeded\");
            string publishDgn = Path.Combine(asneededPath, "publishdgn.dll");
            if (!File.Exists(publishDgn))
            {
                errorMessage = LocalizedStrings.IModelEnginePublishDgnNotAllowed;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            string provenance = Path.Combine(asneededPath, "DGNProvenance.dll");
            if (!File.Exists(provenance))
            {
                errorMessage = LocalizedStrings.IModelEngineProvenanceDgnNotAllowed;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // check that the configuration file exist at least
            if (!File.Exists(imodelProduct.IModelConfigFilePath))
            {
                errorMessage = LocalizedStrings.IModelEngineConfigNotFound;
                IModelLogger.fatal(errorMessage);
                return false;
            }

            // NOTE: do not check for _wfDirectory as instances of I-Model can rely on environment variable _WD* instead
            if (string.IsNullOrEmpty(DisplayName) ||
                string.IsNullOrEmpty(DisplayVersion) ||
                string.IsNullOrEmpty(imodelProduct.DisplayName) ||
                string.IsNullOrEmpty(imodelProduct.DisplayVersion) ||
                string.IsNullOrEmpty(WorkspacePath))
            {
                // Missing display fields or workspace path are informational only; this branch
                // returns true just like the normal path.
                errorMessage = LocalizedStrings.InfoEngineOrProductMissing;
                IModelLogger.info(errorMessage);
                return true;
            }

            return true;
        }


        /// <summary>
        /// Constructor (private - use DiscoverEngine)
        /// </summary>
        private IModelEngine()
        {
        }

        /// <summary>
        /// Discovers a single engine for a product name at a given version.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="majorVersion"></param>
        /// <param name="minorVersion"></param>
        /// <param name="buildVersion"></param>
        /// <returns></returns>
        public static API.IIModelEngine DiscoverEngine(String name, int majorVersion, int minorVersion, int buildVersion)
        {
            return GetEngine(name, majorVersion, minorVersion, buildVersion);
        }

        /// <summary>
        /// Discovers all engines available on the machine
        /// </summary>
        /// <returns></returns>
        public static IList<API.IIModelEngine> DiscoverEngines()
        {
            // The engine whose ProgramPath equals the IMODEL_ENGINE_PATH directory, or a virtual
            // engine built from that variable, ends up at index 0; the rest follow in registry
            // order.
            IList<API.IIModelEngine> engines = new List<API.IIModelEngine>();
            // Add the one defined by the environment variable first
            String defaultEngineFullPath = Environment.GetEnvironmentVariable("IMODEL_ENGINE_PATH");
            String defaultEngineDirPath = String.Empty;
            bool overrideFound = false;
            // The directory goes through ToValidPath, as every engine's ProgramPath does, so the
            // later equality test compares two lowercased, separator-trimmed paths.
            if (!String.IsNullOrEmpty(defaultEngineFullPath))
                defaultEngineDirPath = ToValidPath(Path.GetDirectoryName(defaultEngineFullPath));

            // The native registry view is tried first; the Wow6432Node copy is read only when the
            // native key is absent.
            RegistryKey RK10 = Registry.LocalMachine.OpenSubKey("Software\\Bentley\\Installed_Products");
            if (null == RK10)
            {
                RK10 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Bentley\\Installed_Products");
            }

            // With neither key present the result is empty and no virtual engine is added, even if
            // IMODEL_ENGINE_PATH is set.
            if (null == RK10)
                return engines;
            String[] subs = RK10.GetSubKeyNames();
            for (int i = 0; i < RK10.SubKeyCount; i++)
            {
                IModelEngine engine = new IModelEngine();
                RegistryKey key = RK10.OpenSubKey(subs[i]);
                /*
                 * subs[x]  eg: {90F6959E-37E5-45C7-80F2-EB07E54C9E96} or {D36B7E1F-0003-1000-B4AD-19E081F3EEE4}
                 */
                engine.Name = ToString(key.GetValue("ProductName"));
                // Product Version Example "08 09 02 53"
                engine.Version = ToString(key.GetValue("Version"));
                engine.DisplayName = ToString(key.GetValue("DisplayProductName"));
                engine.DisplayVersion = ToString(key.GetValue("DisplayVersion"));
                // Path where the main EXE of the program is stored.
                // e.g: C:\Program Files (x86)\Bentley\05DDDCC3-47A6-462F-AE59-58B05B14CA94
                engine.ProgramPath = ToValidPath(key.GetValue("ProgramPath"));
                // path where the config files and seed are stored for a given product
                // e.g: C:\Users\Public\Documents\Bentley\MicroStation\08.11\
                engine.WorkspacePath = ToValidPath(key.GetValue("WorkspacePath"));
                // e.g: C:\Program Files (x86)\Bentley\05DDDCC3-47A6-462F-AE59-58B05B14CA94\ustation.exe
                engine.DisplayIcon = ToValidPath(key.GetValue("DisplayIcon"));
                engine.ProgramFullPath = GetProgramFullPath(engine.ProgramPath, engine.Name, engine.DisplayIcon);

                // To give a higher priority to the engine specified using IMODEL_ENGINE_PATH env var, 
                // we have to put it at the head of the compatible engines list. Here is the job :)
                if (defaultEngineDirPath != String.Empty && defaultEngineDirPath == engine.ProgramPath)
                {
                    // If several entries share the override directory, each goes to the front, so
                    // the last one enumerated ends up first.
                    engines.Insert(0, engine);
                    overrideFound = true;
                }
                else
                {
                    engines.Add(engine);
                }
            }

            // defined environment variable does not match any of the engine directory, let's make a virtual engine
            if (!overrideFound && defaultEngineDirPath != String.Empty)
            {
                // No registry entry matched, so an engine is built from the variable alone. Name
                // keeps the executable's letter case while paths use the lowercased directory:
                // "D:\Tools\Engine.exe" gives Name "Engine" and DisplayIcon "d:\tools\Engine.exe".
                IModelEngine engine = new IModelEngine();
                engine.Name = Path.GetFileNameWithoutExtension(defaultEngineFullPath);         // short name -- such as "Microstation"
                engine.Version = "999999999";        // Version always ignored
                engine.DisplayName = "Bentley I-Model Engine";    // always display this
                engine.DisplayVersion = "99.99.99.999";    // ignore
                engine.ProgramPath = defaultEngineDirPath;
                engine.WorkspacePath = Path.Combine(engine.ProgramPath, "Workspace");
                engine.DisplayIcon = Path.Combine(engine.ProgramPath, engine.Name + ".exe"); // Mandatory for launch configuration loading
                engine.ProgramFullPath = engine.DisplayIcon; // path to the entire EXE name
                // Inserted after the loop, so it precedes every registry engine.
                engines.Insert(0, engine);
            }

            return engines;
        }

        /// <summary>
        /// Returns the first registry entry whose ProductName equals name exactly (case-sensitive)
        /// and whose version matches major, minor and build. Returns null when none matches or the
        /// Installed_Products key is missing.
        /// </summary>
        private static API.IIModelEngine GetEngine(String name, int majorVersion, int minorVersion, int buildVersion)
        {
            IModelEngine engine = null;
            // Check IMODEL
            RegistryKey RK10 = Registry.LocalMachine.OpenSubKey("Software\\Bentley\\Installed_Products");
            if (null == RK10)
            {
                RK10 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Bentley\\Installed_Products");
            }

            if (null == RK10)
                return engine;
            String[] subs = RK10.GetSubKeyNames();
            for (int i = 0; i < RK10.SubKeyCount; i++)
            {
                RegistryKey key = RK10.OpenSubKey(subs[i]);
                String productName = ToString(key.GetValue("ProductName"));
                if (productName == name)
                {
                    String version = ToString(key.GetValue("Version"));
                    // An entry without a Version value is skipped, and the search moves on to the
                    // next one.
                    if (version != string.Empty && CompareVersion(version, majorVersion, minorVersion, buildVersion) == 0)
                    {
                        engine = new IModelEngine();
                        engine.Name = productName;
                        engine.Version = version;
                        engine.DisplayName = ToString(key.GetValue("DisplayProductName"));
                        engine.DisplayVersion = ToString(key.GetValue("DisplayVersion"));
                        engine.ProgramPath = ToValidPath(key.GetValue("ProgramPath"));
                        engine.WorkspacePath = ToValidPath(key.GetValue("WorkspacePath"));
                        engine.DisplayIcon = ToValidPath(key.GetValue("DisplayIcon"));
                        engine.ProgramFullPath = GetProgramFullPath(engine.ProgramPath, productName, engine.DisplayIcon);
                        break;
                    }
                }
            }
            return engine;
        }

        /// <summary>
        /// Compare version between two engines. Returns 0 if equal
        /// -2 input issues, -1 if source lower, +1 if source higher
        /// 
        /// E.g of version:
        ///     0x9A9C5 	08.11.09.53(Wvz4) 
        ///     0x929C5 	08.11.02.53(Wwz1)
        ///     0x928FB 	08.11.02.51 
        ///     0x14245 	08.06.03.37
        ///     0x12245 	08.06.02.37
        ///     
        /// 1) Version always format out with % leading 0 solution,
        ///    e.g: [PRODUCT_VERSION_NOFLAG_STRING "." PRODUCT_VERSION_RELEASE_STRING "." PRODUCT_VERSION_GENERIC_STRING "." PRODUCT_VERSION_GRANULAR_STRING]
        /// 2) "K" denotes Major Code Review.
        ///    "W" denotes Major Marketing Event (ShipDate) - Occurs once a year.
        /// </summary>
        /// <param name="versionSource"></param>
        /// <param name="majorVersionTarget"></param>
        /// <param name="minorVersionTarget"></param>
        /// <param name="buildVersionTarget"></param>
        /// <returns></returns>
        private static int CompareVersion(string versionSource, int majorVersionTarget, int minorVersionTarget, int buildVersionTarget)
        {
            // Six hex digits hold major, minor and build, two each; anything shorter cannot be
            // compared.
            if (versionSource.Length < 6)
                return -2;
            long source;
            // More than 16 hex digits overflow a long, so TryParse fails and -2 is returned.
            if (!long.TryParse(versionSource, NumberStyles.HexNumber, null, out source))
                return -2;
            // Each part is written as two decimal digits and then read as hex, the same way the
            // registry string carries them: 8, 11, 5 becomes "081105", i.e. 0x081105.
            string versionTarget = string.Format("{0:D2}{1:D2}{2:D2}", majorVersionTarget, minorVersionTarget, buildVersionTarget);
            long target;
            if (!long.TryParse(versionTarget, NumberStyles.HexNumber, null, out target))
                return -2;
            //ignore revision part
            int shift = (versionSource.Length - 6) * 4;
            // Each surplus digit is 4 bits, so the eight-digit "08110553" loses two digits:
            // 0x08110553 >> 8 = 0x081105.
            source = source >> shift;
            if (source < target)
                return -1;
            if (source > target)
                return 1;
            return 0;
        }

        /// <summary>
        /// Same as the overload above, with the target already given in six-digit hex form such as
        /// 0x081105.
        /// </summary>
        private static int CompareVersion(string versionSource, int versionTarget)
        {
            if (versionSource.Length < 6)
                return -2;
            long source;
            if (!long.TryParse(versionSource, NumberStyles.HexNumber, null, out source))
                return -2;
            //ignore revision part
            int shift = (versionSource.Length - 6) * 4;
            source = source >> shift;
            if (source < versionTarget)
                return -1;
            if (source > versionTarget)
                return 1;
            return 0;
        }

        /// <summary>
        /// Tries &lt;productName&gt;.exe in programPath, then ustation.exe for MicroStation in any
        /// letter case, then displayIcon if it ends in .exe. Returns an empty string when none of
        /// these files exists.
        /// </summary>
        private static string GetProgramFullPath(string programPath, string productName, string displayIcon)
        {
            string filename = Path.Combine(programPath, productName + ".exe");

            // atp files reference microstation.exe instead of path
            if (!File.Exists(filename) && productName.ToLower() == "microstation")
                filename = Path.Combine(programPath, "ustation.exe");

            if (!File.Exists(filename) && Path.GetExtension(displayIcon).ToLower() == ".exe")
                filename = displayIcon;

            if (File.Exists(filename))
                return filename;

            return string.Empty;
        }

        /// <summary>
        /// Convert possible <c>null/object</c> value to <c>string</c>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToString(object value)
        {
            string value_str = string.Empty;
            if (value != null)
            {
                value_str = value.ToString();
            }

            return value_str;
        }

        /// <summary>
        /// Returns an empty string for null or blank input. Otherwise the whole path is lowercased,
        /// made absolute and stripped of trailing separators: "C:\Program Files\Bentley\" becomes
        /// "c:\program files\bentley". This is what lets DiscoverEngines compare paths with ==. A
        /// relative value is resolved against the current directory.
        /// </summary>
        private static string ToValidPath(object value)
        {
            string path = string.Empty;
            if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                path = value.ToString();
                path = Path.GetFullPath(path.ToLower()); // normalize path and remove trailing '.'
                path = path.TrimEnd(new char[] { Path.DirectorySeparatorChar });
            }

            return path;
        }
    }
}
