using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Class used to encapsulate all relevant SCADA information
    /// needed by the LicensingFacade to validate the 
    /// application's licensed feature set along with its
    /// secure lock entries.
    /// </summary>
    public class SCADALicensingContext : ISCADALicensingContext
    {
        /// <summary>
        /// Construct the SCADA licensing context.
        /// </summary>
        /// <param name="contextSourceLabel">The text intended to be displayed by the labels controls of all the common license message box UI controls.</param>
        /// <param name="applicationDisplayVersion">The version of the SCADA application using the licensing framework.</param>
        /// <param name="parentWindowHandle">The window handle of the SCADA application using the licensing framework.</param>
        /// <param name="licensedFeatureSet">The licensed feature set of the SCADA application.</param>
        /// <param name="messageHandler">The message handler object used to communicate license status messages to the SCADA user.</param>
        public SCADALicensingContext(
                                    string contextSourceLabel,
                                    string applicationDisplayVersion,
                                    int parentWindowHandle,
                                    ILicensedFeatureSet licensedFeatureSet,
                                    IMessageHandler messageHandler)
        {
            // All values are stored as given, with no checks; they cannot be changed after
            // construction.
            ContextSourceLabel = contextSourceLabel;
            ApplicationDisplayVersion = applicationDisplayVersion;
            // The handle is held as an int, as passed by the caller.
            ParentWindowHandle = parentWindowHandle;
            LicensedFeatureSet = licensedFeatureSet;
            MessageHandler = messageHandler;
        }

        /// <summary>
        /// The text intended to be displayed by the labels controls of all the common license message box UI controls.
        /// </summary>
        public string ContextSourceLabel { get; private set; }

        /// <summary>
        /// The version of the SCADA application using the licensing framework.
        /// </summary>
        public string ApplicationDisplayVersion { get; private set; }

        /// <summary>
        /// The window handle of the SCADA application using the licensing framework.
        /// </summary>
        public int ParentWindowHandle { get; private set; }

        /// <summary>
        /// The licensed feature set of the SCADA application.
        /// </summary>
        public ILicensedFeatureSet LicensedFeatureSet { get; private set; }

        /// <summary>
        /// The message handler object used to communicate license status messages to the SCADA user.
        /// </summary>
        public IMessageHandler MessageHandler { get; private set; }
    }
}
