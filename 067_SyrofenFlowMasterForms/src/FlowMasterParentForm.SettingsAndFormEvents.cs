/*
 * Main MDI parent form logic for saving settings on close, building the explorer controls the
 * first time a project is opened, opening recent files, and keeping commands and the status bar
 * current as windows activate. Shared flags tie these steps together: m_IsLazyInitialized and
 * InitState.m_ControlsDocked make control setup run once, m_isActiveWindow follows
 * Activated/Deactivate, and m_EngineeringModelLoaded guards the library explorer model. Every open
 * path calls DoLazyInitializationOfControls before OpenFile, so the tree control and engineering
 * libraries exist before a project loads. Closing closes each open project in turn and runs
 * SaveSettings only once none remain.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Domain;

using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	public partial class FlowMasterParentForm : SyrofenParentForm
	{
		/// <summary>
		/// Writes each kind of setting in a fixed order: window placement, dock layout file,
		/// recent-files list, shared user tables, then the base form settings. Only the
		/// shared-table commit is guarded, so an exception from an earlier step stops the whole
		/// save.
		/// </summary>
		protected override void SaveSettings()
		{
            // The form model is read once; its ApplicationSettings receives the window position
            // and size taken from this form.
            FlowMasterApplicationModel applicationModel = FlowMasterParentFormModel.FlowMasterApplicationModel;

			// Save looks
			applicationModel.ApplicationSettings.SetWindowSettings(this);

			// Save docking state
			SandDockLibrary.SaveLayoutToFile(sandDockManager,
				Path.Combine(FormModel.ApplicationDescription.LocalUserSettingsDirectory, 
					DEFAULT_DOCK_LAYOUT_KEY));

			// Save MRU Files
			if (IsManagingRecentFiles)
				RecentFilesListManager.Save(ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory, FormModel.StorageWriteContext);

			// Save the user settings
			// catch exceptions if current user doesn't have proper run-time permissions.
			try
			{
				// Besides UnauthorizedAccessException, an ArgumentException is also traced at
				// Release level and swallowed. Either way SaveFormSettings below still runs, but
				// any other exception type propagates and skips it.
				SharedFlexTableManager.Commit();
			}
			catch (UnauthorizedAccessException ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SaveSettings", ex);
			}
			catch (ArgumentException ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SaveSettings", ex);
			}

			// Save form specific settings.
			base.SaveFormSettings();
		}

		/// <summary>
		/// Builds the editor lazily and caches it in menuItemEditor, so every later call returns
		/// the same instance over the File menu. OpenRecentFile is passed in as the handler for
		/// recent-file entries, and the lazy global user options are handed over unevaluated.
		/// </summary>
		protected override IMenuItemEditor NewMenuItemEditor()
		{
			if (menuItemEditor == null)
				menuItemEditor = new ToolStripMenuItemEditor(fileToolStripMenuItem,
				                                             toolStripMenuItem5, fileExitToolStripMenuItem,
				                                             OpenRecentFile,
				                                             ParentFormModel.LazyGlobalUserOptions);

			// Non-null after the first call; a second call skips construction entirely.
			return menuItemEditor;
		}

		/// <summary>
		/// True enables and false disables exactly the nine toolbar items below. Menu items and the
		/// project explorer are left as they are.
		/// </summary>
		protected override void LockDownForm(bool aenabled)
		{
            toolStripDropDownButtonFileNew.Enabled = aenabled;
            toolStripButtonFileOpen.Enabled = aenabled;
            toolStripButtonHelpCheckForUpdates.Enabled = aenabled;
            toolStripButtonHelpContents.Enabled = aenabled;
            toolStripSplitButtonInlets.Enabled = aenabled;
            toolStripSplitButtonOrifices.Enabled = aenabled;
            toolStripSplitButtonPipes.Enabled = aenabled;
            toolStripSplitButtonWeirs.Enabled = aenabled;
            toolStripSplitButtonChannels.Enabled = aenabled;  
		}

		protected override void OpenRecentFile(object sender, EventArgs e)
		{
		    // The tag must be an SyrofenDocumentSpecification, or the cast throws.
		    // Document-managed entries go to the base implementation, and everything else is
		    // treated as a local file path.
		    SyrofenDocumentSpecification docSpec = (SyrofenDocumentSpecification)GetMenuItemTag(sender);

			// Only this document-spec subtype goes through the base open path; the status bar is
			// refreshed afterward because the opened project may change the icon chosen by
			// UpdateStatusBar.
			if( docSpec is ProjectWiseDocumentSpecification)
			{
				this.DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);

				base.OpenRecentFile(sender, e);
				UpdateStatusBar();
			}
			else
			{
				// TagLabel supplies the stored path for a plain file entry; it is checked for a
				// well-formed path before touching the disk.
				string fileName = docSpec.TagLabel();

				// Lazy initialization happens only after both checks pass, so a bad or missing
				// recent entry shows a warning without building the explorer controls.
				if (FileLibrary.IsValidPathAndFileName(fileName))
				{
					if (File.Exists(fileName))
					{
						this.DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);
						this.OpenFile(fileName);
					}
					else
					{
						// The missing-file text is filled with string.Format using the path as
						// argument {0}.
						this.ShowWarning(string.Format(TextManager.Current["fileDoesNotExist"], fileName));
					}
				}
				else
				{
				    // A malformed path is both traced and shown; the warning text takes the path
				    // through the TextManager indexer rather than string.Format.
				    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenRecentFile", fileName + @" is invalid.");
					this.ShowWarning(TextManager.Current["fileInvalidFormat", fileName]);
				}
			}
		}

	    /// <summary>
	    /// Recent-file menu entries here are ToolStripItems; any other sender type throws
	    /// InvalidCastException, and a null Tag reaches the cast in OpenRecentFile as null.
	    /// </summary>
	    protected override object GetMenuItemTag(object menu)
	    {
	        return ((ToolStripItem) menu).Tag;
	    }

		private void dropDownMenuItemFileNew_Click(object sender, EventArgs e)
		{
		}

		protected override void CheckForHiddenSubSchemas(){}

        /// <summary>
        /// A new one-element array is built on each read, holding the recent-files submenu the base
        /// class fills.
        /// </summary>
        protected override object[] RecentFilesMenuItems
		{
			get { return new object[] { fileRecentFilesToolStripMenuItem }; }
		}

        #region Command Methods
        /// <summary>
        /// True between an Activated and a Deactivate event of this form.
        /// </summary>
        internal bool IsActiveWindow
        {
            get { return m_isActiveWindow; }
        }

        /// <summary>
        /// Three blocks with different guards: library registration and tree setup run once per
        /// form, the library explorer layout runs on every call, and tree loading runs once until
        /// InitState.m_ControlsDocked is reset.
        /// </summary>
        protected void DoLazyInitializationOfControls(InitializationOrder eInitializationOrder)
        {
            if (!m_IsLazyInitialized)
            {
                // The flag is set before the work, so an exception partway through is not retried
                // on the next call.
                m_IsLazyInitialized = true;

                #region Setup Engineering Library Database
                // The library XML is looked up beside the assembly that defines
                // FlowMasterParentFormModel, not the working directory.
                Assembly assembly = Assembly.GetAssembly(typeof(FlowMasterParentFormModel));

                String strApplicationDir = Path.GetDirectoryName(assembly.Location);
                const bool bNetworkLock = false;
                FlowMasterParentFormModel.RegisterEngineeringLibraries(
                    Path.Combine(strApplicationDir, "Syrofen.Domain.LibraryObjects.Install.FlowMaster.xml"),
                    "FlowMaster", bNetworkLock);

                #endregion

                #region Project Explorer Tree Control
                this.projectExplorerTreeControl.BackColor = SystemColors.Window;
                this.projectExplorerTreeControl.Dock = DockStyle.Fill;
                this.projectExplorerTreeControl.ImeMode = ImeMode.NoControl;
                this.projectExplorerTreeControl.Location = new Point(1, 20);
                this.projectExplorerTreeControl.Name = "projectExplorerTreeControl";
                // The model is cleared first among the designer-style properties and only attached
                // after Enter/Leave are wired; the real model comes from the form model below.
                this.projectExplorerTreeControl.ProjectExplorerTreeEditorModel = null;
                this.projectExplorerTreeControl.Size = new Size(250, 516);
                this.projectExplorerTreeControl.TabIndex = 14;
                // Enter, not Click, drives projectExplorerTreeControl_Click; Leave gives commands
                // back to the active child window.
                this.projectExplorerTreeControl.Enter += new EventHandler(projectExplorerTreeControl_Click);
                this.projectExplorerTreeControl.Leave += new EventHandler(projectExplorerTreeControl_Leave);
                // Kept hidden until the docking block below loads data and shows it.
                this.projectExplorerTreeControl.Visible = false;
                this.projectExplorerTreeControl.ProjectExplorerTreeEditorModel = FlowMasterParentFormModel.ProjectExplorerTreeEditorModel;
                // Subscribed inside the once-only block, so each selection change raises exactly
                // one status bar refresh.
                this.projectExplorerTreeControl.ProjectExplorerTreeEditorModel.TreeNodeSelectionChanged += ProjectExplorerTreeEditorModel_TreeNodeSelectionChanged;
                this.projectExplorerTreeControl.FlowMasterParentForm = this;
                this.projectExplorerTreeControl.InitializeImageList();

                #endregion
            }

            #region Engineering Library Explorer
            // This block is outside both guards, so layout, help state and the static Instance are
            // set again on every call.
            this.FlowMasterEngineeringLibraryExplorerPropertiesControl.Location = new Point(1, 20);
            this.FlowMasterEngineeringLibraryExplorerPropertiesControl.Name = "FlowMasterEngineeringLibraryExplorerPropertiesControl";
            helpProviderSyrofenForm.SetShowHelp(FlowMasterEngineeringLibraryExplorerPropertiesControl, false);
            this.FlowMasterEngineeringLibraryExplorerPropertiesControl.Size = new Size(232, 492);
            this.FlowMasterEngineeringLibraryExplorerPropertiesControl.TabIndex = 14;
            FlowMasterEngineeringLibraryExplorerPropertiesControl.Instance = this.FlowMasterEngineeringLibraryExplorerPropertiesControl;
            #endregion

            //initialize all the controls
            if (!this.InitState.m_ControlsDocked)
            {
                // The tree model is bound before LoadControl fills it with data; Update then
                // paints it at once rather than waiting for the next message.
                this.projectExplorerTreeControl.LoadControlWithTreeModel();
                this.projectExplorerTreeControl.Visible = true;
                this.projectExplorerTreeControl.Enabled = true;
                //Load the Tree with Data
                projectExplorerTreeControl.LoadControl();
                this.projectExplorerTreeControl.Update();
            }
            // Set even when already true, so later calls skip the tree reload.
            InitState.m_ControlsDocked = true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Settings are loaded before visual setup and menus are disabled before any project
        /// exists.
        /// </summary>
        private void FlowMasterParentForm_Load(object sender, EventArgs e)
        {
            LoadSettings();
            InitializeVisually();
            DisableMenuItems();
            // BeginInvoke posts FlowMasterParentForm_Opened to the message queue, so it runs after
            // Load returns and the form handle is live; the designer never runs it.
            if (!DesignMode)
                BeginInvoke(new MethodInvoker(FlowMasterParentForm_Opened));
        }

        /// <summary>
        /// Runs once after startup: opens a startup file if one was given, otherwise may show the
        /// welcome dialog. m_startupFile must be non-null here since its Length is read.
        /// </summary>
        private void FlowMasterParentForm_Opened()
        {
            if (m_startupFile.Length > 0)
            {
                // The form is shown before lazy init and OpenFile so the opened project appears in
                // a visible window.
                this.Show();
                DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);

                // Project controls are enabled only when OpenFile reports success; a failed open
                // leaves the menus as DisableMenuItems left them.
                if (OpenFile(m_startupFile))
                {
                    EnableProjectControls(true);
                    HideEngineeringLibraryExplorer();
                }
            }
            else
            {
                // With the welcome setting off and no startup file, this method calls neither Show
                // nor any dialog.
                if (FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.ShowWelcomeDialog)
                {
                    this.Show();
                    // The welcome dialog is suppressed while a test unit run is detected, so
                    // automated runs are not blocked by a modal form.
                    if (!TestUnitPermission.IsTestUnitRunning())
                        DisplayWelcomeForm();
                }
            }

            object tempRecentFilesListManager = RecentFilesListManager;
        }

        /// <summary>
        /// Creates the library explorer model and loads it into the properties control at most
        /// once. The loaded flag is set only after a successful load with at least one project, so
        /// calls made while ProjectManager is empty do nothing and a later call tries again.
        /// </summary>
        private void InitializeEngineeringLibraryControl()
        {
            if (!m_EngineeringModelLoaded)
                // Engineering Model Not Loaded
            {
                if (FlowMasterParentFormModel.FlowMasterApplicationModel.ProjectManager.Count > 0)
                {
                    // Built with no parent, the form's domain element event channel, a material
                    // library key and a tree state manager created with 1.
                    var engineeringLibraryExplorerEditorModel =
                        new EngineeringLibraryExplorerTreeEditorModel(null,
                                                                      FlowMasterParentFormModel.FlowMasterApplicationModel.DomainElementEventChannel,
                                                                      false, HmiProductBeta.Ixsalio, @"MaterialLibrary",
                                                                      FlowMasterParentFormModel.FlowMasterApplicationModel,
                                                                      new TreeExpandedStateManager(1));

                    // The control model wraps the tree editor model and listens on the support
                    // element channel, a different channel from the one given to the tree model.
                    var engineeringLibraryExplorerModel =
                        new EngineeringLibraryExplorerControlModel(engineeringLibraryExplorerEditorModel,
                                                                   FlowMasterParentFormModel.FlowMasterApplicationModel,
                                                                   FlowMasterParentFormModel.FlowMasterApplicationModel.SupportElementEventChannel);

                    FlowMasterEngineeringLibraryExplorerPropertiesControl.EngineeringLibraryControl.LoadUserControl(
                        engineeringLibraryExplorerModel, FlowMasterEngineeringLibraryExplorerPropertiesControl.PropertyGridControl, false, false);
                    m_EngineeringModelLoaded = true; //Engineering Model has Been Loaded
                }
            }
        }
        #endregion

        /// <summary>
        /// Unlike OpenRecentFile, controls are lazily initialized before the entry is examined, so
        /// even a failed open builds them. The sender must be a TaggedMenuItem whose Tag is a
        /// SyrofenDocumentSpecification, or the casts throw.
        /// </summary>
        private void HandleRecentFileOpen(object sender, EventArgs e)
        {
            this.DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);

            SyrofenDocumentSpecification docSpec = (SyrofenDocumentSpecification)((TaggedMenuItem)sender).Tag;

            if( docSpec is ProjectWiseDocumentSpecification )
            {
                // The true argument is passed straight to OpenFileFromProjectWise together with
                // the original sender and event args.
                this.OpenFileFromProjectWise(sender, e, true);
            }
            else
            {
                // On a successful local open the current project is marked as no longer untitled,
                // which OpenRecentFile does not do.
                if (this.OpenFile(docSpec.TagLabel()))
                {
                    ParentFormModel.CurrentProject.IsUntitled = false;
                    this.EnableProjectControls(true);
                    HideEngineeringLibraryExplorer();
                }
            }
        }

        /// <summary>
        /// Closes projects one at a time until none is current, cancelling the form close if any
        /// FileClose fails. Settings are saved only after every project is gone, so a cancelled
        /// close saves nothing.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            bool bWasSuccessful = false;

            // The loop ends only when FileClose clears CurrentProject; each successful close is
            // expected to move it to the next open project or null.
            while (ParentFormModel.CurrentProject != null)
            {
                // Pending window messages are processed before each close so earlier closes finish
                // repainting before the next prompt.
                System.Windows.Forms.Application.DoEvents();
                bWasSuccessful = FileClose();
                // A false result, such as a declined save prompt, cancels the whole application
                // close and leaves the remaining projects open.
                if (bWasSuccessful == false)
                {
                    e.Cancel = true;
                    return;
                }
            }
            SaveSettings();

        }

        private void FlowMasterParentForm_Activated(object sender, EventArgs e)
        {
            // Only flips the flag when it changes; repeated Activated events leave it true.
            if (m_isActiveWindow == false)
            {
                m_isActiveWindow = true;
            }
        }

        private void FlowMasterParentForm_Deactivate(object sender, EventArgs e)
        {
            // The GVF profile command is enabled only while a WorksheetChannelForm is the active
            // child; any other child or none disables it.
            m_isActiveWindow = false;
            if (this.ActiveMdiChild is WorksheetChannelForm)
                analysisGVFProfileToolStripMenuItem.Enabled = true;
            else
                analysisGVFProfileToolStripMenuItem.Enabled = false;
        }

        private void FlowMasterParentForm_MdiChildActivate(object sender, EventArgs e)
        {
            // Mono raises no MdiChildActivate when a child closes (and takes it out of the
            // parent's windows only after its Closed handlers): each child, once activated, has
            // the commands and status bar set again when it is gone.
            if (ActiveMdiChild != null)
            {
                // Removing before adding keeps at most one FormClosed subscription per child,
                // though activation fires many times for the same window.
                ActiveMdiChild.FormClosed -= MdiChild_FormClosed;
                ActiveMdiChild.FormClosed += MdiChild_FormClosed;
            }
            // The handler is attached even during a window state change; only the command refresh
            // is skipped then.
            if( WindowStateChanging ) return;
            this.MdiChildActivated();
        }

        private void MdiChild_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Deferring with BeginInvoke lets the close finish first, so MdiChildActivated sees
            // the remaining child. The IsDisposed check skips the refresh when the parent form is
            // gone by the time the call runs.
            BeginInvoke(new MethodInvoker(delegate { if (!IsDisposed) MdiChildActivated(); }));
        }

        private void ProjectExplorerTreeEditorModel_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
			UpdateStatusBar();
        }

        /// <summary>
        /// Attached to Enter: focus moves to the dock panel and cut/copy/paste are turned off while
        /// the tree has focus.
        /// </summary>
        private void projectExplorerTreeControl_Click(object sender, EventArgs e)
        {
            this.dockControlProjectExplorer.Focus();
            this.EnableCutCopyPaste(false);
        }

        private void projectExplorerTreeControl_Leave(object sender, EventArgs e)
        {
            // Leaving the tree restores the commands of whichever child window is active.
            this.MdiChildActivated();
        }

        private void UpdateStatusBar()
        {
            // Shows the status icon when the selected project, or the form's project if nothing is
            // selected, is ProjectWise-aware and marked InProjectWise; otherwise clears it.
            if( IsProjectWiseProject() )
                statusBarPanelProjectWiseStatus.Icon = GraphicResourceManager.Current["projectwise"] as Icon;
            else
                statusBarPanelProjectWiseStatus.Icon = null;
        }

        private bool IsProjectWiseProject()
        {
            IProjectWiseAwareProject project;

            // A selected node is walked up to its project node, so selecting a worksheet inside a
            // project reports that project.
            if (projectExplorerTreeControl.ProjectExplorerTreeEditorModel.SelectedNodeModel != null)
            {
                ProjectExplorerTreeProjectNodeModel projNode =
                    GetProjectNodeModel((ProjectExplorerTreeNodeModel) projectExplorerTreeControl.ProjectExplorerTreeEditorModel.SelectedNodeModel) as
                    ProjectExplorerTreeProjectNodeModel;

                project = projNode.Project;
            }
            else
            {
                // With no selection the form model's project is used; a null project gives false
                // below.
                project = FlowMasterParentFormModel.FlowMasterProject;
            }

            return project != null && project.InProjectWise;
        }

        /// <summary>
        /// Recurses through Parent until it reaches a ProjectExplorerTreeProjectNodeModel and
        /// returns it. A node that is itself a project node is returned unchanged; otherwise each
        /// step goes one level up, relying on a project node being among the ancestors.
        /// </summary>
        private ProjectExplorerTreeNodeModel GetProjectNodeModel(ProjectExplorerTreeNodeModel anodeModel)
        {
            if (anodeModel is ProjectExplorerTreeProjectNodeModel)
                return anodeModel;

            return GetProjectNodeModel(anodeModel.Parent);
        }

        /// <summary>
        /// Changes the tooltip and image of one of five split buttons: channels, pipes, orifices,
        /// weirs or inlets. Any type not listed leaves every button as it was. Each resource is
        /// cast to Icon and converted with ToBitmap, which creates a new Bitmap on every call.
        /// </summary>
        private void SetToolBarWorksheetState(ProjectExplorerTreeNodeType atype)
        {
            switch (atype)
            {
                // The six channel worksheet types all change the channels button, e.g.
                // RectangularWorksheet sets the "fmRectangularChannel" text and the rectangular
                // icon.
                case ProjectExplorerTreeNodeType.RectangularWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmRectangularChannel"];
                    toolStripSplitButtonChannels.Image = ((Icon) GraphicResourceManager.Current["worksheetlargerectangular"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.TriangularWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmTriangularChannel"];
                    toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeirregular"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.TrapezoidalWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmTrapezoidalChannel"];
                    toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheetlargetrapezoidal"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.GutterWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmGutter"];
                    toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheetlargegutter"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.IrregularWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmIrregularSection"];
                    toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeirregular"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.ParabolicWorksheet:
                    toolStripSplitButtonChannels.ToolTipText = TextManager.Current["fmParabolicChannel"];
                    toolStripSplitButtonChannels.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeparabolic"]).ToBitmap();
                    break;
                // The five pipe types change the pipes button; only the text key and icon name
                // differ between them.
                case ProjectExplorerTreeNodeType.PressurePipeWorksheet:
                    toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmPressurePipe"];
                    toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetlargepressurepipe"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CircularWorksheet:
                    toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmCircularPipe"];
                    toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetlargecircular"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.BoxSectionWorksheet:
                    toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmBoxPipe"];
                    toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetlargebox"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.EllipseSectionWorksheet:
                    toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmEllipticalPipe"];
                    toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeelliptical"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.IrregularPipeWorksheet:
                    toolStripSplitButtonPipes.ToolTipText = TextManager.Current["fmIrregularSection"];
                    toolStripSplitButtonPipes.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeirregular"]).ToBitmap();
                    break;
                // All three orifice types use the same orifice icon, so only the tooltip text
                // tells them apart.
                case ProjectExplorerTreeNodeType.GenericOrificeWorksheet:
                    toolStripSplitButtonOrifices.ToolTipText = TextManager.Current["fmGenericOrifice"];
                    toolStripSplitButtonOrifices.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeorifice"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CircularOrificeWorksheet:
                    toolStripSplitButtonOrifices.ToolTipText = TextManager.Current["fmCircularOrifice"];
                    toolStripSplitButtonOrifices.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeorifice"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.RectangularOrificeWorksheet:
                    toolStripSplitButtonOrifices.ToolTipText = TextManager.Current["fmRectangularOrifice"];
                    toolStripSplitButtonOrifices.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeorifice"]).ToBitmap();
                    break;
                // Each of the five weir types shares the weir icon and differs only in its tooltip
                // key.
                case ProjectExplorerTreeNodeType.RectangularWeirWorksheet:
                    toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmRectangularWeir"];
                    toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeweir"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.VNotchWeirWorksheet:
                    toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmVNotchWeir"];
                    toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeweir"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CipollettiWeirWorksheet:
                    toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmCipollettiWeir"];
                    toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeweir"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.GenericWeirWorksheet:
                    toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmGenericWeir"];
                    toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeweir"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet:
                    toolStripSplitButtonWeirs.ToolTipText = TextManager.Current["fmBroadCrestedWeir"];
                    toolStripSplitButtonWeirs.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeweir"]).ToBitmap();
                    break;
                // The ten inlet types, in-sag and on-grade variants of five kinds, all update the
                // inlets button with the one inlet icon and their own tooltip text.
                case ProjectExplorerTreeNodeType.GrateInletInSagWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmGrateInletInSag"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmGrateInletOnGrade"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CurbInletInSagWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmCurbInletInSag"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmCurbInletOnGrade"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.DitchInletInSagWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmDitchInletInSag"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmDitchInletOnGrade"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.SlotInletInSagWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmSlotInletInSag"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmSlotInletOnGrade"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmCombinationInletInSag"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
                case ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet:
                    toolStripSplitButtonInlets.ToolTipText = TextManager.Current["fmCombinationInletOnGrade"];
                    toolStripSplitButtonInlets.Image = ((Icon)GraphicResourceManager.Current["worksheetlargeinlet"]).ToBitmap();
                    break;
            }
        }

        private void HideEngineeringLibraryExplorer()
        {

        }

    }
}
