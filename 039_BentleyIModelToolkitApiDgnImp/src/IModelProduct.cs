/*
 * Holds a product's licence id, name, version parts and display strings, and resolves where the
 * i-Model toolkit and its imodelsdk.cfg live on disk. Every constructor funnels into Initialize,
 * which copies the arguments and fills the licence override fields from constants when the licence
 * id is negative. It then sets up IModelLogger for either the application or the engine process,
 * and resolves the toolkit directory before the config file, which may reuse it.
 * SetOverrideServerInformation can replace the override server name and password at any time after
 * construction.
 */
using System;
using System.IO;
using Microsoft.Win32;
using API = Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
{
    /// <summary>
    /// Represents a handle to an IModelProduct which was accessed via a load operation.
    /// </summary>
    public class IModelProduct : API.IIModelProduct
    {
        const int OVERRIDE_PRODUCT_ID = 0x749; // Bentley.IModel.Platform
        const string OVERRIDE_SERVER_NAME = "license-server.example";
        const string OVERRIDE_SERVER_PASSWORD = "YOUR_SERVER_PASSWORD";

        int _licenseId;
        string _name;
        int _versionMajor;
        int _versionMinor;
        int _versionBuild;
        string _displayName;
        string _displayVersion;
        /// <summary>
        /// Set by Initialize only when the licence id is negative; otherwise it stays 0 until the
        /// OverrideProductId setter is used.
        /// </summary>
        int _overrideProductId;
        string _overrideServerName;
        string _overrideServerPassword;
        string _imodelToolkitPath;
        string _imodelConfigFilePath;
        string _extendedPlatform;
        bool _inIModelEngineProcess;

        public int LicenseId { get { return _licenseId; } }

        public string Name { get { return _name; } }

        public int MajorVersion { get { return _versionMajor; } }

        public int MinorVersion { get { return _versionMinor; } }

        public int BuildVersion { get { return _versionBuild; } }

        public string DisplayName { get { return _displayName; } set { _displayName = value; } }

        public string DisplayVersion { get { return _displayVersion; } set { _displayVersion = value; } }

        public string IModelToolkitPath { get { return _imodelToolkitPath; } set { _imodelToolkitPath = value; } }

        public String IModelConfigFilePath { get { return _imodelConfigFilePath; } set { _imodelConfigFilePath = value; } }

        public bool InIModelEngineProcess { get { return _inIModelEngineProcess; } }

        /// <summary>
        /// In case of non-standard platform specification, this is the name that will reveal
        /// the best match engine to be started.
        /// </summary>
        public String ExtendedPlatform { get { return _extendedPlatform; } set { _extendedPlatform = value; } }

        /// <summary>
        /// Passes false for inIModelEngineProcess, so logging is initialized for the application
        /// process.
        /// </summary>
        public IModelProduct(int licenseId, string name, int majorVersion, int minorVersion, int buildVersion, string displayName, string displayVersion)
        {
            Initialize(licenseId, name, majorVersion, minorVersion, buildVersion, displayName, displayVersion, false);
        }

        public IModelProduct(int licenseId, string name, int majorVersion, int minorVersion, int buildVersion, string displayName, string displayVersion, bool inIModelEngineProcess)
        {
            Initialize(licenseId, name, majorVersion, minorVersion, buildVersion, displayName, displayVersion, inIModelEngineProcess);
        }

        /// <summary>
        /// Passes -1 as the licence id, so Initialize always loads the override product id, server
        /// name and password constants for extended-platform products.
        /// </summary>
        public IModelProduct(string extendedPlatform, string name, int majorVersion, int minorVersion, int buildVersion, string displayName, string displayVersion)
        {
            Initialize(-1, name, majorVersion, minorVersion, buildVersion, displayName, displayVersion, false);
            // Must come after Initialize, which resets _extendedPlatform to an empty string and
            // would erase a value set earlier.
            ExtendedPlatform = extendedPlatform;
        }

        public IModelProduct(string extendedPlatform, string name, int majorVersion, int minorVersion, int buildVersion, string displayName, string displayVersion, bool inIModelEngineProcess)
        {
            Initialize(-1, name, majorVersion, minorVersion, buildVersion, displayName, displayVersion, inIModelEngineProcess);
            ExtendedPlatform = extendedPlatform;
        }

        public int OverrideProductId { get { return _overrideProductId; } set { _overrideProductId = value; } }

        public string OverrideServerName { get { return _overrideServerName; } }

        public string OverrideServerPassword { get { return _overrideServerPassword; } }

        /// <summary>
        /// Indicates to use a different license server than one retrieved from the system configuration files.
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="serverPassword"></param>
        public void SetOverrideServerInformation(String serverName, String serverPassword)
        {
            // Replaces whatever Initialize stored, including the constants loaded for a negative
            // licence id, and works for any licence id.
            _overrideServerName = serverName;
            _overrideServerPassword = serverPassword;
        }

        private void Initialize(int licenseId, string name, int majorVersion, int minorVersion, int buildVersion, string displayName, string displayVersion, bool inIModelEngineProcess)
        {
            _licenseId = licenseId;
            _name = name;
            _versionMajor = majorVersion;
            _versionMinor = minorVersion;
            _versionBuild = buildVersion;
            _displayName = displayName;
            _displayVersion = displayVersion;
            _inIModelEngineProcess = inIModelEngineProcess;
            _extendedPlatform = string.Empty;
            // Any negative id, not only -1, triggers the override constants; a zero or positive id
            // leaves the override name and password null.
            if (licenseId < 0)
            {
                _overrideProductId = OVERRIDE_PRODUCT_ID;
                _overrideServerName = OVERRIDE_SERVER_NAME;
                _overrideServerPassword = OVERRIDE_SERVER_PASSWORD;
            }

            // Runs before the path lookups below, whose failures are reported through
            // IModelLogger.
            if (!inIModelEngineProcess)
            {
                IModelLogger.InitializeForAppProcess();
                IModelLogger.info(LocalizedStrings.InitializingIMODEL);
            }
            else
            {
                IModelLogger.InitializeForEngineProcess();
                IModelLogger.info(LocalizedStrings.InitializingIMODELEngine);
            }

            // Resolved before the config path so GetConfigFilePath can use _imodelToolkitPath as
            // its last fallback instead of looking it up again.
            _imodelToolkitPath = GetToolkitPath();

            _imodelConfigFilePath = GetConfigFilePath();
        }

        #region Private helpers

        private String GetToolkitPath()
        {
            string toolkitPath = string.Empty;

            toolkitPath = Environment.GetEnvironmentVariable("IMODEL_DIR");
            // Directory.Exists returns false for a null path, so an unset IMODEL_DIR falls through
            // to the registry, as does a variable naming a missing directory.
            if (!Directory.Exists(toolkitPath))
            {
                RegistryKey iModelSdkRegKey = Registry.LocalMachine.OpenSubKey("Software\\Bentley\\imodelToolkitSDK");
                if (null != iModelSdkRegKey)
                {
                    object programPath = iModelSdkRegKey.GetValue("ProgramPath");
                    // A missing ProgramPath value leaves toolkitPath as it was, which then fails
                    // the existence check below.
                    if (null != programPath)
                        toolkitPath = programPath.ToString();
                }

                // Reached when neither IMODEL_DIR nor the registry names an existing directory;
                // the failure is logged as fatal before IModelExceptionHelper.Throw is called.
                if (!Directory.Exists(toolkitPath))
                {
                    string errorMessage = LocalizedStrings.IModelToolkitSDKPath;
                    IModelLogger.fatal(errorMessage);
                    IModelExceptionHelper.Throw(errorMessage);
                }
            }
            return toolkitPath;
        }

        private String GetECSchemaDirPath()
        {
            string configPath = string.Empty;

            configPath = Environment.GetEnvironmentVariable("IMODEL_ECSCHEMA_DIR_PATH");
            // IMODEL_ECSCHEMA_DIR_PATH wins when it names an existing directory; otherwise the
            // schemas folder under the toolkit directory is used.
            if (!Directory.Exists(configPath))
            {
                // Guards against use before Initialize has set the toolkit path, looking it up on
                // demand so Path.Combine gets a real base directory.
                if (string.IsNullOrEmpty(_imodelToolkitPath))
                {
                    // look up the i-Model kit path because the parent caller has not set it
                    _imodelToolkitPath = GetToolkitPath();
                }
                configPath = Path.Combine(_imodelToolkitPath, "schemas");
                if (!Directory.Exists(configPath))
                {
                    string errorMessage = LocalizedStrings.IMODEL_ECSCHEMA_DIR_PATHenvironment;
                    IModelLogger.error(errorMessage);
                    IModelExceptionHelper.Throw(errorMessage);
                }
            }
            return configPath;
        }

        /// <summary>
        /// Returns the path to the config file.
        /// 
        /// The search is performed in the following order:
        ///     - Check through 'IMODEL_MSCONFIG_PATH' env var 
        ///     - Check 'IMODEL_CONFIG_FILE_PATH' env var 
        ///     - Check in i-Model toolkit SDK install dir
        /// </summary>
        /// <returns>Path to the config file.</returns>
        private string GetConfigFilePath()
        {
            const string configFileName = "imodelsdk.cfg";
            string configPath = string.Empty;

            configPath = Environment.GetEnvironmentVariable("IMODEL_MSCONFIG_PATH");
            // Search order is IMODEL_MSCONFIG_PATH, then IMODEL_CONFIG_FILE_PATH, then the toolkit
            // directory; File.Exists is false for null, so unset variables simply fall through.
            if (!File.Exists(configPath))
            {
                configPath = Environment.GetEnvironmentVariable("IMODEL_CONFIG_FILE_PATH");
                if (!File.Exists(configPath))
                {
                    if (string.IsNullOrEmpty(_imodelToolkitPath))
                    {
                        // look up the i-Model kit path because the parent caller has not set it
                        _imodelToolkitPath = GetToolkitPath();
                    }

                    // With a toolkit directory D:\kit this tries D:\kit\config\imodelsdk.cfg
                    // first, then D:\kit\imodelsdk.cfg below.
                    configPath = Path.Combine(_imodelToolkitPath, @"config\" + configFileName);
                    if (!File.Exists(configPath))
                    {
                        configPath = Path.Combine(_imodelToolkitPath, configFileName);
                        if (!File.Exists(configPath))
                        {
                            // Unlike the other messages here this text is not taken from
                            // LocalizedStrings, so it is not localized.
                            string errorMessage = @"i-model configuration file imodelsdk.cfg does not exist on disk. IMODEL_MSCONFIG_PATH or IMODEL_CONFIG_FILE_PATH environment variables need to be set";
                            IModelLogger.error(errorMessage);
                            IModelExceptionHelper.Throw(errorMessage);
                        }
                    }
                }
            }

            // Returns the first candidate that exists as a file; when every lookup fails, this is
            // the last path tried.
            return configPath;
        }
        #endregion
    }
}
