/*
 * Hooks MapEnterprise i-model publishing into iCS jobs. It takes part only in i-model job types,
 * reads the stored plugin XML into BmmpPluginData, and adds keyins to the PowerPlatform message
 * through PowerPlatformMessageUtility: container jobs take the package flow and all other jobs a
 * plain publish. PluginDialog edits the configuration, and validation and both job-start hooks
 * accept it only when ConfigFile is non-empty. CreateDgnDBiModel itself only confirms that the
 * .dgndb file exists.
 */
using System.Text;
using System;
using System.IO;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;

using NORLANIA.Orchestration.Utility;

using Bentley.Automation;
using Bentley.Automation.Configuration;
using Bentley.Automation.Messaging;
using Bentley.Automation.iCS;
using Bentley.Automation.JobConfiguration;

using Bentley.Applications.iModel;

namespace Bentley.Map.Mobile.ICS.Plugin
{
    public class DocumentProcessorPlugin : Bentley.Automation.Extensions.ASApplicationPlugin
    {
        // public public constructor required by .NET for name lookup
        public DocumentProcessorPlugin()
        : base(PluginConstants.PluginName, new System.Guid(PluginConstants.PluginGuid), PluginConstants.PluginDescription)
        {
            NORLANIA.Orchestration.Utility.Log.Ref.Info(NORLANIA.Automation.ASLog.Namespaces.JobBuilder, PluginConstants.PluginName + " DocumentProcessorPlugin successfully loaded.");
        }
        
        public override bool WouldLikeToParticipate(JobDefinition jd)
        {
            // Participation is decided by job type alone, and any other job type GUID returns
            // false.
            if (jd.JobType.JobTypeGuid == ASConstants.IModelJobTypeGuid)
            {
                return true;
            }
            return false;
        }

        public override bool MustBeAddedToiCSJobForThisApplication(JobDefinition jd)
        {
            return true;
        }

        /// <summary>
        /// Builds nothing itself: it logs the job's inputs and throws when no file exists at
        /// dgnDbFile, which makes the job fail.
        /// </summary>
        public override void CreateDgnDBiModel(
            JobDefinition jd,
            ICSJobConfig iCSJobConfig,
            XmlElement pluginConfig,
            string srcFile,
            string packageFile,
            string dgnDbFile,
            DocumentInfo[] depDocs)
        {
            Log.Ref.Info(PluginConstants.LoggingNameSpace, "MapMobile DocumentProcessor Plugin.CreateDgnDBiModel");
            BmmpPluginData mySettings = GetDataFromXml(pluginConfig);

            Log.Ref.Info(PluginConstants.LoggingNameSpace, string.Format("\r\n=============================\r\nJobDefinitionID={0}\r\nConfigFile = {1}\r\nsrcFile={2}\r\npackageFile={3}\r\ndgnDbFile={4}\r\nIsContainerJob={5}\r\n=============================",
                jd.Name,
                mySettings.ConfigFile,
                srcFile,
                packageFile,
                dgnDbFile,
                iCSJobConfig.IsContainerJob()));

            if (!File.Exists(dgnDbFile))
            {
                Log.Ref.Info(PluginConstants.LoggingNameSpace, string.Format("Failed to create {0}", dgnDbFile));
                throw new Exception(string.Format("Failed to create {0}", dgnDbFile));
            }
        }
        
        /// <summary>
        /// Adds the publishing keyins to powerPlatformMessage; the settings supply only ConfigFile,
        /// and the other paths come from the job.
        /// </summary>
        public override void CreateiModelPowerPlatformInstruction(
                ref PowerPlatformMessage powerPlatformMessage, 
                JobDefinition jd,
                ICSJobConfig iCSJobConfig,
                XmlElement pluginConfig,    
                string srcFile,
                bool isForceRepublish,
                string packageFile,
                PackageProtection packageProtection, 
                string dgnDbFile, 
                DocumentInfo[] depDocs,
                string rasterPointCloudOptions)
        {
            BmmpPluginData mySettings = GetDataFromXml(pluginConfig);

            //If running as a container job (and the user request a package), first create the iModel then the package
            bool keepIntermediateFiles = !(IntermediateFileAction.Delete == iCSJobConfig.IntermediateFileAction);
            // keepIntermediateFiles is true for every IntermediateFileAction other than Delete.
            // Container jobs go through AddPackageiModel, which appends MSPConstants.IModelExt to
            // packageFile when it is missing and adds the publish keyins itself; packageFile must
            // be non-null here because EndsWith is called on it.
            if (iCSJobConfig.IsContainerJob())
            {
                PowerPlatformMessageUtility.AddPackageiModel(
                    ref powerPlatformMessage, 
                    srcFile,
                    isForceRepublish,
                    packageFile,
                    dgnDbFile,
                    mySettings.ConfigFile,
                    packageProtection,
                    keepIntermediateFiles);
            }
            else
            {
                // A plain publish resolves references and adds the publish keyins in the same
                // call. keepIntermediateFiles fills the utility's debug flag, which adds PUBLISHER
                // SET DEBUG 1 and MAPMOBILEPUBLISHER_DEBUG=1 when true.
                PowerPlatformMessageUtility.AddPublishiModel(
                    ref powerPlatformMessage, 
                    srcFile, 
                    packageFile, 
                    dgnDbFile,
                    mySettings.ConfigFile, 
                    true, 
                    true, 
                    keepIntermediateFiles);
            }
        }

        /// <summary>
        /// Deserializes straight into BmmpPluginData, with no property copy afterwards as in the
        /// XmlElement constructor that IsConfigurationValid uses. XML that does not match the type
        /// makes Deserialize throw InvalidOperationException.
        /// </summary>
        private static BmmpPluginData GetDataFromXml(XmlElement pluginConfig)
        {
            XmlSerializer ser = new XmlSerializer(typeof(BmmpPluginData));
            StringReader r = new StringReader(pluginConfig.OuterXml);

            BmmpPluginData data = ser.Deserialize(r) as BmmpPluginData;
            return data;
        }

        public override string PowerPlatormApplicationNameUsedInRegistry
        {
            get { return "MapEnterprise"; }
        }

        /// <summary>
        /// Returns the configuration to store for the job: the dialog's serialized settings when
        /// the user clicks OK.
        /// </summary>
        public override System.Xml.XmlElement OnSetProperties(
                JobDefinition jd, 
                XmlElement pluginConfig,
                IWin32Window owner)
        {
            PluginDialog dialog = new PluginDialog(pluginConfig);

            // A cancelled dialog gives back the settings it was given.
            if (dialog.ShowDialog(owner) != DialogResult.OK)
            {
                return pluginConfig;
            }

            // serialize the output from the UI to an XMLElement for the plugin configuration
            return dialog.ToXmlElement();
        }

        /// <summary>
        /// Validation and both job-start hooks share one check, which writes the reason into the
        /// ref message when it fails.
        /// </summary>
        public override bool OnValidate(JobDefinition jd, XmlElement pluginConfig, ref string errorMessage)
        {
            return IsConfigurationValid(pluginConfig, ref errorMessage);
        }

        public override bool OnJobStart(ASContext asContext, XmlElement pluginConfig, ref string stopJobMessage)
        {
            return IsConfigurationValid(pluginConfig, ref stopJobMessage);
        }

        public override bool OnAdminJobStart(JobDefinition jd, XmlElement pluginConfig, ref string stopJobMessage)
        {
            return IsConfigurationValid(pluginConfig, ref stopJobMessage);
        }

        /// <summary>
        /// Rejects a missing configuration first, then one whose ConfigFile is null or empty,
        /// taking the error text from the plugin resources. A whitespace-only path such as " "
        /// passes, and Debug is not checked.
        /// </summary>
        private bool IsConfigurationValid(XmlElement pluginConfig, ref string errorMessage)
        {
            if (pluginConfig == null)
            {
                errorMessage = PluginConstants.Resources.GetString("ConfigurationNotDefined");
                return false;
            }

            // The XmlElement constructor deserializes the element and then copies each public
            // property onto the new instance.
            BmmpPluginData mySettings = new BmmpPluginData(pluginConfig);

            if (mySettings.ConfigFile == null || "" == mySettings.ConfigFile)
            {
                errorMessage = PluginConstants.Resources.GetString("ConfigFileNotDefined");
                return false;
            }
            return true;
        }
    }
}
