/*
 * Defines the shared base for projects built from a list of project files, where the file at index
 * 0 is the lead file whose path, mode and open state stand for the whole project. Create, Open,
 * Save, SaveAs and Close run the same pattern: check preconditions, call a Pre hook, apply the
 * action to every project file in list order, call Post hooks, then tell the owning
 * ProjectManagerBase through its Notify methods. When a ClientProject is attached, the project
 * lives in a ProjectWise set, and the ProjectWise steps (check-in, unlock, server update, set
 * cleanup) are layered around the file operations. Derived classes supply the lead file, dirty
 * tracking and options, and tune behaviour through the virtual Default properties and the no-op
 * hooks.
 */
using System;
using System.IO;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Summary description for ProjectBase.
	/// </summary>
	public abstract class ProjectBase : IProject, ILabeled, IProjectWiseAwareProject, ITempFileMoverPropertyProvider, IDisposable, IDGNAwareProject
	{
		#region Fields

		/// <summary>
		/// Position of the lead file in m_arraylistProjectFile; the constructor adds it first, so
		/// LeadProjectFile and SetLockType depend on it being 0.
		/// </summary>
		private static readonly int LEAD_PROJECT_FILE_INDEX = 0;
		private static readonly int INITIAL_GRAPH_MANAGER_CAPACITY = 10;
		private static readonly int INITIAL_PROFILE_MANAGER_CAPACITY = 10;

		/// <summary>
		/// FlexTable storage created with an argument of 8 for every project; it is only exposed
		/// through FlexTableStorageElement.
		/// </summary>
		private FlexTableManagerStorageElement m_elementFlexTable = new FlexTableManagerStorageElement(8);
		private bool m_allowEdit;
		/// <summary>
		/// Holds IProjectFile objects in the order they are created, opened, saved and closed; the
		/// constructor adds only the lead file, and the base class never removes files from it.
		/// </summary>
		private ArrayList	m_arraylistProjectFile;
		private bool m_boolUntitled;
		private ProjectManagerBase m_projectmanager;
		private UndoManager m_undomanager;
		private UnitSystem m_unitsystemDefault;
		private IUserNotificationManager m_usernotificationmanager;
		private GraphElementManager m_graphelementmanager;
		private ProfileAttributeElementManager m_profileAttributeElementManager;
		/// <summary>
		/// Fallback path used by FullPath only while the lead file's nominal path is blank, for
		/// example before a new project is first saved.
		/// </summary>
		private string m_stringFullPath;
		/// <summary>
		/// Null while the project is not in ProjectWise; InProjectWise, AllowSave and every
		/// ProjectWise method test or use this reference.
		/// </summary>
		private ClientProject m_clientproject;
		private ReportOptionsBase m_reportoptions;

		#endregion Fields

		#region Abstract Properties

		public abstract bool IsDirty
		{get;}

		public abstract NumericPresentationManager NumericPresentationManager
		{get;}

		public abstract IProjectOptions Options
		{ get;}

		public abstract void MakeClean();

		public abstract void MakeDirty();

		#endregion Abstract Properties

		#region Constructors

		/// <summary>
		/// The order matters: the notification manager must exist before NewProjectFileProperties
		/// reads it, and the lead file is built last from those properties. NewUndoManager,
		/// NewLeadProjectFile and the Default properties are virtual and run here, before any
		/// derived constructor body, so overrides must not rely on fields the derived class sets in
		/// its own constructor.
		/// </summary>
		protected ProjectBase(ProjectMode aprojectmode, UnitSystem aunitsystemDefault, ProjectManagerBase aprojectmanager)
		{
			IsUntitled = DefaultIsUntitled;

			m_clientproject		= null;
			m_projectmanager			= aprojectmanager;
			m_undomanager				= NewUndoManager();
			m_arraylistProjectFile		= new ArrayList();
			m_unitsystemDefault			= aunitsystemDefault;
			m_usernotificationmanager	= new UserNotificationManager(ProjectManager,this);
			// The managers get delegates instead of values, so they read the numeric presentation
			// manager and domain data set from the derived class whenever they need them.
			m_graphelementmanager = new GraphElementManager(INITIAL_GRAPH_MANAGER_CAPACITY,
															new GetNPMDelegate(GetNumericPresentationManager),
															new GetDomainDataSetDelegate(GetDomainDataSet));
			m_profileAttributeElementManager = new ProfileAttributeElementManager(INITIAL_PROFILE_MANAGER_CAPACITY,
																				  ProjectManager,
																				  new GetDomainDataSetDelegate(GetDomainDataSet));
			m_reportoptions						= new ReportOptions(aprojectmanager.ApplicationModel.UserOptions);
			m_allowEdit = true;

			ProjectFileProperties	apfp;

			apfp = NewProjectFileProperties(aprojectmode,aunitsystemDefault);

			// Makes the lead file element 0 of ProjectFiles, which LEAD_PROJECT_FILE_INDEX
			// assumes.
			ProjectFiles.Add(NewLeadProjectFile(apfp));
		}

		#endregion Constructors

		#region Virtual Methods

		protected virtual UndoManager NewUndoManager()
		{return new UndoManager(MaxUndoLevels);}

		public virtual bool AllowEdit
		{
			get{return m_allowEdit;}
			set
			{
				// Notifies the project manager only on a real change, so setting the same value
				// twice raises one notification at most.
				if (m_allowEdit != value)
				{
					m_allowEdit = value;
					m_projectmanager.NotifyProjectAllowEditChanged(this);
				}
			}
		}


		public virtual bool AllowSave
		{
			get
			{
				// In ProjectWise, saving needs the set to be checked out to the current user;
				// otherwise it needs write permission on the lead file's local path.
				if (InProjectWise)
				{
					return ClientProject.IsCheckedOutToMe(true);
				}
				else
				{
					return FileLibrary.IsAuthorizedForWrite(LeadProjectFile.NominalPath);
				}
			}
		}


		#endregion Virtual Methods

		#region IProject Implementation

		public IProjectFile LeadProjectFile
		{get{return (IProjectFile)ProjectFiles[LEAD_PROJECT_FILE_INDEX];}}

		public UnitSystem DefaultUnitSystem
		{get{return m_unitsystemDefault;}}


		public string FullPath
		{
			get
			{
				// Prefers the lead file's current nominal path, made absolute; the stored
				// m_stringFullPath is used only while that path is blank.
				if (!StringLibrary.IsBlank(LeadProjectFile.NominalPath))
				    return Path.GetFullPath(LeadProjectFile.NominalPath);
				else
				    return m_stringFullPath;
			}
			set{ m_stringFullPath = value; }
		}


		/// <summary>
		/// Returns true is the project is open (not closed)
		/// </summary>
		public virtual bool IsOpen
		{get{return LeadProjectFile.IsOpen;}}


		public bool	IsUntitled
		{get{return m_boolUntitled;} set{m_boolUntitled = value;}}


		public virtual bool IsSchemaCurrent
		{get{return true;}}

		/// <summary>
		/// Project Display name.
		/// This is a file name without extension.
		/// </summary>
		public virtual string Label
		{
			get
			{
				// Path.GetFileName keeps the extension, so a lead path of C:\Models\Plant.wtg
				// gives the label Plant.wtg; with no nominal path it falls back to the name part
				// of FullPath.
				if (!StringLibrary.IsBlank(LeadProjectFile.NominalPath))
					return Path.GetFileName(LeadProjectFile.NominalPath);				
				else
					return Path.GetFileName(FullPath);
			}
		}

		public string LeadFileExtension
		{
			get
			{
				return ProjectManager.ApplicationModel.Description.LeadFileExtension;
			}
		}

		/// <summary>
		/// The project manager associated with this project
		/// </summary>
		public IProjectManager ProjectManager
		{get{return ProjectManagerBase;} }


		public virtual ProjectMode Mode
		{get{return LeadProjectFile.Mode;} }

		public virtual ProjectSize ProjectSize
		{get{return ProjectSize.Unknown;}}

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Close the Project.
		/// </summary>
		public void Close()
		{
			Close(ProjectProperties.Default);
		}


		/// <summary>
		/// Close the Project.
		/// </summary>
		/// <param name="app"></param>
		public void Close(ProjectProperties app)
		{
			// Does nothing if the project is already closed or the manager vetoes the close
			// through NotifyProjectClosing.
			if (IsOpen && ProjectManagerBase.NotifyProjectClosing(this))
			{
				try
				{
					CloseProjectWise(app);
				}
				catch (ProjectWiseException pwe )
				{
     				// ProjectWise failures reach callers as ProjectException, but the finally
     				// block below still closes the local files first.
     				throw new ProjectException(pwe);
				}
				finally
				{
					// This sequence always runs once closing has been approved, even when the
					// ProjectWise step throws. Undo history is cleared and the project is made
					// clean after the manager is told. The notification manager is disposed and
					// nulled; the UserNotificationManager getter creates a new one if the project
					// is used again.
					PreClose();
					CloseBasic();
					PostClose();
					UndoManager.Reset();

					ProjectManagerBase.NotifyProjectClosed(this);

					MakeClean();
					this.UserNotificationManager.Dispose();
					this.m_usernotificationmanager = null;
				}
			}

		}
		/// <summary>
		/// Closes each project file without hooks, notifications or undo reset; Close runs it
		/// between PreClose and PostClose.
		/// </summary>
		public void CloseBasic()
		{
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				((IProjectFile)ProjectFiles[i]).Close();
			}
		}

		/// <summary>
		/// Runs the close hooks and closes all files, but skips ProjectWise handling, manager
		/// notifications, undo reset and MakeClean, so no listener hears that the project closed.
		/// </summary>
		public void SilentlyCloseProject()
		{
			PreClose();

			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				((IProjectFile)ProjectFiles[i]).Close();
			}

			PostClose();
		}

		/// <summary>
		/// Create a project with the given nominal path
		/// </summary>
		/// <param name="astringPathNominal"></param>
		public void Create(string astringPathNominal)
		{
			ProjectProperties	app = new ProjectProperties();
			app.NominalProjectPath = astringPathNominal;
			Create(app);
		}


		/// <summary>
		/// Create a project
		/// </summary>
		/// <param name="app"></param>
		public virtual void Create(ProjectProperties app)
		{
			string	astringPathNominal = app.NominalProjectPath;

			// Both checks throw before any file is touched; the read-only and existence checks
			// used by Open are not made here.
			CheckAlreadyOpen(astringPathNominal);
			CheckLegalExtension(astringPathNominal);

			PreCreate(app);

			PreOpen(app);
			// Every project file is created from the same properties, lead file first; PostCreate
			// then marks the project untitled by default.
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				((IProjectFile)ProjectFiles[i]).Create(app);
			}
			PostCreate(app);

			// If a listener cancels the opening, the files stay created and open in the base
			// class, PostOpen and PostOpened do not run, and only the cancel notification is sent.
			if (!ProjectManagerBase.NotifyProjectOpening(this))
			{
				ProjectManagerBase.NotifyProjectOpenCanceled(this);
				return;
			}
			PostOpen(app);
			ProjectManagerBase.NotifyProjectOpened(this);
			PostOpened(app);
		}


		/// <summary>
		/// Open a project
		/// </summary>
		/// <param name="astringPathNominal"></param>
		public void Open(string astringPathNominal)
		{
			ProjectProperties	app = new ProjectProperties();
			app.NominalProjectPath = astringPathNominal;
			Open(app);

		}


		public void Open(string astringPathNominal, Syrofen.ProjectWiseFacade.ClientProject aclientProject)
		{
			ProjectProperties app = new ProjectProperties();
			app.NominalProjectPath = astringPathNominal;
			app.ClientProject = aclientProject;
			Open(app);
		}


		/// <summary>
		/// Open a project
		/// </summary>
		/// <param name="app"></param>
		public virtual void Open(ProjectProperties app)
		{
			// A blank path means reopen at the current FullPath; a given path is also stored as
			// the fallback full path. For example, Open("") after a close reopens the lead file's
			// last nominal path.
			if (StringLibrary.IsBlank(app.NominalProjectPath))
			{
				app.NominalProjectPath = FullPath;
			}
			else
			{
				m_stringFullPath = app.NominalProjectPath;
			}
			//we should have a path in the app now, so use it everywhere.
			string astringPathNominal = app.NominalProjectPath;

			// The checks run cheapest first and throw before any file is opened: the open-project
			// limit, another open project using the path, missing files, then extension rules.
			ProjectManagerBase.CheckExceededMaxOpenProjects();
			CheckAlreadyOpen(astringPathNominal);
			CheckExists(app);
			CheckLegalExtension(astringPathNominal);
			
			// Attaches app.ClientProject before the files open, so InProjectWise is already true
			// for PreOpen and the file loop; a null ClientProject makes the project local.
			OpenProjectWise(app);

			PreOpen(app);
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				// Sets app.FileLockType to Write for the lead file and Read for the others before
				// each file uses app, so the value left on app afterwards is the one for the last
				// file.
				SetLockType(app, i);

				IProjectFile projectFile = (IProjectFile)ProjectFiles[i];

				projectFile.Open(app);

            if (projectFile is DomainDatabaseFileWithResults)
            {
                // The assignment makes customAppCalcFiles the same object as app, so the
                // result-file location set here also stays on app for the files that follow and
                // for PostOpen.
                ProjectProperties customAppCalcFiles = new ProjectProperties();
                customAppCalcFiles = app;
                // The file name goes through GetFileNameWithoutExtension twice, so
                // C:\Models\Plant.wtg.sqlite becomes Plant, with directory C:\Models; these fill
                // the tokens of the option's location format.
                customAppCalcFiles.CustomResultFileLocation = GetCustomResultFilePath(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(projectFile.NominalPath)),
                                                                                      Path.GetDirectoryName(projectFile.NominalPath),
                                                                                      this.Options.CustomResultFileLocation,
                                                                                      this.Options.CustomResultFileLocationRoot);
                customAppCalcFiles.IsCustomResultFileLocation = this.Options.IsCustomResultFileLocation;
                    ((DomainDatabaseFileWithResults)projectFile).OpenCalculationFiles(customAppCalcFiles);
                // Runs after each results-bearing file has opened its calculation files.
                ProfileAttributeElementManager.Cleanup();
            }
			}
			if (!ProjectManagerBase.NotifyProjectOpening(this))
			{
				ProjectManagerBase.NotifyProjectOpenCanceled(this);
				return;
			}
			PostOpen(app);
			ProjectManagerBase.NotifyProjectOpened(this);
		    PostOpened(app);
		}

		public void Remove()
		{
			ProjectManagerBase.RemoveProject(this);
		}

		public void Save(ProjectProperties app)
		{
			// Checks the lead file's current path; a read-only file either throws or, if the user
			// agrees through the question handler, is saved over.
			CheckReadOnlySave(LeadProjectFile.NominalPath, app);

			PreSave(app);
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
			    // Same lock rule as Open: Write for the lead file, Read for the rest.
			    SetLockType(app, i);
				IProjectFile projectFile = (IProjectFile)ProjectFiles[i];
			    
                if (projectFile is DomainDatabaseFileWithResults)
			    {
					ProjectProperties customAppCalcFiles = new ProjectProperties();
					customAppCalcFiles = app;
					// For results-bearing files the result location comes from the file's own
					// nominal path; SaveAs instead uses the new project path.
					customAppCalcFiles.CustomResultFileLocation = GetCustomResultFilePath(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(projectFile.NominalPath)),
						Path.GetDirectoryName(projectFile.NominalPath),
						this.Options.CustomResultFileLocation,
						this.Options.CustomResultFileLocationRoot);
					customAppCalcFiles.IsCustomResultFileLocation = this.Options.IsCustomResultFileLocation;
					projectFile.Save(customAppCalcFiles);
                }
			    else
			    {
			        projectFile.Save(app); 
			    }
			}
			PostSave(app);
			// The ProjectWise update runs only after every file and PostSave have finished, and
			// MakeClean runs only if none of them threw.
			SaveProjectWise(app);
			MakeClean();
		}

		public void SaveAs(ProjectProperties app)
		{
			SaveAs(app, false);
		}

		public void SaveAs(ProjectProperties app, bool aboolSavingToProjectWise)
		{
            string astringPathNominal = app.NominalProjectPath;

            // Every check runs against the new target path before anything is written;
            // CheckAlreadyOpen stops a save onto a path that another open project uses.
            ProjectManagerBase.CheckValidPath(astringPathNominal);
            CheckAlreadyOpen(astringPathNominal);
            CheckLegalExtension(astringPathNominal);
            CheckReadOnlySave(astringPathNominal, app);
            
            PreSaveAs(app);
            PreSave(app);
            
			// Leaving ProjectWise by a plain SaveAs offers to copy reference files next to the new
			// path; ProjectWiseSaveAs passes true to skip this.
			if (InProjectWise && !aboolSavingToProjectWise)
			{
				CopyOutReferenceFilesFromProjectWise(app);
			}

            HandleReferenceFilesProjectMoved(app);

            for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				SetLockType(app, i);

				IProjectFile projectFile = (IProjectFile)ProjectFiles[i];

			    if (projectFile is DomainDatabaseFileWithResults)
			    {
					ProjectProperties customAppCalcFiles = new ProjectProperties();
					customAppCalcFiles = app;
					// The result location is derived from the new project path: a target of
					// D:\Out\Plant.wtg.sqlite gives file name Plant and directory D:\Out.
					customAppCalcFiles.CustomResultFileLocation = GetCustomResultFilePath(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(customAppCalcFiles.NominalProjectPath)),
						Path.GetDirectoryName(customAppCalcFiles.NominalProjectPath),
                                   this.Options.CustomResultFileLocation,
						this.Options.CustomResultFileLocationRoot);
					customAppCalcFiles.IsCustomResultFileLocation = this.Options.IsCustomResultFileLocation;
					projectFile.SaveAs(customAppCalcFiles);
                }
			    else
			    {
			        projectFile.SaveAs(app);
			    }
			}
			try
			{
				// Detaches from ProjectWise when saving to a local path; the finally block runs
				// even if that detach throws.
				SaveAsProjectWise(app, aboolSavingToProjectWise);
			}
			finally
			{
				IsUntitled = false;
				MakeClean();
				// In non-file modes the project is closed and, if OpenOnSaveAs is set, reopened
				// from the new path, so the files are reloaded from their new location; file mode
				// keeps the current objects.
				if (!IsFileMode)
				{
					Close();
					if (app.OpenOnSaveAs)
					{
						Open(astringPathNominal);
					}
				}
				PostSave(app);
				PostSaveAs(app);
				// Listeners hear about the rename only after the reopen and the post-save hooks.
				ProjectManagerBase.NotifyProjectRenamed(this);
			}

		}
		#endregion IProject Implementation

		#region Other Virtual methods
		public virtual void Deactivate()
		{
			//No-Op default
		}
		#endregion Other Virtual methods

		#region IProjectWiseAwareProject Implementation
		public bool InProjectWise
		{
			get
			{
                return ClientProject != null;
			}
		}

		/// <summary>
		/// Call this to delete your project set information from ProjectWise if your project is stored there (otherwise the call is a no-op).
		/// </summary>
		public void ProjectWiseDelete()
		{
			// Unlocks before deleting, then drops the reference so InProjectWise is false
			// afterwards; a local project is left unchanged.
			if(InProjectWise)
			{
				ClientProject.Unlock();
				ClientProject.Delete();
				m_clientproject = null;
			}
			return;
		}

		public ProjectWiseDocumentSpecification ProjectWiseDocumentSpecification
		{
			get
			{
				if (this.ClientProject != null)
				{
					// Builds a new specification on each call from the master document's data
					// source name, folder path, name and GUID.
					return new ProjectWiseDocumentSpecification(this.ClientProject.MasterDocument.OwningDatasource.Name,
																this.ClientProject.MasterDocument.FolderNamePath,
																this.ClientProject.MasterDocument.Name,
																this.ClientProject.MasterDocument.DocumentGuid);
				}
				return null;

			}
		}

		public ProjectWiseDocumentSpecification ProjectWiseSaveAs(ProjectProperties app)
		{
			// The project is first saved to the user's local temporary directory under its current
			// file name, then uploaded; alAllFileFullPaths collects those temporary copies so they
			// can be deleted once the upload has finished.
			string	lastPath					= this.FullPath;
			bool	lastDirty					= this.IsDirty;
			string	tempFileNameProjectOnly		= System.IO.Path.GetFileName(this.FullPath);
			string	tempDirectory				= this.ProjectManager.ApplicationModel.Description.LocalUserTemporaryDirectory;
			string	tempFileFullPath			= System.IO.Path.Combine(tempDirectory,tempFileNameProjectOnly);
			
			ArrayList alAllFileFullPaths = new ArrayList();

			ClientProject lclientProject = ProjectWiseManager.NewClientProject();
			bool			saveSuccessful;

			// With no folder given, the interactive dialog asks where to store the set, and its
			// callback performs the SaveAs to the file name it is handed and records the written
			// paths. The result of CreateInteractiveEx tells whether the user completed the save.
			if (app.ProjectWiseFolderNamePath == null)
			{
				saveSuccessful = lclientProject.CreateInteractiveEx(tempFileFullPath, CollectionLibrary.ToStringArray(this.OwnedFileFullPaths), true, this.NewProjectCallbackHandler(app), this.ProjectManager.ApplicationModel.Description.ProjectWiseApplicationName, delegate(ref string filename, object param, SaveOptions options){
					app.NominalProjectPath = filename;
					this.SaveAs(app, true);
					alAllFileFullPaths.Add(this.FullPath);
					alAllFileFullPaths.AddRange(this.OwnedFileFullPaths);

					return true;
				}, app, null, null, null);
			}
			else
			{
				// With a folder given, the project is saved to the temporary path first, its
				// reference files are collected, and the set is created directly; a data source
				// name in app replaces the default client project.
				app.NominalProjectPath = tempFileFullPath;
				this.SaveAs(app, true);

				alAllFileFullPaths.Add(this.FullPath);

				alAllFileFullPaths.AddRange(this.OwnedFileFullPaths);
				
				//PW: Get the collection of all referenced files for this project (all file types) ...
				IClientProjectCallback callbackHandler = this.NewProjectCallbackHandler(app);
				Array alProjectReferenceFiles = callbackHandler.HandleFileReferences();

				ClientProject clientProject;
				if (app.ProjectWiseDataSource != null && app.ProjectWiseDataSource.Length > 0)
				{
					clientProject = ProjectWiseManager.NewClientProject(app.ProjectWiseDataSource);
					lclientProject = clientProject;
				}
				else
				{
					clientProject = lclientProject;
				}

				clientProject.Create(app.ProjectWiseFolderNamePath, this.FullPath, CollectionLibrary.ToStringArray(this.OwnedFileFullPaths), alProjectReferenceFiles, true, app.ProjectWiseFileName, callbackHandler);
				saveSuccessful = true;
			}
			if (saveSuccessful)
			{
				// After upload the project is pointed at the master document's local copy: file
				// mode just relocates the files, other modes close and reopen from that path.
				if (this.IsFileMode)
				{
					this.Relocate(lclientProject.MasterDocument.LocalPath);
				}
				else
				{
					this.Close(app);
					this.Open(lclientProject.MasterDocument.LocalPath);
				}

				try
				{
					// Checks in, unlocks or leaves out the previous set, depending on the close
					// answer, before the new set replaces it.
					if (this.InProjectWise && this.ClientProject.IsCheckedOutToMe(true))
					{
						this.CloseProjectWise(app);
					}
				}
				finally
				{
					// These steps run even if closing the previous set fails: the new client
					// project is attached, the project is titled, and the rename is announced.
					this.m_clientproject		= lclientProject;
					this.IsUntitled				= false;
					this.ProjectManagerBase.NotifyProjectRenamed(this);
					
					foreach(string lfileFullPath in alAllFileFullPaths)
					{
						// silent delete:
						try
						{
							// Each temporary copy is deleted on a best-effort basis, and a failed
							// delete is ignored, because the working copy is now the checked-out
							// master document.
							System.IO.File.Delete(lfileFullPath);
						}
						catch (System.Exception)
						{}
					}

					// Shared documents mean the reference data stored in the project must be
					// updated, so the project is marked dirty and saved unless the user answers
					// No. Without a question handler the answer defaults to Yes. A server update
					// is forced only when Save would not do it.
					if (this.ClientProject.SharedDocuments.Count > 0)
					{
						this.HandleReferenceFilesCreated(this.ClientProject.SharedDocuments);
						this.MakeDirty();

						MessageHandlerResult res = MessageHandlerResult.Yes;
						if (app.MessageQuestionHandler != null)
						{
							res = app.MessageQuestionHandler.ShowQuestion(TextManager.Current["hfa.ProjectWiseSaveAsProjectWiseNeedsToBeUpdatedWithAdditionalInformationForExternalFiles"], this.ProjectManager.ApplicationModel.Description.Label, false);
						}

						if (res == MessageHandlerResult.Yes)
						{
							this.Save(app);
							if (!this.UpdateServerOnSave)
							{
								this.ClientProject.UpdateServer();
							}
						}
					}
				}
				this.UpdateClientProjectLocation(app);
			}
			
			// Returns null if no client project ended up attached, for example when the
			// interactive save was cancelled.
			return this.ProjectWiseDocumentSpecification;
		}

		#endregion

		#region IProjectWiseGlobalUserOptions Implementation
		protected bool UpdateServerOnSave
		{
			get
			{
				// The cast assumes the application's user options also implement
				// IProjectWiseGlobalUserOptions and throws InvalidCastException otherwise.
				return ((IProjectWiseGlobalUserOptions)this.ProjectManager.ApplicationModel.UserOptions).UpdateServerOnSave;
			}
		}

		public int CurrentBackupLevels
		{
			get
			{
				return DefaultBackupLevels;
			}
		}
		#endregion IProjectGlobalUserOptions Implementation

		#region Other Virtual ProjectWise methods
		public virtual bool HasReferenceFiles
		{get{return false;}}

		public virtual string[] ReferencedFileFullPaths
		{get{return new string[0];}}

		public virtual bool AddSharedProjectWiseReference(ProjectProperties app, ProjectWiseFileProxy file)
		{
			// Both add methods need an attached ClientProject and return the result of
			// FinishReferenceFileAdd.
			Document referenceDocument = ClientProject.Add(file, ReferenceType.Shared);
			return FinishReferenceFileAdd(app, referenceDocument);
		}

		public virtual bool AddSharedProjectWiseReferenceInteractive(ProjectProperties app)
		{
			Document referenceDocument = ClientProject.AddInteractive(null, ReferenceType.Shared);
			return FinishReferenceFileAdd(app, referenceDocument);
		}

		#endregion Other Virtual ProjectWise methods

		#region Other Virtual Methods
		private bool FinishReferenceFileAdd(ProjectProperties app, Document adocument)
		{
			// A null document, for example a cancelled interactive add, returns false. A document
			// the derived class rejects is taken out of the set again so it does not linger there;
			// only an accepted one marks the project dirty.
			if (adocument != null)
			{
				if (HandleReferenceFileAdded(adocument, app))
				{
					MakeDirty();
					return true;
				}
				else
				{
					RemoveReferenceFile(adocument);
				}
			}
			return false;
		}

		protected virtual bool HandleReferenceFileAdded(Document adocument, ProjectProperties app)
		{
			return true;
		}

		protected virtual void HandleReferenceFilesCreated(IList ailistDocument)
		{
			//No-Op default
		}

		protected virtual void HandleReferenceFilesCreatedLocal(IList ailistPath)
		{
			//No-Op default
		}

		protected virtual void HandleReferenceFilesProjectMoved(ProjectProperties app)
		{
			//No-Op default
		}

		protected virtual void RemoveReferenceFile(Document adocument)
		{
			ClientProject.Remove(adocument, false);
		}

		#endregion Other Virtual Methods
		
		#region Virtual defaults

		/// <summary>
		/// The Default properties are read by NewPrototypeTempFileMover while the constructor runs,
		/// so an override changes how temporary and backup files are handled for every project
		/// file.
		/// </summary>
		protected virtual bool DefaultAppendBackupCount
		{get{return true;}}


		protected virtual bool DefaultAppendExtensions
		{get{return true;}}


		/// <summary>
		/// Read through CurrentBackupLevels; the value comes from the application's user options on
		/// each call.
		/// </summary>
		protected virtual int DefaultBackupLevels
		{get{return this.ProjectManagerBase.ApplicationModel.UserOptions.BackupLevels;}}


		protected virtual string DefaultBackupExtension
		{get{return ".bak";}}


		protected virtual string DefaultBackupCountSeparator
		{get{return ".";}}


		protected virtual bool DefaultDefaultToSystemPath
		{get{return false;}}


		protected virtual bool DefaultGuaranteeUniqueTemporaryPath
		{get{return true;}}


		protected virtual bool DefaultIsUntitled
		{get{return false;}}


		protected virtual bool DefaultNewSaved
		{get{return false;}}


		/// <summary>
		/// Used by CloseProjectWise when app has no close question handler, so a silent close
		/// leaves the set checked out by default.
		/// </summary>
		protected virtual ProjectCloseResult DefaultProjectCloseResult
		{get{return ProjectCloseResult.LeaveOut;}}


		protected virtual string DefaultTemporaryDirectory
		{get{return null;}}


		protected virtual string DefaultTemporaryExtension
		{get{return ".$$$";}}

		/// <summary>
		/// Read once when the constructor builds the undo manager; later changes to the option do
		/// not resize it.
		/// </summary>
		protected virtual int MaxUndoLevels
		{get{return ProjectManager.ApplicationModel.UserOptions.UndoLevels;}}

		#endregion Virtual defaults

		protected bool IsFileMode
		{get{return Mode == ProjectMode.File;}}




		public ReportOptionsBase ProjectReportOptions
		{get{ return m_reportoptions; }}

		public FlexTableManagerStorageElement FlexTableStorageElement
		{get{ return m_elementFlexTable; }}

		public ClientProject ClientProject
		{
			get{ return m_clientproject; }
			set{ m_clientproject = value; }
		}

		/// <summary>
		/// Files stored as owned documents of the ProjectWise set alongside the lead file;
		/// ProjectWiseSaveAs uploads them and then deletes their temporary copies.
		/// </summary>
		protected virtual ArrayList OwnedFileFullPaths
		{get{return new ArrayList();}}

		#region Protected Properties
		protected IList ProjectFiles
		{get{return m_arraylistProjectFile;}}

		public UndoManager UndoManager
		{get{return m_undomanager;}}


		protected virtual string PrototypeProjectPath
		{
			get
			{
				return null;
			}
		}
		public IUserNotificationManager UserNotificationManager
		{
			get
			{
				// Created again on demand because Close disposes and nulls the previous instance.
				if ( m_usernotificationmanager == null )
				{
					m_usernotificationmanager	= new UserNotificationManager(ProjectManager, this);
				}

				return m_usernotificationmanager;
			}
		}

		protected ProjectManagerBase ProjectManagerBase
		{
			get{return m_projectmanager;}
		}


		protected ProjectWiseManager ProjectWiseManager
		{
			get
			{
				return this.ProjectManagerBase.ProjectWiseManager;
			}
		}


		public GraphElementManager GraphElementManager
		{get{return m_graphelementmanager;}}

		public ProfileAttributeElementManager ProfileAttributeElementManager
		{get{return m_profileAttributeElementManager;}}
		#endregion Protected Properties

		protected ProjectFileProperties NewProjectFileProperties(ProjectMode aprojectmode, UnitSystem aunitsystemDefault)
		{
			ProjectFileProperties	apfp;

			// The temp file mover comes from NewPrototypeTempFileMover, so the project's Default
			// settings reach the file through these properties. UI and product details are copied
			// only when the application model, and for the product its description, are present.
			apfp							  = new ProjectFileProperties(aprojectmode, aunitsystemDefault, NewPrototypeTempFileMover());
			apfp.UserNotificationManager      = this.UserNotificationManager;
			if( ProjectManager != null &&
				ProjectManager.ApplicationModel != null )
			{
				apfp.UserInterface	= this.ProjectManager.ApplicationModel.UserInterface;
				if (this.ProjectManager.ApplicationModel.Description != null)
				{
					apfp.HmiProduct		= this.ProjectManager.ApplicationModel.Description.HmiProduct;
				}
			}
			
			return apfp;
		}

		#region Protected Methods
		protected virtual NumericPresentationManager GetNumericPresentationManager()
		{
			return NumericPresentationManager;	
		}

		protected virtual IDomainDataSet GetDomainDataSet()
		{return null;}

		protected abstract IProjectFile NewLeadProjectFile(ProjectFileProperties apfp);
		

		protected void CheckAlreadyOpen(string astringPathNominal)
		{
			// Every registered project is cast to ProjectBase, so a project type not derived from
			// this class would throw InvalidCastException. Only other open projects count, and the
			// path match follows UsesPath.
			foreach (IProject project in ProjectManager.Projects)
			{
				ProjectBase projectb = (ProjectBase)project;
				if (projectb != this && projectb.IsOpen && projectb.UsesPath(astringPathNominal))
					throw (new ProjectException(TextManager.Current["projectAlreadyOpen", astringPathNominal]));
			}
		}

		protected void CheckExists(ProjectProperties app)
		{
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				((IProjectFile)ProjectFiles[i]).CheckExists(app);
			}
		}


		protected virtual void CheckLegalExtension(string astringPath)
		{
		}


		/// <summary>
		/// Open never prompts: any read-only file throws at once with the open message.
		/// </summary>
		protected void CheckReadOnlyOpen(string astringPath, ProjectProperties app)
		{
			CheckReadOnly(astringPath, app, "projectFileReadOnlyOpen", false);
		}


		protected void CheckReadOnlySave(string astringPath, ProjectProperties app)
		{
			CheckReadOnly(astringPath, app, "projectFileReadOnlySave", true);
		}

		protected void CheckReadOnly(string astringPath, ProjectProperties app, string asException, bool aboolPrompt)
		{
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				// The first read-only file decides the outcome: a Yes answer with prompting
				// enabled stops the loop and the remaining files are not checked, while any other
				// answer throws the message named by asException.
				if (((IProjectFile)ProjectFiles[i]).IsReadOnly(astringPath))
				{
					if (aboolPrompt && (app.MessageQuestionHandler != null)
						&& app.MessageQuestionHandler.ShowQuestion(TextManager.Current["overwriteReadOnly"], this.ProjectManager.ApplicationModel.Description.Label, false) == MessageHandlerResult.Yes)
					{
						break;
					}

					throw (new ProjectException(TextManager.Current[asException]));
				}
			}
		}


		protected virtual ProjectCallbackHandler NewProjectCallbackHandler(ProjectProperties app)
		{
			return new ProjectCallbackHandler(this, app);
		}


		protected virtual TempFileMover NewPrototypeTempFileMover()
		{
			// Copies every Default value onto the mover; PrototypePath comes from
			// PrototypeProjectPath, which is null in the base class.
			TempFileMover	asystemmanagermodel = new TempFileMover(this);

			asystemmanagermodel.AppendBackupCount = DefaultAppendBackupCount;
			asystemmanagermodel.AppendExtensions = DefaultAppendExtensions;
			asystemmanagermodel.BackupExtension = DefaultBackupExtension;
			asystemmanagermodel.BackupCountSeparator = DefaultBackupCountSeparator;
			asystemmanagermodel.DefaultToSystemTempPath = DefaultDefaultToSystemPath;
			asystemmanagermodel.GuaranteeUniqueTemporaryPath = DefaultGuaranteeUniqueTemporaryPath;
			asystemmanagermodel.NewSaved = DefaultNewSaved;
			asystemmanagermodel.PrototypePath = PrototypeProjectPath;
			asystemmanagermodel.TemporaryDirectory = DefaultTemporaryDirectory;
			asystemmanagermodel.TemporaryExtension = DefaultTemporaryExtension;

			return asystemmanagermodel;
		}


		protected virtual void PostClose()
		{
		}


		protected virtual void PostCreate(ProjectProperties app)
		{
			IsUntitled = true;
		}


		protected virtual void PostOpen(ProjectProperties app)
		{
			
			// Lets the graph element manager adjust its elements after loading, but only when it
			// asks for that and holds at least one element.
			if(GraphElementManager!=null && GraphElementManager.FixOnOpen && GraphElementManager.Count>0)
				GraphElementManager.PostOpen();
		}
		protected virtual void PostOpened(ProjectProperties app)
		{
		}

		protected virtual void PostSave(ProjectProperties app)
		{
		}


		protected virtual void PostSaveAs(ProjectProperties app)
		{
		}


		protected virtual void PreClose()
		{
		}


		protected virtual void PreCreate(ProjectProperties app)
		{
		}


		protected virtual void PreOpen(ProjectProperties app)
		{
		}


		protected virtual void PreSave(ProjectProperties app)
		{
		}


		protected virtual void PreSaveAs(ProjectProperties app)
		{
		}


		protected virtual void Relocate(string astringPath)
		{
			// Every file moves to the same target path, then the lead file's timestamp is
			// refreshed so that later modification checks compare against the relocated copy.
			for (int i = 0; i < ProjectFiles.Count; ++i)
			{
				((IProjectFile)ProjectFiles[i]).Relocate(astringPath);
			}
			((ProjectFileBase)LeadProjectFile).UpdateLastModifiedTimeStamp();
		}

		protected bool UsesPath(string astringPathNominal)
		{
			// Matches the lead's nominal path case-insensitively; when temporary paths are not
			// made unique, a transaction path that starts with the given path also counts. For
			// example, a nominal path of C:\a\P.wtg matches a transaction path of C:\a\P.wtg.$$$.
			return StringLibrary.EqualsIgnoreCase(LeadProjectFile.NominalPath, astringPathNominal)
				|| ((!DefaultGuaranteeUniqueTemporaryPath)
				&& LeadProjectFile.TransactionPath.ToLowerInvariant().StartsWith(astringPathNominal.ToLowerInvariant()));
		}


		protected virtual void CloseProjectWise(ProjectProperties app)
		{
			
			// Acts only on a set checked out to the current user; the user's answer, or
			// DefaultProjectCloseResult without a handler, decides between check-in, unlock and
			// leaving it out.
			if(InProjectWise && ClientProject.IsCheckedOutToMe(true))
			{
				
				ProjectCloseResult action = app.ProjectCloseQuestionHandler != null ? app.ProjectCloseQuestionHandler.ShowQuestion(ClientProject.Name) : DefaultProjectCloseResult;
				
				try
				{
					// The set is cleaned up before the chosen action, so the catalog file is added
					// and the local temporary database is dropped before check-in or unlock.
					this.CleanUpProjectWiseSet(true, action);
					switch (action)
					{
						case ProjectCloseResult.CheckIn:
							this.ClientProject.CheckIn();
							this.UpdateClientProjectLocation(app);
							break;
						case ProjectCloseResult.Unlock:
							this.ClientProject.Unlock();
							break;
						case ProjectCloseResult.LeaveOut:
							//no-op
							break;
					}
				}
				catch(ProjectWiseException pwe)
				{
				    throw (new ProjectException(pwe));
				}
			}
		}

		protected virtual void OpenProjectWise(ProjectProperties app)
		{
			this.m_clientproject = app.ClientProject;
		}

		protected virtual void CleanUpProjectWiseSet(bool dropItemsFromSet, ProjectCloseResult? itemsToDropFromSetAction)
		{
			// Only catalog-file data sources need this cleanup; every other connection type
			// returns at once.
			ConnectionType connectionType = DomainApplicationModel.GetDataSourceConnectionType();
			if (connectionType != ConnectionType.SQLCatalogFile)
			{
				return;
			}
			bool catalogFileFound = false;
			Document tempDocumentGDBToRemove = null;
			// Scans the owned documents once: it records whether a catalog file is already owned,
			// and keeps the last local database document found for removal.
			foreach(Document document in this.ClientProject.OwnedDocuments)
			{
				string documentExtension = Path.GetExtension(document.FileName).ToLowerInvariant();
				if (documentExtension == "." +DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.SQLCatalogFile))
				{
					catalogFileFound = true;
				}
				else if (documentExtension == "." +DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.SQLCompactLocalMDB))
				{
					tempDocumentGDBToRemove = document;
				}
			}

			bool wasDocumentAdded = false;
			if (!catalogFileFound)
			{
				// A missing catalog file is added to the set when it exists next to the project as
				// FullPath plus the catalog extension.
				string catalogFile = this.FullPath + "." +DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.SQLCatalogFile);
				if (File.Exists(catalogFile))
				{
					this.ClientProject.Add(catalogFile, ReferenceType.Owned);
					wasDocumentAdded = true;
				}
			}

			if (dropItemsFromSet && tempDocumentGDBToRemove != null)
			{
				string tempFullName = this.FullPath + "." +DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.SQLCompactLocalMDB);
				if (File.Exists(tempFullName))
				{
					// Because && binds tighter than ||, the temporary database is removed from the
					// set when there is no close action (a plain save), when the catalog was
					// already in the set, or when the catalog was just added and the action is not
					// Unlock.
					if (!itemsToDropFromSetAction.HasValue || catalogFileFound || wasDocumentAdded && itemsToDropFromSetAction.Value != ProjectCloseResult.Unlock)
					{
					    this.ClientProject.Remove(tempDocumentGDBToRemove, false);
					}
					// With no action, as in SaveProjectWise, the document is only updated on the
					// server; otherwise it follows the close action, and an action value outside
					// the three known ones throws ArgumentException.
					if (!itemsToDropFromSetAction.HasValue)
					{
						tempDocumentGDBToRemove.UpdateServer();
					}
					else
					{
						switch(itemsToDropFromSetAction.Value)
						{
							case ProjectCloseResult.LeaveOut:
								break;
							case ProjectCloseResult.CheckIn:
								tempDocumentGDBToRemove.CheckIn();
								break;
							case ProjectCloseResult.Unlock:
								tempDocumentGDBToRemove.Unlock();
								break;
							default:
								throw new ArgumentException();
						}
					}
				}
			}

		}

		protected virtual void SaveProjectWise(ProjectProperties app)
		{
			if (this.InProjectWise)
			{
				// Saving only adds a missing catalog file and never drops documents; the server
				// update follows the user option.
				CleanUpProjectWiseSet(false, null);
				if (this.UpdateServerOnSave)
				{
					this.ClientProject.UpdateServer();
					this.UpdateClientProjectLocation(app);
					((ProjectFileBase)this.LeadProjectFile).UpdateLastModifiedTimeStamp();
				}
			}
		}

		protected virtual void CopyOutReferenceFilesFromProjectWise(ProjectProperties app)
		{
			if (HasReferenceFiles && (app.MessageQuestionHandler != null))
			{
				MessageHandlerResult input = 
					app.MessageQuestionHandler.ShowQuestion(
						TextManager.Current["hfa.ProjectWiseSaveAsHasReferenceFilesCopyingProjectOut"], this.ProjectManager.ApplicationModel.Description.Label, false);
				if (input == MessageHandlerResult.Yes)
				{ArrayList pathsCopiedTo = new ArrayList();
					foreach (string source in this.ReferencedFileFullPaths) 
					{
		                string dest = System.IO.Path.Combine(Path.GetDirectoryName(app.NominalProjectPath), Path.GetFileName(source));
						pathsCopiedTo.Add(dest);
						if (!File.Exists(dest) || app.MessageQuestionHandler.ShowQuestion(
							TextManager.Current["hfa.ProjectWiseSaveAsHasReferenceFilesPathDestinationAlreadyExists",dest], this.ProjectManager.ApplicationModel.Description.Label, false) == MessageHandlerResult.Yes)
						{
							// Clears the read-only attribute on the destination first, so that
							// File.Copy with overwrite can replace an existing file.
							FileLibrary.SetReadWriteSafely(dest);
							File.Copy(source, dest, true);
						}
					}
					this.HandleReferenceFilesCreatedLocal(pathsCopiedTo);
				}
			}
		}

		protected virtual void SaveAsProjectWise(ProjectProperties app, bool aboolSavingToProjectWise)
		{
			if(InProjectWise && !aboolSavingToProjectWise)
			{
				try
				{
					this.CloseProjectWise(app);
				}
				finally
				{
					// The project is detached from ProjectWise even when closing the set throws.
					m_clientproject				= null;
				}
			}
		}

		protected virtual void UpdateClientProjectLocation(ProjectProperties aproperties)
		{
		}

        private string GetCustomResultFilePath(string projectFileName, string projectDirectory, string resultFileLocationFormat, string rootPath)
        {
            // Each loop replaces every occurrence of one token with a numbered placeholder, then
            // String.Format fills them in: root path as {0}, project directory as {1}, project
            // file name as {2}. For example, a format of RootPath token + \Results\ + ProjFileName
            // token, with root D:\Calc and file name Plant, becomes {0}\Results\{2} and then
            // D:\Calc\Results\Plant.
            string formatProjResultFilePath = resultFileLocationFormat;

            int index = 0;
            int index1 = 0;
            int index2 = 0;

            while (index > -1)
            {
                index = formatProjResultFilePath.IndexOf(ReportOptionsDynamicVariableTokens.RootPath);
                if (index > -1)
                {
                    formatProjResultFilePath = formatProjResultFilePath.Remove(index, ReportOptionsDynamicVariableTokens.RootPath.Length);
                    formatProjResultFilePath = formatProjResultFilePath.Insert(index, "{0}");
                }
            }

            while (index1 > -1)
            {
                index1 = formatProjResultFilePath.IndexOf(ReportOptionsDynamicVariableTokens.ProjDirectory);
                if (index1 > -1)
                {
                    formatProjResultFilePath = formatProjResultFilePath.Remove(index1, ReportOptionsDynamicVariableTokens.ProjDirectory.Length);
                    formatProjResultFilePath = formatProjResultFilePath.Insert(index1, "{1}");
                }
            }

            while (index2 > -1)
            {
                index2 = formatProjResultFilePath.IndexOf(ReportOptionsDynamicVariableTokens.ProjFileName);
                if (index2 > -1)
                {
                    formatProjResultFilePath = formatProjResultFilePath.Remove(index2, ReportOptionsDynamicVariableTokens.ProjFileName.Length);
                    formatProjResultFilePath = formatProjResultFilePath.Insert(index2, "{2}");
                }
            }

            formatProjResultFilePath = String.Format(formatProjResultFilePath, rootPath, projectDirectory, projectFileName);

            return formatProjResultFilePath;
         }

		private void SetLockType(ProjectProperties app, int index)
		{
			// Compares references, so only the lead object itself gets a write lock.
			if (ProjectFiles[index] == LeadProjectFile)
				app.FileLockType = LockType.Write;
			else
				app.FileLockType = LockType.Read;
		}
		#endregion Protected Methods

        public bool IsEmbeddedModel { get; set; }

        public string DGNFilename { get; set; }

        public string DGNStreamName { get; set; }
	}
}
