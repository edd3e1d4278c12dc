using System.Collections;
using System.Collections.Generic;
using Bentley.Applications.iModel;
using Bentley.Orchestration.MSProcessor;
using Bentley.Automation.Messaging;

namespace Bentley.Map.Mobile.ICS.Plugin
{
    /// <summary>
    /// Builds the ordered keyin sequence sent to the MicroStation automation service; the order of
    /// AddKeyin calls is the order in which they run.
    /// </summary>
    public class PowerPlatformMessageUtility
    {
        /// <summary>
        ///     Called to create a PowerPlatform message (not initiated from iCS) that can be serialized 
        ///     and passed by PASSendRequest in Power Platform. This message will instruct the MicroStation
        ///     automation service to create the i-model.
        /// </summary>
        /// <remarks>
        ///     Publishes the given *.dgn file with the given .xml config file. If you need more options on how or when to publish
        ///     an i-model, then call the AddPublishiModel(PowerPlatformMessage, string, string, string, string, bool, bool, bool) method.
        /// </remarks>
        /// <param name="powerPlatformMessage">new PowerPlatformMessage object that can be passed into PASSendRequest</param>
        /// <param name="configFile">Fully qualified path to MapEnterprise .xml config file</param>
        /// <param name="srcFile">Fully qualified path to the *.dgn file</param>
        /// <param name="debug">Flag to turn on extra logging.</param>
        public static void AddPublishiModel(ref PowerPlatformMessage powerPlatformMessage, string configFile, string srcFile, bool debug)
        {
            // Passes no package or dgndb file, turns off reference resolution, and appends the
            // publish keyins.
            AddPublishiModel(ref powerPlatformMessage, srcFile, null, null, configFile, false, true, debug);
        }

        /// <summary>
        ///     Called to create a PowerPlatform message (not initiated from iCS) that can be serialized 
        ///     and passed by PASSendRequest in Power Platform. It will instruct the MicroStation
        ///     automation service to publish the given *.dgn file.
        /// </summary>
        /// <param name="powerPlatformMessage">new PowerPlatformMessage object that can be passed into PASSendRequest</param>
        /// <param name="srcFile">Fully qualified path to the *.dgn file</param>
        /// <param name="packageFile">Fully qualified path to the to an i-model (or null to not create one)</param>
        /// <param name="dgndbFile">Fully qualified path to the *.dgndb file</param>
        /// <param name="configFile">Fully qualified path to MapEnterprise .xml config file</param>
        /// <param name="resolveRefs">Flag to automatically resolve xrefs when opening the source file or not</param>
        /// <param name="addPublishKeyin">Whether to add the keyin that begins the workflow or not</param>
        /// <param name="debug">Flag to turn on extra logging.</param>
        public static void AddPublishiModel(ref PowerPlatformMessage powerPlatformMessage, string srcFile, string packageFile, string dgndbFile, string configFile, bool resolveRefs, bool addPublishKeyin, bool debug)
        {

            // Applications must be loaded first, because every later keyin depends on the
            // automation service and publisher being present.
            LoadPrerequisiteMdlApps(ref powerPlatformMessage);

            // Inject keyins before the map specified in the *.dgn file is loaded
            AddIModelEvent(ref powerPlatformMessage, "OnLoadMdlApps", srcFile, packageFile);

            // the following keyins need to be run after both the target *.dgn and map file is loaded
            powerPlatformMessage.AddKeyin("automationservice setdocumentprocessor 0dd21a98-6949-48ed-98a5-53dadd69ef31 Publish i-model");

            // Exactly one of the two resolverefs keyins is always issued, so the setting never
            // carries over from a previous job.
            if (resolveRefs)
            {
                powerPlatformMessage.AddKeyin("automationservice resolverefs on");
            }
            else
            {
                powerPlatformMessage.AddKeyin("automationservice resolverefs off");
            }
            
            // Inject keyins after the map specified in the *.dgn file is loaded, but before the source file is opened
            AddIModelEvent(ref powerPlatformMessage, "OnBeforeOpenFile", srcFile, packageFile);

            // Setting this environment variable, to any value, opens the file with a plain rd=
            // keyin instead of the monitored open, so the open-event processing is skipped.
            if (System.Environment.GetEnvironmentVariable("PUBDGN_DO_NOT_MONITOR_FILE_OPEN") == null)
            {
                // preform the open and manage it so when the file is opened by MicroStation
                // the standard event processing is triggered when it is opened
                powerPlatformMessage.AddKeyin(@"automationservice monitoredfileopen """ + srcFile + @"""");
            }
            else
            {
                powerPlatformMessage.AddKeyin(@"rd=""" + srcFile + @"""");
            }

            
            // Each publisher setting is sent both as a keyin and as an environment variable for
            // the processor, so the two must be kept in step.
            Hashtable pairs = new Hashtable();
            
            AddPublishDgnKeyin(ref powerPlatformMessage, "PUBLISHER SET MODE iCS");
            pairs.Add("MAPMOBILEPUBLISHER_MODE", "iCS");
            
            if (debug)
            {
                AddPublishDgnKeyin(ref powerPlatformMessage, "PUBLISHER SET DEBUG 1");
                pairs.Add("MAPMOBILEPUBLISHER_DEBUG", "1");
            }

            // now inject these string pairs into the message
            powerPlatformMessage.AddSystemEnvironmentVariables(pairs);

            // AddPackageiModel passes false here and appends the publish keyins itself, after
            // SetProtection, so they come once and last.
            if (addPublishKeyin)
            {
                AddPublishKeyin(ref powerPlatformMessage, srcFile, packageFile, dgndbFile, configFile);
            }
        }

        /// <summary>
        ///     Adds the keyins that tell the publisher to make the i-model.
        /// </summary>
        /// <param name="powerPlatformMessage">The PowerPlatformMessage object to hold the keyins</param>
        /// <param name="srcFile">Fully qualified path to the *.dgn file</param>
        /// <param name="packageFile">Fully qualified path to the to an i-model (or null to not create one)</param>
        /// <param name="dgnDbFile">Fully qualified path to the *.dgndb file</param>
        /// <param name="configFile">Fully qualified path to MapEnterprise .xml config file</param>
        private static void AddPublishKeyin(ref PowerPlatformMessage powerPlatformMessage, string srcFile, string packageFile, string dgnDbFile, string configFile)
        {
            // Event inject files surround the publish: OnBeforePublish, then source, package,
            // imodel and publish keyins, then OnAfterPublish.
            AddIModelEvent(ref powerPlatformMessage, "OnBeforePublish", srcFile, packageFile);


            // general parameters to the publish and package
            if (null != srcFile)    { AddPublishDgnKeyin(ref powerPlatformMessage, string.Format("publisher source \"{0}\"", srcFile).Trim()); }
            // A null package or dgndb path omits that keyin, though an empty string still emits
            // one with an empty quoted path.
            if (null != packageFile) { AddPublishDgnKeyin(ref powerPlatformMessage, string.Format("publisher package \"{0}\"", packageFile).Trim()); }
            if (null != dgnDbFile) { AddPublishDgnKeyin(ref powerPlatformMessage, string.Format("publisher imodel \"{0}\"", dgnDbFile).Trim()); }

            // the last keyin starts the actual publishing with the config file as input
            AddPublishDgnKeyin(ref powerPlatformMessage, string.Format("publisher publish \"{0}\"", configFile).Trim());

            AddIModelEvent(ref powerPlatformMessage, "OnAfterPublish", srcFile, packageFile);
            
        }

        /// <summary>
        ///     Adds a keyin inject for the event with message variables for the source and package files.
        /// </summary>
        /// <param name="powerPlatformMessage">The PowerPlatformMessage object to hold the keyins</param>
        /// <param name="eventName">Name of the event, e.g. OnBeforePublish.</param>
        /// <param name="srcFile">The path name you want to interpolate into the event's keyin file.</param>
        /// <param name="packageFile">A second path name you want to interpolate into the event's keyin file.</param>
        private static void AddIModelEvent(ref PowerPlatformMessage powerPlatformMessage, string eventName, string srcFile, string packageFile )
        {
            // A null or empty package file leaves $(PackageFile) undefined, while $(SourceFile) is
            // always set, even to null.
            Dictionary<string, string> msgVars = new Dictionary<string, string>() { { "$(SourceFile)", srcFile } };
            if (false == string.IsNullOrEmpty(packageFile)) { msgVars.Add("$(PackageFile)", packageFile); }
            // The inject file name is the path prefix followed directly by the event name, for
            // example the prefix plus "OnBeforePublish.keyins", so the prefix must end in a
            // separator.
            string keyinFile = string.Format("{0}{1}.keyins", MSPConstants.IModelKeyinInjectionPath, eventName);
            powerPlatformMessage.AddKeyinInject(msgVars, keyinFile);
        }

        /// <summary>
        ///     Adds a "publishdgn" keyin on or off right.
        /// </summary>
        /// <param name="powerPlatformMessage">message created by CreatePowerPlatformMessage</param>
        /// <param name="rightName">name of the right to change</param>
        /// <param name="rightState">state of the right (true is on, false is off)</param>
        private static void AddRight(ref PowerPlatformMessage powerPlatformMessage, string rightName, bool rightState)
        {
            // Produces for example "publishdgn right print off" when rightState is false.
            string s = "on";
            if (false == rightState)
            {
                s = "off";
            }
            AddPublishDgnKeyin(ref powerPlatformMessage, string.Format("publishdgn right {0} {1}", rightName, s));
        }

        /// <summary>
        ///     Adds a keyin followed by the same keyin wrapped with "automationservice publishdgn handlestatus".
        /// </summary>
        /// <param name="powerPlatformMessage">message created by CreatePowerPlatformMessage</param>
        /// <param name="keyin">The actual keyin </param>
        /// <remarks>
        ///     The wrapped keyin is run in the context of the automation service so that services can
        ///     obtain messageVariables used to relay status back.
        /// </remarks>
        private static void AddPublishDgnKeyin(ref PowerPlatformMessage powerPlatformMessage, string keyin)
        {
            // Order matters: the plain keyin runs first, then the wrapped copy lets the automation
            // service relay status through message variables.
            powerPlatformMessage.AddKeyin(keyin);
            powerPlatformMessage.AddKeyin("automationservice publishdgn handlestatus " + keyin);
            
        }

        /// <summary>
        ///     Loads the MDLapps required to run this service.
        /// </summary>
        /// <param name="powerPlatformMessage">message created by CreatePowerPlatformMessage</param>
        private static void LoadPrerequisiteMdlApps(ref PowerPlatformMessage powerPlatformMessage)
        {
            // [PASInstallDir] is left as a placeholder in the keyin text rather than resolved
            // here.
            string mdlDirVar = "[PASInstallDir]";
            string asmaPath = mdlDirVar + "AutomationService.ma";
            string loadAutomationService = "mdl load \"" + asmaPath + "\"";
            powerPlatformMessage.AddKeyin(loadAutomationService);

            powerPlatformMessage.AddKeyin("mdl load protect");
            powerPlatformMessage.AddKeyin("mdl load savemergerefs");
            powerPlatformMessage.AddKeyin("mdl load saveasfilter");

            powerPlatformMessage.AddKeyin("mdl load mapenterprise");

            powerPlatformMessage.AddKeyin("mdl load xfmcore");
            powerPlatformMessage.AddKeyin("mdl load xfmapi");
            powerPlatformMessage.AddKeyin("mdl load xfmuser");
            powerPlatformMessage.AddKeyin("mdl load publishdgn");

            powerPlatformMessage.AddKeyin("mdl load Bentley.Map.Mobile.Publisher.dll");
        }

        /// <summary>
        ///     Called to create a PowerPlatform message (not initiated from iCS) that can be serialized 
        ///     and passed by PASSendRequest in Power Platform.
        /// </summary>
        /// <param name="powerPlatformMessage">new PowerPlatformMessage object that can be passed into PASSendRequest</param>
        /// <param name="srcFile">Fully qualified path to the *.dgn file</param>
        /// <param name="forcerepublish">Only used when creating an asset or package file. Forces creation of an 
        ///     asset or package when it exists.</param>
        /// <param name="packagePathName">Fully qualified path name of the package i-model; the i-model extension is
        ///     appended when missing</param>
        /// <param name="dgnDbFile">Fully qualified path to the *.dgndb file</param>
        /// <param name="configFile">Fully qualified path to MapEnterprise .xml config file</param>
        /// <param name="packageProtection">Only used when creating a package i-model file.</param>
        /// <param name="debug">Flag to turn on extra logging.</param>
        public static void AddPackageiModel(ref PowerPlatformMessage powerPlatformMessage, string srcFile, bool forcerepublish, string packagePathName, string dgnDbFile, string configFile, PackageProtection packageProtection, bool debug)
        {
            // Throws if packagePathName is null. The extension is appended only when missing, so
            // "out" gets the extension added and a path already ending in it stays unchanged.
            string fullPackage = packagePathName;
            // make sure the path is ends with the right extension
            if(false == fullPackage.EndsWith(MSPConstants.IModelExt)) { fullPackage += MSPConstants.IModelExt;}
            // References are always resolved for packages; forcerepublish is not passed on.
            AddPublishiModel(ref powerPlatformMessage, srcFile, fullPackage, dgnDbFile, configFile, true, false, debug);
            SetProtection(ref powerPlatformMessage, packageProtection);
            AddPublishKeyin(ref powerPlatformMessage, srcFile, fullPackage, dgnDbFile, configFile);
        }
        
        private static void SetProtection(ref PowerPlatformMessage powerPlatformMessage, PackageProtection packageProtection)
        {
        }
       

    }

}
