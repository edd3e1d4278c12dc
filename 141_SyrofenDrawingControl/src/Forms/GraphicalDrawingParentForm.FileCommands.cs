using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using TD.SandDock;
using DevExpress.Utils;

using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Support.Library;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using System.Runtime.InteropServices;
using Syrofen.Support.Win32Api;
using Syrofen.Maps;
//WAITUSING using Syrofen.Framework.ChangeLog.Forms;
using Syrofen.Maps.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.UserDataExtensions;
//WAITUSING using Syrofen.Domain.DataExchange.IModel;
//WAITUSING using Syrofen.ModelBuilder;



namespace Syrofen.Drawing.Control.Forms
{
    /// <summary>
    /// Class which is responsible for creating and laying out the application
    /// container window.
    /// </summary>
    public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
    {
        #region Convenience Methods

        /// <summary>
        /// Imports submodels.
        /// </summary>
        public void ImportSubmodels() 
        {
            ImportSubmodel();  
        }


        /// <summary>
        /// Handler method for the File|New toolbar button.
        /// </summary>
        public override void FileNew() 
        {
            // While IsOpening is true, the other file commands return without doing anything. The
            // finally block clears it on every path.
            IsOpening = true;
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileNew);
            
            try             
            {
                HandleApplicationLock(this, new ApplicationLockEventArgs(ApplicationLockType.FileOperations));

                ProjectProperties projectProperties = ProjectProperties.Default;
                // A null indicator is set so that creating the untitled project shows no progress
                // UI.
                projectProperties.ProgressIndicator = new NullProgressIndicator();

                // Lazy initialization must run before the project is created, because it sets up
                // the UI model and docking managers.
                DoLazyInitialization(true);
                                                
                GraphicalParentFormUIModel.NewUntitledProject(projectProperties);

                UpdateStatusBar(StatusbarUpdateType.Action, string.Empty);
                UpdateStatusBar(StatusbarUpdateType.Coordinates, string.Empty);
            }
            finally
            {
                // The flag is cleared before the tool is reselected, since tool changes made while
                // opening may have been ignored.
                IsOpening = false;

                //We need to set the current tool because of the use of IsOpening. 
                //We might have lost the tool from the 
                //BackgroundProject_ActiveToolChanged
                if (IsCurrentProjectOpen)
                {
                    if (LayoutController.DrawingToolManager.CurrentTool != null)
                    {
                        SelectTool(LayoutController.DrawingToolManager.CurrentTool);
                        this.Cursor = Cursors.Default;
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        Cursor.Current = Cursors.Default;
                    }

                    // Zoom only when a project is open; with none, DrawingControl may have nothing
                    // to show.
                    DrawingControl.ZoomExtents();
                }
            }
        }

        /// <summary>
        /// Flat method for opening a file. In itself this is called by the FileOpen_Click event.
        /// 
        /// You may use this method to have all functionality for opening a file, but have the form
        /// specified as a command line option. 
        /// </summary>
        /// <param name="astringOpenFileName"></param>
        public override void FileOpen(string astringOpenFileName)
        {
            FileOpen(astringOpenFileName, false);           
        }
        
        /// <summary>
        /// Flat method for opening a file. In itself this is called by the FileOpen_Click event.
        /// 
        /// You may use this method to have all functionality for opening a file, but have the form
        /// specified as a command line option. 
        /// </summary>
        /// <param name="astringOpenFileName"></param>
        public void FileOpen(string astringOpenFileName, bool aboolAsDatabase)
        {
            OnBeforeFileOpen();

            try
            {
                IsOpening = true;
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "FileOpen_Click (Enter)");

                bool fileOpenSuccess = FileOpenCore(astringOpenFileName, aboolAsDatabase, false);

                SetupForm(fileOpenSuccess);

                // A failed open that still leaves a current project means an invalid project was
                // made current. Listeners are notified, and the result is treated as success so
                // the recent-file branch below is skipped.
                if (fileOpenSuccess == false && IsCurrentProjectOpen)
                {
                    ((ProjectManagerBase)CurrentGraphicalProject.ProjectManager).NotifyCurrentProjectChanged();

                    // Now since we've successfully set the invalid project to the current project, we need to reset.
                    fileOpenSuccess = true;
                }
                else if (fileOpenSuccess == true && IsCurrentProjectOpen)
                {
                    // Recent files and recent documents are exclusive here; when both flags are
                    // true, only the file list is updated.
                    if (IsManagingRecentFiles == true)
                        UpdateRecentFileListManager(GraphicalParentFormUIModel.RecentFiles);
                    else if (IsManagingRecentDocuments == true)
                        UpdateRecentDocumentsListManager(GraphicalParentFormUIModel.RecentDocuments);
                

                    UpdateStatusBar(StatusbarUpdateType.IsDirty, CurrentGraphicalProject.IsDirty.ToString());
                    UpdateStatusBar(StatusbarUpdateType.FileStatus, string.Empty);
                    UpdateStatusBar(StatusbarUpdateType.ModelInformation, string.Empty);
                }
            }
            finally
            {
                //Release the cached cursor.
                if (IsCurrentProjectOpen == false)
                {
                    this.Cursor = Cursors.Default;
                    Cursor.Current = Cursors.Default;
                }
                
                
                // check if tool is set to select tool. if not select the tool.
                if (LayoutController.DrawingToolManager.CurrentTool != null)
                {

                    // The finally block runs even when FileOpenCore threw, so the tool and cursor
                    // are reset and the lock flags cleared in every case.
                    SelectTool(LayoutController.DrawingToolManager.CurrentTool);

                    this.Cursor = Cursors.Default;
                    Cursor.Current = Cursors.Default;

                }

                OnAfterFileOpen();

                // SetupForm runs a second time with true, after OnAfterFileOpen, whatever the
                // outcome of the open was.
                SetupForm(true);

                // IsOpening must be cleared last. File handlers such as FileOpen, FileClose and
                // FileSave return early while it is set.
                IsOpening = false;
                IsLockedDown = false;
            }
        }

        #region Menu Event Handlers

        /// <summary>
        /// Handler method for the File|Open menu item.
        /// </summary>
        public override void OpenModel() { FileOpen(); }

        /// <summary>
        /// Handler method for the File|Close menu item.
        /// </summary>
        public override void CloseModel() 
        { 
            FileClose(); 
        }

        /// <summary>
        /// Handler method for the File|CloseAll menu item.
        /// </summary>
        public override void CloseAllModels()
        {
            FileCloseAll();
        }

        /// <summary>
        /// Handler method for the File|Save menu item.
        /// </summary>
        public override void SaveModel() { FileSave(); }

        /// <summary>
        /// Handler method for the File|SaveAs... menu item.
        /// </summary>
        public override void SaveModelAs() { FileSaveAs(); }

        /// <summary>
        /// Handler method for the File|SaveAll menu item.
        /// </summary>
        public override void SaveAllModels() { FileSaveAll(); }


        #endregion


        /// <summary>
        /// Displays the Get Latest dialog and returns when it is closed.  
        /// Call this method if your state depends on
        /// whether the ProjectWise Get Latest command was cancelled.
        /// </summary>
        /// <param name="fileFilterString">A non-null, non-empty string which has the ProjectWise file filters</param>
        /// <returns>
        /// FilePromptResult indicating whether the user pressed one of the ProjectWise
        /// buttons (Open, SharedOpen) or if they cancelled out.  If a file is opened then
        /// the PostProjectWiseOpen() post processing method is called prior to returning
        /// the associated form.
        /// </returns>
        public override FilePromptResult ProjectWiseOpen(String fileFilterString)
        {
            Syrofen.Framework.Windows.Forms.Adapting.FilePromptResult result = base.ProjectWiseOpenImpl(fileFilterString);

            DoLazyInitialization(true);

            UpdateStatusBar(StatusbarUpdateType.FileStatus, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.ModelInformation, string.Empty);
            return result;
        }


        /// <summary>
        /// Returns a refernece to this object casted to its derived class, if needed. 
        /// </summary>
        /// <returns>A reference to the derived class container form. </returns>
        public GraphicalDrawingParentForm CurrentParentForm() { return this; }

        /// <summary>
        /// Defines the logic for terminating the container and shutting down the entire application.
        /// </summary>
        public override void CloseApplication()
        {
            // Only under a test run is the project marked clean and closed first, so no save
            // prompt blocks shutdown.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                if (ParentFormModel.CurrentProject != null)
                    ((ProjectBase)ParentFormModel.CurrentProject).MakeClean();

                CloseCurrentFile();
            }
            
            this.Close();
        }      
        #endregion      // Convenience Methods

        #region Public Properties

        // this is relative to the FormModel which is since in the new architecture we
        // have user boxes as well
        /// <summary>
        /// Gets the graphical parent form UI model.
        /// </summary>
        /// <value>The graphical parent form UI model.</value>
        public GraphicalParentFormUIModelBase GraphicalParentFormUIModel
        {
            get { return ParentFormUIModel as GraphicalParentFormUIModelBase; }

        }

        public ParentFormWrapper ParentFormWrapper
        {
            get
            {
                // The wrapper is created on first access and then reused.
                if (m_parentFormWrapper == null)
                {
                    m_parentFormWrapper = NewParentFormWrapper();
                }

                return m_parentFormWrapper;
            }
        }

        #endregion      // Public Properties

        #region Protected Methods

        /// <summary>
        /// Updates the Bentley services.
        /// </summary>
        /// <param name="project">The project.</param>
        protected void UpdateBentleyServices(IProject project)
        {
            this.ConfigureBentleyServicesMenu();
            this.UpdateProjectPortalStatusBarState(project);
        }
      

        /// <summary>
        /// Updates the project portal status bar state.
        /// </summary>
        void UpdateProjectPortalStatusBarState(IProject project)
        {
            // Hidden with no project or a closed one. The second condition repeats the null check
            // and is always true when reached.
            if (project == null || (project != null && project.IsOpen == false))
            {
                statusBarPanelProjectPortal.Visible = false;
                return; 
            }

            // Hidden by default, and shown only when a licensed cloud project link exists.
            statusBarPanelProjectPortal.Visible = false; 

            if(this.ParentFormModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable())
            {
                IDomainProject4 domainProject = this.ParentFormModel.CurrentProject as IDomainProject4; 
                if(domainProject != null)
                {
                    if (domainProject.HasCONNECTProject())
                    {
                        string sPortalName = domainProject.GetCONNECTEDProjectName();

                        // The panel text is cut to 25 characters; the tooltip keeps the full name.
                        sPortalName = StringLibrary.ShortenToLength(sPortalName, 25);
                        statusBarPanelProjectPortal.Text = sPortalName;
                        statusBarPanelProjectPortal.ToolTipText = TextManager.Current["ProjectPortalTooltip", domainProject.GetCONNECTEDProjectName()];
                        statusBarPanelProjectPortal.Visible = true; 
                        
                    }
                }
            }
        }


        #region File Handlers

        /// <summary>
        /// Handler method for the File|Open menu item or File|Open toolbar button.
        /// </summary>
        protected void FileOpen() 
        {
            // This guard comes before feature tracking, so a blocked open is not counted.
            // FileClose, FileSave and the other handlers track first and check afterwards.
            if (IsOpening) 
            { 
                return; 
            }
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileOpen);

            User32Dll.ReleaseCapture();
         
            // Open is the default, so the local dialog is reached when the document service is
            // unavailable or its prompt is not shown.
            FilePromptResult projectWiseResult = FilePromptResult.Open;

            if (ParentFormModel.IsProjectWiseAvailable)
            {
                if (ProjectWiseManager.ShouldShowProjectWisePrompt(false))
                {
                    projectWiseResult = ProjectWiseOpen(ParentFormModel.ApplicationDescription.MultiExtensionOpenFileFilter);
                }
            }

            // The service prompt returning Open means a local file was chosen; any other result
            // ends the command here.
            if (projectWiseResult == FilePromptResult.Open)
            {
                if (ProjectWiseManager.ShouldShowLocalPrompt())
                {
                    OpenFileDialog openFileDialog = NewOpenFileDialog();

                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        DoLazyInitialization(true);
                        FileOpen(openFileDialog.FileName);
                    }

                    // The dialog is disposed after use whether it was confirmed or cancelled. It
                    // is not disposed if ShowDialog or the open throws.
                    openFileDialog.Dispose();
                }
            }
        }


        /// <summary>
        /// Handler method for the File|Close menu item or File|Close toolbar button.
        /// This method closes the active document in the SandDockManager document space.
        /// </summary>
        protected void FileClose() 
        {
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileClose);

            if (IsOpening) { return; }

            if (ActiveDocument != null)
            {
                CloseCurrentFile();
            }
            //If there is no active file then there will be nothing to update.
            UpdateStatusBar(StatusbarUpdateType.Title, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Coordinates, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Scenario, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Selection, string.Empty);
        }

        /// <summary>
        /// Process all open documents and calls <see cref="CloseCurrentFile"/> on each
        /// document.  This gives the user the chance to save.
        /// </summary>
        protected void FileCloseAll()
        {
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileCloseSll);

            if (IsOpening) { return; }

            //The user might cancel, so this flag lets us know at the end 
            //if we had to prompt or not.
            ProjectCloseCancelled = false;

            //Close all open projects
            while (sandDockManager.GetDockControls(DockSituation.Document).Length != 0)
            {
                if (ParentFormModel.CurrentProject != null && ParentFormModel.CurrentProject.ProjectManager.Count > 0)
                {
                    if (!CloseCurrentFile())
                    {
                        // Cancellation stops closing the remaining documents and keeps the cached
                        // control alive.
                        ProjectCloseCancelled = true;
                        break;
                    }
                }
                else if (ParentFormModel.CurrentProject == null && sandDockManager.GetDockControls(DockSituation.Document).Length != 0)
                {
                    CloseActiveDocument(CurrentGraphicalProject);
                }
            }

            if (!ProjectCloseCancelled)
            {
                //Dispose of the cached drawing control.
                if (CachedHydraulicModelControl != null && !CachedHydraulicModelControl.IsDisposed)
                {
                    CachedHydraulicModelControl.Dispose();   
                }

                CachedHydraulicModelControl = null;
            }
            if (PropertyGridControl != null)
            {
                PropertyGridControl.ElementEditorModel = null;
            }




            //If there is no active file then there will be nothing to update.
            UpdateStatusBar(StatusbarUpdateType.Title, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Coordinates, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Scenario, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.Selection, string.Empty);
        }

        /// <summary>
        /// Handler method for the File|Save menu item or File|Save toolbar button.
        /// </summary>
        protected void FileSave()
        {
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSave);

            if (IsOpening) { return; }

            User32Dll.ReleaseCapture();
            SaveCurrentFile();
            UpdateStatusBar(StatusbarUpdateType.FileStatus, string.Empty);
            UpdateStatusBar(StatusbarUpdateType.ModelInformation, string.Empty);
        }

        /// <summary>
        /// Handler method for the File|SaveAs menu item or File|SaveAs toolbar button.
        /// </summary>
        protected void FileSaveAs()
        {
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveSs);

            if (IsOpening) { return; }

            // Open is the default so the local prompt runs when the service prompt is skipped. Ok
            // means the service saved the file itself.
            FilePromptResult projectWiseResult = FilePromptResult.Open;
            Boolean done = false;
            
            if (ProjectWiseManager.ShouldShowProjectWisePrompt(false))
            {
                projectWiseResult = ProjectWiseSaveAsImpl();
                done = (projectWiseResult == FilePromptResult.OK);
            }

            if (projectWiseResult == FilePromptResult.Open)
            {
                if (ProjectWiseManager.ShouldShowLocalPrompt())
                {
                    done = PromptSaveAs(ParentFormModel.CurrentProject) == DialogResult.OK;
                }
            }

            if (done)
            {
                UpdateStatusBar(StatusbarUpdateType.FileStatus, string.Empty);
                UpdateStatusBar(StatusbarUpdateType.ModelInformation, string.Empty);

                // Only after a confirmed save does the title refresh and the manager record
                // whether the master file now lives in the service.
                UpdateTitle();
                // The casts assume a current project exists and implements both service-aware
                // interfaces.
                IProjectWiseAwareProjectManager projectWiseAwareProjectManager = (IProjectWiseAwareProjectManager)ParentFormModel.CurrentProject.ProjectManager;
                projectWiseAwareProjectManager.MasterFileIsOpenedFromPW = ((IProjectWiseAwareProject)ParentFormModel.CurrentProject).InProjectWise;
            }
        }

        /// <summary>
        /// Handler method for the File|SaveAll menu item or File|SaveAll toolbar button.
        /// In a command line scenario the user will not get a prompt. 
        /// </summary>
        protected void FileSaveAll()
        {
            GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileSaveAll);

            if (IsOpening) { return; }

            SaveAllFiles();

        }

        /// <summary>
        /// Opens the specified file by name. 
        /// </summary>
        /// <param name="fileName">Path and file name of the project to be opened. </param>
        /// <param name="asDatabase">Specifies the file should be opened as a database or not.</param>
        /// <param name="showMessages">Specifies whether to show warning messages in unexpected cases.</param>
        protected bool FileOpenCore(string fileName, bool asDatabase, bool showMessages)
        {
            bool success = false;   // We don't know yet but return false if an apparent error occurred.
            // Null or empty names return false with no message, even when showMessages is true.
            if ((fileName != null) && (fileName.Length > 0)) // Validate input parameters.
            {
                if (FileLibrary.IsValidPathAndFileName(fileName) == true) // File name is valid and has a valid extension.
                {

                    // Determine if the project in question is already open.  If so, we don't want to duplicate... just retrieve
                    if (GraphicalParentFormUIModel.IsProjectOpen(fileName) == false)
                    {
                        // Now we need to see if the file exists. Can open if exists.
                        if (File.Exists(fileName) == true)
                        {
                            // Exceptions are swallowed and reported only as false.
                            // NotifyEndFileOpenCreate is always called once
                            // NotifyStartFileOpenCreate has run.
                            try
                            {
                                DoLazyInitialization(true);

                                ParentFormModel.NotifyStartFileOpenCreate();

                                // Open an existing project.
                                success = GraphicalParentFormUIModel.OpenFileWithSpecifiedExtension(fileName, asDatabase);

                                if (success == false)
                                {
                                    if (GraphicalParentFormUIModel.OpenFileStatusType == Syrofen.Drawing.Control.Application.OpenFileStatusType.UnsupportedExtension)
                                    {
                                        this.ShowWarning(TextManager.Current["ProjectNotOpenedUnsupportedExtension", FormModel.ApplicationDescription.LabelShort, Path.GetExtension(fileName)]);
                                    }

                                }

                            }
                            catch (Exception)
                            {
                                // We no longer bubble exceptions up to the UI layer.  
                                // If we need to, we should raise an event.  The problem
                                // is that we don't have good information as to what actually happened
                                // because we've already unlocked the model.
                                success = false;
                            }
                            finally
                            {
                                // The second argument is true only when the open succeeded and a
                                // project is actually current.
                                ParentFormModel.NotifyEndFileOpenCreate(success, success && IsCurrentProjectOpen);
                            }
                        }
                        else
                        {
                            if (showMessages == true)
                            {
                                this.ShowWarning(TextManager.Current["fileDoesNotExist", fileName]);
                            }
                        }
                    }
                    else
                    {
                        //retrieve the associated graphicalProject and focus it. 
                        IGraphicalProject cGraphicalProject = null;

                        // Full paths are compared so that relative and absolute forms of the same
                        // file match. The comparison is case-sensitive.
                        IEnumerable<IGraphicalProject> projectList = GraphicalParentFormModel.ProjectList.Cast<IGraphicalProject>();

                        foreach (IGraphicalProject prj in
                            from prj in projectList
                            let fullPath = Path.GetFullPath(prj.FullPath)
                            where fullPath == Path.GetFullPath(fileName)
                            select prj)
                        {
                            cGraphicalProject = prj;
                            break;
                        }

                        // If no path matches, CurrentProject is set to null.
                        GraphicalParentFormModel.CurrentProject = cGraphicalProject;
                    }
                }
                else // File name is not a valid path or is invalid.
                {
                    if (showMessages == true)
                    {
                        this.ShowWarning(TextManager.Current["fileInvalidFormat", fileName]);
                    }
                }
            }

            // The drawing and document container are enabled only after a new file opened
            // successfully.
            if (success == true)
            {
                if (IsCurrentProjectOpen && DrawingControl != null)
                {
                    DrawingControl.Enabled = true;
                    if (DocumentContainer != null)
                        DocumentContainer.Enabled = true;
                }
            }

            return success;
        }

        #endregion      // File Handlers

        #region protected override void PostProjectWiseOpen()

        /// <summary>
        /// Perform post processing after calling ProjectWiseOpen().  Applications
        /// should implement this to map a new model, etc.
        /// </summary>
        protected override void PostProjectWiseOpen()
        {
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;

            if (DrawingControl != null)
                DrawingControl.ZoomOnOpen();
        }

        #endregion // protected override void PostProjectWiseOpen()

        #region Form Event Handlers

        /// <summary>
        /// Preserves form help initialization behavior, but does nothing when IsLockedDown is true.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void HandleHelpButtonClick(object sender, EventArgs e)
        {
            // While the form is locked down, help requests are ignored.
            if (!IsLockedDown)
            {
                base.HandleHelpButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Handles selecting an element.
        /// </summary>
        protected virtual void SelectElement()
        {
            if (this.CurrentGraphicalProject != null)
            {
                SelectElement(
                    this.CurrentGraphicalProject.SelectedElementTypeId,
                    this.CurrentGraphicalProject.SelectedElementId, 
                    true); // true for refresh

              }
            else
                SelectElement(-1, -1, true);

            // During an open, the property grid is cleared so it does not show an element from the
            // project being replaced.
            if (IsOpening == true && this.CurrentGraphicalProject != null)
            {
                PropertyGridControl.ElementEditorModel = null;
            }
        }

        protected virtual void SelectElement(int elementTypeID, int id)
        {
            SelectElement(elementTypeID, id, false);
        }

        /// <summary>
        /// Handles selecting an element.
        /// </summary>
        /// <param name="elementTypeID">Element type ID.</param>
        /// <param name="id">Element ID.</param>
        /// <param name="aboolRefresh">When true, the selection is refreshed.</param>
        protected virtual void SelectElement(int elementTypeID, int id, bool aboolRefresh)
        {
            GraphicalParentFormUIModel.SelectElement(elementTypeID, id, aboolRefresh);

        }
        #endregion      // Form Event Handlers

        #region Protected Methods

        /// <summary>
        /// Does not lock down any part of this form.
        /// </summary>
        /// <param name="aboolEnabled">Enabled flagh.</param>
        protected override void LockDownForm(bool aboolEnabled)
        {
        }

        /// <summary>
        /// Enables the form.
        /// </summary>
        protected virtual void EnableForm()
        {
            this.Enabled = true;
            if (DocumentContainer != null)
                DocumentContainer.Enabled = true;

            

            // Toolbars are set up after the form state is restored, and focus is taken last.
            SetupForm(true);
            SetupToolbars(true);

            if (this.Focused == false)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Updates the property grid title.
        /// </summary>
        /// <param name="e">The <see cref="Syrofen.Framework.Windows.Forms.Components.PropertyEditorModelChangedArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        protected void UpdatePropertyGridTitle(PropertyEditorModelChangedArgs e)
        {
            dockControlProperties.Text = GraphicalParentFormUIModel.GetPropertyGridTitle(e);
        }

        /// <summary>
        /// Updates the quick graph title.
        /// </summary>
        /// <param name="e">The <see cref="TitleUpdateRequestedEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        protected void UpdateQuickGraphTitle(TitleUpdateRequestedEventArgs e)
        {
            dockControlQuickGraph.Text = GraphicalParentFormUIModel.GetQuickGraphTitle(e);
        }

        /// <summary>
        /// Called by menu item and toolbars to select an element where only one instance is valid (like a pipe).
        /// </summary>
        /// <param name="adomainElementType">The adomain element type.</param>
        protected void SelectElementType(DomainElementType adomainElementType)
        {
            if (ActiveDocument != null)
            {
                // The select tool is activated before the selection is made by element type.
                UseLayoutTool("PaletteSelect");
                DrawingControl.SelectElementType((int)adomainElementType);
            }
        }
        
        /// <summary>
        /// Creates a new welcome form.
        /// </summary>        
        protected WelcomeForm NewWelcomeForm()
        {
            return new WelcomeForm(
                ParentFormModel.NewWelcomeFormModel(),
                this);
        }

        #region Drawing Control Cache Methods

        /// <summary>
        /// Creates the and suspends cached drawing control.
        /// </summary>
        protected virtual void CreateAndSuspendCachedDrawingControl()
        {
            // Only one cached control is kept; a second call while one exists does nothing.
            if (CachedDrawingControl == null)
            {
                CachedDrawingControl = new GLDrawingControl(this);
                CachedDrawingControl.AllowDrop = true;
                CachedDrawingControl.DragEnter += new DragEventHandler(DragEnterHandler);
                CachedDrawingControl.DragDrop += new DragEventHandler(DragDropHandler);
                // The current ProjectManager.Count is stored so that
                // ResumeAndClearDrawingControlCache can later tell whether a project was opened
                // through this control.
                CachedDrawingControl.Tag = ParentFormUIModel.ApplicationModel.ProjectManager.Count;

                //Stops the drawing refreshes from occuring until the drawing is resumed.
                CachedDrawingControl.SuspendDrawing();
            }
        }

        
        protected void RefreshDrawingControlCache()
        {
            if (CachedHydraulicModelControl != null)
            {
                // A background refresh is only attempted on a visible control that has a handle.
                if (CachedHydraulicModelControl.IsHandleCreated && CachedHydraulicModelControl.Visible)
                {
                    try
                    {
                        CachedHydraulicModelControl.ActiveDrawingControl.RefreshBackground();
                    }
                    catch (ApplicationException exception)
                    {
                        //This may not be an issue because the OpenGL instance could have been disposed.
                        TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "RefreshDrawingControlCache", exception);
                    }

                }

            }

        }

        /// <summary>
        /// Resumes and clears the drawing control cache.
        /// </summary>
        protected void ResumeAndClearDrawingControlCache()
        {
            if (CachedHydraulicModelControl != null)
            {
                // The animation is always stopped in the finally block, even when resuming or
                // zooming throws.
                AnimationFormManager.Current.StartAnimation(TextManager.Current["RefreshingBackgrounds"], this);

                try
                {

                    CachedHydraulicModelControl.ActiveDrawingControl.ResumeDrawing(true);

                    if (IsCurrentProjectOpen && DrawingControl != null)
                    {
                        RefreshBackgroundLayers();
                        DrawingControl.ZoomOnOpen(); 
                    }

                }
                finally
                {
                    AnimationFormManager.Current.StopAnimation();
                    //If the project manager closed without us removing the template there has a been a recent
                    //close and open command. We do not want to do an expensive open command when we can.
                    if (!IsCurrentProjectOpen)
                    {
                        // With no project open after resuming, nothing uses the cached control, so
                        // it is disposed here.
                        CachedHydraulicModelControl.Dispose();
                    }
                    else
                    {
                        // The type check guards the unboxing cast below, since Tag can hold any
                        // object or null.
                        if(CachedHydraulicModelControl.Tag != null && (CachedHydraulicModelControl.Tag is int))
                        {
                            int projManagerOpenTime = (int)CachedHydraulicModelControl.Tag;

                            // Tag holds the ProjectManager.Count taken when the cached control was
                            // created. If the count is unchanged, for example 3 then and 3 now, no
                            // project was opened through the cache since, so the control is
                            // disposed. A different count means the control is in use and is only
                            // dropped from the cache.
                            if(ParentFormUIModel.ApplicationModel.ProjectManager.Count == projManagerOpenTime)
                                CachedHydraulicModelControl.Dispose();
                        }
                    }

                    //Clears the cache since it is in use.
                    CachedHydraulicModelControl = null;
                }
            }
        }

        /// <summary>
        /// Gets the drawing control. 
        /// </summary>
        /// <returns>The current instance of <see cref="IDrawingControl"/>.</returns>
        protected IDrawingControl GetDrawingControl()
        {
            return DrawingControl;
        }

        #endregion      // Drawing Control Cache Methods

        #region Initialization Methods
        /// <summary>
        /// Handles initializing the form.
        /// </summary>
        /// <param name="lazyInitialize">When true, initialization is executed.</param>
        protected virtual void DoLazyInitialization(bool lazyInitialize)
        {
            // The guard makes initialization run once. IsInitialized is set only after success, so
            // a failed attempt is retried on the next call.
            if (lazyInitialize && IsInitialized == false)
            {
                AnimationFormManager.Current.StartAnimation(TextManager.Current["InitializingUserInterface"], this);

                try
                {
                    // Order matters: the model initializes before the docking managers, and help
                    // wiring comes last because it uses the proxies created by the earlier steps.
                    GraphicalParentFormUIModel.Initialize();
                    InitializeDockingManagers();
                    GraphicalParentFormUIModel.DoLazyInitialization();
                    LazyInitializeDockingManagerHelp();

                }
                finally
                {
                    AnimationFormManager.Current.StopAnimation();
                }
                IsInitialized = true;

            }
        }

        /// <summary>
        /// Lazy initialization method for setting up events for the dockable window controls. 
        /// </summary>
        /// <returns>True when LazyInitialize needed to be explicitly called.</returns>
        protected virtual bool LazyInitializeDockingManagerHelp()
        {
            if (LazyIniitalizationComplete == false)
            {
                // The handlers are attached only when the control exists at this point. If the
                // proxy is created later, they are never wired, because the flag below prevents
                // another pass.
                if (GraphicalParentFormUIModel.BackgroundLayerProxy != null && GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl != null)
                {

                    //Wire up to the control validation rules for the background layer control tree control.
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).TreeNodeAdded += new TreeNodeAddedEventHandler(BackgroundLayerTreeControl_TreeNodeAdded);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).TreeNodeRemoved += new TreeNodeRemovedEventHandler(BackgroundLayerTreeControl_TreeNodeRemoved);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).TreeNodeChanged += new TreeNodeChangedEventHandler(BackgroundLayerTreeControl_TreeNodeChanged);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).TreeNodeSelectionEdited += new SelectionEditedEventHandler(BackgroundLayerTreeControl_TreeNodeSelectionEdited);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).BackgroundLayerAdded += new BackgroundLayerAddedDelegate(BackgroundLayerTreeControl_BackgroundLayerAdded);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).BackgroundLayerRemoved += new BackgroundLayerRemovedDelegate(BackgroundLayerTreeControl_BackgroundLayerRemoved);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).BackgroundLayerVirtualMapRefresh += new BackgroundLayerVirtualMapRefreshDelegate(BackgroundLayerTreeControl_BackgroundLayerVirtualMapRefresh);
                    (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).BackgroundLayerVirtualMapReset += new BackgroundLayerVirtualMapResetDelegate(BackgroundLayerTreeControl_BackgroundLayerVirtualMapReset);
                }

                // The null checks on the property grid proxy and control, like the feature checks
                // below, decide which panels get help topics. Panels for unsupported features are
                // skipped.
                if (GraphicalParentFormUIModel.PropertyGridProxy != null && GraphicalParentFormUIModel.PropertyGridControl != null)
                {
                    GraphicalParentFormUIModel.PropertyGridControl.PropertyEditorModelChanged += new PropertyEditorModelChangedHandler(PropertyGridControl_PropertyEditorModelChanged);
                }

                if (GraphicalParentFormUIModel.SupportsQuickGraph)
                {
                    if (GraphicalParentFormUIModel.QuickGraphProxy != null)
                    {
                        QuickGraphViewerDockingControl quickGraphViewerControl = GraphicalParentFormUIModel.QuickGraphProxy.WrappedControl as QuickGraphViewerDockingControl;
                        if (quickGraphViewerControl != null)
                            quickGraphViewerControl.TitleUpdateRequested += new TitleUpdateRequestedEventHandler(QuickViewGraph_TitleUpdateRequested);
                    }
                }

                // Scenarios
                LazySetDockControlHelp(dockControlScenarios, "35002");
                // Computational Options.
                LazySetDockControlHelp(dockControlCalculationOptions, "9007");

                if (GraphicalParentFormUIModel.SupportsStatistics)
                {
                    LazySetDockControlHelp(dockControlStatistics, "60050");    
                }
                
                // Element Symbology.
                LazySetDockControlHelp(dockControlElementSymbology, "35069");
                // Background Layers
                LazySetDockControlHelp(dockControlBackgroundLayers, "35001");
                
                if (GraphicalParentFormUIModel.SupportsComputeCenter)
                {
                    // Compute Center
                    LazySetDockControlHelp(dockControlComputeCenter, "1000");
                }

                
                // Profiles
                LazySetDockControlHelp(dockControlProfiles, "35075");
                // Selection Sets (Named Selections)
                LazySetDockControlHelp(dockControlSelectionSets, "35068");
                // Flex Tables
                LazySetDockControlHelp(dockControlFlexTables, "35057");


                if (GraphicalParentFormUIModel.SupportExtendedPeriodSimulation)
                {
                    // Graphs (time history)
                    LazySetDockControlHelp(dockControlGraphs, "35081");
                    // Animation
                    LazySetDockControlHelp(dockControlAnimationControl, "35062");
                }

                if (GraphicalParentFormUIModel.SupportsQuickGraph)
                {
                    // Quick view.
                    LazySetDockControlHelp(dockControlQuickGraph, "81250");
                }

                // Drawing Navigator
                LazySetDockControlHelp(dockControlDrawingNavigator, "35052");
                // Property editor
                LazySetDockControlHelp(dockControlProperties, "35059");
                // Alternatives tree
                LazySetDockControlHelp(dockControlAlternatives, "35003");
                //User Notifications
                LazySetDockControlHelp(dockControlUserNotifications, "9024");
                //Query
                LazySetDockControlHelp(dockControlQuery, "9009");
                //Prototypes
                LazySetDockControlHelp(dockControlPrototypes, "30800");
                //Named Views
                LazySetDockControlHelp(dockControlNamedViews, "9000");
                //AerialView
                LazySetDockControlHelp(dockControlAerialView, "9001");
                //Contours
                LazySetDockControlHelp(dockControlContour, "32500");

                // The flag is set after all wiring, so events are never subscribed twice.
                LazyIniitalizationComplete = true;


            }

            // Returns false on every call after the first completed run. The first run itself also
            // returns false, because the flag is set just before this line; the expression can
            // only yield true if that assignment is skipped.
            return !LazyIniitalizationComplete;
        }
        #endregion

    #endregion          // Protected Methods

    #endregion          // Protected Methods

    }
}
