/*
 * Runs the drawing parent form's setup, title, status bar, scenario list, option updates,
 * docked-window activation, file drag-and-drop and form lifecycle. On load, the default menus and
 * toolbars are built, settings are read and SetupForm(false) runs before any project is open.
 * SetupForm runs a chain of virtual hooks for menus and toolbars that this class leaves mostly
 * empty for subclasses to fill. On open, the form runs lazy initialization, may show the welcome
 * dialog or open a startup file or ProjectWise project, and then starts feature tracking for each
 * docking window already shown. Each docking window's Closed handler stops that tracking through
 * the same GUID lookup. Several properties create their backing collection or icon on first use
 * and keep it for the form's lifetime.
 */
namespace Syrofen.Drawing.Control.Forms
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TD.SandDock;
	using Syrofen.Domain;
	using Syrofen.Drawing.Support;
	using Syrofen.Drawing.Control.Application;
	using Syrofen.Drawing.Control.Components;
	using Syrofen.Drawing.Control.Library;
	using Syrofen.Drawing.Windows.Forms.Components;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Mapping.Forms.Components;
	using Syrofen.ProjectWiseFacade;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;
	using System.Drawing;

	public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
	{
		#region Properties

		private bool Handled
		{
			get { return m_boolHandled; }
			set { m_boolHandled = value; }
		}

		private bool ToolbarsInitialized
		{
			get { return m_boolToolbarsInitialized; }
			set { m_boolToolbarsInitialized = value; }
		}

		/// <summary>
		/// Created on first read with a transparent TransparentColor, then reused on every later
		/// access.
		/// </summary>
		private ImageList DockingImageList
		{
			get
			{
				if (m_imageListDocking == null)
				{
					m_imageListDocking = new ImageList();
					m_imageListDocking.TransparentColor = System.Drawing.Color.Transparent;
				}
				return m_imageListDocking;
			}
		}

		/// <summary>
		/// Created lazily as a Hashtable; 20 is only the initial capacity, not a limit on entries.
		/// </summary>
		private IDictionary DockList
		{
			get
			{
				if (m_mapDockManagers == null)
					m_mapDockManagers = new Hashtable(20);
				return m_mapDockManagers;
			}
		}

		/// <summary>
		/// Maps a dock control's Name to its feature-tracking GUID; StartTrackingOpenDockingWindows
		/// looks entries up by that name, and a missing name or empty GUID means no tracking
		/// starts.
		/// </summary>
		private IDictionary<string, Guid> DockingManagerGUIDs
		{
			get
			{
				if(m_dockingManagerGUIDs == null)
					m_dockingManagerGUIDs = new Dictionary<string, Guid>();

				return m_dockingManagerGUIDs;
			}
		}

		/// <summary>
		/// The status icons stay null until UpdateStatusBar first needs one, then it loads the icon
		/// from GraphicResourceManager once and reuses the cached instance.
		/// </summary>
		private System.Drawing.Icon ComputeStatus
		{
			get { return m_iconComputeStatus; }
			set { m_iconComputeStatus = value; }
		}

		private System.Drawing.Icon DiskStatus
		{
			get { return m_iconDiskStatus; }
			set { m_iconDiskStatus = value; }
		}

		private System.Drawing.Icon ChangeTrackingStatus
		{
			get { return _iconChangeTracking; }
			set { _iconChangeTracking = value; }
		}

		private System.Drawing.Icon ProjectWiseStatus
		{
			get { return m_iconProjectWiseStatus; }
			set { m_iconProjectWiseStatus = value; }
		}

		protected Syrofen.Framework.Application.IMenuItemEditor MenuButtonItemEditor
		{
			get { return m_editorMenuButtonEditor; }
			set { m_editorMenuButtonEditor = value; }
		}

		protected GLHydraulicModelControl CachedHydraulicModelControl
		{
			get { return m_cachedHydraulicModelControl; }
			set { m_cachedHydraulicModelControl = value; }
		}

		private GLDrawingControl CachedDrawingControl
		{
			get { return m_cachedDrawingControl; }
			set { m_cachedDrawingControl = value; }
		}

		private bool LazyIniitalizationComplete
		{
			get { return m_boolLazyIniitalizationComplete; }
			set { m_boolLazyIniitalizationComplete = value; }
		}

		protected IDrawingTool PreviousDrawingTool
		{
			get { return m_drawingToolPrevious; }
			set { m_drawingToolPrevious = value; }
		}

		protected bool IsRefreshingDrawing
		{
			get { return m_boolIsRefreshingDrawing; }
			set { m_boolIsRefreshingDrawing = value; }
		}

		private bool UseActiveControl
		{
			get { return m_boolUseActiveControl; }
			set { m_boolUseActiveControl = value; }
		}

		protected bool IsLayoutMode
		{
			get { return m_boolIsLayoutMode; }
			set { m_boolIsLayoutMode = value; }
		}

		#endregion

		#region Setup

		/// <summary>
		/// Menus and toolbars get true only when enabled is true and a project is open: enabled
		/// true with no project, or with a closed project, still passes false. The recent-files and
		/// external-tools checks run in every case.
		/// </summary>
		protected virtual void SetupForm( bool enabled )
		{
			bool projectOpen = CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen;
			SetupMenus( enabled && projectOpen );
			SetupToolbars( enabled && projectOpen );
			CheckRecentFiles();
			CheckExternalTools();
		}

		protected virtual void SetupMenus( bool enabled )
		{
			// The import menu is configured before the override hook, so an override can change
			// what SetupFileImportMenu set.
			SetupFileImportMenu( enabled );
			OverrideDefaultMenuSettings();
		}

		/// <summary>
		/// Empty in this class; subclasses override it to enable or disable their import entries.
		/// </summary>
		protected virtual void SetupFileImportMenu( bool activeProject )
		{
		}

		#region "Wrapper methods to clean up SetupForm"

		/// <summary>
		/// Both calls are empty hooks here, so the default menu overrides come entirely from
		/// subclasses.
		/// </summary>
		protected virtual void OverrideDefaultMenuSettings()
		{
			UpdateTheUpdateServerCopyMenuitem();
			ConfigureBentleyServicesMenu();
		}

		protected virtual void ConfigureBentleyServicesMenu()
		{
		}

		protected virtual void UpdateTheUpdateServerCopyMenuitem() {}

		protected virtual void OverrideDefaultToolbarSettings()
		{
		}

		#endregion

		protected virtual void SetupToolbars( bool enabled )
		{
			// The one-argument form always passes true for enableDefaults.
			SetupToolbars( enabled, true );
		}

		/// <summary>
		/// This base version ignores both flags and only runs the toolbar override hook; subclasses
		/// that override it decide how the flags apply.
		/// </summary>
		protected virtual void SetupToolbars( bool enabled, bool enableDefaults )
		{
			OverrideDefaultToolbarSettings();
		}

		protected virtual void CheckRecentFiles()
		{
		}

		protected virtual void CheckExternalTools()
		{
		}

		#endregion

		#region Title and Status Bar

		/// <summary>
		/// The title is rebuilt from the application label on every call, so repeated calls do not
		/// stack document names or watermarks.
		/// </summary>
		protected virtual void UpdateTitle()
		{
			Text = this.ParentFormModel.ApplicationDescription.Label;

			if (ActiveDocument != null)
			{
				// The format receives two values: the ProjectWise tag prefix (or an empty string
				// for other projects) and the active document's text.
				Text = Text + TextManager.Current["hdcf.MainFormTitleFormat", IsProjectWiseProject() ?
					ProjectWiseDocumentSpecification.TagLabelPrefix : string.Empty, ActiveDocument.Text];
			}

			// The watermark is appended only when the license is special and its string is not
			// blank, so a special license with an empty string adds nothing.
			if (ParentFormModel.LicensedFeatureSet.IsSpecialLicense() &&
				!StringLibrary.IsBlank(this.ParentFormModel.LicensedFeatureSet.SpecialLicenseString))
			{
				Text = Text + TextManager.Current["hdcc.MainFormTitleWatermarkFormat", ParentFormModel.LicensedFeatureSet.SpecialLicenseString];
			}
		}

		/// <summary>
		/// Instructs the program to show or hide the status pane.
		/// </summary>
		protected void ShowStatusPane()
		{
			if ( ParentFormModel.GlobalUserOptions.ShowStatusPane )
			{
				statusBarGraphical.Visible = true;
			}
			else
			{
				statusBarGraphical.Visible = false;
			}
		}

		/// <summary>
		/// Changes the text in the constant sections of the status bar if there is a change.
		/// </summary>
		/// <param name="type">Constant for the different sections of the status bar.</param>
		/// <param name="text">The desired text.</param>
		protected override void UpdateStatusBar(StatusbarUpdateType type, string text)
		{
			// Update types not handled by a case leave the status bar unchanged.
			switch (type)
			{
				case StatusbarUpdateType.GeneralStatus:
					statusBarPanelGeneralStatus.Text = text;
					break;

				case StatusbarUpdateType.CalculationResultsStatus:
					{
						// ComputeStatus is always icon, but some cases don't show it
						bool blnNoDisplay;

						// The icon is suppressed when no project exists, or when results are valid
						// and text is empty. For example, valid results with text "" hides it,
						// while invalid results with text "" shows it.
						blnNoDisplay = CurrentGraphicalProject != null ? (CurrentGraphicalProject.ValidResults() && (text == "")) : true;

						if (this.ComputeStatus == null)
							this.ComputeStatus = (Icon)GraphicResourceManager.Current["compute"];

						// "false" is compared exactly here, with no case folding, unlike the
						// SaveStatus and ChangeTracking cases.
						if (blnNoDisplay || text == "false")
						{
							this.statusBarPanelCalculationResults.Image = null;
							this.statusBarPanelCalculationResults.ToolTipText = string.Empty;
						}
						else
						{
							this.statusBarPanelCalculationResults.Image = (this.ComputeStatus.ToBitmap());
							this.statusBarPanelCalculationResults.ToolTipText = TextManager.Current["ComputeStatusTooltip"];
						}
					}
					break;

				case StatusbarUpdateType.CursorLocation:
					this.statusBarPanelCursorLocation.Text = text;
					break;

				// Writes the same panel as GeneralStatus, so the two update types overwrite each
				// other.
				case StatusbarUpdateType.ProjectStatusText:
					this.statusBarPanelGeneralStatus.Text = text;
					break;

				case StatusbarUpdateType.SaveStatus:
					// text must not be null because ToLowerInvariant is called on it. "TRUE" and
					// "true" both show the disk icon, and any other value clears it.
					if (text.ToLowerInvariant() == "true")
					{
						if (this.DiskStatus == null)
							this.DiskStatus = (Icon)GraphicResourceManager.Current["save"];

						this.statusBarPanelSaveStatus.Image = (this.DiskStatus.ToBitmap());
					}
					else
					{
						this.statusBarPanelSaveStatus.Image = null;
					}

					break;

				case StatusbarUpdateType.ProjectWiseStatus:

					// The icon is loaded even when the project is not a ProjectWise project and
					// the panel will stay empty.
					if (this.ProjectWiseStatus == null)
						this.ProjectWiseStatus = (Icon)GraphicResourceManager.Current["projectwise"];

					// The panel is cleared for non-ProjectWise projects or text exactly "false";
					// any other text shows the icon.
					if (!IsProjectWiseProject() || text == "false")
					{
						this.statusBarPanelProjectWiseStatus.Image = null;
					}
					else
					{
						this.statusBarPanelProjectWiseStatus.Image = (this.ProjectWiseStatus.ToBitmap());
					}
					break;

				case StatusbarUpdateType.Zoom:
					this.statusBarItemZoom.Text = text;
					break;

				case StatusbarUpdateType.ChangeTracking:
					if (text.ToLowerInvariant() == "true")
					{
						if (this.ChangeTrackingStatus == null)
							this.ChangeTrackingStatus = (Icon)GraphicResourceManager.Current["trackchanges"];

						this.statusBarPanelTracking.Image = (this.ChangeTrackingStatus.ToBitmap());
					}
					else
						this.statusBarPanelTracking.Image = null;

					// The tooltip is derived from the image that was just set, so the hint appears
					// only while the tracking icon is visible.
					if (this.statusBarPanelTracking.Image == null)
						this.statusBarPanelTracking.ToolTipText = string.Empty;
					else
						this.statusBarPanelTracking.ToolTipText = TextManager.Current["ChangeTrackingEnabled"];
					break;
			}
		}

		#endregion

		#region Active Document

		/// <summary>
		/// Takes the active tabbed document pane. If its first child is a hydraulic model control
		/// or a drawing control, that child is unloaded and then disposed unless already disposed.
		/// The pane's Tag is cleared, and then the pane is closed and disposed.
		/// </summary>
		private void CloseActiveDocument(Syrofen.Framework.Application.IProject project)
		{
			if (ActiveDocument != null && ActiveDocument.Tag != null && ActiveDocument.Tag is
				Syrofen.Framework.Application.IProject
				&& !((Syrofen.Framework.Application.IProject)ActiveDocument.Tag).IsOpen)
			{
				if(ActiveDocument.Tag == null)
				{
					return;
				}
			}

			DockControl pane = this.sandDockManager.ActiveTabbedDocument;

			if(pane.Controls.Count > 0)
			{
				if(pane.Controls[0] is GLHydraulicModelControl)
				{
					GLHydraulicModelControl hydraulicModelControl = (GLHydraulicModelControl)pane.Controls[0];
					// UnloadUserControl runs before Dispose so the control can release its model
					// while it is still alive.
					hydraulicModelControl.UnloadUserControl();

					if(!hydraulicModelControl.IsDisposed)
					{
						hydraulicModelControl.Dispose();
					}
				}
				else if(pane.Controls[0] is GLDrawingControl)
				{
					GLDrawingControl drawingControl = (GLDrawingControl)pane.Controls[0];
					drawingControl.UnloadUserControl();

					if(!drawingControl.IsDisposed)
					{
						drawingControl.Dispose();
					}
				}
			}

			pane.Tag = null;

			pane.Close();
			pane.Dispose();
		}

		#endregion

		#region Scenarios

		protected virtual void LoadScenarioList()
		{
			// -1 means no scenario is excluded.
			LoadScenarioList(-1);
		}

		/// <summary>
		/// Drawing is suspended while the scenario tree is walked and resumed in the finally block,
		/// so an exception from the scenario manager cannot leave the drawing control suspended.
		/// </summary>
		protected virtual void LoadScenarioList(int excludeScenarioId)
		{
			if (DrawingControl != null)
			{
				DrawingControl.SuspendDrawing();
			}
			try
			{
				if (CurrentGraphicalProject != null && CurrentGraphicalProject.IsOpen)
				{
					ModelingElementCollection rootScenarios = CurrentGraphicalProject.ScenarioManager.BaseElements();
					// The manager's Count only sizes the list's initial capacity.
					IList scenariosList = new ArrayList(CurrentGraphicalProject.ScenarioManager.Count);

					for (int i = 0; i < rootScenarios.Count; i++)
					{
						this.LoadScenarioListRecursively(scenariosList, (IScenario)rootScenarios[i],
														 excludeScenarioId);
					}

					if (excludeScenarioId == -1 ||
						(excludeScenarioId != -1 && (excludeScenarioId != CurrentGraphicalProject.ScenarioManager.ActiveScenarioID)))
					{
						IScenario activeScenario =
							(IScenario)
							CurrentGraphicalProject.ScenarioManager.Element(
								CurrentGraphicalProject.ScenarioManager.ActiveScenarioID);
					}
				}
			}
			finally
			{
				if (DrawingControl != null)
				{
					DrawingControl.ResumeDrawing(true);
				}
			}
		}

		/// <summary>
		/// Pre-order walk: a scenario is added before its children. Children are visited only
		/// inside the check, so an excluded scenario drops its whole subtree. Example: root A with
		/// child B and grandchild C, excluding B, yields [A].
		/// </summary>
		protected virtual void LoadScenarioListRecursively(IList masterScenarioList, IScenario scenario,
														   int excludeScenarioID)
		{
			if (excludeScenarioID == -1 ||
				(excludeScenarioID != -1 && (scenario.Id != excludeScenarioID)))
			{
				masterScenarioList.Add(scenario);
				ModelingElementCollection scenarios = scenario.Children();
				for (int i = 0; i < scenarios.Count; i++)
				{
					this.LoadScenarioListRecursively(masterScenarioList, (IScenario) scenarios[i], excludeScenarioID);
				}
			}
		}

		/// <summary>
		/// This method should be called after a scenario has been renamed.
		/// </summary>
		protected virtual void UpdateScenarioListForRenamedScenario(int scenarioId)
		{
			LoadScenarioList(-1);
		}

		protected virtual void UpdateScenarioListForGivenScenario(int dirtyScenarioId)
		{
			// This adds an outer suspend/resume pair around the one inside LoadScenarioList, so
			// drawing stays suspended until both have resumed.
			if ( DrawingControl != null )
			{
				DrawingControl.SuspendDrawing();
			}

			try
			{
				LoadScenarioList(-1);
			}
			finally
			{
				if ( DrawingControl != null )
				{
					DrawingControl.ResumeDrawing(true);
				}
			}
		}

		/// <summary>
		/// Scenario changes are ignored while a project is opening or closing. Otherwise the work
		/// goes to DrawingLibrary; the event channel is cast with 'as', so a channel of another
		/// type arrives as null.
		/// </summary>
		protected void DoScenarioChange( int newScenarioId )
		{
			if ( IsOpening )
			{
				return;
			}

			if ( ClosingProject )
			{
				return;
			}

			DrawingLibrary.DoScenarioChange( CurrentGraphicalProject, LayoutController.FeatureManager,
											 ParentFormModel.ScenarioEventChannel as ScenarioEventChannel,
											 this, newScenarioId );
		}

		#endregion

		#region Options

		/// <summary>
		/// e is cast directly to OptionsEventArgs, so any other EventArgs type throws
		/// InvalidCastException. When both managers apply, the recent-files manager wins over the
		/// recent-documents manager.
		/// </summary>
		protected virtual void UpdateOptions(object tag, EventArgs e)
		{
			ShowStatusPane();

			UpdateRecentFilesManager();
			if (((OptionsEventArgs) e).AdjustMenuItems)
			{
				if (IsManagingRecentFiles)
				{
					RecentFilesListManager.AdjustMenuItems();
				}
				else if (IsManagingRecentDocuments)
				{
					RecentDocumentsListManager.AdjustMenuItems();
				}
			}

			// The drawing control is restored last, after the status pane and recent-file settings
			// have been applied.
			if (DrawingControl != null)
				DrawingControl.Restore();
		}

		/// <summary>
		/// Only one manager is updated, with the same files-before-documents precedence as
		/// UpdateOptions, and each gets its own maximum from the model.
		/// </summary>
		protected void UpdateRecentFilesManager()
		{
			if (IsManagingRecentFiles)
			{
				RecentFilesListManager.NumberOfFiles = ParentFormModel.RecentFilesMax;
			}
			else if (IsManagingRecentDocuments)
			{
				RecentDocumentsListManager.NumberOfFiles = ParentFormModel.RecentDocumentsMax;
			}
		}

		#endregion

		#region Docking

		/// <summary>
		/// Does nothing while opening, for document panes (the tabbed drawing documents), or when
		/// the container does not hold exactly one child. Otherwise it forwards that single child
		/// to the control overload.
		/// </summary>
		private void ActivateDockedWindow(DockControl dockControlContainer)
		{
			if (IsOpening)
			{
				return;
			}

			if (dockControlContainer.DockSituation == DockSituation.Document)
			{
				return;
			}

			if (dockControlContainer.Controls.Count == 1)
			{
				ActivateDockedWindow(dockControlContainer.Controls[0]);
			}
		}

		/// <summary>
		/// Pushes the active selection of a docked window into the property grid. It requires that
		/// no project is opening or closing, that the application is not locked down, that a
		/// project is open, and that the control is a proxy wrapping a docking user control. The
		/// property grid itself and the notifications list are excluded, so activating them does
		/// not replace the grid's editor model.
		/// </summary>
		private void ActivateDockedWindow(System.Windows.Forms.Control control)
		{
			if (IsOpening || ClosingProject)
			{
				return;
			}

			if (!IsLockedDown)
			{
				if (control is SyrofenDockingUserControlProxy)
				{
					if (((SyrofenDockingUserControlProxy)control).WrappedControl is
						SyrofenDockingUserControl && !(((SyrofenDockingUserControlProxy)control).WrappedControl is
													PropertyGridUserControl) &&
						!(((SyrofenDockingUserControlProxy)control).WrappedControl is UserNotificationDockingListViewControl)
						&& IsCurrentProjectOpen)
					{
						if (((SyrofenDockingUserControl)((SyrofenDockingUserControlProxy)control).WrappedControl).
							SupportsActiveSelectionChanged)
						{
							PropertyGridControl.ElementEditorModel =
								((SyrofenDockingUserControl)((SyrofenDockingUserControlProxy)control).WrappedControl).
									GetActiveSelectionEditorModel();

							// A quick-graph preview runs only when the UI model supports it and
							// the new editor model is a graph model. The cast to
							// ListManagerEditorModelBase assumes graph editor models derive from
							// that base.
							if (GraphicalParentFormUIModel.SupportsQuickGraph)
							{
								if (PropertyGridControl.ElementEditorModel is IGraphElementPropertyGridEditorModel)
									GraphicalParentFormUIModel.
										PreviewSelectedGraphToQuickGraphViewer(
											((ListManagerEditorModelBase)PropertyGridControl.ElementEditorModel).Position);
							}
						}
					}
				}
			}
		}

		#endregion

		#region Help and Drag Drop

		protected void SetupHelp()
		{
			// F1 help is enabled before help is initialized with this form and the model's help
			// id.
			AllowF1Help = true;
			InitializeHelpEx( this, ParentFormModel.HelpId );
		}

		/// <summary>
		/// BeginInvoke queues the open on the UI thread, so the files are opened after the drop
		/// handler has returned rather than during the drag-and-drop operation.
		/// </summary>
		protected void DragDropHandler(object sender, DragEventArgs drgevent)
		{
			string[] fileNames = (string[])drgevent.Data.GetData(DataFormats.FileDrop);

			BeginInvoke(new OpenFilesDelegate(OpenFilesDelayed), new object[] {fileNames});
		}

		/// <summary>
		/// Each dropped file gets its own FileOpen call, in the order the drop supplied them.
		/// </summary>
		private void OpenFilesDelayed( string[] filenames )
		{
			for ( int i = 0; i < filenames.Length; i++ )
			{
				FileOpen( filenames[i] );
			}
		}

		/// <summary>
		/// Link is offered only when the data is a file drop, the application has no lock, the form
		/// is enabled and every file matches the multi-extension open filter. For example, two
		/// files where the second has a foreign extension give None.
		/// </summary>
		protected void DragEnterHandler(object sender, DragEventArgs drgevent)
		{
			if (!drgevent.Data.GetDataPresent(DataFormats.FileDrop))
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}

			if (ApplicationLockType != ApplicationLockType.None || !Enabled)
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}

			string[] filenames = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
			string filter = this.FormModel.ApplicationDescription.MultiExtensionOpenFileFilter;

			bool fileMatchesFilter = true;
			// The first non-matching file ends the loop; an empty file array leaves the flag true
			// and gives Link.
			foreach (string filename in filenames)
			{
				if (!FileLibrary.DoesFileConformToFilter(filename, filter))
				{
					fileMatchesFilter = false;
					break;
				}
			}

			if (fileMatchesFilter)
			{
				drgevent.Effect = DragDropEffects.Link;
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;
			}
		}

		#endregion

		#region Overridden Methods

		#region Form Events

		/// <summary>
		/// Lazy initialization runs without the flag before the base handler. Show then makes the
		/// form visible before the welcome dialog or any startup file is opened over it.
		/// </summary>
		protected override void SyrofenForm_Opened()
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GraphicalDrawingParentForm_Opened");

			DoLazyInitialization(false);

			base.SyrofenForm_Opened();

			Show();

			ClientProject clientProject = null;
			
			// The welcome dialog appears only when the option is on and no startup file name was
			// given; showing it also records a feature-tracking mark.
			if (ParentFormModel.GlobalUserOptions.WelcomePage && StartUpFileName.Length == 0)
			{
				WelcomeForm welcomeForm = NewWelcomeForm();
				if (welcomeForm != null)
				{
					ParentFormModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.HelpWelcomeDialog);
					Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(welcomeForm, this, true);
				}
			}
			else if (StartUpFileName.Length > 0)
			{
				// With a startup file and ProjectWise available, a partner client project may be
				// fetched, and finding one also enables desktop integration.
				if(ParentFormModel.IsProjectWiseAvailable)
				{
					clientProject = ParentFormModel.ProjectWisePartnerClientProject();
					
					if(clientProject != null)
					{
						ParentFormModel.EnableDesktopIntegrationOnProjectWiseLaunch();
					}
				}
			}
			
			
			// Priority is: a ProjectWise document specification, then a partner client project,
			// then a plain startup file. The before and after hooks bracket the open in
			// try/finally, so the after hook runs even when opening throws.
			if ((StartUpProjectWiseDocumentSpecification != null) || (clientProject != null) || StartUpFileName.Length > 0)
			{
				OnBeforeOpenFileOnStartup();
				try
				{
					if (StartUpProjectWiseDocumentSpecification != null)
					{
						ClientProject projectWiseProject = ParentFormModel.ProjectWiseCheckOut(StartUpProjectWiseDocumentSpecification);
						// The ProjectWise paths repeat lazy initialization with true before
						// opening; the plain file path goes straight to FileOpen.
						DoLazyInitialization( true );
						OpenForClientProject(projectWiseProject);
					}
					else if(clientProject != null)
					{
						DoLazyInitialization( true );
						OpenForClientProject(clientProject);
					}
					else
					{
						FileOpen(StartUpFileName);
					}
				}
				finally
				{
					OnAfterOpenFileOnStartup();
				}
			}

			// Tracking starts after any startup open, so it covers the docking windows that are
			// shown at that point.
			StartTrackingOpenDockingWindows();
		}
		
		/// <summary>
		/// Starts feature tracking for each dock control that is shown and is not a document pane,
		/// using the GUID registered under its Name. Names without an entry, or with an empty GUID,
		/// are skipped. The Closed handlers below stop the same tracking.
		/// </summary>
		private void StartTrackingOpenDockingWindows() 
		{
			DockControl[] dockControls = sandDockManager.GetDockControls();
			
			foreach( DockControl dock in dockControls )
			{
				if( dock.DockSituation == DockSituation.Document)
				{
					continue;
				}
				
				if( dock.DockSituation != DockSituation.None )
				{
					Guid dockingGUID = System.Guid.Empty;
					
					if(DockingManagerGUIDs.TryGetValue(dock.Name, out dockingGUID))
					{
						if(dockingGUID != System.Guid.Empty)
							ParentFormModel.LicensedFeatureSet.StartFeatureTracking(null, dockingGUID);
					}
				}	
			}
			
		}


		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			// Recent-files management takes precedence over recent-documents management, the same
			// order used by UpdateOptions.
			if (IsManagingRecentFiles)
			{
				GraphicalParentFormUIModel.UpdateRecentFileListManager(RecentFilesListManager);
			}
			else if (IsManagingRecentDocuments)
			{
				GraphicalParentFormUIModel.UpdateRecentDocumentsListManager(this.RecentDocumentsListManager);
			}

			GraphicalParentFormUIModel.UpdatRecentFileMenuItems(RecentFilesMenuItems);

			// The flag is cleared before the default toolbars are built.
			ToolbarsInitialized = false;

			InitializeDefaultMenus();
			InitializeDefaultToolbars();

			// Settings are loaded before the base Load handler runs. Then SetupForm(false) leaves
			// project-dependent menus and toolbars disabled, since no project is open yet.
			LoadSettings();
			base.SyrofenForm_Load(sender, e);

			SetupForm( false );
			LoadFormSettings();

			UpdateTitle();

			// The status pane's visibility is applied only when form settings exist.
			if (FormModel.FormSettings != null)
				ShowStatusPane();

			// A fresh OptionsEventArgs drives the status pane, recent-file count and drawing
			// restore, so they match the current options at startup.
			UpdateOptions( this, new OptionsEventArgs( false ) );
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// Closing is cancelled if a project close was cancelled or the application is locked
			// down. The cancelled flag is reset on every attempt, so one cancelled close does not
			// block the next.
			e.Cancel = (this.ProjectCloseCancelled || this.IsLockedDown);

			this.ProjectCloseCancelled = false;

			if (!e.Cancel)
			{
				// The property grid's editor model is cleared only on a close that proceeds,
				// before the base handler runs.
				if (PropertyGridControl != null)
					PropertyGridControl.ElementEditorModel = null;

				base.SyrofenForm_Closing(sender, e);
			}
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{			
			base.SyrofenForm_Closed(sender, e);
		}

		#endregion

		#region Docking Window Events

		/// <summary>
		/// Stops the feature tracking that StartTrackingOpenDockingWindows began, using the GUID
		/// registered for the sender, which must be a DockControl. Then it tells the model that a
		/// modeless window is closing.
		/// </summary>
		protected virtual void dockControlComputeCenter_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		/// <summary>
		/// The remaining Closed handlers repeat the same pair. Because the GUID comes from the
		/// sender, a handler wired to a different window stops tracking for that window.
		/// </summary>
		private void dockControlElementSymbology_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlBackgroundLayers_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlPrototypes_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlNamedViews_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlAerialView_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlContour_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlUserNotifications_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlFlexTables_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlGraphs_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlProfiles_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlAnimationControl_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl) sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlFireFlowNavigator_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlFlushingNavigator_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode) { return; }

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		private void dockControlScenarios_Closed(object sender, EventArgs e)
		{
			//This prevents the windows designer from spewing out errors
			if (DesignMode)
			{
				return;
			}

			ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
			GraphicalParentFormModel.ModelessFormClosing();
		}

		#endregion
		#endregion
	}
	//GraphicalDrawingParentForm
}
