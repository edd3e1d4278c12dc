/*
 * Event handlers for the main drawing form: they take notifications from the background layer
 * tree, property grid, quick graph, UI model, tool manager, docking requests and the domain,
 * selection, scenario and application event channels, and turn each into form work. That work is
 * updating menus, toolbars, the status bar, the scenario list or the refresh flag, showing a
 * docked panel, or driving the drawing control. The handlers share the form's state flags
 * (IsOpening, IsLockedDown, ClosingProject, IsLayoutMode) and its DrawingControl, so the order of
 * open, import and failure callbacks decides what later selection and scenario events do. Handlers
 * that can be raised off the UI thread marshal with Invoke or BeginInvoke before touching
 * controls.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using TD.SandDock;

using Syrofen.Drawing.Control.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;


using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;

using Syrofen.Drawing.Tools;
using Syrofen.Drawing.Windows;
using Syrofen.Drawing.Support;
using Syrofen.Maps.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Properties;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Support;
using System.Reflection;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Reporting;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Reporting.Presentation.XtraReports;
//WAITUSING using Syrofen.Framework.ChangeLog;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Support;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Forms;
using Syrofen.Framework.Windows.Forms.Divil;

namespace Syrofen.Drawing.Control.Forms
{
    public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
    
    {

        delegate void OpenFilesDelegate(string[] filenames);
        private static readonly int MAX_PATH = 260;

        /// <summary>
        /// The load result is written back into e.Successful, which is how the raiser of the event
        /// learns the outcome; only a failed load triggers a repaint of the form.
        /// </summary>
        protected virtual void BackgroundLayerTreeControl_BackgroundLayerAdded(BackgroundLayerChangedEventArgs e)
        {
            e.Successful = LoadBackgroundLayer(e.BackgroundLayerDefinition);

            if (!e.Successful)
                Refresh();
        }

        /// <summary>
        /// Same result-through-args pattern as the add handler, but a failed removal causes no
        /// repaint.
        /// </summary>
        protected virtual void BackgroundLayerTreeControl_BackgroundLayerRemoved(BackgroundLayerChangedEventArgs e)
        {
            e.Successful = RemoveBackgroundLayer(e.BackgroundLayerDefinition);
        }

        protected virtual void BackgroundLayerTreeControl_BackgroundLayerVirtualMapRefresh()
        {
            // Marshals the refresh to the UI thread when called off it; a call made on the UI thread
            // refreshes directly.
            if (InvokeRequired)
            {
                // Invoke is synchronous, so a background caller is blocked until
                // RefreshBackgroundLayers has finished on the UI thread; this differs from the
                // BeginInvoke calls in ApplicationEventChannel_ApplicationChanged, which return at
                // once.
                Invoke(new MethodInvoker(RefreshBackgroundLayers));
            }
            else
            {
                RefreshBackgroundLayers();
            }
        }
     
        protected virtual void BackgroundLayerTreeControl_BackgroundLayerVirtualMapReset(IVirtualMaps virtualMap)
        {
            // With no active document or no drawing control the reset is dropped, not deferred;
            // nothing replays it when a document later opens.
            if (ActiveDocument == null) return;
            if (DrawingControl == null) return;

            DrawingControl.ResetVirtualMaps(virtualMap);
        }

        #region Layout Controller

        private void PropertyGridControl_PropertyEditorModelChanged(object sender, PropertyEditorModelChangedArgs e)
        {
            UpdatePropertyGridTitle(e);
        }

        protected void QuickViewGraph_TitleUpdateRequested(object sender, TitleUpdateRequestedEventArgs e)
        {
            UpdateQuickGraphTitle(e);
        }

        /// <summary>
        /// The open state is read once into isOpen, so menus, toolbars and the redraw decision all
        /// see the same value. A redraw needs both an open project and an existing drawing control.
        /// </summary>
        private void GraphicalParentFormUIModel_OpenCompleted()
        {
            bool isOpen = IsCurrentProjectOpen;
            SetupMenus(isOpen);
            SetupToolbars(isOpen);
            CheckRecentFiles();
            if (isOpen && (DrawingControl != null)) DrawingControl.Redraw();
            
        }

        /// <summary>
        /// Runs after an import. It fits the view to the imported data, rebuilds the scenario list,
        /// then announces the active scenario as SetCurrent so every scenario channel listener
        /// re-syncs to it.
        /// </summary>
        protected void GraphicalParentFormUIModel_ImportCompleted()
        {
            DrawingControl.ZoomExtents();
            LoadScenarioList();
            UpdateScenarioComboboxTooltip();
         
            // The cast requires the current project to implement IDomainProject; any other project
            // type makes the cast throw InvalidCastException before the notification is sent.
            IDomainDataSet dataset = ((IDomainProject)ParentFormModel.CurrentProject).DomainDataSet;
            ((IDomainApplicationModel)GraphicalParentFormUIModel.ApplicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent,
                dataset.ScenarioManager.ActiveScenarioID, dataset.ScenarioManager.ActiveScenarioID);
            if (IsCurrentProjectOpen && (DrawingControl != null)) DrawingControl.Redraw();
        }

        /// <summary>
        /// Empty hook; derived forms override it to refresh the scenario combobox tooltip.
        /// </summary>
        protected virtual void UpdateScenarioComboboxTooltip()
        { }

        /// <summary>
        /// Clearing IsOpening and IsLockedDown here ends the window in which
        /// ActiveSelectionEventChannel_ActiveSelectionChanged ignores events. Open state comes from
        /// CurrentGraphicalProject directly, so a project that was open before the failed attempt
        /// keeps its menus and toolbars and is redrawn.
        /// </summary>
        private void GraphicalParentFormUIModel_OpenFailed()
        {
            bool IsOpen = (CurrentGraphicalProject != null) && CurrentGraphicalProject.IsOpen;

            IsOpening = false;
            IsLockedDown = false;
            SetupMenus(IsOpen);
            SetupToolbars(IsOpen);
            CheckRecentFiles();
            // An empty string clears the tooltip, since no scenario list belongs to the failed
            // project.
            UpdateScenarioComboboxTooltip(string.Empty);
            if (IsOpen) DrawingControl.Redraw();
        }

        /// <summary>
        /// Empty hook taking explicit tooltip text; derived forms supply the real behaviour.
        /// </summary>
        protected virtual void UpdateScenarioComboboxTooltip(string tooltip)
        { }

        private void DockControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The sender's help keyword must be integer text in invariant format, e.g. "1234"
            // gives topic 1234; int.Parse throws FormatException for non-numeric text and
            // ArgumentNullException for null.
            string helpKeyword = helpProviderSyrofenForm.GetHelpKeyword((System.Windows.Forms.Control)sender);
            int helpTopicId = int.Parse(helpKeyword, CultureInfo.InvariantCulture);
            HtmlHelp.ShowHelp((System.Windows.Forms.Control)sender, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, helpTopicId);
            // Marking the event handled stops the default WinForms help processing for the same F1
            // press.
            hlpevent.Handled = true;
        }


        /// <summary>
        /// Choosing any tool other than PaletteSelect enters layout mode and shows the
        /// done-when-complete status text; choosing PaletteSelect clears the status and leaves
        /// layout mode. A null tool changes neither. The name test is ordinal and case-sensitive.
        /// </summary>
        protected void DrawingToolManager_ToolChanged(object aobject, ToolChangedEventArgs e)
        {
            if (e.Tool != null)
            {
                if (e.Tool.Name != "PaletteSelect")
                {
                    UpdateStatusBar(StatusbarUpdateType.Status, TextManager.Current["hdcf.DoneWhenComplete"]);
                    IsLayoutMode = true;
                }
                else
                    if (e.Tool.Name == "PaletteSelect")
                    {
                        UpdateStatusBar(StatusbarUpdateType.Status, string.Empty);
                        IsLayoutMode = false;
                    }
            }
        }

        private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            ElementChangeType elementChange = e.ElementChangeType;
            // Only ElementsModified sets the refresh flag; every other change type returns without
            // touching it.
            if (elementChange != ElementChangeType.ElementsModified) return;
            SetRefreshNeeded(true);
        }

        private void SearchResultsEventChannel_SearchResultsChanged(object sender, SearchResultsChangedEventArgs e)
        {
            // The navigator panel is brought up only when the search asks for its results to be
            // made visible.
            if (e.EnsureVisible)
                DisplayDockedControl(dockControlDrawingNavigator, true, true);
        }

        protected virtual void DomainSelectionEventChannel_SelectionChanged(object sender, DomainSelectionChangedEventArgs e)
        {
           
        }

        private void ActiveSelectionEventChannel_ActiveSelectionChanged(object sender, ActiveSelectionChangedEventArgs e)
        {
            // Selection changes during lock-down, opening or project closing are ignored, so the
            // properties panel is not forced open in the middle of those operations.
            if ((IsLockedDown) || (IsOpening)) return;
            if (ClosingProject) return;

            if (e.EnsureVisible)
                DisplayDockedControl(dockControlProperties, true, true);
        }

        protected virtual void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // Drawing is suspended for the whole switch, and the finally block resumes it, so an
            // exception from any case still leaves the drawing control resumed; suspend and resume
            // are guarded by the same null check so they stay paired.
            if (DrawingControl != null)
                DrawingControl.SuspendDrawing();

            try
            {
                switch (e.ScenarioChangeType)
                {
                    case ScenarioChangeType.SetCurrent:
                        {
                            // Besides flagging a refresh, the project's remembered element is
                            // reselected in the new scenario, and the status bar shows the new
                            // active scenario.
                            SetRefreshNeeded(true);
                            DrawingControl.SelectElement(CurrentGraphicalProject.SelectedElementTypeId, CurrentGraphicalProject.SelectedElementId, false);
                            UpdateStatusBar(StatusbarUpdateType.ActiveScenarioChanged, "");
                            break;
                        }
                    // Both change types only need the display refreshed; the scenario list itself
                    // is unchanged.
                    case ScenarioChangeType.AlternativesChanged:
                    case ScenarioChangeType.ScenarioModifiedInMemory:
                        {
                            SetRefreshNeeded(true);
                            break;
                        }
                    case ScenarioChangeType.Added:
                        {
                            // Adding touches only the entry for e.ScenarioId, while
                            // ScenarioSelectorBeingReloaded below rebuilds the whole list and
                            // SelectionChanged reloads it around the given ID.
                            UpdateScenarioListForGivenScenario(e.ScenarioId);
                            break;
                        }
                    case ScenarioChangeType.ScenarioNameChangedInDomainDataSet:
                        {
                            UpdateScenarioListForRenamedScenario(e.ScenarioId);
                            break;
                        }
                    case ScenarioChangeType.SelectionChanged:
                        {
                            LoadScenarioList(e.ScenarioId);
                            break;
                        }
                    case ScenarioChangeType.Renamed:
                        {
                            UpdateStatusBar(StatusbarUpdateType.ActiveScenarioChanged, string.Empty);
                            break;
                        }
                    case ScenarioChangeType.ScenarioSelectorBeingReloaded:
                        {
                            LoadScenarioList();
                            break;
                        }
                }                

            }
            finally
            {
                if (DrawingControl != null)
                    DrawingControl.ResumeDrawing(true);
            }
        }

        /// <summary>
        /// Each DockingManagerType maps to one dock control shown with the same arguments; an
        /// unmapped value throws ApplicationException naming it, so a new enum member needs its own
        /// case here.
        /// </summary>
        protected virtual void ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested(object sender, DockingManagerEventArgs e)
        {
            switch (e.DockingManagerType)
            {
                case DockingManagerType.AerialView:
                    DisplayDockedControl(dockControlAerialView, true, true);
                    break;
                case DockingManagerType.Alternative:
                    DisplayDockedControl(dockControlAlternatives, true, true);
                    break;
                case DockingManagerType.AnimationControl:
                    DisplayDockedControl(dockControlAnimationControl, true, true);
                    break;
                case DockingManagerType.BackgroundLayers:
                    DisplayDockedControl(dockControlBackgroundLayers, true, true);
                    break;
                case DockingManagerType.CalculationOptions:
                    DisplayDockedControl(dockControlCalculationOptions, true, true);
                    break;
                case DockingManagerType.ComputeCenter:
                    DisplayDockedControl(dockControlComputeCenter, true, true);
                    break;
                case DockingManagerType.Contour:
                    DisplayDockedControl(dockControlContour, true, true);
                    break;
                case DockingManagerType.DrawingNavigator:
                    DisplayDockedControl(dockControlDrawingNavigator, true, true);
                    break;
                case DockingManagerType.DTM:
                    DisplayDockedControl(dockControlDTM, true, true);
                    break;
                case DockingManagerType.ElementSymbology:
                    DisplayDockedControl(dockControlElementSymbology, true, true);
                    break;
                case DockingManagerType.FlexTables:
                    DisplayDockedControl(dockControlFlexTables, true, true);
                    break;
                case DockingManagerType.Graphs:
                    DisplayDockedControl(dockControlGraphs, true, true);
                    break;
                case DockingManagerType.QuickGraph:
                    DisplayDockedControl(dockControlQuickGraph, true, true);
                    break;
                case DockingManagerType.NamedViews:
                    DisplayDockedControl(dockControlNamedViews, true, true);
                    break;
                case DockingManagerType.Profiles:
                    DisplayDockedControl(dockControlProfiles, true, true);
                    break;
                case DockingManagerType.Properties:
                    DisplayDockedControl(dockControlProperties, true, true);
                    break;
                case DockingManagerType.Prototypes:
                    DisplayDockedControl(dockControlPrototypes, true, true);
                    break;
                case DockingManagerType.Queries:
                    DisplayDockedControl(dockControlQuery, true, true);
                    break;
                case DockingManagerType.Scenario:
                    DisplayDockedControl(dockControlScenarios, true, true);
                    break;
                case DockingManagerType.SelectionSets:
                    DisplayDockedControl(dockControlSelectionSets, true, true);
                    break;
                case DockingManagerType.UserNotifications:
                    DisplayDockedControl(dockControlUserNotifications, true, true);
                    break;
                case DockingManagerType.SystemHeadCurve:
                    DisplayDockedControl(dockControlSystemHeadCurves, true, true);
                    break;
                case DockingManagerType.HydrantFlowCurve:
                    DisplayDockedControl(dockControlHFC, true, true);
                    break;
                case DockingManagerType.TotalizingFlowMeter:
                    DisplayDockedControl(dockControlTotalizingFlowMeter, true, true);
                    break;
                case DockingManagerType.CombinationPumpCurve:
                    DisplayDockedControl(dockControlCombinationPumpCurves, true, true);
                    break;
                case DockingManagerType.WorkspaceManager:
                    DisplayDockedControl(dockControlWorkspaceManager, true, true);
                    break;
                case DockingManagerType.RssFeeds:
                    DisplayDockedControl(dockControlRssReader, true, true);
                    break;
                case DockingManagerType.FireFlowNavigator:
                    DisplayDockedControl(dockControlFireFlowNavigator, true, true);
                    break;
                case DockingManagerType.FlushingNavigator:
                    DisplayDockedControl(dockControlFlushingNavigator, true, true);
                    break;
                case DockingManagerType.Statistics:
                    DisplayDockedControl(dockControlStatistics, true, true);
                    break;
                default:
                    throw new ApplicationException("DockingManagerType:  " + e.DockingManagerType.ToString() + " not understood.");
            }
        }
        
        private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
        {
            // Settings changes surface their panels, ConnectAlertCountChanged is deliberately a
            // no-op, and the project lifecycle changes refresh the Bentley services for the
            // current project.
            switch (aaea.ChangeType)
            {
                case ApplicationChangeType.ScenarioManagerSettingChanged:
                    DisplayDockedControl(dockControlUserNotifications, true, true);
                    break;

                case ApplicationChangeType.FlushingManagerSettingChanged:
                    DisplayDockedControl(dockControlFlushingNavigator, true, true);
                    break;

                case ApplicationChangeType.ConnectAlertCountChanged:
                    break;

                case ApplicationChangeType.BentleyApplicationsEnabledStateChanged:
                    // BeginInvoke queues the update and returns without waiting;
                    // ParentFormModel.CurrentProject is read on the raising thread when the
                    // argument array is built, so the queued call receives the project current at
                    // that moment.
                    if (InvokeRequired)
                        { BeginInvoke(new Action<IProject>(UpdateBentleyServices), new object[] { ParentFormModel.CurrentProject }); }
                    else
                        UpdateBentleyServices(ParentFormModel.CurrentProject);
                    break;
                case ApplicationChangeType.ProjectSendCompleted:
                case ApplicationChangeType.ProjectSendFailed:
                    if (InvokeRequired)
                    { BeginInvoke(new Action<IProject>(UpdateBentleyServices), new object[] { ParentFormModel.CurrentProject }); }
                    else
                    UpdateBentleyServices(ParentFormModel.CurrentProject);
                    break;
                case ApplicationChangeType.ProjectImportDbProjectListLoaded:
                    if (InvokeRequired)
                    { BeginInvoke(new Action<IProject>(UpdateBentleyServices), new object[] { ParentFormModel.CurrentProject }); }
                    else
                    UpdateBentleyServices(ParentFormModel.CurrentProject);
                    break;
                case ApplicationChangeType.ProjectSaveAsCompleted:
                case ApplicationChangeType.ProjectSaveAsFailed:
                    if (InvokeRequired)
                    { BeginInvoke(new Action<IProject>(UpdateBentleyServices), new object[] { ParentFormModel.CurrentProject }); }
                    else
                    UpdateBentleyServices(ParentFormModel.CurrentProject);
                    break;
             
                case ApplicationChangeType.ChangeTrackingStateChanged:
                    // A change-tracking event with null Data returns before any status update.
                    if (aaea.Data == null) return;
                    // bool.ToString gives "True" or "False", while a closed project sends the
                    // lowercase literal "false", so the status bar handler receives either
                    // capitalisation.
                    if (IsCurrentProjectOpen) 
                        UpdateStatusBar(StatusbarUpdateType.ChangeTracking, CurrentGraphicalProject.DomainDataSet.ChangeTrackingEnabled.ToString()); 
                    else
                        UpdateStatusBar(StatusbarUpdateType.ChangeTracking, "false");
                    break;
                default:
                    break;
            }
        }

        private void LayoutController_ToolSelected(object sender, ToolSelectedEventArgs e)
        {
            SelectTool(e.SelectedTool);
        }

        #region ConnectClient
        /// <summary>
        /// While the button shows its drop-down arrow, a click attaches connectClientDropDown and
        /// opens it; otherwise the drop-down is detached and the CONNECT login window opens with
        /// this form's handle passed in.
        /// </summary>
        protected void CONNECTClientDropDownButton_Clicked(object sender, EventArgs e)
        { 
            ToolStripDropDownButton dropbutton= sender as ToolStripDropDownButton;
        
            if(dropbutton.ShowDropDownArrow)
            {
                dropbutton.ShowDropDownArrow = true;
               dropbutton.DropDown = connectClientDropDown;
               dropbutton.ShowDropDown();
            }
            else
            {
              
                // Mono's setter does not take null: a button with no items has no drop-down to detach.
                if (dropbutton.HasDropDownItems)
                    ((ToolStripDropDownButton)sender).DropDown = null;
                // Passing this.Handle forces creation of the form's window handle if it does not
                // exist yet.
                ParentFormModel.CONNECTClientControlModel.ShowLoginWindow(this, this.Handle);
            
            }
          

        }
        #endregion
        #region override
        /// <summary>
        /// WinForms lays out docked controls by z-order, so adding a non-Fill DockContainer calls
        /// for a z-order reset; BeginInvoke defers ResetZOrder until the current control-add
        /// processing has finished. Fill-docked containers are left out.
        /// </summary>
        protected virtual void GraphicalDrawingParentForm_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is DockContainer)
            {
                if (((DockContainer)e.Control).Dock != DockStyle.Fill)
                    BeginInvoke(new MethodInvoker(ResetZOrder));
            }
        }
        #endregion
        #endregion
    }

   
  
   
 

    
}
