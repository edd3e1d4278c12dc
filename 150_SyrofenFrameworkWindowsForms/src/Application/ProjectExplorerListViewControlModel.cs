using System;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	#region Class Declaration
	/// <summary>
	/// Provides a model for a control that lists all currently opened projects in a 
	/// <see cref="ListView"/>.
	/// </summary>
	public class ProjectExplorerListViewControlModel : SyrofenDockingUserControlModel
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aapplicationmodel"></param>
		/// <param name="amanagementUI"></param>
		public ProjectExplorerListViewControlModel(IDomainApplicationModel aapplicationmodel, IProjectManagementUI amanagementUI)
			:
			base("ProjectExplorerListViewControlModel", aapplicationmodel)
		{
			m_managementUI = amanagementUI;
			// The image list is built once here, so icons that are added to the resource manager
			// later are not picked up by this model.
			m_objectImageList = NewProjectExplorerImageList();
		}//End Constructor(aapplicationModel)
		#endregion
		
		#region Interface: IDisposable
		/// <summary>
		/// Releases the resources used.
		/// </summary>
		public override void Dispose() 
		{
			// The list view editor model is created lazily, so it may never exist; only dispose it
			// when it was actually created.
			if (m_listviewProjectManager != null) 
			{
				m_listviewProjectManager.Dispose();
			}//End if ListviewProjectManager != null

			base.Dispose();
		}//End Dispose()
		#endregion
		
		#region Abstract Method Implementations: SyrofenUserControlModel
		/// <summary>
		/// Gets the model for editing the object that is currently selected 
		/// in the active view.
		/// </summary>
		/// <returns>The model for editing the active selection.</returns>
		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// A position of -1 means no row is selected, and in that case the property grid gets
			// no editor model.
			if (ProjectExplorerListViewModel.Position > -1)
			{//Only show if actually selecting an item.
				ProjectExplorerPropertyGridEditorModel projectlist = new ProjectExplorerPropertyGridEditorModel(new ProjectListManager(ProjectManager), ProjectExplorerListViewModel.Position);
				
				return projectlist;
			}
			return null;
		}//End GetActiveSelectionEditorModel()



		/// <summary>
		/// Handle additional operations when a project is Opened.
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectOpened(ProjectEventArgs e) 
		{
		}//End HandleProjectOpened()

		/// <summary>
		/// Handle additional operations when a project is changed.
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectChanged(ProjectEventArgs e) 
		{
		}//End HandleProjectChanged()

		/// <summary>
		/// Handle additional operations when a project is closed.
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectClosed(ProjectEventArgs e) 
		{
		}//End HandleProjectClosed()
		#endregion

		#region Methods
		/// <summary>
		/// Allows for making a new Untitled Project
		/// </summary>
		/// <returns></returns>
		public bool NewUntitledProject()
		{
			return ProjectManagement.NewUntitledProject(ProjectProperties.Default);
		}//End NewUntitledProject()

		/// <summary>
		/// Allows for making a new project.
		/// </summary>
		public bool NewProject(string fileName)
		{
			// This flag records that the project file was created by this model, so
			// HandleOpenCanceled deletes the file only in that case.
			IsAddingNew = true;
			// The path comparison ignores case, so a path that differs only in letter case counts
			// as already loaded.
			if (!ProjectAlreadyLoaded(fileName))
			{
				return ProjectManagement.NewProject(fileName);
			}
			else
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["frameworkProjectAlreadyLoaded", fileName], string.Empty);
				return false;
			}
		}//End NewProject()
  
		/// <summary>
		/// Adds a project.
		/// </summary>
		public virtual void AddProject(string astringFilename)
		{
			// An added project refers to an existing file, so a later cancel must not delete it
			// from disk.
			IsAddingNew = false;
			IProject project = ((ProjectApplicationModelBase) DomainApplicationModel).InstantiateProject();
			project.FullPath = astringFilename;
  
			bool boolMakeCurrent;
 
			// The first project added to an empty session becomes current; later additions leave
			// the current project unchanged.
			if (ProjectManager.CurrentProject == null)
			{ 
				boolMakeCurrent = true;
			}
			else
			{
				boolMakeCurrent = false;
			}
			
 
			try
			{
				((ProjectManagerBase) ProjectManager).AddProject(project, boolMakeCurrent);
			}
			catch (ProjectException ex)
			{
				MessageBoxLibrary.ShowWarning(ex.Message.ToString(CultureInfo.CurrentCulture), string.Empty);
			}
		}//End AddProject()
  
		/// <summary>
		/// Allows for opening a project at a given position in the list.
		/// </summary>
		/// <param name="aintPosition">The position.</param>
		public virtual void OpenProjectAtPosition(int aintPosition)
		{
			//Only if there is something to open...
			if (ProjectExplorerListViewModel.Position != -1)
			{
				// The guard tests the selected position, not aintPosition, so the caller must pass
				// an index inside Projects.
				ProjectBase projectBase = (ProjectBase) ProjectManager.Projects[aintPosition];
				
				OpenProject(projectBase);
			}         
		}//End OpenProjectAtPosition()
  
		/// <summary>
		/// Allows for opening a project.
		/// </summary>
		/// <param name="aprojectBase">The project base.</param>
		public virtual void OpenProject(ProjectBase aprojectBase)
		{
			if (!aprojectBase.IsOpen)
			{
				// A project without a stored specification gets one built from its path, so
				// check-out is tried only when that path yields a data source.
				ProjectWiseDocumentSpecification pwDoc;
 
				if (aprojectBase.ProjectWiseDocumentSpecification == null)
				{
					pwDoc = new ProjectWiseDocumentSpecification(aprojectBase.FullPath);
				}
				else
				{
					pwDoc = aprojectBase.ProjectWiseDocumentSpecification;
				}//End if...else
 
				if (pwDoc.DataSourceName != null && ((IProjectWiseAwareProjectManager) ProjectApplicationModel.ProjectManager).IsProjectWiseAvailable)
				{
					aprojectBase.ClientProject = ((ProjectManagerBase) ProjectManager).ProjectWiseCheckOut(pwDoc);
					// If check-out did not leave the project in the document system, it stays
					// closed and no warning is shown.
					if (!aprojectBase.InProjectWise)
					{
						return;
					}//End if
					// After check-out the project is opened from the local copy of the master
					// document, not from its nominal path.
					aprojectBase.FullPath = aprojectBase.ClientProject.MasterDocument.LocalPath;
				}//End if
 
				try
				{
					//Set current project stuff
					if (((ProjectManagerBase) ProjectManager).GetOpenProjectCount() == 0)
					{ 
						// The project becomes current only when no other project is open, so
						// opening a second project keeps the current one.
						ProjectManager.CurrentProject = aprojectBase;
					}
 
					aprojectBase.IsUntitled = false;
 
					//Build Open Project properties.
					ProjectProperties propsProjectProperties = new ProjectProperties();
					propsProjectProperties.NominalProjectPath = aprojectBase.FullPath;
					propsProjectProperties.ClientProject = aprojectBase.ClientProject;
					propsProjectProperties.MessageQuestionHandler = new WinFormMessageHandler(DomainApplicationModel.UserInterface != null ? DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window : null);
					((WinFormMessageHandler) propsProjectProperties.MessageQuestionHandler).ApplicationLabel = DomainApplicationModel.Description.Label;

					// The properties are newly created, so this branch always runs and the
					// progress indicator is always created here.
					IProgressIndicator progress = null;

					if (propsProjectProperties.ProgressIndicator == null)
					{
						if(ProjectApplicationModel.UserInterface != null)
						{
							progress = new ProgressIndicatorWrapper(false, ProjectApplicationModel.UserInterface.OwnerWindow);
						}
						else
						{
							progress = new ProgressIndicatorWrapper(false);
						}

						propsProjectProperties.ProgressIndicator = progress;
					}
 
					try
					{
						//Set and update the UI
						aprojectBase.Open(propsProjectProperties);
					}
					finally
					{
						if (progress != null)
						{
							// The progress indicator is closed even when Open throws, so a failed
							// open leaves no progress window behind.
							progress.Done();
						}
					}
				}
				catch (ProjectException ex)
				{
					MessageBoxLibrary.ShowWarning(ex.Message.ToString(CultureInfo.CurrentCulture), string.Empty);
				}
			}
		}//End OpenProject()
  
		/// <summary>
		/// Allows for closing a project at a given position in the list.
		/// </summary>
		/// <param name="aintPosition">The position.</param>
		public virtual void CloseProjectAtPosition(int aintPosition)
		{
			//Only if there is something to open...
			if (ProjectExplorerListViewModel.Position != -1)
			{
				ProjectBase projectBase = (ProjectBase) ProjectManager.Projects[aintPosition];
				CloseProject(projectBase);
			}
		}//End CloseProjectAtPosition()
  
		/// <summary>
		/// Closes the project.
		/// </summary>
		/// <param name="aprojectBase">The project base.</param>
		public virtual void CloseProject(ProjectBase aprojectBase)
		{
			if (aprojectBase == null)
			{
				return;
			}

			//Build Close Project properties.
			ProjectProperties propsProjectProperties = ProjectProperties.Default;
			propsProjectProperties.MessageQuestionHandler = new WinFormMessageHandler(DomainApplicationModel.UserInterface != null ? DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window : null);
			((WinFormMessageHandler) propsProjectProperties.MessageQuestionHandler).ApplicationLabel = DomainApplicationModel.Description.Label;
			propsProjectProperties.ProjectCloseQuestionHandler = new WinFormProjectCloseQuestionHandler(DomainApplicationModel.UserInterface != null ? DomainApplicationModel.UserInterface.OwnerWindow : null);
			
			if (aprojectBase.IsOpen)
			{
				bool boolMakeCurrent = false;
				// This reads the current project without a null check, so closing an open project
				// assumes some project is current.
				boolMakeCurrent = DomainApplicationModel.ProjectManager.CurrentProject.FullPath == aprojectBase.FullPath;

				if (aprojectBase.IsDirty) 
				{
					// Cancel takes neither branch below, so the project stays open.
					System.Windows.Forms.DialogResult msgdlg = MessageBoxLibrary.ShowQuestionWithCancel(null,
						TextManager.Current["hfwfa.ProjectHasChangedDoYouWantToSaveThisProjectFile",  
						aprojectBase.Label],
						TextManager.Current["hfwfa.ProjectNotSaved", ApplicationDescription.Label]);
					if (msgdlg == DialogResult.Yes) 
					{
						// SaveProject saves the project selected in the list, not aprojectBase, so
						// this only saves this project when it is the selected row.
						SaveProject();
						aprojectBase.Close(propsProjectProperties);
					}
					if (msgdlg == DialogResult.No) 
					{
						aprojectBase.Close(propsProjectProperties);
					}
				}
				else 
				{
					aprojectBase.Close(propsProjectProperties);
				}

				// When the current project was closed, the first project that is still open takes
				// its place.
				if (boolMakeCurrent)
				{
					bool foundOpenProject = false;
					foreach (IProject proj in DomainApplicationModel.ProjectManager.Projects)
					{
						if (proj.IsOpen)
						{
							DomainApplicationModel.ProjectManager.CurrentProject = proj;
							foundOpenProject = true;
							break;
						}
					}

					if (!foundOpenProject)
					{
						// We need to make sure the CurrentProject
						// is set to nothing before processing events for Open projects.
						ProjectExplorerListViewModel.IgnoreProjectUpdate = true;
						// Updates are suppressed while clearing the current project, and the
						// finally block re-enables them even if the setter throws.
						try
						{
							DomainApplicationModel.ProjectManager.CurrentProject = null;
						}
						finally
						{
							ProjectExplorerListViewModel.IgnoreProjectUpdate = false;
						}
					}//End if no open project
				}//End if make current
			}//End if IsOpen
		}//End CloseProject()


		/// <summary>
		/// Allows for removing a project at a given position in the list.
		/// </summary>
		public virtual void RemoveProjectAtPosition()
		{
			//Only if there is something to open...
			if (ProjectExplorerListViewModel.Position != -1)
			{
				IProject project = (IProject) ProjectManager.Projects[ProjectExplorerListViewModel.Position];

				if (ProjectExplorerListViewModel.Position != -1)
				{
					// A closed project in the document system cannot be removed; it must be opened
					// (checked out) first.
					if (IsProjectWiseProject((ProjectBase) project) && !project.IsOpen)
					{
						MessageBoxLibrary.ShowWarning(TextManager.Current["ProjectwiseMustBeCheckedOutToRemove"], ApplicationDescription.Label);
					}
					else
					{
						RemoveProject(project);
					}
				}
			}
		}//End RemoveProjectAtPosition()
  
		/// <summary>
		/// Allows for removing a project at a given position in the list.
		/// </summary>
		/// <param name="aproject">The project.</param>
		public virtual void RemoveProject(IProject aproject)
		{
			if (UnsavedProjectShouldBeSaved(aproject))
			{
				SaveProject();
			}//End if

			// When the current project is removed, only the manager's close is called and the
			// method returns, so the selection is not reset or refreshed.
			if (ProjectManager.CurrentProject != null && aproject.FullPath == ProjectManager.CurrentProject.FullPath)
			{
				ProjectManager.CloseCurrentProject(ProjectProperties.Default);
				return;
			}
		
			aproject.Close();
			aproject.Remove();

			// select nothing in project explorer view
			ProjectExplorerListViewModel.Position = -1;

			ProjectExplorerListViewModel.Refresh();
		}//End Remove()
  
		/// <summary>
		/// Allows for saving project as a given file name
		/// </summary>
		/// <param name="astringFilename">The path.</param>
		public void SaveProjectAs(string astringFilename)
		{
			// Make sure the current project is set.
			if (ProjectManager.CurrentProject == null)
			{
				// With no current project, the selected row becomes current so that save-as has a
				// target; this requires a selection other than -1.
				ProjectManager.CurrentProject = (IProject) ProjectManager.Projects[ProjectExplorerListViewModel.Position];
			}
			ProjectManagement.SaveAsProject(astringFilename);
		}//End SaveProjectAs()

		/// <summary>
		/// Allows for saving project.
		/// </summary>
		public virtual void SaveProject()
		{
			//Only if there is something to Save...
			if (ProjectExplorerListViewModel.Position != -1)
			{
				IProject project = (IProject) ProjectManager.Projects[ProjectExplorerListViewModel.Position];
				if (project.IsOpen && project.IsDirty)
				{
					// Write access is checked in advance, and the exception is still caught,
					// because the file's permissions can change between the check and the save.
					if (FileLibrary.IsAuthorizedForWrite(project.FullPath))
					{
						try
						{
							project.Save(ProjectProperties.Default);
						}
						catch (UnauthorizedAccessException)
						{
							MessageBoxLibrary.ShowWarning(TextManager.Current["CannotSaveDueToSecurity", project.Label, project.FullPath], ApplicationDescription.Label);
						}
					}
					else
					{
						MessageBoxLibrary.ShowWarning(TextManager.Current["CannotSaveDueToSecurity", project.Label, project.FullPath], ApplicationDescription.Label);
					}
				}//End if project.IsOpen && project.IsDirty
			}//End if ProjectExplorerListViewModel... != -1
		}//End SaveProject()
  
		/// <summary>
		/// Allows for all projects
		/// </summary> 
		public void SaveAllProjects()
		{
			ProjectManagement.SaveAllProjects();
		}//End SaveALlProjects()
  
		/// <summary>
		/// Allows for making project current at a given position in the list.
		/// </summary>
		/// <param name="aintPosition">The position.</param>
		public virtual void MakeProjectCurrentAtPosition(int aintPosition)
		{
			//Only if there is something to open...
			if (ProjectExplorerListViewModel.Position != -1 && aintPosition < ProjectManager.Count)
			{
				IProject project = (IProject) ProjectManager.Projects[aintPosition];
				MakeProjectCurrent(project);
			}
		}//End MakeProjectCurrentAtPosition()
  
		/// <summary>
		/// Allows for making project current.
		/// </summary>
		/// <param name="aproject">The project.</param>
		public virtual void MakeProjectCurrent(IProject aproject)
		{
			// Closed projects can never become current; the call does nothing for them.
			if (aproject.IsOpen)
			{
				ProjectManager.CurrentProject = aproject;
			}
		}//End MakeProjectCurrent()

		/// <summary>
		/// Creates a newly configured SaveFileDialog
		/// </summary>
		/// <returns></returns>
		public virtual SaveFileDialog NewSaveFileDialog()
		{
			SaveFileDialog dlgSaveFileDialog = new SaveFileDialog();

			dlgSaveFileDialog.AddExtension = true;
			dlgSaveFileDialog.CheckFileExists = false;
			dlgSaveFileDialog.CheckPathExists = true;
			dlgSaveFileDialog.Filter = ProjectFileFilter;
			dlgSaveFileDialog.OverwritePrompt = true;
			dlgSaveFileDialog.ShowHelp = false;
			dlgSaveFileDialog.Title = TextManager.Current["saveAs"];
			dlgSaveFileDialog.FileName = TextManager.Current["untitled"];

			return dlgSaveFileDialog;
		}

		/// <summary>
		/// Creates a newly configured OpenFileDialog
		/// </summary>
		/// <returns></returns>
		public virtual OpenFileDialog NewOpenFileDialog()
		{
			OpenFileDialog dlgOpenFileDialog = new OpenFileDialog();

			dlgOpenFileDialog.AddExtension = true;
			dlgOpenFileDialog.CheckFileExists = false;
			dlgOpenFileDialog.CheckPathExists = true;
			dlgOpenFileDialog.Filter = ProjectFileFilter;
			dlgOpenFileDialog.ShowHelp = false;
			dlgOpenFileDialog.Title = TextManager.Current["open"];
			dlgOpenFileDialog.FileName = TextManager.Current["untitled"];

			return dlgOpenFileDialog;
		}

		/// <summary>
		/// Handle canceling an open operation.
		/// </summary>
		/// <param name="aproject">The project being opened.</param>
		public virtual void HandleOpenCanceled(IProject aproject)
		{
			string projectPath = aproject.FullPath;

			((ProjectBase)aproject).SilentlyCloseProject();
			// The project is removed from the list, so a cancelled open leaves no entry behind.
			aproject.Remove();

			if (IsAddingNew)
			{
				// The file is deleted only when NewProject created it; a cancelled add keeps the
				// file the user picked.
				System.IO.File.Delete(projectPath);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Stores the project.
		/// </summary>
		public IProjectManager ProjectManager
		{
			get
			{
				return DomainApplicationModel.ProjectManager;
			}
		}//End ProjectManager()

		/// <summary>
		/// Gets the project ApplicationEventChannel.  This allows for cather of framework events.
		/// </summary>
		public ApplicationEventChannel ApplicationEventChannel
		{
			get { return DomainApplicationModel.ApplicationEventChannel; }
		}//End ApplicationEventChannel

		/// <summary>
		/// Gets the list view control associated with the control.
		/// </summary>
		/// <value>The list view control associated with the control.</value>
		public virtual ProjectExplorerListViewEditorModel ProjectExplorerListViewModel
		{
			get
			{
				// The model is created on first access and reused afterwards; Dispose releases it.
				if (m_listviewProjectManager == null)
				{
					m_listviewProjectManager = new ProjectExplorerListViewEditorModel(new ProjectListManager(ProjectManager));
				}
				return m_listviewProjectManager;
			}
		}//End ProjectExplorerListViewModel

		/// <summary>
		/// Gets the project file filter used in open/save dialogs
		/// </summary>
		public string ProjectFileFilter
		{
			get { return ApplicationModel.Description.ProjectFileFilter; }
		}//End ProjectFileFilter

		/// <summary>
		/// Gets the title for selecting a project file to open.
		/// </summary>
		public string OpenTitle
		{
			get
			{
				return TextManager.Current["SelectProjectFile"];
			}
		}//End OpenTitle

		/// <summary>
		/// Gets the title for selecting a file to save to.
		/// </summary>
		public string SaveTitle
		{
			get
			{
				return TextManager.Current["SelectFileToSave"];
			}
		}//End SaveTitle

		/// <summary>
		/// Gets whether the project explorer remove project button should be
		/// available.
		/// </summary>
		public virtual bool HasRemoveProjectButton
		{
			get { return true; }
		}//End HasRemoveProjectButton

		/// <summary>
		/// Gets whether the current project is Untitled.
		/// </summary>
		public bool IsProjectUntitled
		{
			get { return ProjectManager.CurrentProject !=null && ProjectManager.CurrentProject.IsUntitled; }
		}//End IsProjectUntitled

		/// <summary>
		/// Gets the image list of the project explorer.
		/// </summary>
		public object ImageList
		{
			get { return m_objectImageList; }
		}//End ImageList
		#endregion

		#region Private Methods
		/// <summary>
		/// Asks whether the unsaved changes of the project should be saved.
		/// </summary>
		protected bool UnsavedProjectShouldBeSaved(IProject aproject)
		{
			if (aproject.IsOpen && aproject.IsDirty)
			{
				System.Windows.Forms.DialogResult msgdlg = MessageBoxLibrary.ShowQuestion(null,
					TextManager.Current["hfwfa.ProjectHasChangedDoYouWantToSaveThisProjectFile", aproject.Label],
					TextManager.Current["hfwfa.ProjectNotSaved", ApplicationDescription.Label]);
				if (msgdlg == DialogResult.Yes) 
				{
					return true;
				}
			}//End If project is dirty

			return false;
		}//End UnsavedProjectShouldBeSaved()

		/// <summary>
		/// Remove a ProjectWise project.
		/// </summary>
		protected void RemoveProjectWiseProject(ProjectBase aprojectBase)
		{
			bool boolMakeCurrent = false;
			// With no current project there is nothing to make current again afterwards.
			boolMakeCurrent = DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.FullPath == aprojectBase.FullPath;
		
			IProject projectTemporaryProject = DomainApplicationModel.ProjectManager.CurrentProject;
			// The target project is made current for a moment, because the management interface
			// can close only the current project.
			DomainApplicationModel.ProjectManager.CurrentProject = aprojectBase;
			ProjectManagement.CloseCurrentProject();

			if (!boolMakeCurrent)
			{
				DomainApplicationModel.ProjectManager.CurrentProject = projectTemporaryProject;
			}
			else
			{
				// If no open project is left, the current project keeps whatever the close left it
				// as.
				foreach (IProject proj in DomainApplicationModel.ProjectManager.Projects)
				{
					if (proj.IsOpen)
					{
						DomainApplicationModel.ProjectManager.CurrentProject = proj;
						return;
					}
				}
			}//End If make current...Else
		}//End RemoveProjectWiseProject()

		/// <summary>
		/// Creates the ProjectExplorerImageList.
		/// </summary>
		protected ImageList NewProjectExplorerImageList()
		{
			//Create the imagelist.
			ImageList imagelistmgrTypes = new ImageList();
			//Open project image.
			object objectImage = null;
			objectImage = GraphicResourceManager.Current["projectopened"];
			if (objectImage != null) 
			{
				imagelistmgrTypes.Images.Add((System.Drawing.Icon) objectImage);
			}//End If objectImage != null
			//Current project image.
			objectImage = GraphicResourceManager.Current["projectcurrent"];
			if (objectImage != null) 
			{
				imagelistmgrTypes.Images.Add((System.Drawing.Icon) objectImage);
			}//End If objectImage != null
			//Closed project image.
			objectImage = GraphicResourceManager.Current["projectclosed"];
			if (objectImage != null) 
			{
				imagelistmgrTypes.Images.Add((System.Drawing.Icon) objectImage);
			}//End If objectImage != null
			//Return the ImageList if there are images. Otherwise null.

			return (imagelistmgrTypes.Images.Count > 0 ? imagelistmgrTypes : null);

		}//End NewProjectExplorerImageList()


		/// <summary>
		/// Gets whether the desired project is already loaded.
		/// </summary>
		/// <param name="aprojectPath">The project's path.</param>
		/// <returns>True if the project is already open (or added) to the list</returns>
		protected bool ProjectAlreadyLoaded(string aprojectPath)
		{
			foreach (ProjectBase currentProject in ProjectManager.Projects)
			{
				if (currentProject.FullPath.ToLowerInvariant() == aprojectPath.ToLowerInvariant())
				{
					return true;
				}
			}

			return false;
		}//End ProjectAlreadyLoaded()

		/// <summary>
		/// Gets whether the desired project is a Project Wise Project
		/// </summary>
		/// <param name="aprojectBase">The project to check</param>
		/// <returns>Returns true or false, indicating whether the specified project
		/// is project wise.</returns>
		private bool IsProjectWiseProject(ProjectBase aprojectBase)
		{
			ProjectWiseDocumentSpecification projectWiseDocumentSpecification = aprojectBase.ProjectWiseDocumentSpecification;

			if (projectWiseDocumentSpecification == null 
				|| projectWiseDocumentSpecification.DataSourceName == null)
			{
				// A path wrapped in angle brackets, as in "<name>", also counts as a document
				// system project, even without a data source.
				if (!aprojectBase.FullPath.StartsWith("<") || !aprojectBase.FullPath.EndsWith(">"))
				{
					return false;
				}
			}

			return true;
		}



		#endregion

		#region Private Member Variables
		//The listview editor model.
		private ProjectExplorerListViewEditorModel m_listviewProjectManager = null;
		/// <summary>
		/// The project management interface.
		/// </summary>
		private IProjectManagementUI m_managementUI;

		private object m_objectImageList;

		/// <summary>
		/// IsAddingNew.
		/// </summary>
		private bool m_boolIsAddingNew = false;
		#endregion

		#region Private Properties
		private IProjectManagementUI ProjectManagement
		{
			get { return m_managementUI; }
		}

		private bool IsAddingNew
		{
			get { return m_boolIsAddingNew; }
			set { m_boolIsAddingNew = value; }
		}
		#endregion
	}//End ProjectExplorerListViewControlModel
	#endregion
}//End Namespace
