namespace Syrofen.Framework.Application
{
    using System;
    using System.Collections.Generic;
    using Syrofen.ConnectClientIntegration;
    using Syrofen.Domain;
    using Syrofen.LicensingFacade;
    using Syrofen.Support.User;

    /// <summary>
    /// Specifies the contract for a licensed feature set.
    /// </summary>
    public interface ILicensedFeatureSet : IDisposable
    {
        /// <summary>
        /// Acquires the license.
        /// </summary>
        LicenseStatus AquireLicense();

        /// <summary>
        /// Starts a desktop project within the license.
        /// </summary>
        void StartDesktopProject(string projectID);

        /// <summary>
        /// Ends the current model within the license.
        /// </summary>
        void Stop();

        /// <summary>
        /// Ends a Connected project that is hosted in the desktop.
        /// </summary>
        void StopConnectedProject();

        /// <summary>
        /// Reports if the current license uses AutoCAD Integration.
        /// </summary>
        /// <returns>
        /// Is AutoCAD license
        /// </returns>
        bool IsAutoCADLicense();

        /// <summary>
        /// Reports if the current license uses ArcGIS Integration.
        /// </summary>
        /// <returns>
        /// Is ArcGIS license
        /// </returns>
        bool IsArcGISLicense();

         /// <summary>
        /// Reports if the current license uses MicroStation Integration.
        /// </summary>
        /// <returns>
        /// Is MicroStation license
        /// </returns>
        bool IsMicroStationLicense();

        /// <summary>
        /// Reports if the current license uses a special capacity license.
        /// </summary>
        /// <returns></returns>
        bool IsSpecialLicense();

        /// <summary>
        /// Starts feature tracking. If feature tracking has already been started and StopFeatureTracking has not been invoked prior to invoking this functiom, True will be returned.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="featureID">The feature identifier.</param>
        /// <returns></returns>
        bool StartFeatureTracking(IProject project, Guid featureID);
        /// <summary>
        /// This overload also attaches key and value user data to the tracked feature.
        /// </summary>
        bool StartFeatureTracking(IProject project, Guid featureID, IDictionary<string, string> featureUserDataMap);

        /// <summary>
        /// Stops the feature tracking.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="featureID">The feature identifier.</param>
        /// <returns></returns>
        bool StopFeatureTracking(IProject project, Guid featureID);

        /// <summary>
        /// Tracks the platform.
        /// </summary>
        void TrackPlatform();

        /// <summary>
        /// Begeins the feature tracking sequence.
        /// </summary>
        void BeginFeatureTracking();

        /// <summary>
        /// Marks the specified feature within feature tracking sequence.
        /// </summary>
        /// <param name="featureID">The feature identifier.</param>
        /// <returns></returns>
        bool FeatureTrackingMark(Guid featureID);

        /// <summary>
        /// This overload attaches a whole key and value map to the mark, not just a single pair.
        /// </summary>
        bool FeatureTrackingMark(Guid featureID, IDictionary<string, string> featureUserDataMap);

        /// <summary>
        /// Stores the arbitrary data to the specified feature within feature tracking sequence.
        /// </summary>
        /// <param name="featureID">The feature identifier.</param>
        /// <param name="dataKey">The data key.</param>
        /// <param name="dataValue">The data value.</param>
        /// <returns></returns>
        bool FeatureTrackingMark(Guid featureID, string dataKey, string dataValue);

        /// <summary>
        /// Ignores the feature tracking mark for the current sequence. The mark will not be submitted to CONNECT.
        /// </summary>
        void IgnoreFeatureTrackingMark();

        /// <summary>
        /// Ends the feature tracking sequence.
        /// </summary>
        void EndFeatureTracking();

        /// <summary>
        /// Checks if printing is enabled under the current license.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <returns></returns>
        bool IsPrintingEnabled(IMessageHandler messageHandler);

        /// <summary>
        /// Checks if analysis is enabled under the current license.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="ModelSize">Size of the model.</param>
        /// <param name="scenario">The scenario.</param>
        /// <param name="EngineType">Type of the engine.</param>
        /// <returns></returns>
        bool IsAnalysisEnabled(IMessageHandler messageHandler, int ModelSize, IScenario scenario, int EngineType);

        /// <summary>
        /// Checks if the project can be edited or saved under the current license.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <returns></returns>
        bool AllowSave(IMessageHandler messageHandler);

        /// <summary>
        /// Checks if copy-to-clipboard is enabled under the current license.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <returns></returns>
        bool AllowCopyToClipboard(IMessageHandler messageHandler);

        /// <summary>
        /// Gets the license status of the currently active license.
        /// </summary>
        /// <returns></returns>
        LicenseStatus GetLicenseStatus();

        /// <summary>
        /// Get the license object for the currently active license.
        /// </summary>
        /// <returns></returns>
        License GetActiveLicense();

        /// <summary>
        /// Gets the CONNECT Client object for the currently active license.
        /// </summary>
        /// <returns></returns>
        ConnectClient GetActiveCONNECTClient();

        /// <summary>
        /// Returns the product's own map key; the user options choose between this key and a
        /// user-supplied one.
        /// </summary>
        string GetProductBingMapKey();

        /// <summary>
        /// Tells whether the cloud services are reachable under the current licence.
        /// </summary>
        bool IsBentleyCloudServicesAvailable();

        /// <summary>
        /// Repeats several members of ILicensedApplicationModel so they can be read straight from
        /// the feature set.
        /// </summary>
        int ModelSizeLimit { get; }

        string RegisteredUser { get; }
        string RegisteredCompany { get; }

        string ExpirationDate { get; }
        /// <summary>
        /// DisplaySize, DaysUntilDisabled and the other display members are strings meant for
        /// showing to the user, not for calculation.
        /// </summary>
        string DisplaySize { get; }

        /// <summary>
        /// Tells whether the licence is currently checked out.
        /// </summary>
        bool IsCheckedOut { get; }
        string DisplayLicenseType { get; }
        string LicenseStatusString { get; }
        string SpecialLicenseString { get; }
        string DaysUntilDisabled { get; }
    }
}
