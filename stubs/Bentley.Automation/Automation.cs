// Stand-in for the maker's Automation Services / iModel Composition Server SDK (Bentley.Automation):
// the members 045 uses. Jobs, job configurations and contexts are plain data that the caller (the
// job processor, here a test) fills in; a PowerPlatform message collects its key-ins, key-in
// injections and environment variables in order. No job server or CAD host runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Bentley.Applications.iModel;
using Bentley.Automation.Configuration;
using Bentley.Automation.iCS;
using Bentley.Automation.JobConfiguration;
using Bentley.Automation.Messaging;

namespace Bentley.Automation
{
    public static class ASConstants
    {
        /// <summary>The job type of i-model (iCS) jobs.</summary>
        public static readonly Guid IModelJobTypeGuid = new Guid("5B3A6E1C-6F44-4B0C-9C25-2D8E3C3F7A10");
    }

    /// <summary>The running job handed to a plug-in.</summary>
    public class ASContext
    {
        public JobDefinition JobDefinition { get; set; }
    }

    /// <summary>A document the job's source depends on.</summary>
    public class DocumentInfo
    {
        public string FileName { get; set; }
    }
}

namespace Bentley.Automation.Configuration
{
    /// <summary>A service a plug-in needs the server to run.</summary>
    public class ASService
    {
        public string Name { get; set; }
    }
}

namespace Bentley.Automation.JobConfiguration
{
    public class JobType
    {
        public Guid JobTypeGuid { get; set; }
    }

    public class JobDefinition
    {
        public JobDefinition()
        {
            JobType = new JobType();
        }

        public string Name { get; set; }
        public JobType JobType { get; set; }
    }
}

namespace Bentley.Automation.iCS
{
    public enum IntermediateFileAction
    {
        Delete,
        Keep
    }

    /// <summary>The iCS settings of a job.</summary>
    public class ICSJobConfig
    {
        public IntermediateFileAction IntermediateFileAction { get; set; }

        /// <summary>True when the job makes a package (container) i-model.</summary>
        public bool ContainerJob { get; set; }

        public bool IsContainerJob()
        {
            return ContainerJob;
        }
    }
}

namespace Bentley.Automation.Messaging
{
    /// <summary>A key-in inject: a key-in file run with message variables substituted.</summary>
    public class KeyinInject
    {
        public KeyinInject(Dictionary<string, string> messageVariables, string keyinFile)
        {
            MessageVariables = messageVariables;
            KeyinFile = keyinFile;
        }

        public Dictionary<string, string> MessageVariables { get; private set; }
        public string KeyinFile { get; private set; }
    }

    /// <summary>
    /// The instruction sent to the CAD automation service: its steps (key-ins and key-in injects)
    /// run in the order added; environment variables are set before they run.
    /// </summary>
    public class PowerPlatformMessage
    {
        private readonly List<object> m_steps = new List<object>();
        private readonly Dictionary<string, string> m_environment = new Dictionary<string, string>();

        public void AddKeyin(string keyin)
        {
            m_steps.Add(keyin);
        }

        public void AddKeyinInject(Dictionary<string, string> messageVariables, string keyinFile)
        {
            m_steps.Add(new KeyinInject(messageVariables, keyinFile));
        }

        public void AddSystemEnvironmentVariables(Hashtable pairs)
        {
            foreach (DictionaryEntry pair in pairs)
                m_environment[(string)pair.Key] = (string)pair.Value;
        }

        /// <summary>Key-ins (strings) and injects (KeyinInject), in order.</summary>
        public IList<object> Steps
        {
            get { return m_steps.AsReadOnly(); }
        }

        public IDictionary<string, string> EnvironmentVariables
        {
            get { return m_environment; }
        }
    }
}

namespace Bentley.Automation.Extensions
{
    /// <summary>
    /// Base of an application plug-in that takes part in jobs: the job processor asks it whether it
    /// takes part, validates its settings and asks it for the CAD instruction of an i-model job.
    /// </summary>
    public abstract class ASApplicationPlugin
    {
        protected ASApplicationPlugin(string name, Guid guid, string description)
        {
            Name = name;
            Guid = guid;
            Description = description;
        }

        public string Name { get; private set; }
        public Guid Guid { get; private set; }
        public string Description { get; private set; }

        public virtual bool WouldLikeToParticipate(JobDefinition jd)
        {
            return false;
        }

        public virtual bool MustBeAddedToiCSJobForThisApplication(JobDefinition jd)
        {
            return false;
        }

        public virtual void CreateDgnDBiModel(JobDefinition jd, ICSJobConfig iCSJobConfig, XmlElement pluginConfig, string srcFile,
            string packageFile, string dgnDbFile, DocumentInfo[] depDocs)
        {
        }

        public virtual void CreateiModelPowerPlatformInstruction(ref PowerPlatformMessage powerPlatformMessage, JobDefinition jd,
            ICSJobConfig iCSJobConfig, XmlElement pluginConfig, string srcFile, bool isForceRepublish, string packageFile,
            PackageProtection packageProtection, string dgnDbFile, DocumentInfo[] depDocs, string rasterPointCloudOptions)
        {
        }

        public virtual string PowerPlatormApplicationNameUsedInRegistry
        {
            get { return null; }
        }

        public virtual XmlElement OnSetProperties(JobDefinition jd, XmlElement pluginConfig, IWin32Window owner)
        {
            return pluginConfig;
        }

        public virtual bool OnValidate(JobDefinition jd, XmlElement pluginConfig, ref string errorMessage)
        {
            return true;
        }

        public virtual bool OnJobStart(ASContext asContext, XmlElement pluginConfig, ref string stopJobMessage)
        {
            return true;
        }

        public virtual bool OnAdminJobStart(JobDefinition jd, XmlElement pluginConfig, ref string stopJobMessage)
        {
            return true;
        }
    }
}

namespace Bentley.Automation.Extension.Configurator
{
    /// <summary>Base of a plug-in's install-time configurator.</summary>
    public abstract class ASConfigurator
    {
        protected ASConfigurator(string name, Guid guid, string description)
        {
            Name = name;
            Guid = guid;
            Description = description;
        }

        public string Name { get; private set; }
        public Guid Guid { get; private set; }
        public string Description { get; private set; }

        public abstract IEnumerable<ASService> RequiredServices { get; }
        public abstract bool DoesPlatformMeetRequirements(ref string errorMessage);
        public abstract bool ShouldLaunchLicenseWizard { get; }
        public abstract bool OnAfterPluginCopiedToExtDir(string extDir);
        public abstract bool OnAfterPluginDeletedFromExtDir(string extDir);
    }
}

namespace NORLANIA.Automation
{
    public static class ASLog
    {
        public static class Namespaces
        {
            public const string JobBuilder = "JobBuilder";
        }
    }
}

namespace NORLANIA.Orchestration.Utility
{
    /// <summary>The automation log: entries go to the trace, prefixed with their namespace.</summary>
    public class Log
    {
        public static readonly Log Ref = new Log();

        public void Info(string logNamespace, string message)
        {
            System.Diagnostics.Trace.WriteLine("[" + logNamespace + "] " + message);
        }
    }
}
