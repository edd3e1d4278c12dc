/*
 * Holds in-memory ProjectWise integration options: the install directory, the enabled,
 * captive-environment and per-model flags, and whether integration can be supported at all.
 * Nothing here is persisted. The enabled flag reads as true only while support is also true. The
 * prompt-association property is derived from the per-model flag rather than stored.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Support
{
	/// <summary>
    /// Options class for ProjectWise Integration.
    /// </summary>
    public class ProjectWiseIntegrationOptions : IProjectWiseIntegrationOptions
    {
        private bool m_ProjectWiseIntegrationEnabled;
        private bool m_CaptiveEnvironmentEnabled;
        private bool m_IntegrationVariesPerModel = false;

        private bool m_CanSupportProjectWiseIntegration = false;

        /// <summary>
        /// Starts as an empty string, so readers see an empty directory and not null until
        /// something is assigned.
        /// </summary>
        private string m_ProjectWiseInstallDirectory = string.Empty;

        public ProjectWiseIntegrationOptions()
        {
        }

		
		#region IProjectWiseIntegrationOptions Members

        public string ProjectWiseInstallationDirectory
        {
            get
            {
                return m_ProjectWiseInstallDirectory;
            }
            set
            {
                m_ProjectWiseInstallDirectory = value;
            }
        }

        public bool ProjectWiseIntegrationEnabled
        {
            get 
            {
                // While support is false, this reports false whatever was stored. If support is
                // switched on later, the stored value shows again.
                if (!m_CanSupportProjectWiseIntegration)
                {
                    return false;
                }
                return m_ProjectWiseIntegrationEnabled; 
            }
            set 
            {
                // Only true is stored, and an assignment of false is ignored. Once set, the stored
                // flag stays true for the life of the object, although the getter can still hide
                // it when support is off.
                if (value == true)
                {
                    m_ProjectWiseIntegrationEnabled = value;
                } 
            }
        }

        public bool CaptiveEnvironmentEnabled
        {
            get { return m_CaptiveEnvironmentEnabled; }
            set { m_CaptiveEnvironmentEnabled = value; }
        }

        public bool IntegrationVariesPerModel
        {
            get { return m_IntegrationVariesPerModel; }
            set { m_IntegrationVariesPerModel = value; }
        }

        public bool ProjectAssociatedStateForPromptsIsNotAssociatedWithAModel
        {
            get
            {
                // Always the opposite of IntegrationVariesPerModel. Because that flag starts
                // false, this starts true.
                return !IntegrationVariesPerModel;
            }
        }

        public bool CanSupportProjectWiseIntegration
        {
            get { return m_CanSupportProjectWiseIntegration; }
            set { m_CanSupportProjectWiseIntegration = value; }
        }

        #endregion
    }
}
