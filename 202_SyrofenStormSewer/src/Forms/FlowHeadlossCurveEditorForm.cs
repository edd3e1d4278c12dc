/*
 * Edits flow-headloss curves: a list of curve elements sits on the left, and on the right a tab
 * control shows the selected curve's point grid with a line chart, a shared library list, and
 * notes. InitializeBindings wires the list view, grid and sort events to handlers that refresh the
 * bound controls, redraw the chart and re-enable the New/Delete toolbar buttons. Selection flows
 * through FlowHeadlossCurveFormEditorModel.Position: it is seeded on Load from the form model's
 * SelectedElementId and written back on every list position change. The AllowRefreshGraph and
 * IsSorting flags are shared between the sort handlers, the grid position handler and UpdateGraph,
 * so the chart is not rebuilt while a sort is in progress. Closing commits pending edits.
 */
using System;

namespace Syrofen.StormSewer.Forms
{
  /// <summary>
  /// Framework form whose Initialize* overrides run the binding, event, visual and text setup;
  /// DisposeEvents undoes the handler wiring.
  /// </summary>
  public class FlowHeadlossCurveEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
  {
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Panel panelMain;
    private System.Windows.Forms.Panel panelRight;
    /// <summary>
    /// Left-hand list of curve elements; its position, format and item events drive the right-hand
    /// side.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControl;
    private System.Windows.Forms.Splitter splitterVertical;
    private System.Windows.Forms.Splitter splitterGenericHorizontal;
    private System.Windows.Forms.ToolBarButton toolBarButtonNew;
    private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
    private System.Windows.Forms.Panel panelCollection;
    private System.Windows.Forms.GroupBox groupBoxCollection;
    private System.Windows.Forms.Panel panelCollectionInner;
    private System.Windows.Forms.Panel panelCollectionBottom;
    /// <summary>
    /// Chart whose GraphModel is rebuilt from the grid's table model on each redraw and is also
    /// handed out for reports through GetGraphImage.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlCollection;
    private System.Windows.Forms.Panel panelCollectionTop;
    private System.Windows.Forms.ToolBar toolBarCollection;
    /// <summary>
    /// Grid of the selected curve's rows; its table model must be a
    /// FlowHeadlossCurveTableEditorModel for UpdateGraphImpl's cast to succeed.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControl;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPageData;
    private System.Windows.Forms.TabPage tabPageLibrary;
    private System.Windows.Forms.TabPage tabPageNotes;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
    private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
    private System.ComponentModel.Container components;

    public FlowHeadlossCurveEditorForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Takes the form model that the FlowHeadlossCurveEditorFormModel property later casts back
    /// from base.FormModel.
    /// </summary>
    public FlowHeadlossCurveEditorForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The Graphics object is created lazily by the Graphics property for string measuring, so
        // it exists only if MeasureString was called; it is nulled so the property would not hand
        // out a disposed object.
        if (m_graphics != null)
        {
          m_graphics.Dispose();
        }
        m_graphics = null;

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowHeadlossCurveEditorForm));
      this.buttonHelp = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.panelMain = new System.Windows.Forms.Panel();
      this.splitterVertical = new System.Windows.Forms.Splitter();
      this.panelRight = new System.Windows.Forms.Panel();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tabPageData = new System.Windows.Forms.TabPage();
      this.panelCollection = new System.Windows.Forms.Panel();
      this.groupBoxCollection = new System.Windows.Forms.GroupBox();
      this.panelCollectionInner = new System.Windows.Forms.Panel();
      this.splitterGenericHorizontal = new System.Windows.Forms.Splitter();
      this.panelCollectionBottom = new System.Windows.Forms.Panel();
      this.lineChartControlCollection = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
      this.panelCollectionTop = new System.Windows.Forms.Panel();
      this.collectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.toolBarCollection = new System.Windows.Forms.ToolBar();
      this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
      this.tabPageLibrary = new System.Windows.Forms.TabPage();
      this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
      this.tabPageNotes = new System.Windows.Forms.TabPage();
      this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
      this.supportElementListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
      this.panelMain.SuspendLayout();
      this.panelRight.SuspendLayout();
      this.tabControl.SuspendLayout();
      this.tabPageData.SuspendLayout();
      this.panelCollection.SuspendLayout();
      this.groupBoxCollection.SuspendLayout();
      this.panelCollectionInner.SuspendLayout();
      this.panelCollectionBottom.SuspendLayout();
      this.panelCollectionTop.SuspendLayout();
      this.tabPageLibrary.SuspendLayout();
      this.tabPageNotes.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Name = "buttonClose";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      // 
      // panelMain
      // 
      resources.ApplyResources(this.panelMain, "panelMain");
      this.panelMain.Controls.Add(this.splitterVertical);
      this.panelMain.Controls.Add(this.panelRight);
      this.panelMain.Controls.Add(this.supportElementListViewControl);
      this.panelMain.Name = "panelMain";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, ((bool)(resources.GetObject("panelMain.ShowHelp"))));
      // 
      // splitterVertical
      // 
      resources.ApplyResources(this.splitterVertical, "splitterVertical");
      this.splitterVertical.Name = "splitterVertical";
      this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
      this.splitterVertical.TabStop = false;
      // 
      // panelRight
      // 
      this.panelRight.Controls.Add(this.tabControl);
      resources.ApplyResources(this.panelRight, "panelRight");
      this.panelRight.Name = "panelRight";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
      // 
      // tabControl
      // 
      this.tabControl.Controls.Add(this.tabPageData);
      this.tabControl.Controls.Add(this.tabPageLibrary);
      this.tabControl.Controls.Add(this.tabPageNotes);
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.helpProviderSyrofenForm.SetShowHelp(this.tabControl, ((bool)(resources.GetObject("tabControl.ShowHelp"))));
      // 
      // tabPageData
      // 
      this.tabPageData.Controls.Add(this.panelCollection);
      resources.ApplyResources(this.tabPageData, "tabPageData");
      this.tabPageData.Name = "tabPageData";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageData, ((bool)(resources.GetObject("tabPageData.ShowHelp"))));
      // 
      // panelCollection
      // 
      this.panelCollection.Controls.Add(this.groupBoxCollection);
      resources.ApplyResources(this.panelCollection, "panelCollection");
      this.panelCollection.Name = "panelCollection";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelCollection, ((bool)(resources.GetObject("panelCollection.ShowHelp"))));
      this.panelCollection.Tag = "0, 112; 400, 304";
      // 
      // groupBoxCollection
      // 
      resources.ApplyResources(this.groupBoxCollection, "groupBoxCollection");
      this.groupBoxCollection.Controls.Add(this.panelCollectionInner);
      this.groupBoxCollection.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBoxCollection.Name = "groupBoxCollection";
      this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxCollection, ((bool)(resources.GetObject("groupBoxCollection.ShowHelp"))));
      this.groupBoxCollection.TabStop = false;
      this.groupBoxCollection.Tag = "384, 288";
      // 
      // panelCollectionInner
      // 
      resources.ApplyResources(this.panelCollectionInner, "panelCollectionInner");
      this.panelCollectionInner.Controls.Add(this.splitterGenericHorizontal);
      this.panelCollectionInner.Controls.Add(this.panelCollectionBottom);
      this.panelCollectionInner.Controls.Add(this.panelCollectionTop);
      this.panelCollectionInner.Name = "panelCollectionInner";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelCollectionInner, ((bool)(resources.GetObject("panelCollectionInner.ShowHelp"))));
      // 
      // splitterGenericHorizontal
      // 
      resources.ApplyResources(this.splitterGenericHorizontal, "splitterGenericHorizontal");
      this.splitterGenericHorizontal.Name = "splitterGenericHorizontal";
      this.helpProviderSyrofenForm.SetShowHelp(this.splitterGenericHorizontal, ((bool)(resources.GetObject("splitterGenericHorizontal.ShowHelp"))));
      this.splitterGenericHorizontal.TabStop = false;
      // 
      // panelCollectionBottom
      // 
      this.panelCollectionBottom.Controls.Add(this.lineChartControlCollection);
      resources.ApplyResources(this.panelCollectionBottom, "panelCollectionBottom");
      this.panelCollectionBottom.Name = "panelCollectionBottom";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelCollectionBottom, ((bool)(resources.GetObject("panelCollectionBottom.ShowHelp"))));
      // 
      // lineChartControlCollection
      // 
      this.lineChartControlCollection.AllowZoomAndScrollAndDrags = true;
      this.lineChartControlCollection.ClearSeriesOnInitialization = false;
      resources.ApplyResources(this.lineChartControlCollection, "lineChartControlCollection");
      this.lineChartControlCollection.FactorySettingsStream = null;
      this.lineChartControlCollection.GraphModel = null;
      this.lineChartControlCollection.IsAddExtraSpaceToAxis = true;
      this.lineChartControlCollection.IsComponentGraph = true;
      this.lineChartControlCollection.IsDetailedLabels = false;
      this.lineChartControlCollection.IsLegendVisible = true;
      this.lineChartControlCollection.IsStepWiseFormat = false;
      this.lineChartControlCollection.IsVerticalAxisAlwaysAboveZero = false;
      this.lineChartControlCollection.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
      this.lineChartControlCollection.MergeChart = false;
      this.lineChartControlCollection.Name = "lineChartControlCollection";
      this.lineChartControlCollection.OverrideUserSettings = false;
      this.lineChartControlCollection.SettingsStream = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlCollection, ((bool)(resources.GetObject("lineChartControlCollection.ShowHelp"))));
      // 
      // panelCollectionTop
      // 
      this.panelCollectionTop.Controls.Add(this.collectionFieldDefinitionControl);
      this.panelCollectionTop.Controls.Add(this.toolBarCollection);
      resources.ApplyResources(this.panelCollectionTop, "panelCollectionTop");
      this.panelCollectionTop.Name = "panelCollectionTop";
      this.helpProviderSyrofenForm.SetShowHelp(this.panelCollectionTop, ((bool)(resources.GetObject("panelCollectionTop.ShowHelp"))));
      // 
      // collectionFieldDefinitionControl
      // 
      this.collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
      this.collectionFieldDefinitionControl.Cursor = System.Windows.Forms.Cursors.Default;
      resources.ApplyResources(this.collectionFieldDefinitionControl, "collectionFieldDefinitionControl");
      this.collectionFieldDefinitionControl.Name = "collectionFieldDefinitionControl";
      this.collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
      this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControl, ((bool)(resources.GetObject("collectionFieldDefinitionControl.ShowHelp"))));
      // 
      // toolBarCollection
      // 
      resources.ApplyResources(this.toolBarCollection, "toolBarCollection");
      this.toolBarCollection.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
      this.toolBarCollection.Divider = false;
      this.toolBarCollection.Name = "toolBarCollection";
      this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCollection, ((bool)(resources.GetObject("toolBarCollection.ShowHelp"))));
      this.toolBarCollection.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarCollection_ButtonClick);
      // 
      // toolBarButtonNew
      // 
      this.toolBarButtonNew.Name = "toolBarButtonNew";
      this.toolBarButtonNew.Tag = "New";
      resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
      // 
      // toolBarButtonDelete
      // 
      this.toolBarButtonDelete.Name = "toolBarButtonDelete";
      this.toolBarButtonDelete.Tag = "Delete";
      resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
      // 
      // tabPageLibrary
      // 
      this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
      resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
      this.tabPageLibrary.Name = "tabPageLibrary";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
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
      this.listViewControlLibrary.Position = -1;
      this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
      // 
      // tabPageNotes
      // 
      this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
      resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
      this.tabPageNotes.Name = "tabPageNotes";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
      // 
      // notesFieldDefinitionControlNotes
      // 
      resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
      this.notesFieldDefinitionControlNotes.FieldDefinition = null;
      this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
      this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
      this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
      // 
      // supportElementListViewControl
      // 
      this.supportElementListViewControl.CanEditDelegate = null;
      this.supportElementListViewControl.ClearContextMenu = true;
      resources.ApplyResources(this.supportElementListViewControl, "supportElementListViewControl");
      this.supportElementListViewControl.SyrofenContainerControlModel = null;
      this.supportElementListViewControl.IsDuplicable = true;
      this.supportElementListViewControl.IsEditable = true;
      this.supportElementListViewControl.IsGraphable = false;
      this.supportElementListViewControl.IsReportable = true;
      this.supportElementListViewControl.IsSynchronizableObject = true;
      this.supportElementListViewControl.Name = "supportElementListViewControl";
      this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControl, ((bool)(resources.GetObject("supportElementListViewControl.ShowHelp"))));
      this.supportElementListViewControl.SupportsBatchLibraryImport = false;
      this.supportElementListViewControl.SupportsComputations = false;
      this.supportElementListViewControl.SupportsHelpButton = false;
      this.supportElementListViewControl.SupportsImport = false;
      this.supportElementListViewControl.ToolbarClicked += new System.EventHandler(this.supportElementListViewControl_ToolbarClicked);
      this.supportElementListViewControl.SynchronizationStarted += new System.EventHandler(this.supportElementListViewControl_SynchronizationStarted);
      this.supportElementListViewControl.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControl_SynchronizationExecuted);
      // 
      // FlowHeadlossCurveEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.panelMain);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonClose);
      this.Name = "FlowHeadlossCurveEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.panelMain.ResumeLayout(false);
      this.panelRight.ResumeLayout(false);
      this.tabControl.ResumeLayout(false);
      this.tabPageData.ResumeLayout(false);
      this.panelCollection.ResumeLayout(false);
      this.groupBoxCollection.ResumeLayout(false);
      this.panelCollectionInner.ResumeLayout(false);
      this.panelCollectionBottom.ResumeLayout(false);
      this.panelCollectionTop.ResumeLayout(false);
      this.panelCollectionTop.PerformLayout();
      this.tabPageLibrary.ResumeLayout(false);
      this.tabPageNotes.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    protected override void InitializeBindings()
    {
      base.InitializeBindings();

      // Add event handlers
      supportElementListViewControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(EditorModel_PositionChanged);
      supportElementListViewControl.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(EditorModel_FormatChanged);
      supportElementListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(EditorModel_ItemsChanged);

      // The list view model measures text through this form's cached Graphics, so the delegate is
      // assigned before the model is loaded into the control.
      FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel.MeasureStringDelegate = MeasureString;
      supportElementListViewControl.LoadUserControl(FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel);
      // Reports ask for the chart through this delegate; it returns null while no curve is
      // selected, because UpdateGraphImpl clears GraphModel for position -1.
      FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel.GraphImageDelegate = GetGraphImage;

      // The collection domain field definition field must be set and added to the domain element editor (done by bound table
      // field definition control) before the notes field definition control binding takes place.
      collectionFieldDefinitionControl.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)FlowHeadlossCurveFormEditorModel.BindingFieldDefinitionNamed("GenericFlowHeadlossCurve");

      //WARNING:See comments above
      collectionFieldDefinitionControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(collectionFieldDefinitionControl_ItemsChanged);
      collectionFieldDefinitionControl.FlexGridControl.Enter += new EventHandler(FlexGridControl_Enter);
      collectionFieldDefinitionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(collectionFieldDefinitionControl_PositionChanged);
      ((Syrofen.Framework.Adapting.ISelectableTableEditorModel)collectionFieldDefinitionControl.CollectionTableModel).BeforeSortAndFilter += new EventHandler(BeforeSortAndFilter);
      ((Syrofen.Framework.Adapting.ISelectableTableEditorModel)collectionFieldDefinitionControl.CollectionTableModel).AfterSortAndFilter += new EventHandler(AfterSortAndFilter);

      // With no curve elements there is no row to draw, so the chart is left empty.
      if (FlowHeadlossCurveFormEditorModel.Count > 0)
      {
        UpdateGraph();
      }

      notesFieldDefinitionControlNotes.FieldDefinition = FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel.FlowHeadlossCurveListViewEditorModel.BindingFieldDefinitionNamed("Notes");

      // There is only one listviewcontrollibrary control that all the editor forms share.  When we switch editors, we need
      // to change the model that it is tied to.  For example, inlet control library needs to show a different library than
      // outlet control.
      listViewControlLibrary.ListViewModel = FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel.FlowHeadlossCurveListViewEditorModel.SynchronizationDetails;
      // Rebinds the shared library list to this editor's synchronization details after its model
      // was replaced on the line above.
      listViewControlLibrary.BindToListViewModel();

      // Delete needs both a selected curve and at least one grid row; for example Position 0 with
      // an empty grid enables New but not Delete.
      toolBarButtonDelete.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1) && (collectionFieldDefinitionControl.Count > 0);

      toolBarButtonNew.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1);

      // Call Initialize Help Base
      InitializeHelpEx(buttonHelp, "45009");
    }

    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      buttonClose.Click += new EventHandler(buttonClose_Click);
    }

    protected override void DisposeEvents()
    {
      base.DisposeEvents();

      // Removing a freshly created delegate works because C# delegate equality compares target and
      // method, so these lines detach the handlers added in InitializeBindings.
      supportElementListViewControl.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(EditorModel_PositionChanged);
      supportElementListViewControl.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(EditorModel_FormatChanged);
      supportElementListViewControl.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(EditorModel_ItemsChanged);

      // Guards against the grid or its table model being gone at teardown, where the list view
      // control is assumed present.
      if (collectionFieldDefinitionControl != null)
      {
        collectionFieldDefinitionControl.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(collectionFieldDefinitionControl_ItemsChanged);
        collectionFieldDefinitionControl.FlexGridControl.Enter -= new EventHandler(FlexGridControl_Enter);
        collectionFieldDefinitionControl.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(collectionFieldDefinitionControl_PositionChanged);

        if(collectionFieldDefinitionControl.CollectionTableModel != null)
        {
          ((Syrofen.Framework.Adapting.ISelectableTableEditorModel)collectionFieldDefinitionControl.CollectionTableModel).BeforeSortAndFilter -= new EventHandler(BeforeSortAndFilter);
          ((Syrofen.Framework.Adapting.ISelectableTableEditorModel)collectionFieldDefinitionControl.CollectionTableModel).AfterSortAndFilter -= new EventHandler(AfterSortAndFilter);
        }
      }
 
      buttonClose.Click -= new EventHandler(buttonClose_Click);
    }

    protected override void InitializeVisually()
    {
      base.InitializeVisually();

      this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["gpvcurve"];
      // The toolbar images are looked up by index, so the add order here fixes New at 0 and Delete
      // at 1.
      System.Windows.Forms.ImageList imagelist = new System.Windows.Forms.ImageList();
      imagelist.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
      imagelist.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);

      toolBarCollection.ImageList = imagelist;

      toolBarButtonNew.ImageIndex = 0;
      toolBarButtonDelete.ImageIndex = 1;
    }

    protected override void InitializeText()
    {
      base.InitializeText();

      // The window title is keyed by the form's Name, which is set to the class name in
      // InitializeComponent.
      this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
      tabPageData.Text = Syrofen.Support.Support.TextManager.Current["tabpagedata"];
      tabPageLibrary.Text = Syrofen.Support.Support.TextManager.Current["tabPageLibrary"];
      tabPageNotes.Text = Syrofen.Support.Support.TextManager.Current["tabPageNotes"];
      buttonClose.Text = Syrofen.Support.Support.TextManager.Current["buttonClose"];
      buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];

      toolBarButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipNew"];
      toolBarButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipDelete"];

      groupBoxCollection.Text = Syrofen.Support.Support.TextManager.Current["groupBoxCollectionLabel"];
    }

    /// <summary>
    /// Central refresh used by most handlers below; it only repaints the grid and notes from their
    /// bound models and never touches the chart.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      collectionFieldDefinitionControl.RefeshControls();
      notesFieldDefinitionControlNotes.RefreshControls();
    }

    /// <summary>
    /// Delegate method requesting image to display in report window.
    /// </summary>
    private object GetGraphImage()
    {
      return lineChartControlCollection.GraphModel;
    }

    /// <summary>
    /// Updates the graph with the curve data from the table.
    /// </summary>
    private void UpdateGraph()
    {
      // Skips chart rebuilds while a sort or filter is running; IsSorting is cleared only by the
      // grid's next position change.
      if (IsSorting) return;
      UpdateGraphImpl(FlowHeadlossCurveFormEditorModel.Position);
    }

    private void UpdateGraphImpl(int position)
    {
      if (this.IsSorting)
      {
        return;
      }

      // Position -1 means no curve is selected, so the old model is dropped and leftover series
      // are removed from the chart.
      if (position == -1)
      {
        lineChartControlCollection.GraphModel = null;
        lineChartControlCollection.Refresh();
        lineChartControlCollection.Chart.Series.Clear();
        return;
      }

      try
      {
        // Layout is suspended so replacing the model and restyling the chart cause one layout
        // pass; the finally block resumes it even if the cast below throws InvalidCastException.
        panelCollectionBottom.SuspendLayout();
        panelCollection.SuspendLayout();

        // New chart framework
        lineChartControlCollection.GraphModel =
          ((Syrofen.StormSewer.EditorModel.Collections.FlowHeadlossCurveTableEditorModel)collectionFieldDefinitionControl.CollectionTableModel).GraphModel();

        lineChartControlCollection.Refresh();

        lineChartControlCollection.Chart.BackColor = System.Drawing.Color.White;

        // Hides the legend after each rebuild, overriding the IsLegendVisible setting made at
        // construction.
        lineChartControlCollection.Chart.Legend.Visible = false;
      }
      finally
      {
        panelCollectionBottom.ResumeLayout();
        panelCollection.ResumeLayout();
      }
    }

    #region member variables

    private Syrofen.StormSewer.Application.FlowHeadlossCurveEditorFormModel FlowHeadlossCurveEditorFormModel
    {
      get { return (Syrofen.StormSewer.Application.FlowHeadlossCurveEditorFormModel)base.FormModel; }
    }

    private Syrofen.StormSewer.EditorModel.FlowHeadlossCurveFormEditorModel FlowHeadlossCurveFormEditorModel
    {
      get { return FlowHeadlossCurveEditorFormModel.FlowHeadlossCurveListViewControlModel.FlowHeadlossCurveListViewEditorModel; }
    }

    /// <summary>
    /// Re-entrancy guard for the grid's position handler; while true, position changes do not
    /// refresh the toolbar or chart.
    /// </summary>
    private bool m_AllowRefreshGraph;
    private bool AllowRefreshGraph
    {
      get { return m_AllowRefreshGraph; }
      set { m_AllowRefreshGraph = value; }
    }

    private bool m_IsSorting;
    private bool IsSorting
    {
      get { return m_IsSorting; }
      set { m_IsSorting = value; }
    }

    private System.Drawing.Graphics m_graphics;
    private System.Drawing.Graphics Graphics
    {
      get
      {
        // Created once on first use and reused for every measurement until Dispose releases it.
        if (m_graphics == null) 
        {
          m_graphics = CreateGraphics();
        }
        return m_graphics;
      }
    }
    #endregion
    #region "Event handlers

    protected override void SyrofenForm_Load(object sender, System.EventArgs e)
    {
      base.SyrofenForm_Load(sender, e);

      // Restores the selection from the stored element ID; EditorModel_PositionChanged writes the
      // ID back, so the choice survives reopening the form.
      FlowHeadlossCurveFormEditorModel.Position = FlowHeadlossCurveFormEditorModel.InitializePositionFromID(FlowHeadlossCurveEditorFormModel.SelectedElementId);
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
      // Commits before closing so edits still held by the editor model are saved; the button's
      // Cancel DialogResult does not skip this handler.
      FlowHeadlossCurveFormEditorModel.Commit();
      Close();
    }

    private void collectionFieldDefinitionControl_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
    {
      // Runs only when not already inside this handler and not sorting; setting the flag first
      // stops position changes raised by HandleLeave or UpdateGraph from re-entering.
      if (!AllowRefreshGraph && !IsSorting)
      {
        AllowRefreshGraph = true;
        this.collectionFieldDefinitionControl.HandleLeave();

        toolBarButtonDelete.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1) && (collectionFieldDefinitionControl.Count > 0);
        toolBarButtonNew.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1);

        UpdateGraph();

        AllowRefreshGraph = false;
      }

      // A sort's position change is swallowed by the check above and ends the sort state here, so
      // the next change redraws normally.
      if (IsSorting)
      {
        IsSorting = false;
      }
    }

    private void toolBarCollection_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      // Dispatches on the Tag strings set on the two toolbar buttons rather than on the button
      // objects.
      switch (e.Button.Tag.ToString())
      {
        case "New":
          // Ordered collection models that permit insertion get a row inserted at the current
          // place through InsertNew; all others, including ordered models with AllowInsert false,
          // append through AddNew.
          if (collectionFieldDefinitionControl.CollectionTableModel is Syrofen.Framework.Adapting.IOrderedEditorModel && collectionFieldDefinitionControl.CollectionTableModel is Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase)
          {
            if (((Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase)collectionFieldDefinitionControl.CollectionTableModel).AllowInsert)
            {
              ((Syrofen.Framework.Adapting.IOrderedEditorModel)collectionFieldDefinitionControl.CollectionTableModel).InsertNew();
              break;
            }

            collectionFieldDefinitionControl.CollectionTableModel.AddNew();
          }
          else
          {
            collectionFieldDefinitionControl.CollectionTableModel.AddNew();
          }

          break;
        case "Delete":
          // Deletes the rows selected in the grid, not the whole curve element.
          collectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
          break;
      }
    }

    private void supportElementListViewControl_ReportClicked(object sender, EventArgs e)
    {
      FlowHeadlossCurveFormEditorModel.Commit();
    }

    private void collectionFieldDefinitionControl_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
    {
      // Only modifications redraw the chart; other change types leave it as it is.
      if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsModified)
      {
        UpdateGraph();
      }
    }

    private void FlexGridControl_Enter(object sender, EventArgs e)
    {
      // Refreshes the bound controls whenever the grid gains focus so it shows current values
      // before editing.
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// AllowRefreshGraph is set true here and reset in AfterSortAndFilter, so during a sort
    /// collectionFieldDefinitionControl_PositionChanged does no refresh until that flag is false
    /// again.
    /// </summary>
    private void BeforeSortAndFilter(object sender, EventArgs e)
    {
      // Raises both flags before the sort moves rows, so the grid's position handler neither
      // refreshes nor redraws for the reorder.
      AllowRefreshGraph = true;
      IsSorting = true;
      this.collectionFieldDefinitionControl.HandleLeave();

      // Required so the primary key points to the correct values
      FlowHeadlossCurveFormEditorModel.Commit();
    }

    /// <summary>
    /// Repaints the grid after the sort and re-enables position-driven refreshes; IsSorting stays
    /// set until the next grid position change clears it.
    /// </summary>
    private void AfterSortAndFilter(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);

      collectionFieldDefinitionControl.FlexGridControl.FullRefresh();

      AllowRefreshGraph = false;
    }

    private void EditorModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
    {
      // A new curve selection refreshes the grid and notes before the chart is rebuilt from the
      // grid's table model.
      RefreshBoundControls(this, EventArgs.Empty);
      UpdateGraph();

      toolBarButtonDelete.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1) && (collectionFieldDefinitionControl.Count > 0);
      toolBarButtonNew.Enabled = (FlowHeadlossCurveFormEditorModel.Position > -1);
      
      // Stores the current element so the selection can be restored by SyrofenForm_Load.
      FlowHeadlossCurveEditorFormModel.SelectedElementId = FlowHeadlossCurveFormEditorModel.ElementId;
    }

    private void EditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
      UpdateGraph();
    }

    private void EditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
    {
      // Same rule as the grid's ItemsChanged handler: only modifications trigger a refresh and
      // redraw.
      if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsModified)
      {
        RefreshBoundControls(this, EventArgs.Empty);
        UpdateGraph();
      }
    }

    /// <summary>
    /// Delegate method used for computing the size of a string.
    /// </summary>
    private System.Drawing.SizeF MeasureString(string astring, System.Drawing.Font font)
    {
      // Uses the lazily created form Graphics, so measurements follow this form's device context.
      return this.Graphics.MeasureString(astring, font);
    }

    private void supportElementListViewControl_ToolbarClicked(object sender, System.EventArgs e)
    {
      // Set the focus to another control so the world will know about it
      buttonClose.Focus();
      // Focus and selection both move to the close button so any control holding an edit loses
      // focus before the list view acts.
      buttonClose.Select();
    }

    private void supportElementListViewControl_SynchronizationStarted(object sender, System.EventArgs e)
    {
      // We'll shoot things off and select another form so data being bound will know about it.
      buttonClose.Select();
      // Moves focus off the grid and lets it finish its pending edit before synchronization
      // starts.
      collectionFieldDefinitionControl.HandleLeave();
    }

    /// <summary>
    /// Finish any synchronizations tagged for this form that were made to the database.  This
    /// needs to happen after the elements are shifted in the database.
    /// </summary>
    private void supportElementListViewControl_SynchronizationExecuted(object sender, System.EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);

      // After a synchronization the grid's bindings are rebuilt in addition to the plain refresh
      // above.
      collectionFieldDefinitionControl.ForceRefreshBindings();
    }

    #endregion
  }
}
