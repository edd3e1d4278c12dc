using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
	/// <summary> The <c>ProjectManagerBase</c> is a base implementation of the framework <c>IProjectManager</c>.  Source for
	/// this class is provided so that the consumer may extend the <c>ProjectManagerBase</c> when desired
	/// to provide application specific project manager behaviors.</summary>
	public class ProjectManagerBase : IProjectWiseAwareProjectManager, IDomainProjectManager 
	{
		// PUBLIC CONSTRUCTORS --------------------------------------------------------------------

		/// <summary> Default Constructor</summary>
		/// <param name="amodel">The passed application model</param>
		public ProjectManagerBase(IProjectApplicationModel amodel)
		{
			m_iprojectapplicationmodel = amodel;
            // The handler is never detached, so the application model keeps this manager alive as
            // long as it lives.
            amodel.ApplicationEventChannel.ApplicationChanged += new ApplicationChangedHandler(HandleApplicationChanged);
		}

		// PUBLIC TYPES ---------------------------------------------------------------------------

		/// <summary> Event raised after project is added.</summary>
		public event ProjectEventHandler ProjectAdded;
		/// <summary> Event raised after project is changed.</summary>
		public event ProjectEventHandler ProjectChanged;
		/// <summary> Event raised after project is closed.</summary>
		public event ProjectEventHandler ProjectClosed;
		/// <summary> Event raised after project is closing.</summary>
		public event ProjectEventHandler ProjectClosing;
		/// <summary> Event raised after project is dirty changed.</summary>
		public event ProjectEventHandler ProjectDirtyChanged;
		/// <summary> Event raised after project is opening.</summary>
		public event ProjectEventHandler ProjectOpening;
		/// <summary> Event raised after project is opened.</summary>
		public event ProjectEventHandler ProjectOpened;
		/// <summary> Event raised after project is removed.</summary>
		public event ProjectEventHandler ProjectRemoved;
		/// <summary> Event raised after project is renamed.</summary>
		public event ProjectEventHandler ProjectRenamed;
		/// <summary> Event raised after project is allow edit changed.</summary>
		public event ProjectEventHandler ProjectAllowEditChanged;
		/// <summary> Event raised after project open is canceled.</summary>
		public event ProjectEventHandler ProjectOpenCanceled;
		/// <summary> Event raised after user notifications changed.</summary>
		public event UserNotificationEventHandler UserNotificationsChanged;

		/// <summary>Whether the ProjectWise COM dll is Installed</summary>
		public bool IsProjectWiseAvailable => ProjectWiseManager.IsProjectWiseAvailable;

		/// <summary> Path to the ProjectWise dll used at runtime.</summary>
		public string ProjectWiseToForceLoad
		{
			set => m_projectwiseVersionToForceLoad = value;
		}

		// PUBLIC METHODS -------------------------------------------------------------------------

		/// <summary> Changes the projectwise data source for context using a user interface.</summary>
		public void ProjectWiseChangeDatasourceInteractive()
		{
			ProjectWiseManager.ChangeDefaultDatasourceInteractive();
		}

		/// <summary> Check out a project in ProjectWise.</summary>
		/// <param name="apwds">The projectwise location to checkout.</param>
		/// <returns>The <c>ClientProject</c> object.</returns>
		public ClientProject ProjectWiseCheckOut(ProjectWiseDocumentSpecification apwds)
		{
			// The named datasource becomes the process-wide default before the project is created.
			// This affects later ProjectWise calls as well.
			Datasource datasource = ProjectWiseManager.DatasourceNamed(apwds.DataSourceName);
			ProjectWiseManager.DefaultDatasource = datasource;
			ClientProject project = ProjectWiseManager.NewClientProject();
			// A failed checkout returns null. The datasource is still left as the default.
			if (!project.CheckOut(apwds.Folder, apwds.DocumentName))
			{
				return null;
			}
			return project;
		}

		/// <summary> Copy out a project in ProjectWise.</summary>
		/// <param name="apwds">The projectwise location to copyout.</param>
		/// <returns>The <c>ClientProject</c> object.</returns>
		public ClientProject ProjectWiseCopyOut(ProjectWiseDocumentSpecification apwds)
		{
			Datasource datasource = ProjectWiseManager.DatasourceNamed(apwds.DataSourceName);
			ProjectWiseManager.DefaultDatasource = datasource;
			ClientProject project = ProjectWiseManager.NewClientProject();
			if (!project.CopyOut(apwds.Folder, apwds.DocumentName))
			{
				return null;
			}
			return project;
		}

		/// <summary> Check out a project in ProjectWise with a user interface..</summary>
		/// <returns>The <c>ClientProject</c> object.</returns>
		public ClientProject ProjectWiseCheckOutInteractive()
		{
			return ProjectWiseCheckOutInteractive(null);
		}

		/// <summary> Check out a project in ProjectWise with a user interface..</summary>
		/// <param name="fileFilterString">A PW file filter string to use when CheckingOutInteractivly</param>
		/// <returns>The <c>ClientProject</c> object.</returns>
		public ClientProject ProjectWiseCheckOutInteractive(string fileFilterString)
		{
			ClientProject pwProject = ProjectWiseManager.NewClientProject();
			bool supportsNaming = ApplicationModel.ProjectWiseIntegrationOptions.CanSupportProjectWiseIntegration;
            if (!pwProject.CheckOutInteractive(ApplicationModel.Description.ProjectWiseApplicationName, supportsNaming, fileFilterString))
			{
				return null;
			}
			return pwProject;
		}

		/// <summary> Check out a non-project file in ProjectWise with a user interface.</summary>
		/// <returns>The <c>Document</c> object.</returns>
		public Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut)
		{
			return ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut, null);
		}

		/// <summary> Check out a non-project file in ProjectWise with a user interface.</summary>
		/// <returns>The <c>Document</c> object.</returns>
		public Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut, string fileFilterString)
		{
			Document document = ProjectWiseManager.NewDocument();
			document.CheckOutInteractive(null, aboolCheckOut, false, fileFilterString);
			return document;
		}

		/// <summary> Creates a new non-project file in ProjectWise with a user interface and optionally check it out.</summary>
		/// <param name="localFileName">File to send to ProjectWise.</param>
		/// <param name="aboolCheckOut">Should the document be checked out after it's created?</param>
		/// <returns>The <c>Document</c> object.</returns>
		public Document ProjectWiseCreateInteractiveNonProjectFile(string localFileName, bool aboolCheckOut)
		{
			Document document = ProjectWiseManager.NewDocument();
			if(document.CreateInteractive(localFileName, aboolCheckOut, true))
				return document;
			return null;
		}

		/// <summary> ProjectWise datasource neamed.</summary>
		/// <param name="astringName">Datasource name.</param>
		/// <returns>The ProjectWise <see cref="Syrofen.ProjectWiseFacade.Datasource"/> object.</returns>
		public Datasource ProjectWiseDatasourceNamed(string astringName)
		{
			return ProjectWiseManager.DatasourceNamed(astringName);
		}

		/// <summary> ProjectWise default datasource.</summary>
		public Datasource ProjectWiseDefaultDatasource
		{
			get => ProjectWiseManager.DefaultDatasource;
			set => ProjectWiseManager.DefaultDatasource = value;
		}

		/// <summary> This method adds a project to ProjectWise project management system. This is 
		/// the point where ProjectWise does actual work for you. It does following:
		/// Creates the folder for you in ProjectWise based on the folder string passed in 
		/// in "DocumentCreationProperties" which is used to set up ProjectWise. It sets appropriate
		/// document attributes on the document before the file is actually created in ProjectWise.
		/// The next step it does is Creates a ProjectWise file based on the filename and 
		/// file extension passed in "DocumentCreationProperties" which is used to set 
		/// up ProjectWise. In the end it also checks in the file if needed.</summary>
		/// <param name="adcp">The document creation properties.</param>
		public void ProjectWiseCreate(DocumentCreationProperties adcp)
		{
			Document document = ProjectWiseManager.NewDocument();
			document.Create(adcp);
		}

		/// <summary> ProjectWise delete.</summary>
		/// <param name="astringDatasource">Datasource string.</param>
		/// <param name="astringFolder">Folder string.</param>
		/// <param name="astringDocument">Document string.</param>
		public void ProjectWiseDelete(string astringDatasource, string astringFolder, string astringDocument)
		{
			ProjectWiseManager.Delete(astringDatasource, astringFolder, astringDocument);
		}

		/// <summary> Exists in ProjectWise.</summary>
		/// <param name="astringDatasource">Datasource string.</param>
		/// <param name="astringFolder">Folder string.</param>
		/// <param name="astringDocument">Document string.</param>
		/// <returns></returns>
		public bool ProjectWiseExists(string astringDatasource, string astringFolder, string astringDocument)
		{
			return ProjectWiseExists(astringDatasource, astringFolder, astringDocument, false);
		}

		/// <summary>Does the document exist in ProjectWise.  Optionally providing for note descriptions.</summary>
		/// <param name="astringDatasource">Datasource.</param>
		/// <param name="astringFolder">Folder.</param>
		/// <param name="astringDocument">Document.</param>
		/// <param name="considerUseDescription">Added new to provide for document descriptions that are used as file names for long file names.</param>
		public bool ProjectWiseExists(string astringDatasource, string astringFolder, string astringDocument, bool considerUseDescription)
		{
			if (considerUseDescription && ProjectWiseManager.UseDescriptionEnabled)
			{
				return ProjectWiseManager.Exists(astringDatasource, astringFolder, astringDocument, PWSearchType.ByFileDescription, false);
			}
			return ProjectWiseManager.Exists(astringDatasource, astringFolder, astringDocument);
		}

		/// <summary>Creates a ProjectWise Document for the intermediate ".flex" file that may be used in 
		/// ProjectWise scenarios.</summary>
		/// <returns>ClientProject object.</returns>
		public ClientProject ProjectWisePartnerClientProject()
		{
            return ProjectWiseManager.PartnerClientProject("." + ApplicationModel.Description.LeadFileExtension);
		}

		/// <summary> Enable PW integration outside of the client project itself.</summary>
		public void EnableDesktopIntegrationOnProjectWiseLaunch()
		{
			ProjectWiseManager.ProjectWiseIntegrationEnabled = true;
		}

		/// <summary> Copy out a file.</summary>
		/// <param name="astringFolder">Folder.</param>
		/// <param name="astringDocument">Document.</param>
		/// <returns>Path where the file was copied out to.</returns>
		public string ProjectWiseCopyOutNonProjectFile(string astringFolder, string astringDocument)
		{
            return ProjectWiseCopyOutNonProjectFile(new ProjectWiseDocumentSpecification(null, astringFolder, astringDocument, Guid.Empty));
		}

		/// <summary> Copy out a file.</summary>
		/// <param name="docSpec">ProjectWise doc spec.</param>
		/// <returns>Path where the file was copied out to.</returns>
        public string ProjectWiseCopyOutNonProjectFile(ProjectWiseDocumentSpecification docSpec)
		{
            return ProjectWiseCopyOutNonProjectFile(docSpec, false);
		}
		/// <summary> Copy out a file very similar to CheckOut, but there is no check in on save.</summary>
		/// <param name="docSpec">ProjectWise doc spec.</param>
        /// <param name="considerUseDescription">ProjectWise document descriptions that are used to provide long file names support.</param>
		/// <returns>Path where the file was copied out to.</returns>
        public string ProjectWiseCopyOutNonProjectFile(ProjectWiseDocumentSpecification docSpec, bool considerUseDescription)
		{
			Document document = ProjectWiseManager.NewDocument(docSpec.DataSourceName);
            // Null is returned when the copy-out fails or gives no local path. Descriptions are
            // searched only when both the caller and the manager allow it.
            if (document.CopyOut(docSpec.Folder, docSpec.DocumentName, considerUseDescription && ProjectWiseManager.UseDescriptionEnabled))
			    if (document.LocalPath != null && document.LocalPath.Length > 0)
				    return document.LocalPath;
			return null;
		}

        /// <summary> Copy out a file or checkout the file if the local copy is not up to date. </summary>
        /// <param name="docSpec">ProjectWise doc spec.</param>
        /// <returns>Path where the file was copied out to.</returns>
        public string EnsureLocalFile(ProjectWiseDocumentSpecification docSpec)
        {
            var document = ProjectWiseManager.NewDocument(docSpec.DataSourceName);
            if (document.InitializeAndRefreshFile(docSpec.Folder, docSpec.DocumentName))
            {
                if (document.LocalPath != null && document.LocalPath.Length > 0)
                    return document.LocalPath;
            }

            return null;
        }
        
        /// <summary> Check out a file. Lock it so that it can't be edited or changed by others</summary>
        /// <param name="astringFolder">Folder.</param>
        /// <param name="astringDocument">Document.</param>
        /// <returns>Document object checked out</returns>
        public Document ProjectWiseCheckOutNonProjectFile(string astringFolder, string astringDocument)
		{
            return ProjectWiseCheckOutNonProjectFile(new ProjectWiseDocumentSpecification(null, astringFolder, astringDocument, Guid.Empty));
		}

        /// <summary> Check out a file. Lock it so that it can't be edited or changed by others</summary>
        /// <param name="docSpec">ProjectWise doc spec.</param>
        /// <returns>Document object checked out</returns>
        public Document ProjectWiseCheckOutNonProjectFile(ProjectWiseDocumentSpecification docSpec)
        {
            Document document = ProjectWiseManager.NewDocument(docSpec.DataSourceName);
            if (document.CheckOut(docSpec.Folder, docSpec.DocumentName))
                if (document.LocalPath != null && document.LocalPath.Length > 0)
                    return document;
            return null;
        }

		/// <summary> Set master file is opened from PW or not.</summary>
		public bool MasterFileIsOpenedFromPW
		{
			// The flag is stored inverted in the ProjectWise manager, as "opened locally".
			set => ProjectWiseManager.ModelOpenedLocally = !value;
		}

		#region IHmProjectWiseAwareProjectManager Members

		/// <summary> Create a domain datasource.</summary>
		/// <param name="asPath">Path to domain datasource.</param>
		public void CreateDomainDataSource(string asPath)
		{
			// The cast assumes the application model creates DomainProjectBase projects. Any other
			// kind throws InvalidCastException.
			DomainProjectBase domainProject = (DomainProjectBase)InstantiateProject();
			domainProject.CreateDomainDataSource(asPath);
		}

		#endregion

		#region IProjectManager Members

		/// <summary> Adds a new project.</summary>
		/// <returns>The new project.</returns>
		public IProject AddProject()
		{
		    lock (this)
		    {
		        return AddProject(InstantiateProject(), true);
		    }
		}

		/// <summary> Adds a project.</summary>
		/// <param name="aiproject">The project to add.</param>
		/// <param name="aboolMakeCurrent">Is this the current project?</param>
		/// <returns>The <c>IProject</c> object.</returns>
		public IProject AddProject(IProject aiproject, bool aboolMakeCurrent)
		{
			// The count and duplicate checks run before the project is added, so a rejected
			// project never enters the list and no event is raised for it.
			CheckExceededMaxOpenProjects();
			CheckAlreadyAdded(aiproject);
			m_arraylistProject.Add(aiproject);
			// The current project is switched in finally, so it still happens even when a
			// ProjectAdded handler throws. The exception then carries on up to the caller.
			try
			{
				OnProjectAdded(aiproject);
			}
			finally
			{
				if (aboolMakeCurrent)
				{
                    CurrentProject = aiproject;
				}
			}
			return aiproject;
		}

		/// <summary> Property contains the application model.</summary>
		public IProjectApplicationModel ApplicationModel => m_iprojectapplicationmodel;

		/// <summary> Cache a project.</summary>
		/// <param name="app">Project properties wrapper.</param>
		public void CacheProject(ProjectProperties app)
		{
		    // Keeps one pre-built untitled project ready, so a later CreateUntitledProject can
		    // hand it over without creating it again. Events are switched off while it is built,
		    // so listeners never see it. If anything fails, the partly built project is dropped
		    // and events come back on.
		    lock (this)
		    {
		        if (m_iprojectCached == null)
                {
                    bool boolFail = true;
                    try
                    {
                        m_boolRaiseEvents = false;
                        m_iprojectCached = InstantiateProject();
                        // The name is taken before Create, while m_iprojectCached is already set.
                        // That way FindNextUntitledProjectName also skips the cached project's own
                        // label.
                        app.NominalProjectPath = FindNextUntitledProjectName(m_iprojectCached);
                        m_iprojectCached.Create(app);
                        boolFail = false;
                    }
                    finally
                    {
                        if (boolFail)
                        {
                            DropCachedProject();
                        }
                        m_boolRaiseEvents = true;
                    }
                }
		    }
		}

		/// <summary> Check that the path is a valid path.</summary>
		/// <param name="astringPath">The path to check.</param>
		public void CheckValidPath(string astringPath)
		{
			// Rejects blank paths, paths that start with a drive colon but no drive letter, and
			// paths with characters Path.GetInvalidPathChars reports as invalid.
			if (StringLibrary.IsBlank(astringPath) || astringPath.StartsWith(":") || astringPath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
			{
				throw new ProjectException(TextManager.Current["hfa.error.ProjectExceptionStringPathNotAValidPath", astringPath]);
			}
			// The path must fit in MAX_PATH, and so must its file name once it is placed under the
			// local temporary directory plus one separator. With a 200-character temp directory,
			// file names longer than 59 characters are rejected.
			if (astringPath.Length > MAX_PATH || ApplicationModel.Description.LocalUserTemporaryDirectory.Length + 1 + Path.GetFileName(astringPath).Length > MAX_PATH)
			{
				throw new ProjectException(TextManager.Current["hfa.error.ProjectExceptionStringPathTooLong", astringPath]);
			}
		}

		/// <summary> Check that the application has not exceeded max open projects.</summary>
		public void CheckExceededMaxOpenProjects()
		{
			int intCurrentProjectOpenCount = 0;
			foreach (IProject iproject in Projects)
			{
				if (iproject.IsOpen)
				{
					++intCurrentProjectOpenCount;
				}
				// This test sits inside the loop, so it only fires while at least one project is
				// in the list. With MaxProjects 3 and three open projects, the third pass gives 3
				// + 1 > 3 and throws. An empty list never throws, even when MaxProjects is 0.
				if (intCurrentProjectOpenCount + 1 > ApplicationModel.Description.MaxProjects)
				{
					string strMaximum = ApplicationModel.Description.MaxProjects.ToString(CultureInfo.InvariantCulture);
					throw new ProjectException(TextManager.Current["frameworkCannotOpenMoreProjects", strMaximum]);
				}
			}
		}

		/// <summary> Checks already added.</summary>
		/// <param name="aiproject">The ProjectWise project to check against the projects in our manager.</param>
		public void CheckAlreadyAdded(IProject aiproject)
		{
			foreach (IProject project in Projects)
			{
				// Paths are compared without regard to case. A project with a blank path is never
				// counted as a duplicate, which lets several untitled projects sit side by side.
				if (!StringLibrary.IsBlank(aiproject.FullPath) && aiproject.FullPath.ToLowerInvariant() == project.FullPath.ToLowerInvariant())
				{
					string strNominalPath = project.FullPath;
					string strMessage = TextManager.Current["frameworkProjectAlreadyLoaded", strNominalPath];
					throw new ProjectException(strMessage);
				}
			}
		}

		/// <summary> Close the current project with the project properties.</summary>
		/// <param name="app">The project properties wrapper.</param>
		public void CloseCurrentProject(ProjectProperties app)
		{
		    lock (this)
		    {
		        try
                {
                    // app.DisableEvents can silence the close events for this one call. They are
                    // always turned back on in finally.
                    m_boolRaiseEvents = !app.DisableEvents;
                    IProject iproject = CurrentProject;
                    if (iproject != null)
                    {
                        iproject.Close(app);
                        // The project leaves the list only when Close actually closed it. A
                        // closing handler may cancel, and then the project stays open and current.
                        if (!iproject.IsOpen)
                        {
                            RemoveProject(iproject, true);
                        }
                    }
                }
		        finally
		        {
		            m_boolRaiseEvents = true;
		        }
		    }
		}

		/// <summary> Number of projects open.</summary>
		public int Count
		{
			get
			{
			    lock (this)
			    {
			        return m_arraylistProject.Count;
			    }
			}
		}

		/// <summary> Get open document count.</summary>
		/// <returns></returns>
		public int GetOpenProjectCount()
		{
			int intCurrentProjectOpenCount = 0;
			foreach (IProject iproject in Projects)
			{
				if (iproject.IsOpen)
				{
					++intCurrentProjectOpenCount;
				}
			}
			return intCurrentProjectOpenCount;
		}

		/// <summary> Create a project.</summary>
		/// <param name="asPath">Path to the project.</param>
		public void CreateProject(string asPath)
		{
		    lock (this)
		    {
		        CheckValidPath(asPath);
                IProject icurrentprojectOld = CurrentProject;
                bool boolFail = true;
                try
                {
                    AddProject();
                    CurrentProject.Create(asPath);
                    boolFail = false;
                }
                finally
                {
                    if (boolFail)
                    {
                        DropAndRestoreProject(icurrentprojectOld);
                    }
                }
		    }
		}

		/// <summary> Method to create an untitled project.</summary>
		/// <param name="app">Project property wrapper.</param>
		public void CreateUntitledProject(ProjectProperties app)
		{
		    lock (this)
		    {
		        // Guards against a nested call made during event handling on the same thread. The
		        // lock is re-entrant, so it does not stop that case by itself. A call that arrives
		        // while busy is silently ignored.
		        if (!m_boolBusy)
                {
                    m_boolBusy = true;
                    if (app.PrototypeDatabasePath != null)
                    {
                        CheckValidPath(app.PrototypeDatabasePath);
                    }
                    IProject icurrentprojectOld = CurrentProject;
                    bool boolFail = true;
                    try
                    {
                        m_boolRaiseEvents = !app.DisableEvents;
                        // The cached project is used only when there is no import to do. It was
                        // created without the caller's import settings.
                        if (m_iprojectCached == null || app.NeedImport)
                        {
                            IProject iproject = AddProject();
                            app.NominalProjectPath = FindNextUntitledProjectName(iproject);
                            CurrentProject.Create(app);
                        }
                        else
                        {
                            AddProject(m_iprojectCached, true);
                            // The cached project was created with events turned off, so opening
                            // and opened are raised here on its behalf. The cache is cleared only
                            // after the project is added successfully.
                            NotifyProjectOpening(m_iprojectCached);
                            NotifyProjectOpened(m_iprojectCached);
                            m_iprojectCached = null;
                        }
                        boolFail = false;
                    }
                    finally
                    {
                        // On failure, the new project is closed and removed, and the previous
                        // current project is restored.
                        if (boolFail)
                        {
                            DropAndRestoreProject(icurrentprojectOld);
                        }
                        m_boolRaiseEvents = true;
                        m_boolBusy = false;
                    }
                }
		    }
		}

		/// <summary> The current project.</summary>
		public IProject CurrentProject
		{
		    get
		    {
		        lock (this)
		        {
		            return CurrentProjectCore;
		        }
		    }
		    set
		    {
		        lock (this)
		        {
		            int intCurrentPrevious = m_intCurrent;
		            IProject iprojectPrevious = CurrentProjectCore;
		            if (value == null)
		            {
		                m_intCurrent = NO_PROJECT;
		            }
		            else
		            {
		                // The value has to be in m_arraylistProject already. AddProject adds it to
		                // the list before making it current.
		                m_intCurrent = m_arraylistProject.IndexOf(value);
		            }
                    // ProjectChanged is compared by index, not by reference. Assigning a project
                    // that is not in the list gives IndexOf -1, the same as NO_PROJECT, so no
                    // event is raised if nothing was current before.
                    if (m_intCurrent != intCurrentPrevious)
                    {
                        OnProjectChanged(CurrentProject, iprojectPrevious);
                    }
		        }
		    }
		}

		/// <summary> Should we handle the application stopped event.</summary>
		/// <param name="app">Project properties wrapper.</param>
		public void HandleApplicationStopped(ProjectProperties app)
		{
		    lock (this)
		    {
		        // The list is iterated directly, not through a copy, so a Close that removes the
		        // project from the list would break the enumeration.
		        foreach (IProject project in m_arraylistProject)
                {
                    try
                    {
                        project.Close(app);
                    }
                    catch (ProjectException pexc)
                    {
                        // Without a handler to show the warning, the first close failure is
                        // rethrown, and the remaining projects, the cached project and the
                        // ProjectWise session are left as they are.
                        if (app.MessageQuestionHandler != null)
                        {
                            app.MessageQuestionHandler.ShowWarning(pexc.Message);
                        }
                        else
                        {
                            throw new ProjectException(pexc);
                        }
                    }
                }
                DropCachedProject();
                // ProjectWise is stopped only if it was ever created. Reading the
                // ProjectWiseManager property would create it just to shut it down.
                if (m_projectwisemanager != null)
                {
                    StopProjectWise();
                }
		    }
		}

		/// <summary> Open a project.</summary>
		/// <param name="app">Project property wrapper.</param>
		public void OpenProject(ProjectProperties app)
		{
		    lock (this)
		    {
		        // The path is validated before the reopen check, so an invalid path throws even
		        // when a matching project is already open.
		        CheckValidPath(app.NominalProjectPath);
                // If the same file is already open, that project is made current again instead of
                // being loaded a second time.
                if (AllowReopen)
                {
                    IProject iprojectOpen = FindAlreadyOpen(app.NominalProjectPath);
                    if (iprojectOpen != null)
                    {
                        if (iprojectOpen != CurrentProject)
                        {
                            CurrentProject = iprojectOpen;
                        }
                        return;
                    }
                }
                IProject icurrentprojectOld = CurrentProject;
                bool boolFail = true;
                try
                {
                    AddProject();
                    CurrentProject.Open(app);
                    boolFail = false;
                }
                catch (CancelledDatabaseOpenException)
                {
                    try
                    {
                        if (CurrentProject is ProjectBase)
                        {
                            ((ProjectBase)CurrentProject).CloseBasic();
                        }
                    }
                    catch (Exception exc)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OpenProject", exc, exc.Message);
                    }
                }
                finally
                {
                    if (boolFail)
                    {
                        DropAndRestoreProject(icurrentprojectOld);
                    }
                }
		    }
		}

		/// <summary> Return a list of all managed projects.</summary>
		public IList Projects
		{
		    get
		    {
		        lock (this)
		        {
		            // Returns a shallow copy, so callers can enumerate it while projects are added
		            // or removed.
		            return (IList)m_arraylistProject.Clone();
		        }
		    }
		}

		/// <summary> Remove a project.</summary>
		/// <param name="aiproject">The project to remove.</param>
		public void RemoveProject(IProject aiproject)
		{
		    lock (this)
		    {
		        RemoveProject(aiproject, false);
		    }
		}

		#endregion

		#region IProjectEventChannel Members

		/// <summary> Notify the project manager of the current project changed.</summary>
		public void NotifyCurrentProjectChanged()
		{
		    lock (this)
		    {
		        OnProjectChanged(CurrentProject, CurrentProject);
		    }
		}

		/// <summary> Notify the project manager of the dirty change.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectDirtyChanged(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectDirtyChanged(aproject);
		    }
		}

		/// <summary> Notify the project manager project is opening.</summary>
		/// <param name="aproject">The project.</param>
		public bool NotifyProjectOpening(IProject aproject)
		{
		    lock (this)
		    {
		        return OnProjectOpening(aproject);
		    }
		}

		/// <summary> Notify the project manager project open has canceled.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectOpenCanceled(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectOpenCanceled(aproject);
		    }
		}

		/// <summary> Notify the project manager project has opened.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectOpened(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectOpened(aproject);
		    }
		}

		/// <summary> Notify the project manager project renamed.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectRenamed(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectRenamed(aproject);
		    }
		}

		/// <summary> Notify the project manager user notifications have changed.</summary>
		/// <param name="aproject">The project.</param>
		/// <param name="aicea">Items changed event arguments for user notifications.</param>
		public void NotifyUserNotificationsChanged(IProject aproject, ItemsChangedEventArgs aicea)
		{
		    lock (this)
		    {
		        OnUserNotificationsChanged(aproject, aicea);
		    }
		}

		/// <summary> Notify the project manager will close.</summary>
		/// <param name="aproject">The project.</param>
		public bool NotifyProjectClosing(IProject aproject)
		{
		    lock (this)
		    {
		        return OnProjectClosing(aproject);
		    }
		}

		/// <summary> Notify the project manager that the project has been closed.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectClosed(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectClosed(aproject);
		    }
		}

		/// <summary> Notify the project manager that the project allow edit changed.</summary>
		/// <param name="aproject">The project.</param>
		public void NotifyProjectAllowEditChanged(IProject aproject)
		{
		    lock (this)
		    {
		        OnProjectAllowEditChanged(aproject);
		    }
		}

		#endregion

		// PROTECTED METHODS ----------------------------------------------------------------------

		/// <summary> Property for accessing the one ProjectWise manager.</summary>
		protected internal ProjectWiseManager ProjectWiseManager
		{
			// Created on first use and shared through EngineeringLibraryService, so the same
			// instance serves the library too. There is no lock, so simultaneous first calls could
			// each build one.
			get
			{
				if (m_projectwisemanager == null)
				{
					m_projectwisemanager = InstantiateProjectWiseManager();
					EngineeringLibraryService.ProjectWiseManager = m_projectwisemanager;
				}
				return m_projectwisemanager;
			}
		}

		/// <summary> Should the project manager allow multiple loads of the same file?</summary>
		protected virtual bool AllowReopen => true;

        /// <summary> Instantiate the projvectwise manager.</summary>
		protected virtual ProjectWiseManager InstantiateProjectWiseManager()
		{
			// Settings are read from the application model when the manager is built. Setting
			// ProjectWiseToForceLoad after the first access has no effect.
			ProjectWiseManager pwm = new ProjectWiseManager(ApplicationModel.Description.Name, m_projectwiseVersionToForceLoad);
			pwm.SetProjectWiseClosePromptHandler(ApplicationModel.CreateProjectWiseClosePrompt());
			pwm.SetTempDirectory(ApplicationModel.Description.LocalUserTemporaryDirectory);
			pwm.ProjectWiseInstallationDirectory = ApplicationModel.ProjectWiseIntegrationOptions.ProjectWiseInstallationDirectory;
			pwm.ProjectWiseIntegrationEnabled = ApplicationModel.ProjectWiseIntegrationOptions.ProjectWiseIntegrationEnabled;
			pwm.CaptiveEnvironmentEnabled = ApplicationModel.ProjectWiseIntegrationOptions.CaptiveEnvironmentEnabled;
			// Searching for an installation is enabled only when the application cannot support
			// integration on its own.
			pwm.ShouldSearchForPWInstall = !ApplicationModel.ProjectWiseIntegrationOptions.CanSupportProjectWiseIntegration;
			
			return pwm;
		}

		// PROPERTIES -----------------------------------------------------------------------------


		private IProject CurrentProjectCore => Count == 0 || m_intCurrent < 0 ? null : (IProject)m_arraylistProject[m_intCurrent];

	    // PRIVATE METHODS ------------------------------------------------------------------------

        private string DefaultUntitledProjectExtension(IProject aiproject)
		{
			// Projects with an empty lead extension fall back to "prj".
			return aiproject.LeadFileExtension.Length > 0 ? aiproject.LeadFileExtension : DEFAULT_UNTITLED_PROJECT_EXTENSION;
		}

		/// <summary>
		/// Tears down the project added by a failed operation and makes aproject current again. The
		/// project is removed even when Close throws.
		/// </summary>
		private void DropAndRestoreProject(IProject aproject)
		{
			if (CurrentProject != null && CurrentProject != aproject)
			{
				try
				{
					CurrentProject.Close();
				}
				catch (Exception exc)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "DropAndRestoreProject", exc);
				}
				// Remove goes through the project, not the list. It is assumed to call back into
				// RemoveProject, so CurrentProject changes after this line.
				CurrentProject.Remove();
			}
			CurrentProject = aproject;
		}

		private void DropCachedProject()
		{
			if (m_iprojectCached != null)
			{
				m_iprojectCached.Close();
				m_iprojectCached = null;
			}
		}

		/// <summary> Find the already open project, so that projects are not opened more than once.</summary>
		/// <param name="astringPathNominal">Project path to search for.</param>
		public IProject FindAlreadyOpen(string astringPathNominal)
		{
			foreach (IProject iproject in Projects)
			{
				// Each path is resolved to a full path so that relative and absolute spellings
				// match. The search is case-insensitive and considers only projects that are open.
				string strNominalPath = Path.GetFullPath(astringPathNominal);
				if (iproject.IsOpen)
				{
                    if (StringLibrary.EqualsIgnoreCase(strNominalPath, StringLibrary.IsBlank(iproject.FullPath) ? string.Empty : Path.GetFullPath(iproject.FullPath)))
					{
						return iproject;
					}
				}
			}
			return null;
		}

		private string FindNextUntitledProjectName(IProject aiproject)
		{
			string aLeadFileExtension = DefaultUntitledProjectExtension(aiproject);
			return FindNextUntitledProjectName(aLeadFileExtension);
		}

        /// <summary> Finds the next name for untitled projects.</summary>
		/// <param name="aLeadFileExtension">The extension character for the title.</param>
		/// <returns>New untitled name.</returns>
		public string FindNextUntitledProjectName(string aLeadFileExtension)
		{
			// Tries "untitled 1", "untitled 2" and so on, until a label is used by neither the
			// cached project nor any listed project, and no such file or database file exists in
			// the temporary directory. If "untitled1.prj" is taken, "untitled2.prj" is tried next.
			int intStartIndex = 0;
			string strNominalPath;
			string strName = TextManager.Current["untitled"];
			bool boolMatchingMillRunOpen;
			string strTemporary = ApplicationModel.Description.LocalUserTemporaryDirectory;
			do
			{
				boolMatchingMillRunOpen = false;
				++intStartIndex;
				strNominalPath = TextManager.Current["hfa.FindNextUntitledProjectNameLeadFileStartNameIndex", strName, intStartIndex.ToString(CultureInfo.InvariantCulture)] + "." + aLeadFileExtension;
				if (m_iprojectCached != null && m_iprojectCached.Label == strNominalPath)
				{
					boolMatchingMillRunOpen = true;
				}
				if (!boolMatchingMillRunOpen)
				{
					for (int intIndex = 0; intIndex < m_arraylistProject.Count; intIndex++)
					{
						if (((IProject)m_arraylistProject[intIndex]).Label == strNominalPath)
						{
							boolMatchingMillRunOpen = true;
							break;
						}
					}
				}
				if (!boolMatchingMillRunOpen)
				{
					// The value returned is the full path in the temporary directory, not just the
					// label.
					strNominalPath = Path.Combine(strTemporary, strNominalPath);
                    if (File.Exists(strNominalPath) || File.Exists(strNominalPath + "." + DomainApplicationModel.GetCurrentDatabaseFileExtension()))
                    {
                        boolMatchingMillRunOpen = true;
                    }
				}
			} while (boolMatchingMillRunOpen);
			return strNominalPath;
		}

		/// <summary>
		/// Only a change of unit system drops the cache, so the next untitled project is built with
		/// the new units. Sign-on and sign-off change the user name written to the change log.
		/// </summary>
		private void HandleApplicationChanged(object aoSender, ApplicationChangedArgs aaca)
		{
			ApplicationChangeType act = aaca.ChangeType;
			//switch is used so that the developer can easily add other options...
			switch (act)
			{
				case ApplicationChangeType.DefaultUnitSystem:
					DropCachedProject();
					break;
				case ApplicationChangeType.CONNECTClientSignOn:
			    {
			        using (CONNECTClientControlModel connectClientControlModel = new CONNECTClientControlModel(ApplicationModel))
			        {
                        DomainElementChangeLogger.User = connectClientControlModel.Username;
			        }
			    }
			        break;
				case ApplicationChangeType.CONNECTClientSignOff:
                    DomainElementChangeLogger.User = System.Environment.UserName;
                    break;
				case ApplicationChangeType.FeatureTrackingStart:
					break;
			}
		}

		private IProject InstantiateProject()
		{
			return ((ProjectApplicationModelBase)ApplicationModel).InstantiateProject();
		}

		private void OnProjectAdded(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectAdded != null)
				{
					ProjectAdded(this, new ProjectEventArgs(aproject));
				}
			}
		}

        private void OnProjectChanged(IProject aprojectCurrent, IProject aprojectOld)
        {
            if (m_boolRaiseEvents)
            {
                if (ProjectChanged != null)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OnProjectChanged", aprojectCurrent == null ? "null" : aprojectCurrent.FullPath);
                    ProjectChanged(this, new ChangedProjectEventArgs(aprojectCurrent, aprojectOld));
                }
            }
		    // The project that is losing focus is deactivated, and its undo handlers are detached,
		    // before the new one's are attached. This stops logging callbacks from reaching a
		    // project that is no longer current.
		    if (aprojectOld is ProjectBase)
		    {
		        ((ProjectBase)aprojectOld).Deactivate();
		    }
            if (ApplicationModel is DomainApplicationModel)
            {
                if (aprojectOld is MultiFileDomainProjectBase)
                {
                    RemoveUndoEventHandlers(aprojectOld);
                }
            }
            if (ApplicationModel.ProjectWiseIntegrationOptions.IntegrationVariesPerModel)
            {
                if (aprojectCurrent != null)
                {
                    // The project is cast without a check. When integration varies per model,
                    // every project has to implement IProjectWiseAwareProject. With no project
                    // current, the master file is treated as opened from ProjectWise.
                    MasterFileIsOpenedFromPW = ((IProjectWiseAwareProject)aprojectCurrent).InProjectWise;
                }
                else
                {
                    MasterFileIsOpenedFromPW = true;
                }
            }
            if (aprojectCurrent != null)
            {
                if (aprojectCurrent.IsOpen)
                {
                    if (ApplicationModel is DomainApplicationModel)
                    {
                        if (aprojectCurrent is MultiFileDomainProjectBase)
                        {
                            // Element change logging is available only for file connections, and
                            // only while the data set tracks changes and the application supports
                            // it.
                            if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite)
                            {
                                DomainElementChangeLogger.Enabled = ((IDomainProject)aprojectCurrent).DomainDataSet.ChangeTrackingEnabled && ApplicationModel.SupportsDomainElementChangeLogging;
                            }
                            else
                            {
                                DomainElementChangeLogger.Enabled = false;
                            }
                            AddUndoEventHandlers(aprojectCurrent);
                        }
                    }
                }
            }
        }

		private void OnProjectClosed(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectClosed != null)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OnProjectClosed");
					ProjectClosed(this, new ProjectEventArgs(aproject));
				}
			}
		}

		private bool OnProjectClosing(IProject aproject)
		{
			CancelProjectEventArgs cpea = new CancelProjectEventArgs(aproject);
			if (m_boolRaiseEvents)
			{
				if (ProjectClosing != null)
				{
					// Handlers are called one at a time so that the first one to set Cancel stops
					// the rest from running.
					Delegate[] aDelegates = ProjectClosing.GetInvocationList();
					foreach (Delegate dlgt in aDelegates)
					{
						dlgt.DynamicInvoke(this, cpea);
						if (cpea.Cancel)
						{
							break;
						}
					}
				}
			}
		    // Change logging is turned off for multi-file domain projects even when events are off
		    // or the close is cancelled.
		    if (aproject is MultiFileDomainProjectBase)
		    {
                DomainElementChangeLogger.Enabled = false;
		    }
		    // With events disabled or no subscribers, closing is always allowed.
		    return !cpea.Cancel;
		}

		private void OnProjectDirtyChanged(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectDirtyChanged != null)
				{
					ProjectDirtyChanged(this, new ProjectEventArgs(aproject));
				}
			}
		}

		private bool OnProjectOpening(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectOpening != null)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OnProjectOpening", aproject.FullPath);
					CancelProjectEventArgs cpea = new CancelProjectEventArgs(aproject);
					ProjectOpening(this, cpea);
					return !cpea.Cancel;
				}
			}
			// With events disabled or no subscribers, opening is always allowed.
			return true;
		}

		private void OnProjectOpenCanceled(IProject aproject)
		{
		    // The trace is written even when events are disabled.
		    TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OnProjectOpenCanceled", aproject.FullPath);
			if (m_boolRaiseEvents && ProjectOpenCanceled != null)
			{
				ProjectOpenCanceled(this, new ProjectEventArgs(aproject));
			}
		}

		private void OnProjectOpened(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectOpened != null)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OnProjectOpened", aproject.FullPath);
					ProjectOpened(this, new ProjectEventArgs(aproject));
					// This runs only when an ProjectOpened subscriber exists and events are on.
					// Otherwise the ProjectWise flag is left as it was.
					if (ApplicationModel.ProjectWiseIntegrationOptions.IntegrationVariesPerModel)
					{
						MasterFileIsOpenedFromPW = ((IProjectWiseAwareProject)aproject).InProjectWise;
					}
				}
			}
			if (ApplicationModel is DomainApplicationModel)
			{
				if (aproject is MultiFileDomainProjectBase)
				{
					if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite)
					{
						DomainElementChangeLogger.Enabled = ((IDomainProject)aproject).DomainDataSet.ChangeTrackingEnabled && ApplicationModel.SupportsDomainElementChangeLogging;
						// The log database is set up each time a file-based multi-file project
						// opens, even when logging ends up disabled.
						DomainElementChangeLogger.InitializeLogDatabase(new DomainElementChangeLogDatabase(new DomainElementChangeLogSchemaDefinition()));
					}
					else
					{
						DomainElementChangeLogger.Enabled = false;
					}
					AddUndoEventHandlers(aproject);
				    if (DomainElementChangeLogger.Enabled)
				    {
                        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileChangeTrackingEnabled);
                        using (CONNECTClientControlModel connectClientControlModel = new CONNECTClientControlModel(ApplicationModel))
                        {
                            if (connectClientControlModel.CONNECTClient != null)
                            {
                                bool isLoggedIn;
                                connectClientControlModel.CONNECTClient.IsLoggedIn(out isLoggedIn);
                                // The CONNECT user name is used only while signed in. Otherwise it
                                // falls back to the Windows account name.
                                DomainElementChangeLogger.User = isLoggedIn ? connectClientControlModel.Username : System.Environment.UserName;
                            }
                            else
                            {
                                DomainElementChangeLogger.User = System.Environment.UserName;
                            }
                        }
				    }
				}
			}
		}

        /// <summary>
        /// Attached on open and on becoming current. Adding the same handler twice makes it run
        /// twice, so the paired removal in OnProjectChanged has to stay.
        /// </summary>
        private void AddUndoEventHandlers(IProject aproject)
        {
            aproject.UndoManager.UndoStarted += HandleUndoStarted;
            aproject.UndoManager.UndoEnded += HandleUndoEnded;
        }

        private void RemoveUndoEventHandlers(IProject aproject)
        {
            aproject.UndoManager.UndoStarted -= HandleUndoStarted;
            aproject.UndoManager.UndoEnded -= HandleUndoEnded;
        }
        
        /// <summary>
        /// The feature-tracking context is set only while change logging is enabled, but
        /// HandleUndoEnded always resets it.
        /// </summary>
        private void HandleUndoStarted(object aobject, UndoEventArgs e)
        {
            if (DomainElementChangeLogger.Enabled)
            {
                if (UndoMode.Undo.Equals(e.Mode))
                {
                    ContextManager.Context = FeatureTrackingGUIDs.EditUndo;
                }
                else if (UndoMode.Redo.Equals(e.Mode))
                {
                    ContextManager.Context = FeatureTrackingGUIDs.EditRedo;
                }
                else
                {
                    ContextManager.ResetContext();
                }
            }
        }

        private void HandleUndoEnded(object aobject, UndoEventArgs e)
        {
            ContextManager.ResetContext();
        }

		private void OnProjectRemoved(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectRemoved != null)
				{
					ProjectRemoved(this, new ProjectEventArgs(aproject));
				}
			}
		}

		private void OnProjectRenamed(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectRenamed != null)
				{
					ProjectRenamed(this, new ProjectEventArgs(aproject));
				}
			}
		}

		private void OnUserNotificationsChanged(IProject aproject, ItemsChangedEventArgs aicea)
		{
			if (m_boolRaiseEvents)
			{
				if (UserNotificationsChanged != null)
				{
					UserNotificationsChanged(this, new ProjectEventArgs(aproject), aicea);
				}
			}
		}

		private void OnProjectAllowEditChanged(IProject aproject)
		{
			if (m_boolRaiseEvents)
			{
				if (ProjectAllowEditChanged != null)
				{
					ProjectAllowEditChanged(this, new ProjectEventArgs(aproject));
				}
			}
		}

		/// <summary>
		/// Keeps m_intCurrent pointing at the same project after removal. Removing the current one
		/// moves the selection to index 0 when aboolFixupCurrent is set and projects remain,
		/// otherwise to NO_PROJECT. Removing an earlier entry shifts the index down by one, so with
		/// current 3, removing index 1 leaves current 2. Removing a later entry leaves it alone.
		/// </summary>
		private void RemoveProject(IProject aiproject, bool aboolFixupCurrent)
		{
			// The index must be read before Remove, because afterwards the project is no longer in
			// the list and IndexOf would return -1.
			int intIndex = m_arraylistProject.IndexOf(aiproject);
			m_arraylistProject.Remove(aiproject);
			if (intIndex == m_intCurrent)
			{
				if (aboolFixupCurrent && Count > 0)
				{
					m_intCurrent = 0;
				}
				else
				{
					m_intCurrent = NO_PROJECT;
				}
                // ProjectChanged is raised only when the removed project was the current one,
                // passing the removed project as the old value so its handlers are detached.
                OnProjectChanged(CurrentProject, aiproject);
			}
			else if (intIndex < m_intCurrent)
			{
				// ProjectChanged is not raised here, because the current project stays the same
				// and only its position moves.
				m_intCurrent--;
			}
			OnProjectRemoved(aiproject);
		}

		private void StopProjectWise()
		{
			if (IsProjectWiseAvailable)
			{
				ProjectWiseManager.Logout();
				ProjectWiseManager.Uninitialize();
			}
		}

		// PRIVATE CONSTANTS ----------------------------------------------------------------------

		private static readonly string DEFAULT_UNTITLED_PROJECT_EXTENSION = "prj";
		private static readonly int MAX_PATH = 260;
		private static readonly int NO_PROJECT = -1;

		// PRIVATE FIELDS -------------------------------------------------------------------------

		private ArrayList m_arraylistProject = new ArrayList();
		private bool m_boolBusy;
		private bool m_boolRaiseEvents = true;
		private IProjectApplicationModel m_iprojectapplicationmodel;
		private IProject m_iprojectCached;
		private int m_intCurrent = NO_PROJECT;
		private ProjectWiseManager m_projectwisemanager;
		private string m_projectwiseVersionToForceLoad;
	}
}
