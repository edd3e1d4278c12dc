namespace Bentley.IModelToolkit.ApiDgnImp {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bentley.IModelToolkit.ApiDgnImp.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MicroStation does not terminate within 10 seconds..
        /// </summary>
        internal static string AskingMicrostationProcessExit {
            get {
                return ResourceManager.GetString("AskingMicrostationProcessExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Assembly '{0}' (version {1}) is already registered under this category with the same implementation version and location ..
        /// </summary>
        internal static string AssemblyAlreadyRegistered {
            get {
                return ResourceManager.GetString("AssemblyAlreadyRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MicroStation does not start running within 60 seconds. Please retry with a longer timeout if necessary..
        /// </summary>
        internal static string CouldNotStartIn60S {
            get {
                return ResourceManager.GetString("CouldNotStartIn60S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Could not start a responsive MicroStation Server after 3 attempts. Initialization has failed. Please retry both your application and the setup, possibly after a system restart..
        /// </summary>
        internal static string CouldNotStartResponsiveServer {
            get {
                return ResourceManager.GetString("CouldNotStartResponsiveServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The required engine is not installed. Engine = &apos;{0}&apos; Version = &apos;{1}&apos;..
        /// </summary>
        internal static string EngineNotInstalled {
            get {
                return ResourceManager.GetString("EngineNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Environment variable {0} needs to be set. Set IMODEL_ENGINE_PATH if you have multiple versions of i-Model or MicroStation installed..
        /// </summary>
        internal static string EnvironmentVariableNeeds {
            get {
                return ResourceManager.GetString("EnvironmentVariableNeeds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ExtendedPlatform name must be initialized before starting the DesignFile..
        /// </summary>
        internal static string ExtendedPlatformMustSet {
            get {
                return ResourceManager.GetString("ExtendedPlatformMustSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Environment variable IMODEL_CONFIG_FILE_PATH or IMODEL_MSCONFIG_PATH needs to be set..
        /// </summary>
        internal static string IMODEL_CONFIG_FILE_PATHenvironment {
            get {
                return ResourceManager.GetString("IMODEL_CONFIG_FILE_PATHenvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Environment variable IMODEL_ECSCHEMA_DIR_PATH needs to be set..
        /// </summary>
        internal static string IMODEL_ECSCHEMA_DIR_PATHenvironment {
            get {
                return ResourceManager.GetString("IMODEL_ECSCHEMA_DIR_PATHenvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The I-Model Api DgnImp has not been initialized. Please call InitializeSessionConfiguration early..
        /// </summary>
        internal static string IModelApiDgnImplementationNotInitialized {
            get {
                return ResourceManager.GetString("IModelApiDgnImplementationNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The Config file does not exist in the specified path..
        /// </summary>
        internal static string IModelEngineConfigNotFound {
            get {
                return ResourceManager.GetString("IModelEngineConfigNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DGNProvenance.dll does not exist in the specified path..
        /// </summary>
        internal static string IModelEngineProvenanceDgnNotAllowed {
            get {
                return ResourceManager.GetString("IModelEngineProvenanceDgnNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PublishDgn.dll does not exist in the specified path..
        /// </summary>
        internal static string IModelEnginePublishDgnNotAllowed {
            get {
                return ResourceManager.GetString("IModelEnginePublishDgnNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid engine to use with this version of IMODEL API. Only {0} can be used..
        /// </summary>
        internal static string IModelEngineWrongVersion {
            get {
                return ResourceManager.GetString("IModelEngineWrongVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing path to Bentley MicroStation installed on disk..
        /// </summary>
        internal static string IModelIpcApplicationSideStartMicrostationProces {
            get {
                return ResourceManager.GetString("IModelIpcApplicationSideStartMicrostationProces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IModelProduct are not valid..
        /// </summary>
        internal static string IModelProductInvalid {
            get {
                return ResourceManager.GetString("IModelProductInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à IModelProduct or Engine may be corrupt..
        /// </summary>
        internal static string IModelProductOrEngineInvalid {
            get {
                return ResourceManager.GetString("IModelProductOrEngineInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Engine and IModelProduct version are not compatible..
        /// </summary>
        internal static string IModelProductOrEngineNotCompatibleVersion {
            get {
                return ResourceManager.GetString("IModelProductOrEngineNotCompatibleVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Missing path to i-Model Toolkit store in imodelsdk.cfg on disk..
        /// </summary>
        internal static string IModelToolkitSDKPath {
            get {
                return ResourceManager.GetString("IModelToolkitSDKPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Could not get engine or application information. Caller needs to pass IIModelProduct to IIModelEngine.Validate()..
        /// </summary>
        internal static string InfoEngineOrProductMissing {
            get {
                return ResourceManager.GetString("InfoEngineOrProductMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Initializing IModel ....
        /// </summary>
        internal static string InitializingIMODEL {
            get {
                return ResourceManager.GetString("InitializingIMODEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Initializing IModel Engine ....
        /// </summary>
        internal static string InitializingIMODELEngine {
            get {
                return ResourceManager.GetString("InitializingIMODELEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Internal error occured, please look at the logging file for details..
        /// </summary>
        internal static string InternalErrorOccured {
            get {
                return ResourceManager.GetString("InternalErrorOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dimension value is not valid..
        /// </summary>
        internal static string InvalidDimensionString {
            get {
                return ResourceManager.GetString("InvalidDimensionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid Operation Attempted. Detailed description = {0}.
        /// </summary>
        internal static string InvalidOperationAttempted {
            get {
                return ResourceManager.GetString("InvalidOperationAttempted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à License usage not allowed with current product..
        /// </summary>
        internal static string LicenseCrippled {
            get {
                return ResourceManager.GetString("LicenseCrippled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error communicating with or locating Licensing Server..
        /// </summary>
        internal static string LicenseError {
            get {
                return ResourceManager.GetString("LicenseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Product &quot;{0}&quot; license will expire in {1} days..
        /// </summary>
        internal static string LicenseExpiresDays {
            get {
                return ResourceManager.GetString("LicenseExpiresDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The application will be granted logging rights only and will run in limited mode without adding graphic to design files..
        /// </summary>
        internal static string LicenseLoggingOnly {
            get {
                return ResourceManager.GetString("LicenseLoggingOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No license information was provided..
        /// </summary>
        internal static string LicenseNotProvided {
            get {
                return ResourceManager.GetString("LicenseNotProvided", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Could not reach product activation server. Allowing 15 days of grace period usage..
        /// </summary>
        internal static string LicenseOffline {
            get {
                return ResourceManager.GetString("LicenseOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  License obtained OK..
        /// </summary>
        internal static string LicenseOK {
            get {
                return ResourceManager.GetString("LicenseOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Skipping product license validation..
        /// </summary>
        internal static string LicenseSkip {
            get {
                return ResourceManager.GetString("LicenseSkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à License trial (CD Only or Civil-Trial).
        /// </summary>
        internal static string LicenseTrial {
            get {
                return ResourceManager.GetString("LicenseTrial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à License validation returned unknown value.
        /// </summary>
        internal static string LicenseUnknown {
            get {
                return ResourceManager.GetString("LicenseUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MicroStation started, but is not responding. Trying to restart ....
        /// </summary>
        internal static string MSNonResponsive {
            get {
                return ResourceManager.GetString("MSNonResponsive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MicroStation has not responded and will be restarted ....
        /// </summary>
        internal static string MSNotSignalledBack {
            get {
                return ResourceManager.GetString("MSNotSignalledBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à not valid.
        /// </summary>
        internal static string NotValid {
            get {
                return ResourceManager.GetString("NotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Method not Implemented. Detailed description = {0}.
        /// </summary>
        internal static string OperationNotImplemented {
            get {
                return ResourceManager.GetString("OperationNotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operation cannot be performed outside of running i-model application. Detailed description = {0}.
        /// </summary>
        internal static string OperationUnavailableOutsideApllication {
            get {
                return ResourceManager.GetString("OperationUnavailableOutsideApllication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Operation cannot be performed outside of i-model engine application. Detailed description = {0}.
        /// </summary>
        internal static string OperationUnavailableOutsideEngineApllication {
            get {
                return ResourceManager.GetString("OperationUnavailableOutsideEngineApllication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Path to I-Model Toolkit Sdk is not initialized. Have you call InitializeSessionConfiguration() before anything else?.
        /// </summary>
        internal static string PathimodelToolkitSDK {
            get {
                return ResourceManager.GetString("PathimodelToolkitSDK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à MicroStation has not been shut down in 10 seconds and will be killed ....
        /// </summary>
        internal static string QueingMSToShutdown {
            get {
                return ResourceManager.GetString("QueingMSToShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sending shutdown message; process should terminate soon ....
        /// </summary>
        internal static string SendingExitMessage {
            get {
                return ResourceManager.GetString("SendingExitMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Starting Bentley MicroStation V8i ....
        /// </summary>
        internal static string StartingMS {
            get {
                return ResourceManager.GetString("StartingMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Argument.
        /// </summary>
        internal static string TheArgument {
            get {
                return ResourceManager.GetString("TheArgument", resourceCulture);
            }
        }
    }
}
