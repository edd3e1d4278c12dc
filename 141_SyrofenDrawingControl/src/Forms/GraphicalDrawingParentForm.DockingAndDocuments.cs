/*
 * Manages the drawing parent form's docked panels, its tabbed drawing documents and the reopening
 * of recent files. InitializeProxyControl puts a proxy user control into a dock control, titles it
 * from a text resource and sets its help. It also registers each dock control once by name in
 * DockList and DockingManagerGUIDs, with a feature-tracking GUID from GetDockingManagerGUID.
 * OpenRecentFile blocks re-entry with IsRecentFileOpening, and its finally block restores the
 * status bar, form setup and cursor. A drawing opens through OpenMdiDrawingDocument, AddDocument
 * and GetNewDocumentControl; the control's layout and drawing are suspended when it is built and
 * resumed once it is docked.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Syrofen.Domain;
//WAITUSING using Syrofen.Domain.DataExchange.DesignSync;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Maps.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Win32Api;
using TD.SandDock;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.Support.Library;
using DockControl = TD.SandDock.DockControl;
using LayoutControllerBase =Syrofen.Drawing.Domain.LayoutControllerBase;

namespace Syrofen.Drawing.Control.Forms
{
    public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
    {
        #region Methods

        /// <summary>
        /// Clears ToolbarsInitialized before rebuilding, then initializes menus and then toolbars,
        /// in that order.
        /// </summary>
        protected virtual void SetDefaultToolbarLayout()
        {
            ToolbarsInitialized = false;
            InitializeDefaultMenus();            
            InitializeDefaultToolbars();
        }

        /// <summary>
        /// Lays the docked panels out as the text resource "DefaultGraphicalDockLayout" holds
        /// them (a SandDock layout, as the flow calculator's window keeps its own). Without that
        /// resource the panels stay where the designer code put them.
        /// </summary>
        protected virtual void SetDefaultLayout()
        {
            string layoutData = TextManager.Current["DefaultGraphicalDockLayout"];
            // A value that is empty, null or starts with "#" is handled like a missing resource:
            // nothing is loaded and a debug trace line is written.
            if (!string.IsNullOrEmpty(layoutData) && !layoutData.StartsWith("#"))
            {
                SandDockLibrary.LoadLayout(sandDockManager, layoutData);
            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "SetDefaultLayout", "DefaultGraphicalDockLayout not found.");
            }
        }

        #endregion

        #region Labels Docking

        /// <summary>
        /// The proxy may be null; then only the registration step below runs. dockControlParent
        /// must not be null, because it is used in every path. The tab title is looked up under the
        /// proxy's Name plus "Label": a proxy named "statisticsProxy" reads the text
        /// "statisticsProxyLabel".
        /// </summary>
        protected void InitializeProxyControl(SyrofenDockingUserControlProxy dockingUserControlProxy, DockControl dockControlParent, string resourceName, string helpID)
        {
            const string labelKeySuffix = "Label";
            if (dockingUserControlProxy != null)
            {
                dockingUserControlProxy.Dock = DockStyle.Fill;
                dockControlParent.Text = TextManager.Current[dockingUserControlProxy.Name + labelKeySuffix];
                dockControlParent.Controls.Add(dockingUserControlProxy);
                // SetDockControlHelp reads Controls[0]. After the Add above, that is the proxy
                // when the dock control started empty.
                SetDockControlHelp(dockControlParent, helpID);
            }

            // Registration runs once per dock control name. A repeated call with the same name
            // still adds the proxy and help, but skips the icon and the GUID, so Add never sees a
            // duplicate key.
            if (!DockingManagerGUIDs.ContainsKey(dockControlParent.Name))
            {
                // An empty resource name means the tab gets no image.
                if (resourceName != "")
                {
                    DockingImageList.Images.Add((Icon)GraphicResourceManager.Current[resourceName]);
                    // The new icon was appended last, so it sits at index Count - 1. With three
                    // images already in the list, it is at index 3.
                    dockControlParent.TabImage = DockingImageList.Images[DockingImageList.Images.Count - 1];
                }

                DockList[dockControlParent.Name] = dockControlParent;                
                // GetDockingManagerGUID throws for any name it does not list, so every dock
                // control registered here must carry one of those names.
                DockingManagerGUIDs.Add(dockControlParent.Name, GetDockingManagerGUID(dockControlParent));
            }
        }

        /// <summary>
        /// Maps a dock control's Name to a FeatureTrackingGUIDs constant through an exact,
        /// case-sensitive string switch. Each listed name assigns a value and every other name
        /// throws, so the initial Guid.Empty is always replaced before the method returns.
        /// </summary>
        protected Guid GetDockingManagerGUID(DockControl dockControlParent)
        {
            Guid retVal = Guid.Empty;
            switch (dockControlParent.Name)
            {
                case "dockControlComputeCenter":
                    retVal = FeatureTrackingGUIDs.AnalysisComputeCenter;
                    break;
                case "dockControlScenarios":
                    retVal = FeatureTrackingGUIDs.AnalysisScenarios;
                    break;
                case "dockControlAlternatives":
                    retVal = FeatureTrackingGUIDs.AnalysisAlternatives;
                    break;
                case "dockControlCalculationOptions":
                    retVal = FeatureTrackingGUIDs.AnalysisCalculationOptions;
                    break;
                case "dockControlAnimationControl":
                    retVal = FeatureTrackingGUIDs.AnalysisTimeBrowser;
                    break;
                case "dockControlTotalizingFlowMeter":
                    retVal = FeatureTrackingGUIDs.AnalysisTotalizingFlowMeters;
                    break;
                case "dockControlHFC":
                    retVal = FeatureTrackingGUIDs.AnalysisHydrantFlowCurves;
                    break;
                case "dockControlSystemHeadCurves":
                    retVal = FeatureTrackingGUIDs.AnalysisSystemHeadCurves;
                    break;
                case "dockControlCombinationPumpCurves":
                    retVal = FeatureTrackingGUIDs.AnalysisCombPumpCurves;
                    break;
                case "dockControlStatistics":
                    retVal = FeatureTrackingGUIDs.AnalysisStatistics;
                    break;
                case "dockControlFireFlowNavigator":
                    retVal = FeatureTrackingGUIDs.AnalysisFFResultsBrowser;
                    break;
                case "dockControlFlushingNavigator":
                    retVal = FeatureTrackingGUIDs.AnalysisFlushingResultsBrowser;
                    break;
                case "dockControlUserNotifications":
                    retVal = FeatureTrackingGUIDs.AnalysisUserNotifications;
                    break;
                case "dockControlElementSymbology":
                    retVal = FeatureTrackingGUIDs.ViewElementSymbology;
                    break;
                case "dockControlBackgroundLayers":
                    retVal = FeatureTrackingGUIDs.ViewBackgroundLayers;
                    break;
                case "dockControlDrawingNavigator":
                    retVal = FeatureTrackingGUIDs.ViewNetworkNavigator;
                    break;
                case "dockControlSelectionSets":
                    retVal = FeatureTrackingGUIDs.ViewSelectionSets;
                    break;
                case "dockControlQuery":
                    retVal = FeatureTrackingGUIDs.ViewQueries;
                    break;
                case "dockControlPrototypes":
                    retVal = FeatureTrackingGUIDs.ViewPrototypes;
                    break;
                case "dockControlFlexTables":
                    retVal = FeatureTrackingGUIDs.ViewFlextables;
                    break;
                case "dockControlGraphs":
                    retVal = FeatureTrackingGUIDs.ViewGraphs;
                    break;
                case "dockControlDTM":
                    retVal = FeatureTrackingGUIDs.AnalysisDTM;
                    break;
                case "dockControlProfiles":
                    retVal = FeatureTrackingGUIDs.ViewProfiles;
                    break;
                case "dockControlContour":
                    retVal = FeatureTrackingGUIDs.ViewContours;
                    break;
                case "dockControlNamedViews":
                    retVal = FeatureTrackingGUIDs.ViewNamedViews;
                    break;
                case "dockControlAerialView":
                    retVal = FeatureTrackingGUIDs.ViewAerialView;
                    break;
                case "dockControlProperties":
                    retVal = FeatureTrackingGUIDs.ViewProperties;
                    break;
                case "dockControlWorkspaceManager":
                    retVal = FeatureTrackingGUIDs.ViewPropertyGridCustomizations;
                    break;
                case "dockControlQuickGraph":
                    retVal = FeatureTrackingGUIDs.ViewQuickGraph;
                    break;
                case "dockControlRssReader":
                    retVal = FeatureTrackingGUIDs.ViewRSSFeeds;
                    break;
                case "dockControlTooltipsWorkspace":
                    retVal = FeatureTrackingGUIDs.ViewTooltipCustomizations;
                    break;
                case "dockControlViewAssociationsWorkspace":
                    retVal = FeatureTrackingGUIDs.ViewViewAssoc;
                    break;
                // The exception message is the unmatched dock control name.
                default:
                    throw new NotImplementedException(dockControlParent.Name);
            }
            return retVal;
        }

        /// <summary>
        /// Sets the help keyword and show-help both on the dock control and on its first child, so
        /// the dock control needs at least one child. Each call subscribes
        /// DockControl_HelpRequested again, so two calls on one control attach the handler twice.
        /// </summary>
        protected void SetDockControlHelp(DockControl dockControl, string helpID)
        {
            helpProviderSyrofenForm.SetHelpKeyword(dockControl, helpID);
            helpProviderSyrofenForm.SetHelpKeyword(dockControl.Controls[0], helpID);
            helpProviderSyrofenForm.SetShowHelp(dockControl, true);
            helpProviderSyrofenForm.SetShowHelp(dockControl.Controls[0], true);
            dockControl.HelpRequested += new HelpEventHandler(DockControl_HelpRequested);
        }

        /// <summary>
        /// Applies help to the control wrapped by the proxy, which may not exist yet. An empty dock
        /// control returns at once. Otherwise the first child must be a
        /// SyrofenDockingUserControlProxy, since the as-cast result is dereferenced directly. While
        /// WrappedControl is null, nothing is set.
        /// </summary>
        protected void LazySetDockControlHelp(DockControl dockControl, string helpID)
        {
            if (dockControl.Controls.Count == 0)
                return;

            if ((dockControl.Controls[0] as SyrofenDockingUserControlProxy).WrappedControl != null)
                helpProviderSyrofenForm.SetHelpKeyword((dockControl.Controls[0] as SyrofenDockingUserControlProxy).WrappedControl, helpID);

            if ((dockControl.Controls[0] as SyrofenDockingUserControlProxy).WrappedControl != null)
                helpProviderSyrofenForm.SetShowHelp((dockControl.Controls[0] as SyrofenDockingUserControlProxy).WrappedControl,true);
        }

        #endregion

        /// <summary>
        /// No menu item editor is supplied; both this and RecentFilesMenuItems return null.
        /// </summary>
        protected override IMenuItemEditor NewMenuItemEditor() { return null; }

        protected override object[] RecentFilesMenuItems
        {
            get { return null; }
        }

        /// <summary>
        /// Returns at once while a recent-file open is in progress, so a second click cannot start
        /// another open. The menu item's tag must be a SyrofenDocumentSpecification, or the cast
        /// throws before the flag is set.
        /// </summary>
        protected override void OpenRecentFile(object sender, EventArgs e)
        {
            if (IsRecentFileOpening)
                return;

            var docSpec = (SyrofenDocumentSpecification)GetMenuItemTag(sender);
            // Locks on the specification object, so two threads opening the same entry run one
            // after the other.
            lock (docSpec)
            {
                IsRecentFileOpening = true;

                OnBeforeFileOpen();

                Cursor.Current = Cursors.WaitCursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // ProjectWise specifications first run lazy initialization with true and then
                    // use the base class's open. Every other specification opens through
                    // FileOpenCore with its TagLabel.
                    if (docSpec is ProjectWiseDocumentSpecification)
                    {
                        DoLazyInitialization(true);
                        base.OpenRecentFile(sender, e);
                    }
                    else
                    {
                        Cursor = Cursors.WaitCursor;
                        Cursor.Current = Cursors.WaitCursor;
                        
                        FileOpenCore(docSpec.TagLabel(), false, true);
                    }
                }
                finally
                {
                    // Runs even when opening throws. It clears the file name and dirty state in
                    // the status bar and sets up the form for an open or closed project. The
                    // formatting flag is set from IsDirty only when a project is open, because
                    // CurrentGraphicalProject is read there. The re-entry flag is reset so later
                    // clicks work.
                    UpdateStatusBar(StatusbarUpdateType.FileName, string.Empty);
                    UpdateStatusBar(StatusbarUpdateType.DirtyState, string.Empty);
                    SetupForm(IsCurrentProjectOpen);
                    if (IsCurrentProjectOpen)
                    {
                        UpdateStatusBar(StatusbarUpdateType.FormattingNeeded, CurrentGraphicalProject.IsDirty.ToString());
                    }
                    OnAfterFileOpen();
                    IsRecentFileOpening = false;

                    Cursor = Cursors.Default;
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        
        /// <summary>
        /// No external tools menu items are supplied.
        /// </summary>
        protected override object[] ExternalToolsMenuItems { get { return null; } }
        
        protected virtual void HandleExternalToolClick(object sender, System.EventArgs e)
        {
            // Always throws; this handler has no behavior unless a derived form overrides it.
            throw new NotImplementedException("HandleExternalToolClick");
        }

        protected virtual void AddDocument(IProject aproject)
        {
            // The buffer has MAX_PATH capacity. A nonzero return from GetDllDirectory is taken as
            // a stored directory, and it is kept so it can be restored after the document opens.
            StringBuilder curDir = new StringBuilder(MAX_PATH);
            string curDllDir = null;
            if (Kernel32Dll.GetDllDirectory(curDir.Capacity, curDir) != 0)
            {
                curDllDir = curDir.ToString();
            }
            // The document hosts a control from GetNewDocumentControl and is titled with the
            // project's Label. The project is stored in Tag so the document can be mapped back to
            // it.
            TabbedDocument newDocument = new TabbedDocument(sandDockManager, GetNewDocumentControl(), aproject.Label); 
            // Closing the tab disposes the document and the drawing control it hosts.
            newDocument.CloseAction = DockControlCloseAction.Dispose;
            newDocument.Tag = aproject;
            newDocument.Open();
            // Disables the document container and locks the layout's controls, each only when
            // present.
            if (DocumentContainer != null) DocumentContainer.Enabled = false;
            if (newDocument.LayoutSystem != null) newDocument.LayoutSystem.LockControls = true;
            // The native dll directory may be changed by native code of the SandDock toolbar; restore it.
            if (Kernel32Dll.GetDllDirectory(curDir.Capacity, curDir) == 0 && curDllDir!=null)
            {
                Kernel32Dll.SetDllDirectory(curDllDir);
            }
        }

        /// <summary>
        /// Docks a new drawing and then resumes the layout, refresh and drawing that
        /// GetNewDocumentControl suspended. When a test unit is running, the cache refresh and
        /// DoEvents are skipped. The method leaves the wait cursor set.
        /// </summary>
        protected virtual void OpenMdiDrawingDocument(IProject aproject)
        {
            AddDocument(aproject);
            DrawingControl.ResumeLayout(true);
            CurrentGraphicalProject.Drawing.AllowRefresh = true;
            DrawingControl.ResumeDrawing(true); 
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                RefreshDrawingControlCache();
                System.Windows.Forms.Application.DoEvents();
            }
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Reuses CachedDrawingControl when CachedHydraulicModelControl is set. Only a newly built
        /// control gets drop support and the drag handlers, so a reused control is not subscribed
        /// twice. CurrentGraphicalProject must be set. The control is returned with layout, refresh
        /// and drawing suspended, and the caller must resume them.
        /// </summary>
        protected virtual System.Windows.Forms.Control GetNewDocumentControl()
        {
            GLDrawingControl drawingControl;

            if (CachedHydraulicModelControl != null) 
                drawingControl = CachedDrawingControl;
            else
            {
                drawingControl = new GLDrawingControl(this);
                drawingControl.AllowDrop = true;
                drawingControl.DragEnter += new DragEventHandler(DragEnterHandler);
                drawingControl.DragDrop += new DragEventHandler(DragDropHandler);
            }

            drawingControl.SuspendLayout();
            CurrentGraphicalProject.Drawing.AllowRefresh = false;
            drawingControl.SuspendDrawing();
            drawingControl.BackColor = Color.White;
            drawingControl.Dock = DockStyle.Fill;
            drawingControl.Location = new Point(0, 0);
            drawingControl.Name = "documentControl";
            drawingControl.Dock = DockStyle.Fill;

            // The factory's model must be an MDIDrawingFormModelBase; otherwise the as-cast gives
            // null and the next line throws.
            MDIDrawingFormModelBase mDIDrawingFormModel = GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewMDIDrawingFormModel() as MDIDrawingFormModelBase;
            drawingControl.LoadUserControl(mDIDrawingFormModel.GLDrawingControlModel);
            drawingControl.GraphicalProject = CurrentGraphicalProject;
            drawingControl.DrawingToolManager = LayoutController.DrawingToolManager;
            // ToolChanged is subscribed on each call, including for a reused cached control.
            drawingControl.DrawingToolManager.ToolChanged += new Syrofen.Drawing.Tools.ToolChangedEventHandler(DrawingToolManager_ToolChanged);

            return drawingControl;
        }

        /// <summary>
        /// Acts only when the layout controller, its tool manager and a current tool all exist. In
        /// that case it resets the drawing control's cursor when a project is open and sets the
        /// form cursor to the default.
        /// </summary>
        protected virtual void SelectTool(IDrawingTool atool)
        {
            if (LayoutController != null && LayoutController.DrawingToolManager != null && LayoutController.DrawingToolManager.CurrentTool != null)
            {
                if (IsCurrentProjectOpen && DrawingControl != null)
                {
                    DrawingControl.ResetToAppropriateCursor();
                }
                Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
