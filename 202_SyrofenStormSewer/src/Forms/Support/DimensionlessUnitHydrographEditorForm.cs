/*
 * Provides the editing window for dimensionless unit hydrograph support elements. A list of
 * elements sits on the left, and a tab area on the right covers the selected element: a curve grid
 * with a line chart, its notes, and its library synchronization details. InitializeBindings binds
 * every control to models reached through the form model's ListViewControlModel. Position and
 * item-change events from the list and the grid all run through RefreshBoundControls, which sets
 * the tab state, reloads the grid and notes bindings, and then updates the toolbar and the chart.
 * Before any list toolbar action and before closing, a pending grid edit is committed by moving
 * focus to buttonFocus, calling HandleLeave on the grid, and then calling Commit on the element
 * editor model.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

using Syrofen.StormSewer.Application.Components.Hydrology;

namespace Syrofen.StormSewer.Forms.Support
{
    public class DimensionlessUnitHydrographEditorForm : SyrofenForm
    {
        #region Class Private Variables
        /// <summary>
        /// When true, RefreshGraph returns at once and leaves the chart's visibility and data
        /// unchanged.
        /// </summary>
        bool m_boolSuppressRefresh;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerDimensionlessUnitHydrograph;
        private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlDUH;
        private System.Windows.Forms.SplitContainer splitContainerTableGraph;
        private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbar;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControl;
        private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControl;
        private System.Windows.Forms.TabControl tabControlDimensionlessUnitHydrograph;
        private System.Windows.Forms.TabPage tabPageDUH;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlLibrary;
        private System.Windows.Forms.Button buttonFocus;
        #endregion

        #region Constructors
        public DimensionlessUnitHydrographEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// The list view control is loaded first because the grid definition, notes field and
        /// library details all come from the same ListViewControlModel. The closing refresh then
        /// applies the enable and visibility rules for whatever position is current.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Help
            InitializeHelpEx(this, "60011");

            // List View Control
            supportElementListViewControlDUH.LoadUserControl(DimUHFormModel.ListViewControlModel);

            // Collection Table
            collectionFieldDefinitionControl.CollectionDomainFieldDefinition = DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.FieldDefinitionNamed("DimensionlessUnitHydrographCurve") as CollectionDomainFieldDefinition;
            // The collection toolbar is tied to the grid's table model, so its add and delete
            // buttons act on the curve rows of the selected element.
            collectionToolbar.LoadToolbar(collectionFieldDefinitionControl.CollectionTableModel, true, true);

            // Notes
            notesFieldDefinitionControl.FieldDefinition = DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.BindingFieldDefinitionNamed("Notes");

            // Library
            listViewControlLibrary.ListViewModel = DimUHFormModel.ListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();

            RefreshBoundControls(this, EventArgs.Empty);
            RefreshGraph();

        }

        protected override void InitializeEvents()
        {
            // Intentional.
        }

        protected override void DisposeEvents()
        {
            // Intentional.
        }

        protected override void InitializeText()
        {
            // The window title is looked up by the form's Name, so the resource key must match
            // that name.
            Text = TextManager.Current[Name];

            tabPageDUH.Text = TextManager.Current["DimensionlessUnitHydrographCurve"];
            tabPageNotes.Text = TextManager.Current["tabPageNotes"];
            tabPageLibrary.Text = TextManager.Current["tabPageLibrary"];
        }

        protected override void InitializeVisually()
        {
            Icon = (Icon)GraphicResourceManager.Current["dimensionlessunithydrograph"];
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// The chart is shown only when a list element is selected (Position &gt; -1) and the curve
        /// grid has at least one row. For example, position 0 with an empty grid hides the chart
        /// and skips building a graph model. When the chart is shown, its graph model is rebuilt
        /// from the table model on every call.
        /// </summary>
        private void RefreshGraph()
        {
            if (SuppressRefresh)
            {
                return;
            }

            lineChartControl.Visible = supportElementListViewControlDUH.ListViewControl.ListViewModel.Position > -1 && collectionFieldDefinitionControl.Count > 0;

            if (lineChartControl.Visible)
            {
                lineChartControl.GraphModel = ((ICollectionFieldListManagerEditorModel)collectionFieldDefinitionControl.CollectionTableModel).GraphModel();
                lineChartControl.Refresh();
                lineChartControl.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
                lineChartControl.Chart.Legend.Visible = false;
            }
        }

        /// <summary>
        /// Button indices follow the collection toolbar's button order. Button 0 needs only a
        /// selected element. Button 1 also needs at least one row: with position 2 and a count of
        /// 0, button 0 is enabled and button 1 is disabled.
        /// </summary>
        private void SetupToolbar()
        {
            collectionToolbar.ToolBar.Buttons[0].Enabled = supportElementListViewControlDUH.ListViewControl.ListViewModel.Position > -1;
            collectionToolbar.ToolBar.Buttons[1].Enabled = supportElementListViewControlDUH.ListViewControl.ListViewModel.Position > -1 && collectionFieldDefinitionControl.Count > 0;
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// This is a direct cast, so it throws if the form was built with a form model of any other
        /// type.
        /// </summary>
        private DimensionlessUnitHydrographEditorFormModel DimUHFormModel
        {
            get { return (DimensionlessUnitHydrographEditorFormModel)FormModel; }
        }

        private bool SuppressRefresh
        {
            get { return m_boolSuppressRefresh; }
            set { m_boolSuppressRefresh = value; }
        }

        #endregion

        #region SyrofenForm Events
        /// <summary>
        /// Saved layout settings are applied before the base load runs. The list position is then
        /// set from SelectedElementId, so the form opens on the element the caller asked for.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);

            DimUHFormModel.ListViewControlModel.ListViewEditorModel.Position = DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.InitializePositionFromID(DimUHFormModel.SelectedElementId);
        }

        private void collectionToolbar_DeleteClicked(object sender, EventArgs e)
        {
            collectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
        }

        private void supportElementListViewControlDUH_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls(this, EventArgs.Empty);

            // SelectedElementId is kept in step with the list, so the current element stays
            // recorded on the form model.
            DimUHFormModel.SelectedElementId = DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.ElementId;
        }

        private void supportElementListViewControlDUH_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Value edits (ItemsModified) are skipped. A full refresh forces the grid bindings to reload,
            // which would interfere with an edit in progress; adds, removes and other structural
            // changes still refresh.
            if (e.ItemChangeType != ItemChangeType.ItemsModified)
            {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Uses the same filter as the element list's handler, applied here to rows of the curve
        /// grid.
        /// </summary>
        private void collectionFieldDefinitionControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType != ItemChangeType.ItemsModified)
            {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        private void collectionFieldDefinitionControl_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Moving between grid rows runs the full refresh, which also updates the toolbar
            // buttons and the chart.
            RefreshBoundControls(this, EventArgs.Empty);
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Remove focus from grid forcing an exit.
            buttonFocus.Select();

            // HandleLeave flushes any value still being edited in the grid, and Commit then stores
            // the element's values. Both run before base closing, so an open edit is not lost.
            collectionFieldDefinitionControl.HandleLeave();
            DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.Commit();

            base.SyrofenForm_Closing(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Layout settings are saved after the form has closed, pairing with the load in
            // SyrofenForm_Load.
            SaveFormSettings();

            base.SyrofenForm_Closed(sender, e);
        }

        private void supportElementListViewControlDUH_SynchronizationStarted(object sender, EventArgs e)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Synchronization can replace the element's curve, so the grid bindings are reloaded and
        /// the toolbar and chart are recomputed. Unlike RefreshBoundControls, this does not touch
        /// the tab enable state or the notes control.
        /// </summary>
        private void supportElementListViewControlDUH_SynchronizationExecuted(object sender, EventArgs e)
        {
            collectionFieldDefinitionControl.ForceRefreshBindings();
            SetupToolbar();
            RefreshGraph();
        }

        private void supportElementListViewControlDUH_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, afea);
        }

        private void supportElementListViewControlDUH_ToolbarClicked(object sender, EventArgs e)
        {
            // Runs the same commit sequence as closing, so an edit still open in the grid is
            // stored before the list toolbar action works on the element.
            buttonFocus.Select();
            collectionFieldDefinitionControl.HandleLeave();
            DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.Commit();
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // A position of -1 means no element is selected. In that case the whole tab area is
            // disabled.
            tabControlDimensionlessUnitHydrograph.Enabled = DimUHFormModel.ListViewControlModel.UnitHydrographListViewEditorModel.Position > -1;

            // Always set the first page as default when disabled.
            if (!tabControlDimensionlessUnitHydrograph.Enabled)
            {
                // Returns to the curve tab, so the disabled control does not stay on Notes or
                // Library.
                tabControlDimensionlessUnitHydrograph.SelectedIndex = 0;
            }

            // Grid and notes bindings are reloaded before the toolbar and chart, because both of
            // those read the grid's row count.
            collectionFieldDefinitionControl.ForceRefreshBindings();
            notesFieldDefinitionControl.RefreshControls();

            SetupToolbar();
            RefreshGraph();
        }

        #endregion

        #region Clean up Code

        /// <summary>
        /// Disposes the designer component container and then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        #region Initialize
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimensionlessUnitHydrographEditorForm));
            this.splitContainerDimensionlessUnitHydrograph = new System.Windows.Forms.SplitContainer();
            this.supportElementListViewControlDUH = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.buttonFocus = new System.Windows.Forms.Button();
            this.tabControlDimensionlessUnitHydrograph = new System.Windows.Forms.TabControl();
            this.tabPageDUH = new System.Windows.Forms.TabPage();
            this.splitContainerTableGraph = new System.Windows.Forms.SplitContainer();
            this.collectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbar = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.lineChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.splitContainerDimensionlessUnitHydrograph.Panel1.SuspendLayout();
            this.splitContainerDimensionlessUnitHydrograph.Panel2.SuspendLayout();
            this.splitContainerDimensionlessUnitHydrograph.SuspendLayout();
            this.tabControlDimensionlessUnitHydrograph.SuspendLayout();
            this.tabPageDUH.SuspendLayout();
            this.splitContainerTableGraph.Panel1.SuspendLayout();
            this.splitContainerTableGraph.Panel2.SuspendLayout();
            this.splitContainerTableGraph.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerDimensionlessUnitHydrograph
            // 
            resources.ApplyResources(this.splitContainerDimensionlessUnitHydrograph, "splitContainerDimensionlessUnitHydrograph");
            this.splitContainerDimensionlessUnitHydrograph.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerDimensionlessUnitHydrograph.Name = "splitContainerDimensionlessUnitHydrograph";
            // 
            // splitContainerDimensionlessUnitHydrograph.Panel1
            // 
            this.splitContainerDimensionlessUnitHydrograph.Panel1.Controls.Add(this.supportElementListViewControlDUH);
            this.splitContainerDimensionlessUnitHydrograph.Panel1.Controls.Add(this.buttonFocus);
            // 
            // splitContainerDimensionlessUnitHydrograph.Panel2
            // 
            this.splitContainerDimensionlessUnitHydrograph.Panel2.Controls.Add(this.tabControlDimensionlessUnitHydrograph);
            // 
            // supportElementListViewControlDUH
            // 
            this.supportElementListViewControlDUH.CanEditDelegate = null;
            this.supportElementListViewControlDUH.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControlDUH, "supportElementListViewControlDUH");
            this.supportElementListViewControlDUH.SyrofenContainerControlModel = null;
            this.supportElementListViewControlDUH.IsDuplicable = true;
            this.supportElementListViewControlDUH.IsEditable = false;
            this.supportElementListViewControlDUH.IsGraphable = false;
            this.supportElementListViewControlDUH.IsReportable = true;
            this.supportElementListViewControlDUH.IsSynchronizableObject = true;
            this.supportElementListViewControlDUH.Name = "supportElementListViewControlDUH";
            this.supportElementListViewControlDUH.SupportsBatchLibraryImport = false;
            this.supportElementListViewControlDUH.SupportsComputations = false;
            this.supportElementListViewControlDUH.SupportsHelpButton = true;
            this.supportElementListViewControlDUH.SupportsImport = false;
            this.supportElementListViewControlDUH.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.supportElementListViewControlDUH_PositionChanged);
            this.supportElementListViewControlDUH.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlDUH_ToolbarClicked);
            this.supportElementListViewControlDUH.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.supportElementListViewControlDUH_ItemsChanged);
            this.supportElementListViewControlDUH.HelpClicked += new System.EventHandler(this.supportElementListViewControlDUH_HelpClicked);
            this.supportElementListViewControlDUH.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.supportElementListViewControlDUH_FormatChanged);
            this.supportElementListViewControlDUH.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlDUH_SynchronizationExecuted);
            this.supportElementListViewControlDUH.SynchronizationStarted += new System.EventHandler(this.supportElementListViewControlDUH_SynchronizationStarted);
            // 
            // buttonFocus
            // 
            resources.ApplyResources(this.buttonFocus, "buttonFocus");
            this.buttonFocus.Name = "buttonFocus";
            this.buttonFocus.UseVisualStyleBackColor = true;
            // 
            // tabControlDimensionlessUnitHydrograph
            // 
            this.tabControlDimensionlessUnitHydrograph.Controls.Add(this.tabPageDUH);
            this.tabControlDimensionlessUnitHydrograph.Controls.Add(this.tabPageNotes);
            this.tabControlDimensionlessUnitHydrograph.Controls.Add(this.tabPageLibrary);
            resources.ApplyResources(this.tabControlDimensionlessUnitHydrograph, "tabControlDimensionlessUnitHydrograph");
            this.tabControlDimensionlessUnitHydrograph.Name = "tabControlDimensionlessUnitHydrograph";
            this.tabControlDimensionlessUnitHydrograph.SelectedIndex = 0;
            // 
            // tabPageDUH
            // 
            this.tabPageDUH.Controls.Add(this.splitContainerTableGraph);
            resources.ApplyResources(this.tabPageDUH, "tabPageDUH");
            this.tabPageDUH.Name = "tabPageDUH";
            // 
            // splitContainerTableGraph
            // 
            resources.ApplyResources(this.splitContainerTableGraph, "splitContainerTableGraph");
            this.splitContainerTableGraph.Name = "splitContainerTableGraph";
            // 
            // splitContainerTableGraph.Panel1
            // 
            this.splitContainerTableGraph.Panel1.Controls.Add(this.collectionFieldDefinitionControl);
            this.splitContainerTableGraph.Panel1.Controls.Add(this.collectionToolbar);
            // 
            // splitContainerTableGraph.Panel2
            // 
            this.splitContainerTableGraph.Panel2.Controls.Add(this.lineChartControl);
            // 
            // collectionFieldDefinitionControl
            // 
            this.collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControl, "collectionFieldDefinitionControl");
            this.collectionFieldDefinitionControl.Name = "collectionFieldDefinitionControl";
            this.collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.collectionFieldDefinitionControl_ItemsChanged);
            this.collectionFieldDefinitionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControl_PositionChanged);
            // 
            // collectionToolbar
            // 
            this.collectionToolbar.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionToolbar, "collectionToolbar");
            this.collectionToolbar.SyrofenContainerControlModel = null;
            this.collectionToolbar.IsGraphable = false;
            this.collectionToolbar.IsReportable = false;
            this.collectionToolbar.IsTablable = false;
            this.collectionToolbar.Name = "collectionToolbar";
            this.collectionToolbar.DeleteClicked += new System.EventHandler(this.collectionToolbar_DeleteClicked);
            // 
            // lineChartControl
            // 
            this.lineChartControl.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControl, "lineChartControl");
            this.lineChartControl.FactorySettingsStream = null;
            this.lineChartControl.GraphModel = null;
            this.lineChartControl.IsComponentGraph = true;
            this.lineChartControl.IsStepWiseFormat = false;
            this.lineChartControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControl.MergeChart = false;
            this.lineChartControl.Name = "lineChartControl";
            this.lineChartControl.OverrideUserSettings = false;
            this.lineChartControl.SettingsStream = null;
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            // 
            // DimensionlessUnitHydrographEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerDimensionlessUnitHydrograph);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DimensionlessUnitHydrographEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.splitContainerDimensionlessUnitHydrograph.Panel1.ResumeLayout(false);
            this.splitContainerDimensionlessUnitHydrograph.Panel2.ResumeLayout(false);
            this.splitContainerDimensionlessUnitHydrograph.ResumeLayout(false);
            this.tabControlDimensionlessUnitHydrograph.ResumeLayout(false);
            this.tabPageDUH.ResumeLayout(false);
            this.splitContainerTableGraph.Panel1.ResumeLayout(false);
            this.splitContainerTableGraph.Panel2.ResumeLayout(false);
            this.splitContainerTableGraph.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Help
        private void supportElementListViewControlDUH_HelpClicked(object sender, EventArgs e)
        {
            // Opens the same help topic id that InitializeBindings registers with
            // InitializeHelpEx.
            this.HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "60011");
        }
        #endregion
    }
}
