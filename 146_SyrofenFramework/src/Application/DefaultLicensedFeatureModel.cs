using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.LicensingFacade;
using Syrofen.ConnectClientIntegration;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Pretends to always grant rights and licenses.
    /// </summary>
    public class DefaultLicensedFeatureModel : ILicensedFeatureSet, IDisposable
    {
        private int m_intWindowOwner;

        private bool m_boolShouldCheckForLicense;

        private string m_stringExceedLicenseKey;

        private bool m_isDisposed;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DefaultLicensedFeatureModel(int windowOwner, IProject emptyProject, bool shouldCheckForLicense)
        {
            m_intWindowOwner = windowOwner;
            EmptyProject = emptyProject;
            Guid emptyGuid = Guid.Empty;
            // Both this and NullProject hold the string form of Guid.Empty, so the two compare
            // equal until a derived class changes this one.
            CurrentConnectProject = emptyGuid.ToString();
            ConnectedDesktopProject = false;
            m_boolShouldCheckForLicense = shouldCheckForLicense;
            // Kept as a settable virtual property so derived models can supply a different key.
            ExceedLicenseKey = "hfa.regExceededNumberOfPipesWithParams";
            m_isDisposed = false;
        }

        #region Properties

        /// <summary>
        /// The License Exceed Key for the Model.
        /// </summary>
        public virtual string ExceedLicenseKey
        {
            get
            {
                return m_stringExceedLicenseKey;
            }
            set
            {
                m_stringExceedLicenseKey = value;
            }
        }

        /// <summary>
        /// The Size That Exceeds the License.
        /// </summary>
        public virtual int ModelSizeLimit
        {
            // Int32.MaxValue means no model size ever exceeds the limit.
            get
            {
                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Property: Register User
        /// </summary>
        public virtual string RegisteredUser
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Registered Company
        /// </summary>
        public virtual string RegisteredCompany
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Registered City
        /// </summary>
        public virtual string RegisteredCity
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Registered State
        /// </summary>
        public virtual string RegisteredState
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Last Error
        /// </summary>
        public virtual int LastError
        {
            get { return 0; }
        }

        /// <summary>
        /// Property: Serial Number
        /// </summary>
        public virtual string SerialNumber
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Activation Key
        /// </summary>
        public virtual string ActivationKey
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: SELECT Server
        /// </summary>
        public virtual string SELECTServerName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Site Id
        /// </summary>
        public virtual string SiteId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: Expiration Date
        /// </summary>
        public virtual string ExpirationDate
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: IsCheckedOut
        /// </summary>
        public virtual bool IsCheckedOut
        {
            get { return false; }
        }

        /// <summary>
        /// Property: DisplayLicenseType
        /// </summary>
        public virtual string DisplayLicenseType
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: DisplaySize
        /// </summary>
        public virtual string DisplaySize
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: LicenseStatusString
        /// </summary>
        public virtual string LicenseStatusString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property: SpecialLicenseString
        /// </summary>
        public virtual string SpecialLicenseString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the number of days remaining before the license is disabled.
        /// </summary>
        public virtual string DaysUntilDisabled
        {
            get { return string.Empty; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Acquires a license; always reports a valid license.
        /// </summary>
        public virtual LicenseStatus AquireLicense()
        {
            return LicenseStatus.OK;
        }

        /// <summary>
        /// Begin feature tracking.
        /// </summary>
        public virtual void StartDesktopProject(string projectID)
        {

        }

        public virtual void Stop()
        {
        }

        /// <summary>
        /// Stop feature tracking on the CONNECT Project after all tracking is done.
        /// </summary>
        public virtual void StopConnectedProject()
        {
        }

        /// <summary>
        /// Does user have rights to use the software under AutoCAD constraints?
        /// </summary>
        /// <returns>True if the user has the rights to AutoCAD based access to the software.</returns>
        public virtual bool IsAutoCADLicense()
        {
            // The platform checks in this class always grant access, so no host platform is ever
            // refused.
            return true;
        }

        /// <summary>
        /// Does user have rights to use the software under ArcGIS constraints?
        /// </summary>
        /// <returns>True if the user has the rights to ArcGIS based access to the software.</returns>
        public virtual bool IsArcGISLicense()
        {
            return true;
        }

        /// <summary>
        /// Does user have rights to use the software under MicroStation constraints?
        /// </summary>
        /// <returns>True if the user has the rights to MicroStation based access to the software.</returns>
        public virtual bool IsMicroStationLicense()
        {
            return true;
        }

        /// <summary>
        /// Does the user have more than the normal platform licenses?
        /// </summary>
        /// <returns>True if the user has a special license.</returns>
        public virtual bool IsSpecialLicense()
        {
            // The only platform check that reports false, since this model holds no special
            // license.
            return false;
        }

        /// <summary>
        /// Adds the specified feature to the platform wide CONNECT feature tracking record.
        /// </summary>
        public virtual bool FeatureTrackingMark(Guid featureID)
        {
            return false;
        }

        public virtual bool FeatureTrackingMark(Guid featureID, IDictionary<string, string> featureUserDataMap)
        {
            return false;
        }

        public virtual bool FeatureTrackingMark(Guid featureID, string userKey, string userValue)
        {
            return false;
        }

        /// <summary>
        /// Adds the specified feature to the project's CONNECT feature tracking record.
        /// </summary>
        public virtual bool StartFeatureTracking(IProject project, Guid featureID)
        {
            return false;
        }

        /// <summary>
        /// Adds the specified feature to the project's CONNECT feature tracking record.
        /// </summary>
        public virtual bool StartFeatureTracking(IProject project, Guid featureID, IDictionary<string, string> featureUserDataMap)
        {
            return false;
        }

        /// <summary>
        /// Stops tracking the specified feature.
        /// </summary>
        public virtual bool StopFeatureTracking(IProject project, Guid featureID)
        {
            return false;
        }

        public virtual void DisposeCONNECTClient()
        {
        }

        public virtual bool StopFeatureTracking(int instanceID)
        {
            return false;
        }

        /// <summary>
        /// Is the User allowed to Print?
        /// </summary>
        public virtual bool IsPrintingEnabled(IMessageHandler messageHandler)
        {
            // Printing, analysis, saving and clipboard copying are always allowed, and the message
            // handler is never written to.
            return true;
        }

        /// <summary>
        /// Can the user gain analysis rights?
        /// </summary>
        ///	<param name="messageHandler">The user interface to write messages to the user.</param>
        /// <param name="ModelSize">The size of the model.</param>
        /// <param name="scenario">The scenario being checked (Holdover from PWN).</param>
        /// <param name="EngineType">The Engine Type (Holdover from PWN).</param>
        public virtual bool IsAnalysisEnabled(IMessageHandler messageHandler, int ModelSize, IScenario scenario, int EngineType)
        {
            // Model size, scenario and engine type are ignored; no size limit applies.
            return true;
        }

        /// <summary>
        /// Can the user save?
        /// </summary>
        public virtual bool AllowSave(IMessageHandler messageHandler)
        {
            return true;
        }

        /// <summary>
        /// Can the user copy to the clipboard?
        /// </summary>
        public virtual bool AllowCopyToClipboard(IMessageHandler messageHandler)
        {
            return true;
        }

        /// <summary>
        /// Gets the license staus.
        /// </summary>
        public virtual LicenseStatus GetLicenseStatus()
        {
            // This cast yields a value outside the named LicenseStatus members unless the enum
            // defines -999, so callers should not expect LicenseValid here even though
            // AquireLicense returns it.
            return (LicenseStatus)(-999);
        }

        /// <summary>
        /// Gets the active license.
        /// </summary>
        public virtual License GetActiveLicense()
        {
            // No license object exists, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Gets the active CONNECT Client.
        /// </summary>
        public virtual ConnectClient GetActiveCONNECTClient()
        {
            // No CONNECT client is created, so this is always null.
            return null;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public virtual bool IsBentleyCloudServicesAvailable()
        {
            // Cloud services are never reported as available.
            return false;
        }

        /// <summary>
        /// Tracks the overall product platform.
        /// </summary>
        public virtual void TrackPlatform()
        {
        }

        public virtual void BeginFeatureTracking()
        {

        }

        public virtual void IgnoreFeatureTrackingMark()
        {

        }

        /// <summary>
        /// Re-enables platform feature tracking.
        /// </summary>
        public virtual void EndFeatureTracking()
        {
            
        }

        /// <summary>
        /// Returns an empty key, so no map key is ever supplied by this model.
        /// </summary>
        public virtual string GetProductBingMapKey()
        {
            return string.Empty;
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// Gets or sets the window owner.
        /// </summary>
        protected int WindowOwner
        {
            get
            {
                return m_intWindowOwner;
            }
            set
            {
                m_intWindowOwner = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [should check for license].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [should check for license]; otherwise, <c>false</c>.
        /// </value>
        protected bool ShouldCheckForLicense
        {
            get
            {
                return m_boolShouldCheckForLicense;
            }
            set
            {
                m_boolShouldCheckForLicense = value;
            }
        }

        /// <summary>
        /// Gets or sets the empty project.
        /// </summary>
        protected IProject EmptyProject { get; private set; }

        /// <summary>
        /// Gets or sets the current CONNECT project.
        /// </summary>
        protected string CurrentConnectProject { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating whether the project is being tracked.
        /// </summary>
        protected bool ConnectedDesktopProject { get; set; }

        /// <summary>
        /// Gets the null project.
        /// </summary>
        protected string NullProject
        {
            // Built fresh on each read from Guid.Empty, so the value never changes.
            get
            {
                Guid nullGuid = Guid.Empty;
                return nullGuid.ToString();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the licensed feature model.
        /// </summary>
        public void Dispose()
        {
            // Has no finalizer and holds no unmanaged resources, so SuppressFinalize is not
            // called.
            Dispose(true);
        }

        /// <summary>
        /// Dispose method to cleanup unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                m_isDisposed = true;
            }
        }

        #endregion
    }
}
