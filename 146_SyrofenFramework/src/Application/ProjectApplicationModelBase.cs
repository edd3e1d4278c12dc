using System;
using System.CodeDom;
using System.Configuration.Assemblies;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.ProjectWiseFacade;
using Syrofen.SQLite;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Application
{
    /// <summary>
    ///     The project's main business model used to implement the application.
    /// This class is typically referenced (via the <see cref="IApplicationModel" />
    ///  interface) by an IUserInterface in order to implement its functionality.
    /// </summary>
    /// <remarks>This element contains elements that provide access to information about
    ///     and communication between the modeling objects.  
    ///     However, to enable the architecture to perform the appropriate communication tasks,
    ///     it also houses the instance of the <see cref="IProject" /> class.
    /// 
    ///     Only one ApplicationModel can exist within an application.
    /// 
    /// singleton
    ///     context
    ///     log
    ///     UserOptions
    ///     WindowController
    ///     Environment Manager?
    ///     keep last project visual state
    ///     ElementCommunicationManager because of ModelTable/Network Builder 
    ///         I couldn't get the right control in the right time period to set
    ///         my variables 
    /// </remarks>
    public abstract class ProjectApplicationModelBase : ApplicationModelBase, IProjectApplicationModel
    {
        #region IProjectApplicationModel Members

        public ProjectApplicationModelBase(Object[] args)
            : base(args)
        {
            // Runs after the base constructor, so the culture is already set but the model has not
            // started yet.
            InitializeProjectManager();
            ProjectMode = DefaultProjectMode;
        }

        /// <summary>
        ///     Allows the user to set the DefaultUnitSystem of the application.  A DefaultUnitSystem defines how
        /// all user input data is interpreted (even when they enter 'metric' data, it remembers that the choice
        /// was originally in US Customary units).
        /// </summary>
        public UnitSystem DefaultUnitSystem
        {
            set { GlobalUserOptions.DefaultUnitSystem = value; }
            get { return GlobalUserOptions.DefaultUnitSystem; }
        }

        /// <summary>
        ///     Returns the IProjectManager of this IProjectApplicationModel.
        /// </summary>
        public IProjectManager ProjectManager
        {
            get { return ProjectManagerBase; }
        }

        /// <summary>
        ///     Returns the IProjectApplicationModeProject
        /// </summary>
        public ProjectMode ProjectMode
        {
            get { return m_projectmode; }
            set { m_projectmode = value; }
        }

        /// <summary>
        ///     Returns the IProjectApplicationModeGlobalUserOptions
        /// </summary>
        public IGlobalUserOptions UserOptions
        {
            get { return GlobalUserOptions; }
        }

        /// <summary>
        /// Returns the IProjectWiseIntegrationOptions
        /// </summary>
        public IProjectWiseIntegrationOptions ProjectWiseIntegrationOptions
        {
            get { return this.m_ProjectWiseIntegrationOptions; }
        }

        private IProjectWiseIntegrationOptions m_ProjectWiseIntegrationOptions = new ProjectWiseIntegrationOptions();

        #endregion
        public IEngineGlobalUserOptions EngineOptions
        {
            get { return GlobalUserOptions; }
        }

        public override void Stop()
        {
            Stop(ProjectProperties.Default);
        }

        /// <summary>
        /// Executes the tasks required at application shutdown.
        /// </summary>
        /// <param name="app">The app.</param>
        public virtual void Stop(ProjectProperties app)
        {
            // The project manager handles shutdown before the options are saved and before the
            // base stops and disposes the log.
            ProjectManagerBase.HandleApplicationStopped(app);

            SaveGlobalUserOptions();
            base.Stop();
        }
        
        /// <summary>
        ///     The common object that holds and is in charge of GlobalUserOptions information.
        /// </summary>
        private GlobalUserOptionsBase m_globaluseroptions;

        /// <summary>
        ///     Returns the IProjectApplicationModeGlobalUserOptions
        /// </summary>
        protected GlobalUserOptionsBase GlobalUserOptions
        {
            get
            {
                // Loaded lazily from the local user settings folder on first access.
                if (m_globaluseroptions == null)
                {
                    InitializeGlobalUserOptions();
                }

                return m_globaluseroptions;
            }
            set { m_globaluseroptions = value; }
        }

        /// <summary>
        ///     A ProjectManager that this IProjectApplicationModel uses.
        /// </summary>
        private ProjectManagerBase m_projectmanager;

        /// <summary>
        ///     Gets the current project manager.
        /// </summary>
        protected ProjectManagerBase ProjectManagerBase
        {
            get { return m_projectmanager; }
        }

        private ProjectMode m_projectmode;

        protected virtual ProjectMode DefaultProjectMode
        {
            get { return ProjectMode.File; }
        }

        /// <summary>
        ///     Sets the Project Manager object from within the IProjectApplicationModel constructor.
        /// </summary>
        protected virtual void InitializeProjectManager()
        {
            m_projectmanager = InstantiateProjectManager();
            // The handler is abstract, so every derived class must handle edit permission changes
            // of the project.
            m_projectmanager.ProjectAllowEditChanged += ProjectManager_ProjectAllowEditChanged;
        }

        /// <summary>
        ///     Opens the user preferences file and stores them in the GlobalUserOptionsBaseBase variable.
        /// </summary>
        protected virtual void InitializeGlobalUserOptions()
        {
            // The assignment goes through the property setter, so the getter finds it set and does
            // not recurse.
            GlobalUserOptions = (GlobalUserOptionsBase) NewGlobalUserOptionsSettingsFile(Description.LocalUserSettingsDirectory).Instantiate(null);

            GlobalUserOptions.AllowEditChanged += GlobalUserOptions_AllowEditChanged;
        }

        /// <summary>
        ///     Creates the IwxProjectManager
        /// </summary>
        protected virtual ProjectManagerBase InstantiateProjectManager()
        {
            return new ProjectManagerBase(this);
        }

        /// <summary>
        /// Create the Global User Options Settings file.
        /// </summary>
        /// <param name="astringDirectory">The name of the directory where the file should be stored.</param>
        /// <returns></returns>
        protected virtual GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return new GlobalUserOptionsSettingsFile(astringDirectory);
        }

        /// <summary>
        ///     Saves the GlobalUserOption variable to the settings disk file.
        /// </summary>
        protected virtual void SaveGlobalUserOptions()
        {
            // The field is checked instead of the property so shutdown never loads options that
            // were never read.
            if (m_globaluseroptions != null)
            {
                NewGlobalUserOptionsSettingsFile(Description.LocalUserSettingsDirectory).Save(GlobalUserOptions,
                                                                                              StorageWriteContext);
            }
        }

        /// <summary>
        ///     We handle allow edit changed to change the global user options.
        /// </summary>
        protected abstract void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e);

        /// <summary>
        ///     We handle this event so we can change the global use options
        /// </summary>
        protected abstract void ProjectManager_ProjectAllowEditChanged(object aobject,
                                                                       ProjectEventArgs apea);

        /// <summary>
        ///     Instantiates a project of the concrete class type
        /// for this application.</summary>
        public abstract IProject InstantiateProject();

        /// <summary>
        /// Creates a ProjectWise close prompt handler.
        /// </summary>
        public abstract IProjectCloseQuestionHandler CreateProjectWiseClosePrompt();
    }
}
