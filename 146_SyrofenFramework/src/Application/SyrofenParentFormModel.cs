namespace Syrofen.Framework.Application
{
	#region Using Directives
	using System;
	using System.Collections;

	using System.IO;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Support.Library;
	using Syrofen.Framework;
	using Syrofen.Framework.Support;
	using Syrofen.ProjectWiseFacade;
	using Syrofen.Support.Support;
	using Syrofen.Support.Storage;
	
	#endregion
	
	
	/// <summary>Main form model for tool.<para>(Can output welcome screen if user has none specified.)</para></summary>
	/// <remarks>
        /// This Model is registered in the Syrofen StorageService.  It represents all the application requirements
        /// expected from a Top-Level application window.  SyrofenParentFormControl displays all the relevant
        /// information associated with its current state.  In Product code, SyrofenFormModel subclasses should
        /// subscribe to events (instead of forcing direct access through this control).  In test code, you may access
        /// all the public and internal features of this control for manual and unit testing purposes.
        /// <para>
        /// The model purposely hides IProjectManager because the intent of the parent form should always be to ensure all
        /// IProject events are handled appropriately.
        /// </para>
        /// </remarks>
	public class SyrofenParentFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SyrofenParentFormModel"/> class.
		/// </summary>
		/// <param name="amodel">IApplicationModel</param>
		public SyrofenParentFormModel( IApplicationModel amodel ) : this( "syrofenParentFormModel", amodel ){}

		
		/// <summary>
		/// Initializes a new instance of the <see cref="SyrofenParentFormModel"/> class.
		/// </summary>
		/// <param name="astringName">Key attribute name to access model in registry.</param>
		/// <param name="amodel">IApplicationModel</param>
 		public SyrofenParentFormModel(string astringName, IApplicationModel amodel) : base(astringName, amodel){}								 

		#region Public

		public virtual string AboutString
		{
            get
            {
                return TextManager.Current["hfa.SyrofenParentFormApplicationModelDescriptionLabelShippingVersionBuildNumberCopyright",
                                            new string[] {
                                                    ApplicationModel.Description.Label,
                                                    ApplicationModel.Description.DisplayVersion,
                                                    ApplicationModel.Description.Copyright}];
            }
		}


		/// <summary>
		/// The getter returns null without a project application model, but the setter goes through
		/// ProjectManager and needs one.
		/// </summary>
		public IProject CurrentProject
		{
            get
            {
                if ( ProjectApplicationModel == null )
                {
                    return null;
                }

                return ProjectManager.CurrentProject;
            }

			set { ProjectManager.CurrentProject = value; }
		}


		/// <summary>
		/// Null when there is no current project.
		/// </summary>
		public UndoManager CurrentUndoManager
		{
			get
			{
				IProject project = CurrentProject;
				
				if ( project != null )
				{
					return project.UndoManager;
				}

				return null;
			}
		}


		public virtual bool IsProjectWiseAvailable
		{
			// The project manager must implement IProjectWiseAwareProjectManager, or the cast
			// throws InvalidCastException. The ProjectWise methods below share this requirement.
			get { return ( (IProjectWiseAwareProjectManager) ProjectApplicationModel.ProjectManager ).IsProjectWiseAvailable; }
		}



		#region Event Channel Forwarding

		public IProjectEventChannel ProjectEventChannel
		{
			get { return ProjectManager; }
		}


		public ActiveSelectionEventChannel ActiveSelectionEventChannel
		{
			get { return ApplicationModel.ActiveSelectionEventChannel; }
		}


        public ISearchResultsEventChannel SearchResultsEventChannel
        {
            get { return DomainApplicationModel.SearchResultsEventChannel; }
        }

		public SyrofenLog SyrofenLog
		{
			get { return ApplicationModel.SyrofenLog; }
		}

		#endregion


        /// <summary>
        /// The three compact options below need UserOptions to implement IDomainGlobalUserOptions,
        /// or the cast throws.
        /// </summary>
        public int OpensBetweenCompactPrompt
        {
            get
            {
                return ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).OpensBetweenCompactPrompt;
            }
            set
            {
                ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).OpensBetweenCompactPrompt = value;
            }
        }

        public bool OpensBetweenCompactPromptEnabled
        {
            get
            {
                return ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).OpensBetweenCompactPromptEnabled;
            }
            set
            {
                ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).OpensBetweenCompactPromptEnabled = value;
            }
        }

        public bool ForceCompactOnOpen
        {
            get
            {
                return ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).ForceCompactOnOpen;
            }
            set
            {
                ((IDomainGlobalUserOptions)ProjectApplicationModel.UserOptions).ForceCompactOnOpen = value;
            }
        }

        /// <summary>
        /// Null when no user interface is set. ModelessFormClosing compares its parent against this
        /// same owner window.
        /// </summary>
        public object OwnerWindow
        {
            get
            {
                if (this.ApplicationModel.UserInterface != null)
                {
                    return this.ApplicationModel.UserInterface.OwnerWindow;
                }

                return null;
            }
        }


        /// <summary>
        /// Maximum number of recent files.
        /// </summary>
		public int RecentFilesMax
		{
			get { return ProjectApplicationModel.UserOptions.RecentFilesMax; }
		}


        /// <summary>
        /// Maximum number of recent documents.
        /// </summary>
		public int RecentDocumentsMax
	    {
			get { return ProjectApplicationModel.UserOptions.RecentDocumentsMax; }
		}

        public IScenarioEventChannel ScenarioEventChannel
        {
            get { return DomainApplicationModel.ScenarioEventChannel; }
        }


        public IList ProjectList
        {
            get
            {
            	// A new empty list is returned on each call here, so anything added to it is not
            	// kept.
            	if (ProjectApplicationModel == null)
            	{	// Without a project application model there are no projects, so return an empty list.
            		IList projects = new ArrayList();
            		return projects;
            	}
            	
            	return this.ProjectManager.Projects;
            }
        } 
        

		public IGlobalUserOptions GlobalUserOptions
		{
			get { return ProjectApplicationModel.UserOptions; }
		}

		
		private CONNECTClientControlModel m_connectClientControlModel;
		
		
		/// <summary>
		/// The client model is created on first access. Dispose releases it and clears the field,
		/// so a later access creates a fresh one.
		/// </summary>
		public CONNECTClientControlModel CONNECTClientControlModel
		{
			get
			{
				if (m_connectClientControlModel == null)
				{
					m_connectClientControlModel = new CONNECTClientControlModel(DomainApplicationModel);
				}
				return m_connectClientControlModel;
			}
		}
		
		
		public override void Dispose()
		{
			// The client model is released before the base model is disposed.
			if (m_connectClientControlModel != null)
			{
                m_connectClientControlModel.Dispose();
            }
            
		    m_connectClientControlModel = null;
		    
			base.Dispose();
		}


		public virtual WelcomeFormModel NewWelcomeFormModel()
		{
            return new WelcomeFormModel(DomainApplicationModel);
		}
        #endregion

        #region Public methods

        /// <summary>
        /// This is paired with NotifyEndFileOpenCreate to bracket a file open or create.
        /// </summary>
        public void NotifyStartFileOpenCreate()
        {
            this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartFileOpenCreate);
        }

        public void NotifyEndFileOpenCreate(params bool[] aboolSuccess)
        {
            // The success flags are passed on to listeners unchanged.
            this.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndFileOpenCreate, aboolSuccess);

        }

        /// <summary>
        /// The project manager must be a ProjectManagerBase, or the cast throws.
        /// </summary>
        public void CacheProject(ProjectProperties app)
        {
            ((ProjectManagerBase)ProjectManager).CacheProject(app);
        }

        /// <summary>
        /// Calls the project manager's CloseCurrentProject() method.
        /// </summary>
        /// <param name="app"></param>
        public void CloseCurrentProject(ProjectProperties app)
        {
            ProjectManager.CloseCurrentProject(app);
        }

        /// <summary>
		/// Creates a new project at the given path.
		/// </summary>
		public virtual void NewProject(string asPath)
		{
			ProjectManager.CreateProject(asPath);
		}


		public virtual void NewUntitledProject(ProjectProperties app)
		{
            ProjectManager.CreateUntitledProject(app);
		}

		public virtual void OpenProject( ProjectProperties app )
		{
			ProjectManager.OpenProject(app);
		}


		public virtual void SaveAsProject( ProjectProperties app )
		{
			// Requires a current project; with none, CurrentProject is null and the call throws.
			this.ProjectManager.CurrentProject.SaveAs( app );
		}


		public virtual void SaveCurrentProject( )
		{
            // Saves the current project with the default properties. It also requires a current
            // project.
            ProjectManager.CurrentProject.Save(ProjectProperties.Default);
		}

       
		/// <summary>
		/// Starts the application.
		/// </summary>
		/// <param name="aiui">An implementation of the IUserInterface that the IApplication this
		/// parent form handles.</param>
		/// <param name="acontext">An implementation of an IApplicationContext for launching from, or within, the
        /// IApplication this parent form handles.</param>
		public void Start(IUserInterface aiui, IApplicationContext acontext)
		{
			ApplicationModel.Start(aiui, acontext);			
		}


		/// <summary>
		/// Stops the application.
		/// </summary>
		/// <param name="app">The ProjectProperties to provide saving options.</param>
		public void StopApplication (ProjectProperties app)
		{
			// The project model is preferred because only its Stop takes the save options. With
			// neither model, nothing is stopped.
			if (ProjectApplicationModel != null)
			{
			    ProjectApplicationModel.Stop(app);
			}
			else if (ApplicationModel != null)
			{
			    ApplicationModel.Stop();
			}
		}
		
		
        public Boolean ResetDefaultWindowLocations()
        {
            String fileMask = "*.FormSettings.bin";

            String fileDirectory = ApplicationModel.Description.LocalUserSettingsDirectory;

            // The listing is outside the try, so a missing settings directory throws instead of
            // returning false.
            String[] files = System.IO.Directory.GetFiles(fileDirectory, fileMask);
            
            Boolean deleteSuccess = false;

            try
            {
                foreach (String file in files)
                {
                    // The Exists check skips files already removed since the directory was listed.
                    if (System.IO.File.Exists(file))
                    {
                        System.IO.File.Delete(file);
                    }
                }
                
                deleteSuccess = true;
            }
            catch
            {
                // The first failed delete ends the loop. Files deleted before it stay deleted.
                deleteSuccess = false;
            }

            return deleteSuccess;
        }
		
		#endregion

		
		#region ProjectWise
		
		
		public ProjectWiseDocumentSpecification ProjectWiseSaveAs( ProjectProperties app )
		{
			// Requires a current project that implements IProjectWiseAwareProject.
			return ((IProjectWiseAwareProject)this.CurrentProject).ProjectWiseSaveAs(app);
		}


		public virtual void ProjectWiseChangeDataSource()
		{
			((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseChangeDatasourceInteractive();
		}
		
		public ClientProject ProjectWiseCheckOut( ProjectWiseDocumentSpecification apwds )
		{
			return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseCheckOut( apwds );
		}
		
		public ClientProject ProjectWiseCopyOut( ProjectWiseDocumentSpecification apwds )
		{
			return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseCopyOut( apwds );
		}

		public ClientProject ProjectWiseCheckOutInteractive()
		{
		    return ProjectWiseCheckOutInteractive(ApplicationDescription.MultiExtensionOpenFileFilter);
		}


        public ClientProject ProjectWiseCheckOutInteractive(string fileFilterString)
        {
            return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseCheckOutInteractive(fileFilterString);
        }
		public Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut)
		{
			return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut);
		}
		
		public ClientProject ProjectWisePartnerClientProject()
		{
			return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWisePartnerClientProject();
		}
		
		public void EnableDesktopIntegrationOnProjectWiseLaunch()
		{
			((IProjectWiseAwareProjectManager)ProjectManager).EnableDesktopIntegrationOnProjectWiseLaunch();
		}
		
		public string ProjectWiseCopyOutNonProjectFile( ProjectWiseDocumentSpecification apwds )
		{ 
			return ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseCopyOutNonProjectFile( apwds );
		}

        public bool ProjectWiseAllowLoginToDatasource(string dataSourceName)
        {
            Datasource dataSource = ((IProjectWiseAwareProjectManager)ProjectManager).ProjectWiseDatasourceNamed(dataSourceName);
            
            // An unknown datasource name returns false and allows no login.
            if (dataSource != null)
            {
                dataSource.AllowLogin();
                return true;
            }

            return false;
        }
		
		#endregion
		
		#region Protected
		
		/// <summary>
		/// Returns the ProjectManager in the context of the Project.
		/// </summary>
		protected IProjectManager ProjectManager
		{
			// Throws when ProjectApplicationModel is null. CurrentProject and ProjectList check
			// for that before using this.
			get { return ProjectApplicationModel.ProjectManager; }
		}

		#endregion
	}
}
