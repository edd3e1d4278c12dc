using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// The project's main business model used to implement the application.
    /// This class is typically referenced (via the <see cref="IApplicationModel"/> interface)
    ///  by an IUserInterface in order to implement its functionality.
    /// 
    /// Only one ApplicationModel can exist within an application.
    /// 
    /// singleton
    ///     context
    ///     log? Log maker? LogHandler?
    ///     UserOptions
    ///     WindowController
    ///     Environment Manager?
    ///     keep last project visual state
    ///     ApplicationDescription
    /// 
    /// </summary>
    public abstract class ApplicationModelBase : IApplicationModel
    {
        #region IApplicationModel Members

        /// <summary>
        ///     Invokes one-time startup actions.  You can derive from this method
        ///     to do your own setup if desired.
        ///     This overload of Start uses the default parameter for shouldCheckForLicence
        ///     This means that for testing purposes you must use the below overload
        ///      and pass it in a value of false so it does not check for a license
        /// </summary>
        public void Start(IUserInterface aiui, IApplicationContext acontext)
        {
            // Always checks the license; tests must call the three-argument overload with false.
            this.Start(aiui, acontext, true);
        }

        /// <summary>
        ///     Invokes one-time startup actions.  You can derive from this method
        ///     to do your own setup if desired.
        /// </summary>
        public void Start(IUserInterface aiui, IApplicationContext acontext, bool shouldCheckForLicense)
        {
            // Must be set before CheckRegistration, which reads it when the licensed feature set
            // is first created.
            this.ShouldCheckForLicense = shouldCheckForLicense;
            SetUserInterface(aiui);
            m_iapplicationcontext = acontext;
            // The log is created before any startup logging so LogStart and the assembly load
            // logger have a target.
            InitializeLog();
            LogStart();
            
            // Make sure any external assemblies loaded are logged in the SyrofenLog.
            AssemblyLoadLogger.Register(SyrofenLog);
            
            // Both checks must pass; otherwise no library connection, no start events and no UI,
            // and the exit code becomes 1.
            if (CheckEnvironment() && CheckRegistration())
            {
                // A failure to open the engineering library is only traced; startup carries on
                // without it.
                try
                {
                    EngineeringLibraryService.ConnectionType = DomainApplicationModel.GetDataSourceConnectionType();
                    EngineeringLibraryService.Open();
                }
                catch(Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "Start", ex);
                }

                PostStart();
                OnApplicationStarted();
                // The user interface opens only when argument processing reports success;
                // otherwise Start returns with the exit code unchanged.
                if (ProcessArguments(Arguments))
                {
                    StartUserInterface(aiui, acontext);
                }
            }
            else
            {
                //If the environment fails to check out, just shut down the application,
                //this prevents an application from opening when it is in a messed up state.
                SetExitCode(1);
            }
        }

        /// <summary>
        ///     Invokes any actions required when shutting down the application.
        ///     You can derive from this method to add your own taredown actions
        ///     that should occur when the application closes.
        /// </summary>
        public virtual void Stop()
        {
            // Listeners are told before the library closes and the log is disposed, so they can
            // still use both.
            OnApplicationStopped();
            EngineeringLibraryService.Close();
            LogExit();
            ResetLog();
        }

        #endregion


        #region ProjectApplicationBase Members

        /// <summary>
        ///     Returns the application context.
        /// </summary>
        public IApplicationContext Context
        {
            get { return m_iapplicationcontext; }
        }

        private ActiveSelectionEventChannel m_activeSelectionEventChannel = new ActiveSelectionEventChannel();
        /// <summary>
        ///     Returns the AvtiveSelectionEventChannel
        /// </summary>
        public virtual ActiveSelectionEventChannel ActiveSelectionEventChannel
        {
            get { return m_activeSelectionEventChannel; }
        }

        private ApplicationEventChannel m_applicationeventchannel = new ApplicationEventChannel();

        /// <summary>
        ///     Returns the ApplicationEventChannel
        /// </summary>
        public virtual ApplicationEventChannel ApplicationEventChannel
        {
            get { return m_applicationeventchannel; }
        }
        private ShowFormRequestedEventChannel m_showFormRequestedEventChannel = new ShowFormRequestedEventChannel();
        /// <summary>
        ///     Returns the ShowFormRequestedEventChannel
        /// </summary>
        public virtual ShowFormRequestedEventChannel ShowFormRequestedEventChannel
        {
            get { return m_showFormRequestedEventChannel; }
        }

        /// <summary>
        ///     Returns the ElementFormRequestedEventChannel
        /// </summary>
        public virtual ElementEventChannel ElementEventChannel
        {
            // Null in this base class; callers must handle a missing channel unless a derived
            // class supplies one.
            get { return null; }
        }

        /// <summary>
        /// Returns the GUID used to track the model file size as a licensed feature.
        /// </summary>
        public virtual Guid LicensedModelSizeFeatureTrackingGuid
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        ///     Accessor for exit code to return to operating system
        /// </summary>
        public int ExitCode
        {
            get { return m_intExit; }
        }

        private int m_intExit;

        /// <summary>
        ///     Accessor for SyrofenLog.
        /// </summary>
        public SyrofenLog SyrofenLog
        {
            get { return m_syrofenlog; }
        }

        /// <summary>
        /// Get a write context for Model Builder objects.
        /// </summary>
        public IStorageWriteContext StorageWriteContext
        {
            // A new context on each read, built from the description's product code, version and
            // registration number.
            get { return new StorageWriteContext(Description.HmiProduct, Description.Version, RegistrationNumber); }
        }

        /// <summary>
        /// Get user interface's notification manager.
        /// </summary>
        public IUserInterface UserInterface
        {
            get { return m_iuserinterface; }
        }

        /// <summary>
        ///     Accessor for the ApplicationModel's licensed feature set.
        /// </summary>
        public ILicensedFeatureSet LicensedFeatureSet
        {
            // Created lazily on first use; the license check is skipped while tests run or when
            // ShouldCheckForLicense is false, and that choice is fixed once the model exists.
            get { if (m_licensedFeatureModel == null)
                    {

                        m_licensedFeatureModel = this.NewLicensedFeatureModel(
                    !TestUnitPermission.IsTestUnitRunning() && this.ShouldCheckForLicense);
                    }
                    return this.m_licensedFeatureModel;
            }
        }

        /// <summary>
        ///     Creates the licensed feature model used by this application.
        /// </summary>
        protected virtual DefaultLicensedFeatureModel NewLicensedFeatureModel(bool shouldCheckForLicense)
        {
            return new DefaultLicensedFeatureModel(WindowOwner, EmptyProject, shouldCheckForLicense);
        }

         /// <summary>
        ///     Accessor for shouldCheckForLicense (which will be true by default)
        /// </summary>
        public bool ShouldCheckForLicense 
        {
            get
            {
                return this.m_shouldCheckForLicense;
            }
            protected set
            {
                this.m_shouldCheckForLicense = value;
            }
        }
        
        private bool m_shouldCheckForLicense = true;
        /// <summary>
        ///     (Default is false unless overriden by a derived class)
        ///     Determines whether the framework should log each model element change that occurs during application use.
        ///     This option is useful for debugging, but can negatively impact performance and slow down the application.
        /// </summary>
        public virtual bool SupportsDomainElementChangeLogging
        {
            get { return false; }
        }

        /// <summary>
        ///     Used to determine if fireflow functionality should be supported. This is temporarily stopping zero-length apps 
        ///     from being able to compute.
        /// </summary>
        public virtual bool SupportsFireFlowCalculations
        {
            get { return false; }
        }

        #endregion

        #region Model Logging

        #region New for Hygeia

        /// <summary>
        ///     Derived classes can override this method to insert their own post startup code.
        /// </summary>
        protected virtual void PostStart()
        {
        }

        /// <summary>
        ///     Creates the SyrofenLog for this model
        /// </summary>
        protected virtual void InitializeLog()
        {
            //TestingHack:  Tests fail to dispose of their own log, causing a test failure.  Creation is okay, as it truncates the log.
            m_syrofenlog = new SyrofenLog(LogFilePath);
        }

        /// <summary>
        /// Initializes Culture info based on 
        /// AppSettings.Get("Framework.Culture")
        /// </summary>
        protected virtual void InitializeCulture()
        {
            string sCulture = null;
            string sKey = "Framework.Culture";
            // The reader is used only when the key is present, so a missing setting never throws
            // here.
            if (ConfigurationManager.AppSettings.Get(sKey) != null)
            {
                AppSettingsReader arReader = new AppSettingsReader();
                sCulture = (string)arReader.GetValue(sKey, typeof(string));
            }
            // A blank or invalid culture name leaves the thread culture unchanged; an invalid one
            // is swallowed silently.
            if (!StringLibrary.IsBlank(sCulture))
            {
                CultureInfo cultureinfo = null;
                try
                {
                    cultureinfo = new CultureInfo(sCulture);
                }
                catch (Exception)
                {
                    // Be safe and catch general exception
                    // since there might be some other exceptions
                    // that are not spec'd in the documentation
                }

                if (cultureinfo != null)
                {
                    // Only the UI culture is changed, which drives localized text; number and date
                    // formatting keep the thread's current culture.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = cultureinfo;
                    TraceLibrary.WriteLine(HmTraceLevel.Debug1, string.Format("UICulture set in the config file to '{0}'", cultureinfo));
                }
            }
        }

        /// <summary>
        /// Hygeia only -- allow the user to specify the culture we run
        /// in -- primarily to test cultures on retail/english.
        /// Derived classes can add their own assemblies that will get loaded
        /// on a TextManagerAssemblyLoading notification by derving and overriding
        /// HandleTextManagerAssemblyLoading
        /// </summary>
        protected void InitializeTextManager()
        {
            TextManager.TextManagerAssemblyLoading +=
              new TextManagerAssemblyLoadingDelegate(HandleTextManagerAssemblyLoading);
        }

        /// <summary>
        ///     Called when the TextManager loads its assemblies.
        /// </summary>
        protected virtual void HandleTextManagerAssemblyLoading(TextManagerEventArgs e)
        {
        }

        /// <summary>
        ///     Return the log file path. This method may return an error if the Local Application Data path cannot be determined.
        /// </summary>
        protected virtual string LogFilePath
        {
            get
            {
                // The bare file name is used, relative to the working directory, when the settings
                // folder is null or cannot be determined.
                string sFile = Description.ApplicationName + SyrofenLog.LOG_FILE_EXTENSION;

                string sLogFilePath;

                try
                {
                    string sPath = Description.LocalUserSettingsDirectory;
                    if (sPath != null)
                    {
                        sLogFilePath = Path.Combine(sPath, sFile);
                    }
                    else
                    {
                        sLogFilePath = sFile;
                    }
                }
                catch
                {
                    sLogFilePath = sFile;
                }

                return sLogFilePath;
            }
        }
        #endregion
        #region GUI/Console Derived from old BentleyHmiModel

        /// <summary>
        /// Save critical application startup info in the trace log.
        /// </summary>
        protected virtual void LogStart()
        {
            // The cast goes through ILabeled because Label is read through that interface here.
            TraceLibrary.WriteTimeStampLine(HmTraceLevel.Debug1, ((ILabeled)Description).Label + " [" + Description.DisplayVersion + "]");
            TraceLibrary.WriteTimeStampLine(HmTraceLevel.Debug1, "Operating System:  " + Environment.OSVersion.ToString());
        }

        /// <summary>
        ///     Log the standard directories.
        /// </summary>
        protected void DumpStandardDirectories()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "AppFilesDirectory = " + Description.AppFilesDirectory);
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "CommonApplicationSettingsDirectory = " + Description.CommonApplicationSettingsDirectory);
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "CommonSettingsDirectory = " + Description.CommonSettingsDirectory);
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "LocalUserSettingsDirectory = " + Description.LocalUserSettingsDirectory);
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "UserDocumentsDirectory = " + Description.UserDocumentsDirectory);
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "RoamingUserSettingsDirectory = " + Description.RoamingUserSettingsDirectory);
        }

        /// <summary>
        /// Conditionally check for running on the right platform, version, build, and/or the
        /// existence of a minumum supported install version.
        /// The default is to always return success.
        /// </summary>
        /// <returns>true on success</returns>
        protected bool CheckEnvironment()
        {
            return true;
        }

        /// <summary>
        /// Logs the active license, if any.
        /// </summary>
        /// <returns>true if the registration is valid.</returns>
        protected virtual bool CheckRegistration()
        {
            // Forces creation of the feature set even when no license is logged below.
            this.LicensedFeatureSet.GetType();
            // Only logs the active license; the method returns true whether or not a license is
            // found.
            if (!TestUnitPermission.IsTestUnitRunning() && this.ShouldCheckForLicense && this.LicensedFeatureSet != null 
                && this.LicensedFeatureSet.GetActiveLicense() != null)
            {
                License license = this.LicensedFeatureSet.GetActiveLicense();
                if (license != null)
                {
                    // Feature licenses add the feature string to the logged line.
                    if (license.Product.OffersFeatures)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug1, String.Format("License:  {0}, {1}, {2}, {3}, {4}", license.Product.Label, license.Product.PlatformType, license.FeatureString, license.Product.Architecture, license.Product.Version));                            
                    }
                    else
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug1, String.Format("License:  {0}, {1}, {2}, {3}",license.Product.Label,license.Product.PlatformType,license.Product.Architecture,license.Product.Version));                            
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Log the exit of the application.
        /// </summary>
        protected virtual void LogExit()
        {
            TraceLibrary.WriteTimeStampLine(HmTraceLevel.Debug1, "Exit.");
        }

        /// <summary>
        /// Process any arguments provided to Start()
        /// </summary>
        /// <param name="args"></param>
        /// <returns>true on success.</returns>
        protected virtual bool ProcessArguments(object[] args)
        {
            return true;
        }

        /// <summary>
        /// Return the registration number of this application.
        /// </summary>
        protected virtual string RegistrationNumber
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Initializes and runs the user interface.
        /// </summary>
        /// <param name="aiui">user interface to start</param>
        /// <param name="aoContext">object from user interface to start</param>
        protected virtual void StartUserInterface(IUserInterface aiui, object aoContext)
        {
            // A null user interface is allowed and simply not opened.
            if (aiui != null)
            {
                aiui.Open(Context);
            }
        }

        #endregion

        #endregion

        #region ApplicationModel Members
        #region Application Properties

        /// <summary>
        /// The window owner of your application (process).
        /// </summary>
        public int WindowOwner
        {
            get { return m_intWindowOwner; }
            set { m_intWindowOwner = value; }
        }
        private int m_intWindowOwner;
        #endregion
        /// <summary>
        ///     Accessor for the ApplicationDescription of this ProjectApplicationModelBase.
        /// </summary>
        public abstract IApplicationDescription Description
        {
            get;
        }


        #endregion
        #region Helper Methods

        /// <summary>
        ///     The arguments passed to the constructor.
        /// </summary>
        protected object[] Arguments
        {
            get
            {
                return m_rgobjectArgument;
            }
        }
        /// <summary>
        ///     Raises the ApplicationStarted event.
        /// </summary>
        protected void OnApplicationStarted()
        {
            // These are static events, so handlers stay attached across instances and see every
            // model's start and stop.
            if (ApplicationStarted != null)
            {
                ApplicationStarted(this, EventArgs.Empty);
            }
        }
        /// <summary>
        ///     Raises the ApplicationStopped event.
        /// </summary>
        protected void OnApplicationStopped()
        {
            if (ApplicationStopped != null)
            {
                ApplicationStopped(this, EventArgs.Empty);
            }
        }
        /// <summary>
        ///     Clear out unmanaged resources
        /// </summary>
        protected void ResetLog()
        {
            // Disposes and clears the log so a later Stop or ResetLog does nothing more.
            if (SyrofenLog != null)
            {
                SyrofenLog.Dispose();
                m_syrofenlog = null;
            }
        }

        #endregion

        #region Events used by Hygeia/TS Tools
        /// <summary>
        ///     Occurs when the application has started.
        /// </summary>
        public static event EventHandler ApplicationStarted;



        /// <summary>
        ///     Occurs when the application is stopping.
        /// </summary>
        public static event EventHandler ApplicationStopped;
        #endregion Events

        #region Members

        private IApplicationContext m_iapplicationcontext;
        private IUserInterface m_iuserinterface;
        private SyrofenLog m_syrofenlog;
        private Object[] m_rgobjectArgument;

        private DefaultLicensedFeatureModel m_licensedFeatureModel;

        private ActionFactory m_actionFactory;

        #endregion Members

        #region Constructors

        /// <summary>
        ///     Constructor for the ApplicationModelBase, which executes startup tasks
        /// </summary>
        /// <param name="args"></param>
        /// <remarks>The architecture for this project partially follows the DIMA architecture,
        /// as discussed in MVP-based architecture discussions available from The Syrofen Wiki.
        /// In one part of this, the model does not reference the user interface.
        /// But here, because instantiation of the user interface requires a model, a reference
        /// must be maintained from the model to the user interface.</remarks>
        public ApplicationModelBase(Object[] args)
        {
            // Runs first, before any text is loaded, so the configured UI culture applies to
            // everything that follows.
            InitializeCulture();
            m_intExit = 0;
            m_rgobjectArgument = args;
        }

        protected void SetUserInterface(IUserInterface aiui)
        {
            m_iuserinterface = aiui;
        }

        protected void SetExitCode(int aintExitCode)
        {
            m_intExit = aintExitCode;
        }

        #endregion

        /// <summary>
        ///     Returns whether the application supports various drawing styles.
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportsVariousDrawingStyles
        {
            get;
        }

        /// <summary>
        ///     Returns whether the application supports multiple views
        ///     independently operating at various time parameters.
        /// </summary>
        /// <returns></returns>
        public abstract bool SupportsMultipleViewIndependence
        {
            get;
        }

        /// <summary>
        /// Returns an empty project for the purposes of being an initial project or
        /// UI File Open/Close event parameter.
        /// </summary>
        protected IProject EmptyProject
        {
            get { return m_nullProject; }
        }

        private IProject m_nullProject = new NullProject();

        #region IApplicationModel Members


        /// <summary>
        /// Returns the action factory associated with this application
        /// </summary>
        /// <typeparam name="TActionFactoryType">The type of the action factory to return</typeparam>
        public TActionFactoryType GetActionFactory<TActionFactoryType>() 
            where TActionFactoryType : ActionFactory
        {
            // Returns null when no factory is set or the stored one is not of the requested type.
            return this.m_actionFactory as TActionFactoryType;
        }

        /// <summary>
        /// Sets the action factory for this application, should not be called by users
        /// </summary>
        /// <param name="actionFactory">The actionFactory to add to the application</param>
        public void SetActionFactory(ActionFactory actionFactory)
        {
            this.m_actionFactory = actionFactory;
        }

        #endregion
    }
}
