/*
 * Connects the SandDock panels, the document tabs and the project event channel to the graphical
 * parent form's models. Closing a tool panel stops licensed feature tracking for that panel and
 * reports a closed modeless window. Switching, closing or right-clicking a document tab changes
 * the current project or closes it. While the form is locked, opening a file or closing a project,
 * some steps are blocked or deferred. The project opening, opened, changed, renamed and closed
 * handlers attach and detach drawing-control and undo handlers. They also reset the tool, property
 * grid, title and status bar. The flags Handled, IsFixingSelection, ClosingProject,
 * NewCurrentProject and the grid's AllowModelChange are shared across these handlers and decide
 * which steps run.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using TD.SandDock;

using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// A Parent form to handle core DrawingControl behavior.
	/// </summary>
	public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
	{
        /// <summary>
        /// Closing the RSS reader panel stops licensed feature tracking, keyed by the GUID the
        /// docking manager gives the sending DockControl, and then tells the graphical model that a
        /// modeless window closed. The sender must be a DockControl, or the cast throws.
        /// </summary>
        private void dockControlRssReader_Closed(object sender, EventArgs e)
        {
            // At design time every handler in this group returns at once, so no model or license
            // calls are made while the form is being edited in the designer.
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same closing sequence as the RSS reader panel: the feature tracking for this panel's
        /// GUID stops first, and then the modeless-close notice is sent.
        /// </summary>
        private void dockControlAlternatives_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        
        /// <summary>
        /// Same two-step closing sequence, for the tooltips workspace panel.
        /// </summary>
        private void dockControlTooltipsWorkspace_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the view associations workspace panel.
        /// </summary>
        private void dockControlViewAssociationsWorkspace_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the calculation options panel.
        /// </summary>
        private void dockControlCalculationOptions_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the statistics panel.
        /// </summary>
        private void dockControlStatistics_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the DTM panel.
        /// </summary>
        private void dockControlDTM_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the properties panel, which
        /// DrawingControl_ElementDoubleClicked can open again.
        /// </summary>
        private void dockControlProperties_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Unlike its sibling handlers, the quick viewer stops no feature tracking; it only sends
        /// the modeless-close notice.
        /// </summary>
        private void dockControlQuickViewer_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the drawing navigator panel.
        /// </summary>
        private void dockControlDrawingNavigator_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the selection sets panel.
        /// </summary>
        private void dockControlSelectionSets_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the query panel.
        /// </summary>
        private void dockControlQuery_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the totalizing flow meter panel.
        /// </summary>
        private void dockControlTotalizingFlowMeter_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }
        /// <summary>
        /// Same two-step closing sequence, for the HFC panel.
        /// </summary>
        private void dockControlHFC_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the system head curves panel.
        /// </summary>
        private void dockControlSystemHeadCurves_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        /// <summary>
        /// Same two-step closing sequence, for the workspace manager panel.
        /// </summary>
        private void dockControlWorkspaceManager_Closed(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            this.ParentFormModel.LicensedFeatureSet.StopFeatureTracking(null, GetDockingManagerGUID((DockControl)sender));
            this.GraphicalParentFormModel.ModelessFormClosing();
        }

        private void sandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
			
			// Handled guards against re-entry: activating a window can raise this event again, and
			// while the flag is set those nested calls do nothing. The flag is cleared once the
			// outer call finishes its branch.
			if(!Handled)
			{
                Handled = true;
                
                // A document tab is only redrawn here. The project switch for tabs is done in
                // DocumentContainer_ActiveDocumentChanged.
                if (e.DockControl.DockSituation == DockSituation.Document)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug1, this,"sandDockManager_DockControlActivated", ((System.Windows.Forms.Control)e.DockControl).Text);
                    ((System.Windows.Forms.Control)e.DockControl).Refresh();
                }
				else if(PropertyGridControl != null)
				{
					// When a property grid exists but currently refuses model changes, as
					// ProjectChanged arranges while it switches tabs, activating a tool window is
					// ignored and ActiveDockControl keeps its old value.
					if(PropertyGridControl.AllowModelChange)
					{
						ActivateDockedWindow(e.DockControl);
						ActiveDockControl = e.DockControl;
					}
				}
				else
				{
					// With no property grid there is nothing to protect, so the tool window is
					// always activated and recorded as ActiveDockControl.
					ActivateDockedWindow(e.DockControl);
					ActiveDockControl = e.DockControl;
				}
                Handled = false;
			}
        }

        /// <summary>
        /// Handles when the active document tab has changed.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments for the change.</param>
        protected virtual void DocumentContainer_ActiveDocumentChanged(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
			
            // The lock branch below activates a tab itself, which raises this event again;
            // IsFixingSelection makes that nested call return at once.
            if (IsFixingSelection)
            {
                return;
            }

            // When the application is locked to drawing selection, the user may not switch tabs,
            // so the current project's tab is activated again. This undoes the switch. The finally
            // block clears the flag even if Activate throws.
            if (IsLockedDown && ApplicationLockType == ApplicationLockType.DrawingSelection)
            {
                IsFixingSelection = true;
                try
                {
                    DockControl dockControl = GetTabbedDocument(ParentFormModel.CurrentProject);
                    if (dockControl != null)
                        dockControl.Activate();
                }
                finally
                {
                    IsFixingSelection = false;
                }
            }
            else
            {
                // Normal path: the newly active tab's Tag holds its project, and that project
                // becomes the current one.
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DocumentContainer_ActiveDocumentChanged");
                if (ActiveDocument != null)
                {
                    try
                    {
                        ((System.Windows.Forms.Control)ActiveDocument).Refresh();
                        // While a project is closing, the current project is not switched here.
                        // The tab's project is parked in NewCurrentProject, and
                        // documentContainer_DocumentClosing applies it after CloseCurrentFile
                        // succeeds.
                        if (!ClosingProject)
                            ParentFormModel.CurrentProject = (IProject)((System.Windows.Forms.Control)ActiveDocument).Tag;
                        else
                            NewCurrentProject = (IProject)((System.Windows.Forms.Control)ActiveDocument).Tag;

                        ((System.Windows.Forms.Control)ActiveDocument).Refresh();
                        // The previously selected element type and id are selected again in the
                        // project that is now current.
                        SelectElement(SelectedElementTypeId, SelectedElementId, false);
                    }
                    finally
                    {
                        ((System.Windows.Forms.Control)ActiveDocument).Refresh();
                    }
                }
                else
                    NewCurrentProject = null;
            }
        }

        /// <summary>
        /// Linear scan of the document tabs that compares each tab's Tag with the project by
        /// reference. It returns null when no tab holds the project. A null project matches the
        /// first tab whose Tag is null, such as a tab cleared by documentContainer_DocumentClosing.
        /// </summary>
        private DockControl GetTabbedDocument(IProject project)
        {
            foreach (DockControl dockControl in sandDockManager.GetDockControls(DockSituation.Document))
            {
                if (((System.Windows.Forms.Control)dockControl).Tag == project)
                    return dockControl;
            }
            return null;
        }

        /// <summary>
        /// Handles when an active document tab is closing.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguments associated with the event.</param>
        protected void documentContainer_DocumentClosing(object sender, DockControlClosingEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // Only document tabs go through the checks below. Tool panels close through their own
            // _Closed handlers.
            if (e.DockControl.DockSituation != DockSituation.Document)
                return;

            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DocumentContainer_DocumentClosing");
            // While the form is locked down or a file is still opening, closing a tab is cancelled
            // and the tab stays open.
            if (IsLockedDown || IsOpening)
            {
                e.Cancel = true;
            }
            else if (!ClosingProject && ParentFormModel.CurrentProject != null)
            {
                // This is the user-driven close: CloseCurrentFile decides whether the close goes
                // ahead. A false result cancels it and sets ProjectCloseCancelled so that other
                // code can see the close was refused.
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DocumentContainer_DocumentClosing", sender.GetType().ToString());
                if (!CloseCurrentFile())
                {
                    ProjectCloseCancelled = true;
                    e.Cancel = true;
                }


                else
                {
                    // A project parked by DocumentContainer_ActiveDocumentChanged during the close
                    // becomes current now, and the slot is cleared.
                    if (NewCurrentProject != null)
                    {
                        ParentFormModel.CurrentProject = NewCurrentProject;
                        NewCurrentProject = null;
                    }
                    // The tab's Tag is cleared, so GetTabbedDocument can no longer return this
                    // closing tab for its project.
                    if (e.DockControl.Tag != null && e.DockControl.Tag is IProject)
                        e.DockControl.Tag = null;
                }
            }
            else
            {
                // Force a dispose on the GraphicalDrawingControl
                if (e.DockControl.Controls.Count > 0)
                    e.DockControl.Controls[0].Dispose();
            }
        }

        /// <summary>
        /// The context menu appears only on document tabs, and only when no lock, file opening or
        /// project close is in progress.
        /// </summary>
        private void sandDockManager_ShowControlContextMenu(object sender, ShowControlContextMenuEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            if (IsLockedDown || IsOpening)
            {
                return;
            }
            if (ClosingProject)
            {
                return;
            }
            if (e.DockControl.DockSituation != DockSituation.Document)
                return;

            // The menu is built anew on each right-click with one localized Close item.
            ContextMenu mnu = new ContextMenu();
            MenuItem mnuClose = new MenuItem(TextManager.Current["Close"], new EventHandler(ContextMenuItemClose_Click));
            mnu.MenuItems.Add(mnuClose);

            try
            {
                // An ArgumentException from Show is traced and swallowed, so the menu just does
                // not appear instead of the error propagating.
                mnu.Show(e.DockControl, e.Position);
            }
            catch (ArgumentException argEx)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "ShowControlContextMenu", argEx);
            }
        }

        private void ContextMenuItemClose_Click(object sender, EventArgs e)
        {
            // The result of CloseCurrentFile is ignored here. The defined, cursor and zoom status
            // panes are blanked either way.
            CloseCurrentFile();
            UpdateStatusBar(StatusbarUpdateType.Defined, String.Empty);
            UpdateStatusBar(StatusbarUpdateType.CursorCoordinates, String.Empty);
            UpdateStatusBar(StatusbarUpdateType.Zoom, String.Empty);
        }

        /// <summary>
        /// Called around a normal file open. The form's UI is set up as unavailable, and a cached
        /// drawing control is created and suspended until OnAfterFileOpen resumes it.
        /// </summary>
        private void OnBeforeFileOpen()
        {
            SetupForm(false);
            CreateAndSuspendCachedDrawingControl();
        }

        /// <summary>
        /// The cache is resumed first. The UI is enabled only if a project is open and no open is
        /// still in progress.
        /// </summary>
        private void OnAfterFileOpen()
        {
            ResumeAndClearDrawingControlCache();
            SetupForm(IsCurrentProjectOpen && !IsOpening);
        }

        /// <summary>
        /// The startup open skips SetupForm and only suspends a cached drawing control.
        /// </summary>
        private void OnBeforeOpenFileOnStartup()
        {
            CreateAndSuspendCachedDrawingControl();
        }
        /// <summary>
        /// After a startup open, both the form cursor and the global cursor go back to default.
        /// This ends the wait cursor that ProjectEventChannel_ProjectOpened sets.
        /// </summary>
        private void OnAfterOpenFileOnStartup()
        {
            ResumeAndClearDrawingControlCache();
            Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handles when an associated project starts to open.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event args associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectOpening(object aobject, ProjectEventArgs apea)
        {
            // Create a DocumentContainer and HydraulicDrawingControl and make them the parent/control.
			OpenMdiDrawingDocument(apea.Project);

            ((ProjectBase)ParentFormModel.CurrentProject).MakeClean();
        }

        /// <summary>
        /// Handles when an associated project has been opened.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event args associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // The wait cursor is set on the form and globally. OnAfterOpenFileOnStartup and
            // ProjectEventChannel_ProjectClosed set it back to default.
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            // The form subscribes to the new drawing control and the project's undo manager.
            // ProjectEventChannel_ProjectClosed removes the undo, double-click, zoom,
            // tool-completed and background subscriptions again.
            DrawingControl.ElementDoubleClicked += new ElementDoubleClickedEventHandler(DrawingControl_ElementDoubleClicked);
            DrawingControl.CanZoomPreviousChanged += new CanZoomChangedEventHandler(DrawingControl_CanZoomPreviousChanged);
            DrawingControl.CanZoomNextChanged += new CanZoomChangedEventHandler(DrawingControl_CanZoomNextChanged);
            DrawingControl.CursorPositionChanged += new CursorPositionChangedEventHandler(DrawingControl_CursorPositionChanged);
            DrawingControl.CameraExtentsChanged += new CameraExtentsChangedEventHandler(DrawingControl_CameraExtentsChanged);
            DrawingControl.ToolCompleted += new EventHandler(DrawingControl_ToolCompleted);
            DrawingControl.BackgroundsModified += new EventHandler(DrawingControl_BackgroundsModified);
            apea.Project.UndoManager.UndoChanged += new UndoChangeHandler(UndoManager_UndoChanged);
			
            // Refresh is allowed on the drawing before the background layers are redrawn.
            CurrentGraphicalProject.Drawing.AllowRefresh = true;
            DrawingControl.RefreshBackgroundLayers();

            ClearSelection();
            // The UI is enabled only when both a graphical project and an active document tab
            // exist.
            SetupForm(CurrentGraphicalProject != null && ActiveDocument != null);

            LoadScenarioList();
            UpdateTitle();
            UpdateBentleyServices(apea.Project);
            // From here on, the property grid may write to the model. ProjectChanged turns this
            // off again while it switches projects.
            PropertyGridControl.AllowModelChange = true;

            SetupFlexTableDropdown();

            // The change tracking flag of the domain data set is passed to the status bar as the
            // bool's string form.
            UpdateStatusBar(StatusbarUpdateType.ChangeTracking, ((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingEnabled.ToString());
        }

        /// <summary>
        /// Handles when an associated project has changed externally.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event arguments associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // The finally block restores the property grid flags and the flex table dropdown on
            // every exit, including the early return below.
            try
            {
                if (PropertyGridControl != null)
                {
                    // While the project switches, the grid refuses model changes, skips its
                    // equality check and drops its current editor model.
                    PropertyGridControl.AllowModelChange = false;
                    PropertyGridControl.IgnoreEqualCheck = true;
                    PropertyGridControl.ElementEditorModel = null;
                }

                // The arguments must be a ChangedProjectEventArgs, or the cast throws. When there
                // is no old project, the handler returns after the grid reset; the finally block
                // still runs.
                if (((Syrofen.Framework.Application.ChangedProjectEventArgs) apea).OldProject == null)
                    return;

                if (((Syrofen.Framework.Application.ChangedProjectEventArgs) apea).OldProject != null)
                {
					// A tool is chosen in priority order: the tool to restore, then the current
					// tool, then the first registered tool.
					if(LayoutController.DrawingToolManager.ToolToRestore != null)
						SelectTool(LayoutController.DrawingToolManager.ToolToRestore);
					else if (LayoutController.DrawingToolManager.CurrentTool != null)
						SelectTool(LayoutController.DrawingToolManager.CurrentTool);
					else
						SelectTool((IDrawingTool)LayoutController.DrawingToolManager.Tools[0]);

                    // Grid editing is allowed again only if there is a new project.
                    PropertyGridControl.AllowModelChange = apea.Project != null;
                    if (apea.Project != null)
                    {

						// The same tool priority is applied again for a non-null new project, and
						// then the drawing control resets its cursor to match the tool.
						if(LayoutController.DrawingToolManager.ToolToRestore != null)
							SelectTool(LayoutController.DrawingToolManager.ToolToRestore);
						else if (LayoutController.DrawingToolManager.CurrentTool != null)
							SelectTool(LayoutController.DrawingToolManager.CurrentTool);
						else
							SelectTool((IDrawingTool)LayoutController.DrawingToolManager.Tools[0]);

						if (DrawingControl != null)
                            DrawingControl.ResetToAppropriateCursor();
                    }
                }

                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "ProjectEventChannel_ProjectChanged");
                if (apea.Project != null)
                {
                    UpdateBentleyServices(apea.Project);
                    // An element editor stays loaded only while the PaletteSelect tool is active;
                    // any other tool clears it.
                    if (LayoutController.DrawingToolManager.CurrentTool.Name != "PaletteSelect")
                    {
                        PropertyGridControl.ElementEditorModel = null;
                    }
                    if (DrawingControl != null)
                    {
                        // When the drawing control still shows another project, the first
                        // single-child tab whose model control holds the new project is activated.
                        // Its background layers are redrawn and its view restored. The child must
                        // be a GLHydraulicModelControl, or the cast throws.
                        if (DrawingControl.Project != apea.Project)
                        {
                            // We need to reset things that get changed in the keyup event.

                            try
                            {
                                // Grid changes stay off during the search, so DockControl
                                // activations raised by Activate do not make tool windows active.
                                // The finally block turns them back on.
                                PropertyGridControl.AllowModelChange = false;
                                foreach (DockControl control in sandDockManager.GetDockControls(DockSituation.Document))
                                {
                                    if (control.Controls.Count == 1)
                                    {
                                        if (((GLHydraulicModelControl)control.Controls[0]).Project == apea.Project)
                                        {
                                            control.Activate();
                                            DrawingControl.RefreshBackgroundLayers();
                                            DrawingControl.Restore();
                                            break;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                PropertyGridControl.AllowModelChange = true;
                            }
                        }
                    }


                    // The scenario list is reloaded only for an open project.
                    if(apea.Project.IsOpen)
					    LoadScenarioList();
                    
                    UpdateUndoUIStatus(apea.Project.UndoManager);


                    // The calculation and cursor panes are blanked. The zoom pane is set from the
                    // drawing control's current zoom.
                    UpdateStatusBar(StatusbarUpdateType.IsDirty, apea.Project.IsDirty.ToString(CultureInfo.InvariantCulture));
                    UpdateStatusBar(StatusbarUpdateType.CalculationInvalidated, String.Empty);
                    UpdateStatusBar(StatusbarUpdateType.CalculationResults, String.Empty);
                    UpdateStatusBar(StatusbarUpdateType.Defined, String.Empty);
                    UpdateStatusBar(StatusbarUpdateType.CursorCoordinates, String.Empty);
                    UpdateStatusBar(StatusbarUpdateType.Zoom, GetZoomPercentString(DrawingControl.GetCurrentZoom()));
                    // A project that is not open shows change tracking as "false", because its
                    // domain data set is not read.
                    if (apea.Project.IsOpen)
                        UpdateStatusBar(StatusbarUpdateType.ChangeTracking, ((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingEnabled.ToString());
                    else
                        UpdateStatusBar(StatusbarUpdateType.ChangeTracking, "false");

                    PropertyGridControl.AllowModelChange = apea.Project != null;
                }

                UpdateTitle();

                SetupForm(CurrentGraphicalProject != null && ActiveDocument != null);

                // The cached coordinate and percent formatters are dropped.
                // DrawingControl_CursorPositionChanged rebuilds the coordinate ones from the new
                // project's numeric presentation manager on the next mouse move.
                CoordinateNumericFormatter = null;
                CoordinateConversionHandler = null;
                PercentNumericFormatter = null;
                PercentConversionHandler = null;

                SelectElement();
                
				// Tool reconciliation: if a tool to restore exists and the current tool has a
				// different name, the tool to restore becomes current and is selected.
				if (LayoutController.DrawingToolManager.ToolToRestore != null)
				{

					if(LayoutController.DrawingToolManager.CurrentTool.Name != LayoutController.DrawingToolManager.ToolToRestore.Name) 
					{
						LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolToRestore;
						SelectTool(LayoutController.DrawingToolManager.CurrentTool);
					}
				}
				else
				{
					// Without a tool to restore, a tool is selected by the usual priority, and
					// then PaletteSelect is set as the current tool, found by name.
					if (LayoutController.DrawingToolManager.ToolToRestore != null)
						SelectTool(LayoutController.DrawingToolManager.ToolToRestore);
					else if (LayoutController.DrawingToolManager.CurrentTool != null)
						SelectTool(LayoutController.DrawingToolManager.CurrentTool);
					else
						SelectTool((IDrawingTool)LayoutController.DrawingToolManager.Tools[0]);

					string paletteName = "PaletteSelect";
					LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolNamed(paletteName);
				}

            }
            finally
            {
				SetupFlexTableDropdown();
                if (PropertyGridControl != null)
                {
                    PropertyGridControl.AllowModelChange = true;
                    PropertyGridControl.IgnoreEqualCheck = false;
                }
            }
        }

        /// <summary>
        /// Handles when an associated project has changed its dirty state.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event arguments associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectDirtyChanged(object aobject, ProjectEventArgs apea)
        {
            // The dirty pane gets the invariant bool text. The calculation-invalidated pane gets
            // "1" while the project is dirty and an empty string once it is clean.
            UpdateStatusBar(StatusbarUpdateType.IsDirty, apea.Project.IsDirty.ToString(CultureInfo.InvariantCulture));
            UpdateStatusBar(StatusbarUpdateType.CalculationInvalidated, apea.Project.IsDirty ? "1" : String.Empty);
        }

        /// <summary>
        /// Handles when an associated project has been renamed.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event arguments associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectRenamed(object aobject, ProjectEventArgs apea)
        {
            // The first single-child tab that qualifies is renamed to the project's label, and the
            // loop stops there. A GLDrawingControl tab qualifies whatever its project is; a
            // GLHydraulicModelControl tab qualifies only when it holds the renamed project.
            foreach (DockControl dockControl in sandDockManager.GetDockControls(DockSituation.Document))
            {
                if (dockControl.Controls.Count == 1)
                {
                    if (dockControl.Controls[0] is GLDrawingControl)
                    {
                        dockControl.Text = apea.Project.Label;
                        UpdateTitle();
                        break;
                    }
                    else if (dockControl.Controls[0] is GLHydraulicModelControl && ((GLHydraulicModelControl)dockControl.Controls[0]).Project == apea.Project)
                    {
                        dockControl.Text = apea.Project.Label;
                        UpdateTitle();
                        break;
                    }
                }
            }
            // The update-server-copy menu item is updated whether or not a tab was renamed.
            UpdateTheUpdateServerCopyMenuitem();
        }

        /// <summary>
        /// Handles when an associated project starts to close.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event args associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectClosing(object aobject, ProjectEventArgs apea)
        {
        }


        /// <summary>
        /// Handles when an associated project has been closed.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="apea">The event args associated with the event.</param>
        protected virtual void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // Teardown runs only when an active tab exists and the drawing control shows the
            // closed project. The steps after the if block run for any closed project.
            if (ActiveDocument != null && DrawingControl.Project == apea.Project)
            {
                // ClosingProject makes DocumentContainer_ActiveDocumentChanged park the next
                // project instead of switching to it. It also makes
                // documentContainer_DocumentClosing dispose the drawing control instead of calling
                // CloseCurrentFile.
                ClosingProject = true;

                // Removing a new delegate instance works, because delegates compare equal by
                // target and method.
                apea.Project.UndoManager.UndoChanged -= new UndoChangeHandler(UndoManager_UndoChanged);

                // The selection is cleared with -1 for both ids while the drawing control's
                // handlers are still attached, and before the document closes.
                SelectedElementId = -1;
                SelectedElementTypeId = -1;
                SelectElement(SelectedElementTypeId, SelectedElementId);
                DrawingControl.ElementDoubleClicked -= new ElementDoubleClickedEventHandler(DrawingControl_ElementDoubleClicked);
                DrawingControl.CanZoomPreviousChanged -= new CanZoomChangedEventHandler(DrawingControl_CanZoomPreviousChanged);
                DrawingControl.CanZoomNextChanged -= new CanZoomChangedEventHandler(DrawingControl_CanZoomNextChanged);
                DrawingControl.ToolCompleted -= new EventHandler(DrawingControl_ToolCompleted);
                DrawingControl.BackgroundsModified -= new EventHandler(DrawingControl_BackgroundsModified);

                // The document is closed only after the handlers are detached, so the closing
                // control does not call back into this form.
                CloseActiveDocument(apea.Project);

                ClearSelection();
                LoadScenarioList();
                UpdateStatusBar(StatusbarUpdateType.IsDirty, "false");
                UpdateStatusBar(StatusbarUpdateType.CalculationInvalidated, "false");
                UpdateStatusBar(StatusbarUpdateType.CalculationResults, "false");
                UpdateStatusBar(StatusbarUpdateType.ChangeTracking, "false");
                // After the close, the UI is set up from whatever project and tab remain, and then
                // ClosingProject is cleared.
                SetupForm(CurrentGraphicalProject != null && ActiveDocument != null);

                ClosingProject = false;
            }
            // These steps run for every closed project: the flex table dropdown, the default
            // cursor, the title and the services update for that project.
            SetupFlexTableDropdown();
            this.Cursor = Cursors.Default;
            Cursor.Current = Cursors.Default;
            UpdateTitle();
            UpdateBentleyServices(apea.Project);
        }

        private void UndoManager_UndoChanged(object aobject, UndoChangedEventArgs e)
        {
            // Undo events from any project other than the current graphical one are ignored.
            if (aobject == CurrentGraphicalProject.UndoManager)
                UpdateUndoUIStatus(CurrentGraphicalProject.UndoManager);
        }

        /// <summary>
        /// Updates the undo and redo UI controls in the parent form based on the given undo manager.
        /// </summary>
        /// <param name="undoManager">The undo manager to use during the update.</param>
        protected virtual void UpdateUndoUIStatus(UndoManager undoManager)
        {
        }

        private void DrawingControl_ElementDoubleClicked(object sender, ElementDoubleClickedEventArgs e)
        {
            // When the double-clicked id is not in the domain data set, type 0 and id -1 are
            // selected, which clears the selection. Otherwise the clicked element is selected.
            if (!CurrentGraphicalProject.DomainDataSet.Exists(e.ID))
                SelectElement(0, -1);
            else
                SelectElement(e.ElementTypeID, e.ID);
            // When the drawing control does not start editing a text object, the properties panel
            // is shown instead.
            if (!DrawingControl.EditTextDrawingObject())
            {
                DisplayDockedControl(dockControlProperties, true, true);
            }
        }

        /// <summary>
        /// Handles when the drawing control zooms previous. Predominately used to enable and disable related controls.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments associated with the zoom.</param>
        protected virtual void DrawingControl_CanZoomPreviousChanged(object sender, CanZoomChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles when the drawing control zooms next. Predominately used to enable and disable related controls.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments associated with the zoom.</param>
        protected virtual void DrawingControl_CanZoomNextChanged(object sender, CanZoomChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles when the mouse moves within the drawing control.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguents associated with the mouse move.</param>
        protected virtual void DrawingControl_CursorPositionChanged(object sender, CursorPositionChangedEventArgs e)
        {
            // Mouse moves that arrive before a model or project exists are dropped; the missing
            // project case is traced.
            if (ParentFormModel == null)
                return;
            if (CurrentGraphicalProject == null)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DrawingControl_CursorPositionChanged", "CurrentProject is null.");
                return;
            }

            // The "coordinate" formatter is fetched again on each move, and a conversion handler
            // is built with Unit.Feet. This also recreates the formatters that ProjectChanged
            // cleared.
            if (CurrentGraphicalProject.NumericPresentationManager != null)
            {
                CoordinateNumericFormatter = CurrentGraphicalProject.NumericPresentationManager["coordinate"];
                CoordinateConversionHandler = new NumericConversionHandler(Unit.Feet, CoordinateNumericFormatter);
            }

            if (CoordinateConversionHandler != null)
            {
                // The event's X and Y are wrapped as a point. When a drawing exists, the point is
                // converted from world to physical coordinates before formatting.
                GeometryPoint geometryPoint = new GeometryPoint(e.X, e.Y);

                if (DrawingControl.Drawing != null)
                    geometryPoint = DrawingControl.Drawing.ConvertWorldToPhysicalCoordinate(geometryPoint);

                string xyString = BuildStatusBarCursorLocationString(
                    geometryPoint);

                UpdateStatusBar(StatusbarUpdateType.CursorCoordinates, xyString);
            }
        }

        /// <summary>
        /// Builds the status bar display string for the cursor location.
        /// </summary>
        /// <param name="coordinate">The cursor coordinate to build the string for.</param>
        /// <returns>A string representation of the cursor location.</returns>
        protected virtual string BuildStatusBarCursorLocationString(GeometryPoint coordinate)
        {
            // This relies on CoordinateConversionHandler and CoordinateNumericFormatter being set,
            // as DrawingControl_CursorPositionChanged ensures before calling. Each axis is
            // converted on its own with ViewStringFromStorageDouble.
            string xCoordinateString = CoordinateConversionHandler.ViewStringFromStorageDouble(coordinate.X);
            string yCoordinateString = CoordinateConversionHandler.ViewStringFromStorageDouble(coordinate.Y);

            // The localized template gets four values: the X text, the unit label, the Y text, and
            // the same unit label again.
            return TextManager.Current["hdcf.GraphicalParentFormStatusBarTextXCoordinateAndUnitLabelYCoordinateAndUnitLabel", 
                xCoordinateString, 
                CoordinateNumericFormatter.DisplayUnitLabel, 
                yCoordinateString, 
                CoordinateNumericFormatter.DisplayUnitLabel];
        }

        /// <summary>
        /// Handles a change to the drawing control's visible world extents.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments associated with the change.</param>
        protected virtual void DrawingControl_CameraExtentsChanged(object sender, CameraExtentsChangedEventArgs e)
        {
            // The zoom pane shows the percentage carried by the event, formatted by
            // GetZoomPercentString.
            UpdateStatusBar(StatusbarUpdateType.Zoom, GetZoomPercentString(e.ZoomPercent));
        }

        /// <summary>
        /// Handles when the drawing control has completed its active tool.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments associated with the completed tool.</param>
        protected virtual void DrawingControl_ToolCompleted(object sender, EventArgs e)
        {
			// The sender must be an IDrawingTool, or the cast throws. When a tool to restore
			// exists and the finished tool has a different name, the tool to restore becomes
			// current.
			if(LayoutController.DrawingToolManager.ToolToRestore != null)
			{

				if(((IDrawingTool)sender).Name != LayoutController.DrawingToolManager.ToolToRestore.Name) 
				{
					LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolToRestore;
				}
			}
			else
			{
				// Without a tool to restore, the PaletteSelect tool, found by name, becomes
				// current after any tool completes.
				string paletteName = "PaletteSelect";
				LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolNamed(paletteName);
			}

        }

        /// <summary>
        /// Handles when the backgrounds have changed.
        /// </summary>
        /// <param name="sender">The instance that sent the event to external listeners.</param>
        /// <param name="e">The arguments associated with the change.</param>
        private void DrawingControl_BackgroundsModified(object sender, EventArgs e)
        {
            (GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl as BackgroundLayerTreeControl).RefreshTreeNodes(true);
        }

        /// <summary>
        /// Refreshes the background layers.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguments associated with the change.</param>
        protected virtual void BackgroundLayerTreeControl_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
        {
            // Adding a node to the background layer tree redraws the background layers.
            RefreshBackgroundLayers();
        }

        /// <summary>
        /// Refresh the background layers.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguments associated with the change.</param>
        protected virtual void BackgroundLayerTreeControl_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
        {
            // Removing a node from the background layer tree redraws the background layers the
            // same way.
            RefreshBackgroundLayers();
        }

        /// <summary>
        /// Refreshes the background layers.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguments associated with the change.</param>
        protected virtual void BackgroundLayerTreeControl_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
        {
            // Changing a node in the background layer tree redraws the background layers the same
            // way.
            RefreshBackgroundLayers();
        }

        /// <summary>
        /// Refreshes the background layers.
        /// </summary>
        /// <param name="aobject">The instance that sent the event to external listeners.</param>
        /// <param name="e">The event arguments associated with the change.</param>
        protected virtual void BackgroundLayerTreeControl_TreeNodeSelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // Editing the selection in the background layer tree redraws the background layers the
            // same way.
            RefreshBackgroundLayers();
        }


	}
}
