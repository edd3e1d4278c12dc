/*
 * Serves as the add-in's entry point inside MicroStation. When loaded, Run reads the add-in's own
 * .config settings into public static fields, then creates and starts the CONNECT Advisor through
 * its API factory. The settings are shared process-wide through statics such as
 * s_MaxGuidsForAdvice and s_isInProc, which isInProcessImplementation exposes. ReadConfigVars must
 * run before anything reads these fields, or their initial values stand. Each constructor call
 * resets the GUID list and key-in strings; ModelChangeEventHandler keeps a product ID, culture and
 * release label for model-activation events.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using MicroStationDGN = Bentley.Interop.MicroStationDGN;
using System.Diagnostics.CodeAnalysis;
using Bentley.MicroStation;
using Bentley.Logging;

namespace CONNECTAdvisor
{
    /// <summary>
    /// Registers the class with the host as an add-in, naming its task ID and the XML file that
    /// defines its key-in commands.
    /// </summary>
    [AddInAttribute(MdlTaskID = "CONNECTAdvisor", Password = "YOUR_ADDIN_PASSWORD", KeyinTree = "CONNECTAdvisor.commands.xml")]
    
    public sealed class CONNECTAdvisorMain : AddIn
    {
        /// <summary>
        /// Recreated empty by every constructor call, so any earlier list is dropped whenever a new
        /// instance is built.
        /// </summary>
        public static LinkedList<string> s_GuidList;
        public static string s_HelpTopic;
        public static string s_KeyIn;
        public static string s_LastEnteredCommandName;
        public static bool s_UseInvalidGuidsList;
        public static bool s_ShowFeatureIDstoMessageCenter;
        /// <summary>
        /// ReadConfigVars may replace this cap from config, and puts 5 back when the configured
        /// value fails to parse.
        /// </summary>
        public static int s_MaxGuidsForAdvice = 5;
        public static bool s_DisplayErrorsInMessageCenter;
        /// <summary>
        /// Starts true, so the in-process path holds unless the config sets InProcessImplementation
        /// to false.
        /// </summary>
        public static bool s_isInProc = true;
        static IntPtr s_lpDisplayRecommendations;
        static IntPtr s_lpUpdateContextualSuggestions;
        static IntPtr s_lpInitializeCOM;
        static IntPtr s_lpInitializeDialog;
        static IntPtr s_lpShowAdvisorDialog;
        static IntPtr s_lpGetInvalidGuidsList;
        static IntPtr s_lpGetValidGuidsList;
        static IntPtr s_lpSaveUserSettings;
        static IntPtr s_lpInitializeAndShowAdvisorDialog;
        static IntPtr s_lpShowAdvisorDialogIfNeeded;
        static IntPtr s_lpSetCurrentProductVersion;
        static IntPtr s_lpSetConnectedProjectGuid;
        static IntPtr s_lpSetAdvisorProductID;
        static IntPtr s_lpSetAdvisorProductName;
        public static bool s_first_use = true;
        public static string[] s_invalidGuids;
        public static string[] s_validGuids;
        public static string[] s_KeyInsToIgnore;

        /// <summary>
        /// The host passes its module descriptor to the base AddIn, and the body then resets the
        /// shared GUID list and key-in strings to empty.
        /// </summary>
        public CONNECTAdvisorMain(IntPtr mdlDescIn)
            : base(mdlDescIn)
        {
            s_GuidList = new LinkedList<string>();
            s_HelpTopic = "";
            s_KeyIn = "";
            s_LastEnteredCommandName = "";
        }

        //Called to load config variables from the appConfig file
        public void ReadConfigVars()
        {
            // OpenExeConfiguration is given this assembly's own location, so it opens the .config
            // that sits next to the add-in rather than the host executable's.
            Configuration configFile = null;
            string configFilePath = Assembly.GetExecutingAssembly().Location;
            configFile = ConfigurationManager.OpenExeConfiguration(configFilePath);

            //Use predefined list of invalid GUIDs for Contextual Suggestions
            try
            {
                // Each setting is read in its own try block, so a bad value in one is logged and
                // the rest are still read. A missing or empty value leaves the static field
                // unchanged.
                if (configFile.AppSettings.Settings["UseInvalidGuidsList"] != null && !string.IsNullOrEmpty(configFile.AppSettings.Settings["UseInvalidGuidsList"].Value))
                {
                    // Convert.ToBoolean accepts only "true" or "false" in any letter case. Other
                    // text such as "yes" throws and is logged by the catch below, and the field
                    // keeps its earlier value.
                    s_UseInvalidGuidsList = Convert.ToBoolean(configFile.AppSettings.Settings["UseInvalidGuidsList"].Value);
                    Logging.Log.debug("Config variable 'UseInvalidGuidsList' set to: " + s_UseInvalidGuidsList);
                }
                else
                {
                    Logging.Log.debug("Config variable 'UseInvalidGuidsList' is not set.");
                }
            }
            catch (Exception e)
            {
                Logging.Log.error("Error while reading variable 'UseInvalidGuidsList' from config file." + e.Message); 
            }
            
            //Show FeatureIDs on Command Keyin
            try
            {
                if (configFile.AppSettings.Settings["ShowFeatureIDstoMessageCenter"] != null && !string.IsNullOrEmpty(configFile.AppSettings.Settings["ShowFeatureIDstoMessageCenter"].Value))
                {
                    s_ShowFeatureIDstoMessageCenter = Convert.ToBoolean(configFile.AppSettings.Settings["ShowFeatureIDstoMessageCenter"].Value);
                    Logging.Log.debug("Config variable 'ShowFeatureIDstoMessageCenter' set to: " + s_ShowFeatureIDstoMessageCenter);
                }
                else
                {
                    Logging.Log.debug("Config variable 'ShowFeatureIDstoMessageCenter' is not set.");
                }
            }
            catch (Exception e)
            {
                Logging.Log.error("Error while reading variable 'ShowFeatureIDstoMessageCenter' from config file. " + e.Message); 
            }
            
            //Maximum number of feature GUIDs for contextual advice
            try
            {
                if (configFile.AppSettings.Settings["MaxNumberOfFeatureGuidsForContextualAdvice"] != null && !string.IsNullOrEmpty(configFile.AppSettings.Settings["MaxNumberOfFeatureGuidsForContextualAdvice"].Value))
                {
                    string maxGuids = configFile.AppSettings.Settings["MaxNumberOfFeatureGuidsForContextualAdvice"].Value;
                    // int.Parse throws on text like "ten" or on a number beyond int range, and the
                    // catch then sets the cap back to 5. A value like "0" or "-3" parses and is
                    // kept as is.
                    s_MaxGuidsForAdvice = int.Parse(maxGuids);
                }
                else
                {
                    Logging.Log.debug("Config variable 'MaxNumberOfFeatureGuidsForContextualAdvice' is not set.");
                }
            }
            catch (Exception e)
            {
                // Forces the default rather than keeping whatever value an earlier call had
                // stored.
                s_MaxGuidsForAdvice = 5;
                Logging.Log.error("Error while reading variable 'MaxNumberOfFeatureGuidsForContextualAdvice' from config file." + e.Message);
            }

            //Display all Errors in the Message Center
            try
            {
                if (configFile.AppSettings.Settings["DisplayErrorsInMessageCenter"] != null && !string.IsNullOrEmpty(configFile.AppSettings.Settings["DisplayErrorsInMessageCenter"].Value))
                {
                    s_DisplayErrorsInMessageCenter = Convert.ToBoolean(configFile.AppSettings.Settings["DisplayErrorsInMessageCenter"].Value);
                    Logging.Log.debug("Config variable 'DisplayErrorsInMessageCenter' set to: " + s_DisplayErrorsInMessageCenter);
                }
                else
                {
                    Logging.Log.debug("Config variable 'DisplayErrorsInMessageCenter' is not set.");
                }
            }
            catch (Exception e)
            {
                Logging.Log.error("Error while reading variable 'DisplayErrorsInMessageCenter' from config file." + e.Message);
            }

            //InProcess implementation
            try
            {
                if (configFile.AppSettings.Settings["InProcessImplementation"] != null && !string.IsNullOrEmpty(configFile.AppSettings.Settings["InProcessImplementation"].Value))
                {
                    // An explicit "false" is the only value that turns off the in-process
                    // implementation; isInProcessImplementation reports this field.
                    s_isInProc = Convert.ToBoolean(configFile.AppSettings.Settings["InProcessImplementation"].Value);
                    Logging.Log.debug("Config variable 'InProcessImplementation' set to: " + s_isInProc);
                }
                else
                {
                    Logging.Log.debug("Config variable 'InProcessImplementation' is not set.");
                }
            }
            catch (Exception e)
            {
                Logging.Log.error("Error while reading variable 'InProcessImplementation' from config file." + e.Message);
            }
        }

        /// <summary>
        /// Called by the host once the add-in is loaded: reads the add-in's settings, then asks the
        /// advisor's API for the host product's advisor (the product settings are the host's) and
        /// starts it. Answers the API's status: 0 when the advisor started, -1 when it cannot.
        /// </summary>
        protected override int Run(string[] commandLine)
        {
            // Settings are loaded before the API is created, so the static flags hold config
            // values before the advisor starts.
            ReadConfigVars();
            Bentley.Connect.Advisor.Api.ICAApi api = Bentley.Connect.Advisor.Api.CAApiFactory.CreateApi();
            if (api == null)
            {
                Logging.Log.error("CONNECT Advisor API could not be created.");
                return -1;
            }
            // A nonzero status is logged here and still handed back to the host as Run's result.
            int status = api.BeginInitialize();
            if (status != 0)
            {
                Logging.Log.error("CONNECT Advisor could not be started: " + status);
            }
            return status;
        }

        /// <summary>
        /// Returns the value ReadConfigVars loaded from InProcessImplementation, or true if that
        /// setting was never set or could not be read.
        /// </summary>
        public static bool isInProcessImplementation()
        {
            return	s_isInProc;
        }
    }

    /// <summary>
    /// Receives model-activation callbacks through the host's COM interop; BeforeActivate takes no
    /// action before a model becomes active.
    /// </summary>
    public class ModelChangeEventHandler : MicroStationDGN.IModelActivateEvents
    {
        private string m_productID;
        private string m_culture;
        private string m_releaseLabel;

        /// <summary>
        /// Stores the three values as given, without checking them for null or empty.
        /// </summary>
        public ModelChangeEventHandler(string productID, string culture, string releaseLabel)
        {
            m_productID = productID;
            m_culture = culture;
            m_releaseLabel = releaseLabel;
        }
        private static bool s_IsAdvisorToolBoxDisplayed = false;
        private static bool m_CALaunchedFirstTime = false;

        public virtual void BeforeActivate(MicroStationDGN.ModelReference TheModel)
        {
        }
    }

    public class KeyinCommands
    {
        public KeyinCommands()
        {
        }

        /// <summary>
        /// Static, so the flag is shared by all KeyinCommands instances and starts false.
        /// </summary>
        private static bool s_isRecordingStarted = false;
    }
}
