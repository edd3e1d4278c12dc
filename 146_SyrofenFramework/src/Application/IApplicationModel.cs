using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a model for applications.
    /// </summary>
    public interface IApplicationModel
    {
        /// <summary>
        /// Gets an instance of the Syrofen log.
        /// </summary>
        SyrofenLog SyrofenLog { get; }

        /// <summary>
        /// Gets the application context.
        /// </summary>
        IApplicationContext Context { get; }

        /// <summary>
        /// Gets the application description.
        /// </summary>
        IApplicationDescription Description { get; }

        /// <summary>
        /// Context used when writing to storage.
        /// </summary>
        IStorageWriteContext StorageWriteContext { get; }

        /// <summary>
        /// Gets the user interface.
        /// </summary>
        IUserInterface UserInterface { get; }

        /// <summary>
        /// The set of licensed features; it applies when ShouldCheckForLicense is true.
        /// </summary>
        ILicensedFeatureSet LicensedFeatureSet { get; }

        /// <summary>
        /// Set by the Start overload that takes shouldCheckForLicense.
        /// </summary>
        bool ShouldCheckForLicense { get; }

        /// <summary>
        /// Gets boolean value flag indicating whether or not the application supports different drawing styles.
        /// </summary>
        bool SupportsVariousDrawingStyles { get; }

        /// <summary>
        /// Gets boolean value flag indicating whether or not multple windows each with a different active drawing style
        /// can be open at a time.
        /// </summary>
        bool SupportsMultipleViewIndependence { get; }

        bool SupportsFireFlowCalculations { get; }

        bool SupportsDomainElementChangeLogging { get; }

        /// <summary>
        /// Event channels through which application, element, selection and form requests are
        /// broadcast.
        /// </summary>
        ApplicationEventChannel ApplicationEventChannel { get; }

        ElementEventChannel ElementEventChannel { get; }

        ActiveSelectionEventChannel ActiveSelectionEventChannel { get; }

        ShowFormRequestedEventChannel ShowFormRequestedEventChannel { get; }

        /// <summary>
        /// Exit code reported after Stop.
        /// </summary>
        int ExitCode { get; }

        /// <summary>
        /// Starts up the application.
        /// </summary>
        /// <param name="aiui"><see cref="IUserInterface"/> to work with.</param>
        void Start(IUserInterface aiui, IApplicationContext acontext);

        /// <summary>
        /// Starts the application.
        /// </summary>
        /// <param name="aiui">User interface to work with.</param>
        /// <param name="acontext">A context representing the start condition of the application.</param>
        /// <param name="shouldCheckForLicense">Whether or not the version should check for a valid license when it starts up.</param>
        void Start(IUserInterface aiui, IApplicationContext acontext, bool shouldCheckForLicense);

        /// <summary>
        /// Ends the application that Start began.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets the current ActionFactory used by the application.
        /// </summary>
        /// <returns>The current ActionFactory.</returns>
        TActionFactoryType GetActionFactory<TActionFactoryType>()
            where TActionFactoryType : Syrofen.Framework.Support.Actions.ActionFactory;

        /// <summary>
        /// Sets the current ActionFactory used by the application.
        /// </summary>
        void SetActionFactory(Syrofen.Framework.Support.Actions.ActionFactory actionFactory);

    }

}
