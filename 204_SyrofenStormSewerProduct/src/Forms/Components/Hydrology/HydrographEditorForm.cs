/*
 * Edits a list of hydrographs. A list view picks a record, and the right side shows that record's
 * tag, time, increment, source and notes fields, a grid of its points and a line chart drawn from
 * that grid. Every field control binds to a field definition looked up by name on one editor model
 * reached through the form model, and RefreshBoundControls reads them again when the list
 * position, items or format change. The SuppressRefresh flag is shared by the paste handlers and
 * the increment dialog, so refreshes are skipped during bulk changes. The construct and
 * change-increment actions set the position to -1 while their modal dialog is open and restore it
 * afterwards.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
   public class HydrographEditorForm : SyrofenForm
   {
      /// <summary>
      /// Backing field for SuppressRefresh; while it is true, RefreshBoundControls and RefreshGraph
      /// return at once.
      /// </summary>
      bool m_boolSuppressRefresh;

      private System.ComponentModel.IContainer components;
      private SplitContainer splitContainerOuter;
      private SupportElementListViewControl hydrographListViewControl;
      private SplitContainer splitContainerRight;
      private LineChartControl lineChartControlHydrograph;
      private FieldDefinitionControl fieldDefinitionControlStartTime;
      private FieldDefinitionControl fieldDefinitionControlEndTime;
      private FieldDefinitionControl fieldDefinitionControlIncrement;
      private FieldDefinitionControl fieldDefinitionControlTag;
      private Button buttonFocus;
      private CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrograph;
      private TabControl tabControlHydrographs;
      private TabPage tabPageHydrographs;
      private TabPage tabPageNotes;
      private NotesFieldDefinitionControl notesFieldDefinitionControl;
      private FieldDefinitionControl fieldDefinitionControlSource;
      private Button buttonConstruct;

      public HydrographEditorForm(SyrofenFormModel formModel)
         : base(formModel)
      {
         InitializeComponent();
      }

      /// <summary>
      /// Uses an as cast, so a form model of another type gives null here, and every member that
      /// dereferences it throws NullReferenceException.
      /// </summary>
      private HydrographEditorFormModel HydrographEditorFormModel
      {
         get { return FormModel as HydrographEditorFormModel; }
      }

      bool SuppressRefresh
      {
         get { return m_boolSuppressRefresh; }
         set { m_boolSuppressRefresh = value; }
      }

      #region Overrides

      /// <summary>
      /// Binds each control to a field definition fetched by name from the editor model, then does
      /// one full refresh. The three time fields share the same extra edit command, the same
      /// ValueSet handler and the same read-only rule.
      /// </summary>
      protected override void InitializeBindings()
      {
         // Same help topic id that hydrographListViewControl_HelpClicked opens.
         InitializeHelpEx(this, "60009");
        
         hydrographListViewControl.LoadUserControl(HydrographEditorFormModel.HydrographListViewControlModel, NewContextMenu());

         // The explicit cast throws InvalidCastException if the definition named
         // HydrographCollection is not a CollectionDomainFieldDefinition.
         collectionFieldDefinitionControlHydrograph.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.FieldDefinitionNamed("HydrographCollection");

         //Hydrograph Editor
         fieldDefinitionControlTag.FieldDefinition = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Hydrographs_Tag");

         IBindingFieldDefinition fd = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Hydrographs_StartTime");
         // Clicking this field's extra edit button runs HandleChangeHydrographIncrement;
         // RefreshBoundControls enables the button only while a record is selected.
         fd.ExtraEditCommands.Add(new CommandItem(string.Empty, new SimpleCommand(new CommandDelegate(HandleChangeHydrographIncrement))));
         fieldDefinitionControlStartTime.FieldDefinition = fd;
         ((FieldDefinitionBase)(object)fieldDefinitionControlStartTime.FieldDefinition).ValueSet += new EventHandler(HydrographEditorForm_ValueSet);
         // GetTimeReadOnly makes the field read-only whenever the editor position is -1.
         fieldDefinitionControlStartTime.ReadOnlyDelegate = new ReadOnlyDelegate(GetTimeReadOnly);

         fd = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Hydrographs_Increment");
         fd.ExtraEditCommands.Add(new CommandItem(string.Empty, new SimpleCommand(new CommandDelegate(HandleChangeHydrographIncrement))));
         fieldDefinitionControlIncrement.FieldDefinition = fd;

         ((FieldDefinitionBase)(object)fieldDefinitionControlIncrement.FieldDefinition).ValueSet += new EventHandler(HydrographEditorForm_ValueSet);
         fieldDefinitionControlIncrement.ReadOnlyDelegate = new ReadOnlyDelegate(GetTimeReadOnly);

         fd = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Hydrographs_EndTime");
         fd.ExtraEditCommands.Add(new CommandItem(string.Empty, new SimpleCommand(new CommandDelegate(HandleChangeHydrographIncrement))));
         fieldDefinitionControlEndTime.FieldDefinition = fd;

         ((FieldDefinitionBase)(object)fieldDefinitionControlEndTime.FieldDefinition).ValueSet += new EventHandler(HydrographEditorForm_ValueSet);
         fieldDefinitionControlEndTime.ReadOnlyDelegate = new ReadOnlyDelegate(GetTimeReadOnly);

         fieldDefinitionControlSource.FieldDefinition = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Hydrographs_SourceScenarioID");

         // Notes Tab
         notesFieldDefinitionControl.FieldDefinition = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.BindingFieldDefinitionNamed("Notes");

         // Runs once at load so the enabled states, grid and chart match the editor position
         // before any event arrives.
         RefreshBoundControls(this, EventArgs.Empty);
      }

      protected override void InitializeEvents()
      {
         // These two events bracket a paste into the grid: BeforePaste raises SuppressRefresh so
         // the changed rows do not each trigger a refresh, and AfterPaste clears it and redraws
         // once.
         collectionFieldDefinitionControlHydrograph.FlexGridControl.BeforePaste += new EventHandler(Hydrograph_BeforePaste);
         collectionFieldDefinitionControlHydrograph.FlexGridControl.AfterPaste += new EventHandler(Hydrograph_AfterPaste);
      }

      protected override void DisposeEvents()
      {
         // Removing a newly built delegate detaches the handler added earlier, because delegate
         // equality compares target and method.
         collectionFieldDefinitionControlHydrograph.FlexGridControl.BeforePaste -= new EventHandler(Hydrograph_BeforePaste);
         collectionFieldDefinitionControlHydrograph.FlexGridControl.AfterPaste -= new EventHandler(Hydrograph_AfterPaste);
      }

      protected override void InitializeText()
      {
         Text = TextManager.Current[Name];
         tabPageHydrographs.Text = TextManager.Current["tabPageHydrographs"];
         tabPageNotes.Text = TextManager.Current["tabPageNotes"];
      }

      protected override void InitializeVisually()
      {
         Icon = (System.Drawing.Icon)GraphicResourceManager.Current["hydrograph"];
      }
      #endregion

      /// <summary>
      /// Builds a new graph model from the grid's collection table model on each call, then
      /// restyles the chart after Refresh. Callers must refresh the grid bindings first so the
      /// graph reflects current rows.
      /// </summary>
      private void RefreshGraph()
      {
         if (SuppressRefresh)
            return;

         lineChartControlHydrograph.GraphModel = ((CollectionElementTableEditorModelBase)(object)(collectionFieldDefinitionControlHydrograph.CollectionTableModel)).GraphModel();
         lineChartControlHydrograph.Refresh();

         // The styling is applied after every Refresh, and the legend is hidden even though the
         // designer sets IsLegendVisible to true.
         lineChartControlHydrograph.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
         lineChartControlHydrograph.Chart.Legend.Visible = false;
         lineChartControlHydrograph.Chart.Panel.Color = System.Drawing.Color.White;
         lineChartControlHydrograph.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
         lineChartControlHydrograph.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
      }

      /// <summary>
      /// Returns a new menu on each call; both items use the same handlers as the context menu
      /// built in hydrographListViewControl_ComputeMenuRequested.
      /// </summary>
      private ToolStripDropDownMenu NewContextMenu()
      {
         ToolStripDropDownMenu fileMenu = new ToolStripDropDownMenu();
         fileMenu.Items.Add(new ToolStripMenuItem(TextManager.Current["Hyg_New"], null, NewHydrograph_Click));
         fileMenu.Items.Add(new ToolStripMenuItem(TextManager.Current["Hyg_Construct"], null, ConstructHydrograph_Click));

         return fileMenu;
      }

      #region Event Handlers, Overrides 

      private void NewHydrograph_Click(object sender, EventArgs e)
      {
         hydrographListViewControl.ListViewControl.ListViewModel.AddNew();
      }

      /// <summary>
      /// Adds a record, then opens the construct dialog for it. The AddNew result is kept as the
      /// position to return to. For example, if AddNew returns 3, the position is -1 while the
      /// dialog is open. On Cancel, position 3 is selected again and deleted. Otherwise the finally
      /// block sets position 3.
      /// </summary>
      private void ConstructHydrograph_Click(object sender, EventArgs e)
      {
         int oldSelection = hydrographListViewControl.ListViewControl.ListViewModel.AddNew();

         // Read before Position is set to -1 below.
         int hydrographElementId = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.ElementId;

         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.EndEdit();
         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position = -1;

         bool cancelEdits = false;

         try
         {
            ConstructHydrographEditorFormModel editorModel = HydrographEditorFormModel.NewConstructHydrographEditorFormModel(hydrographElementId);
            ConstructHydrographEditorForm editor = new ConstructHydrographEditorForm(editorModel);

            // Cancel discards the record that AddNew just created.
            if (FormLibrary.ShowDialog(editor, this, true) == DialogResult.Cancel)
            {
               hydrographListViewControl.ListViewControl.ListViewModel.Position = oldSelection;
               hydrographListViewControl.ListViewControl.DeleteSelectedItems();

               cancelEdits = true;
            }
         }
         finally
         {
            // Also runs when building or showing the dialog throws. It is skipped after Cancel
            // because that record is already deleted.
            if (!cancelEdits)
               hydrographListViewControl.ListViewControl.ListViewModel.Position = oldSelection;
         }
      }

      /// <summary>
      /// A position above -1 means a record is selected. With no selection, the tab control is
      /// disabled and reset to the first tab, and the three extra edit buttons are disabled.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         if (SuppressRefresh)
            return;

         tabControlHydrographs.Enabled = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position > -1;
         if(!tabControlHydrographs.Enabled)
            tabControlHydrographs.SelectedIndex = 0;

         fieldDefinitionControlTag.RefreshControls();

         fieldDefinitionControlEndTime.RefreshControls();
         fieldDefinitionControlEndTime.ExtraEditButton.Enabled = (HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position > -1);

         fieldDefinitionControlIncrement.RefreshControls();
         fieldDefinitionControlIncrement.ExtraEditButton.Enabled = (HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position > -1);

         fieldDefinitionControlStartTime.RefreshControls();
         fieldDefinitionControlStartTime.ExtraEditButton.Enabled = (HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position > -1);

         fieldDefinitionControlSource.RefreshControls();

         notesFieldDefinitionControl.RefreshControls();

         // Grid bindings are forced before RefreshGraph, because the graph model is taken from the
         // grid's table model.
         collectionFieldDefinitionControlHydrograph.ForceRefreshBindings();

         RefreshGraph();
      }

      private void hydrographListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Only ItemsModified triggers a refresh; other change types are ignored here.
      /// </summary>
      private void hydrographListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (e.ItemChangeType == ItemChangeType.ItemsModified)
            RefreshBoundControls(this, EventArgs.Empty);
      }

      private void hydrographListViewControl_FormatChanged(object aobject, FormatChangeEventArgs afea)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Attached to ValueSet on the three time fields; its body is empty, so setting those values
      /// triggers nothing in this form.
      /// </summary>
      private void HydrographEditorForm_ValueSet(object sender, EventArgs e)
      {

      }

      /// <summary>
      /// Form settings are loaded before the base load handler runs.
      /// </summary>
      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         LoadFormSettings();
         base.SyrofenForm_Load(sender, e);
      }

      /// <summary>
      /// Saves settings, moves focus onto the form, lets the grid finish its edit through
      /// HandleLeave, and commits the list model before base cleanup.
      /// </summary>
      protected override void SyrofenForm_Closed(object sender, EventArgs e)
      {
         SaveFormSettings();

         Select();

         collectionFieldDefinitionControlHydrograph.HandleLeave();

         hydrographListViewControl.ListViewControl.ListViewModel.Commit();
         base.SyrofenForm_Closed(sender, e);
      }

      /// <summary>
      /// Stores the list position, finishes any grid edit and sets SuppressRefresh before moving
      /// the position to -1 for the dialog. While the flag is set, the refresh triggered by
      /// PositionChanged returns early, so the forced binding refresh and RefreshBoundControls at
      /// the end catch up once. The finally block restores the position and clears the flag even if
      /// the dialog throws. Example: position 2 goes to -1 during the dialog and back to 2
      /// afterwards.
      /// </summary>
      private void HandleChangeHydrographIncrement()
      {
         int oldPosition = hydrographListViewControl.ListViewControl.ListViewModel.Position;
         SyrofenFormModel changeIncrementFormModel = HydrographEditorFormModel.NewChangeIncrementFormModel();
         HydrographChangeIncrementEditorForm changeIncrementEditorForm = new HydrographChangeIncrementEditorForm(changeIncrementFormModel);

         collectionFieldDefinitionControlHydrograph.HandleLeave();

         SuppressRefresh = true;
         try
         {
            hydrographListViewControl.ListViewControl.ListViewModel.Position = -1;
            FormLibrary.ShowDialog(changeIncrementEditorForm, this, true);
         }
         finally
         {
            hydrographListViewControl.ListViewControl.ListViewModel.Position = oldPosition;
            SuppressRefresh = false;
         }

         collectionFieldDefinitionControlHydrograph.ForceRefreshBindings();
         RefreshBoundControls(this, EventArgs.Empty);
      }

      /// <summary>
      /// Both arguments are ignored; the result depends only on whether the editor position is -1.
      /// </summary>
      bool GetTimeReadOnly(IFieldDefinition fd, int id)
      {
         return (HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position == -1);
      }

      /// <summary>
      /// Moves focus to buttonFocus so the grid loses focus, then finishes its edit and commits the
      /// editor model.
      /// </summary>
      private void hydrographListViewControl_ToolbarClicked(object sender, EventArgs e)
      {
         buttonFocus.Select();
         collectionFieldDefinitionControlHydrograph.HandleLeave();
         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Commit();
      }

      /// <summary>
      /// Same focus, HandleLeave and Commit sequence as a toolbar click, done before the base
      /// closing logic.
      /// </summary>
      protected override void SyrofenForm_Closing (object sender, System.ComponentModel.CancelEventArgs e)
      {
         buttonFocus.Select();
         collectionFieldDefinitionControlHydrograph.HandleLeave();
         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Commit();

         base.SyrofenForm_Closing(sender, e);
      }

      private void hydrographListViewControl_HelpClicked(object sender, EventArgs e)
      {
         HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60009");
      }

      /// <summary>
      /// SuppressRefresh stays set until Hydrograph_AfterPaste clears it.
      /// </summary>
      private void Hydrograph_BeforePaste(object sender, EventArgs e)
      {
         SuppressRefresh = true;
         Cursor = System.Windows.Forms.Cursors.WaitCursor;
      }

      /// <summary>
      /// Redraws only the chart, not the other bound controls.
      /// </summary>
      private void Hydrograph_AfterPaste(object sender, EventArgs e)
      {
         Cursor = System.Windows.Forms.Cursors.Default;

         SuppressRefresh = false;
         RefreshGraph();
      }

      private void collectionFieldDefinitionControlHydrograph_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (e.ItemChangeType == ItemChangeType.ItemsModified)
            RefreshBoundControls(this, e);
      }

      /// <summary>
      /// Unlike the menu path, this builds into the selected record and creates none. The grid edit
      /// is committed and the element id and position are stored before the position is cleared.
      /// The stored position is restored after the dialog whatever its result, for example 2 to -1
      /// to 2.
      /// </summary>
      private void buttonConstruct_Click(object sender, EventArgs e)
      {
         collectionFieldDefinitionControlHydrograph.HandleLeave();
         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Commit();

         int hydrographElementId = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.ElementId;
         int oldSelection = HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position;

         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.EndEdit();
         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position = -1;

         ConstructHydrographEditorFormModel editorModel = HydrographEditorFormModel.NewConstructHydrographEditorFormModel(hydrographElementId);
         ConstructHydrographEditorForm editor = new ConstructHydrographEditorForm(editorModel);
         FormLibrary.ShowDialog(editor, this, true);

         HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Position = oldSelection;
      }

      /// <summary>
      /// Returns an empty array for any graph request.
      /// </summary>
      private object[] hydrographListViewControl_GraphClicked(object aobject, EventArgs e)
      {
         return new object[] { };
      }

      /// <summary>
      /// Asks for one existing .ppw file. A file the form model rejects shows a warning, and
      /// cancelling the prompt does nothing. For a valid file, the list view is unbound from its
      /// model during the import. The finally block rebinds it, refreshes the editor model and
      /// closes the progress form even if the import throws.
      /// </summary>
      private void hydrographListViewControl_ImportClicked(object sender, EventArgs e)
      {
        OpenFileWrapper fileWrapper = new OpenFileWrapper();

        fileWrapper.AddExtension = true;
        fileWrapper.CheckFileExists = true;
        fileWrapper.CheckPathExists = true;
        fileWrapper.DefaultExt = "ppw";
        fileWrapper.Filter = TextManager.Current["PondPack10Filter"] + " (*.ppw)|*.ppw";
        fileWrapper.Multiselect = false;
        fileWrapper.ReadOnlyChecked = false;
        fileWrapper.ShowHelp = false;
        fileWrapper.ShowReadOnly = false;
        fileWrapper.Title = TextManager.Current["hfwff.open"];

        if (fileWrapper.ShowPrompt(this, false) == DialogResult.OK)
        {
          if (HydrographEditorFormModel.IsValidFile(fileWrapper.FileProxy.LocalFileName))
          {
            IProgressIndicator progIndicator = new ProgressIndicatorForm(true, this);

            try
            {

              this.hydrographListViewControl.ListViewControl.UnbindToListViewModel();
              HydrographEditorFormModel.ImportHydrographs(fileWrapper.FileProxy.LocalFileName, progIndicator);
            }
            finally
            {
              this.hydrographListViewControl.ListViewControl.BindToListViewModel();
              this.HydrographEditorFormModel.HydrographListViewControlModel.HydrographListViewEditorModel.Refresh();
              // The progress form may already be disposed by then; Close is called only when it is
              // not.
              if (!((Form)progIndicator).IsDisposed)
                ((Form)progIndicator).Close();
            }
          }
          else
            ShowWarning(TextManager.Current["HygImport_InvalidFile"]);
        }
      }

      /// <summary>
      /// Drops the first item of the supplied context menu and inserts the two hydrograph commands
      /// at index 0. Construct goes in first, then New goes in at 0, so New ends up first and
      /// Construct second.
      /// </summary>
      private void hydrographListViewControl_ComputeMenuRequested(object aobject, ListViewControlMenuEventArgs e)
      {
         e.ContextMenu.MenuItems.RemoveAt(0);

         MenuItem[] menuItems = new MenuItem[2]; 

         ToolStripDropDownMenu hydrographFileMenu  = NewContextMenu();

         menuItems[0] = new MenuItem(TextManager.Current["Hyg_New"], new EventHandler(NewHydrograph_Click));
         menuItems[1] = new MenuItem(TextManager.Current["Hyg_Construct"], new EventHandler(ConstructHydrograph_Click));

         e.ContextMenu.MenuItems.Add(0, menuItems[1]);
         e.ContextMenu.MenuItems.Add(0, menuItems[0]);

      }
      #endregion

      /// <summary>
      /// Disposes the designer container, if any, before the base form.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();

         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// The outer split keeps the list view and buttonFocus on the left. Its fixed left panel
      /// keeps that width when the form is resized, and the tab control sits on the right. The
      /// paste events are wired in InitializeEvents rather than here.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HydrographEditorForm));
         this.splitContainerOuter = new SplitContainer();
         this.hydrographListViewControl = new SupportElementListViewControl();
         this.buttonFocus = new Button();
         this.tabControlHydrographs = new TabControl();
         this.tabPageHydrographs = new TabPage();
         this.splitContainerRight = new SplitContainer();
         this.buttonConstruct = new Button();
         this.fieldDefinitionControlSource = new FieldDefinitionControl();
         this.collectionFieldDefinitionControlHydrograph = new CollectionFieldDefinitionControl();
         this.fieldDefinitionControlTag = new FieldDefinitionControl();
         this.fieldDefinitionControlEndTime = new FieldDefinitionControl();
         this.fieldDefinitionControlIncrement = new FieldDefinitionControl();
         this.fieldDefinitionControlStartTime = new FieldDefinitionControl();
         this.lineChartControlHydrograph = new LineChartControl();
         this.tabPageNotes = new TabPage();
         this.notesFieldDefinitionControl = new NotesFieldDefinitionControl();
         this.splitContainerOuter.Panel1.SuspendLayout();
         this.splitContainerOuter.Panel2.SuspendLayout();
         this.splitContainerOuter.SuspendLayout();
         this.tabControlHydrographs.SuspendLayout();
         this.tabPageHydrographs.SuspendLayout();
         this.splitContainerRight.Panel1.SuspendLayout();
         this.splitContainerRight.Panel2.SuspendLayout();
         this.splitContainerRight.SuspendLayout();
         this.tabPageNotes.SuspendLayout();
         this.SuspendLayout();
         // 
         // splitContainerOuter
         // 
         resources.ApplyResources(this.splitContainerOuter, "splitContainerOuter");
         this.splitContainerOuter.FixedPanel = FixedPanel.Panel1;
         this.splitContainerOuter.Name = "splitContainerOuter";
         this.splitContainerOuter.Panel1.Controls.Add(this.hydrographListViewControl);
         this.splitContainerOuter.Panel1.Controls.Add(this.buttonFocus);
         this.splitContainerOuter.Panel2.Controls.Add(this.tabControlHydrographs);
         // 
         // hydrographListViewControl
         // 
         this.hydrographListViewControl.CanEditDelegate = null;
         this.hydrographListViewControl.ClearContextMenu = true;
         resources.ApplyResources(this.hydrographListViewControl, "hydrographListViewControl");
         this.hydrographListViewControl.SyrofenContainerControlModel = null;
         this.hydrographListViewControl.IsDuplicable = true;
         this.hydrographListViewControl.IsEditable = true;
         this.hydrographListViewControl.IsGraphable = true;
         this.hydrographListViewControl.IsReportable = true;
         this.hydrographListViewControl.IsSynchronizableObject = false;
         this.hydrographListViewControl.Name = "hydrographListViewControl";
         this.hydrographListViewControl.SupportsBatchLibraryImport = false;
         this.hydrographListViewControl.SupportsComputations = false;
         this.hydrographListViewControl.SupportsHelpButton = true;
         this.hydrographListViewControl.SupportsImport = true;
         this.hydrographListViewControl.ComputeMenuRequested += new ListViewControlMenuRequestedHandler(this.hydrographListViewControl_ComputeMenuRequested);
         this.hydrographListViewControl.PositionChanged += new PositionChangeHandler(this.hydrographListViewControl_PositionChanged);
         this.hydrographListViewControl.ToolbarClicked += new EventHandler(this.hydrographListViewControl_ToolbarClicked);
         this.hydrographListViewControl.ItemsChanged += new ItemsChangedEventHandler(this.hydrographListViewControl_ItemsChanged);
         this.hydrographListViewControl.HelpClicked += new EventHandler(this.hydrographListViewControl_HelpClicked);
         this.hydrographListViewControl.ImportClicked += new EventHandler(this.hydrographListViewControl_ImportClicked);
         this.hydrographListViewControl.GraphClicked += new GraphClickedHandler(this.hydrographListViewControl_GraphClicked);
         this.hydrographListViewControl.FormatChanged += new FormatChangeHandler(this.hydrographListViewControl_FormatChanged);
         // 
         // buttonFocus
         // 
         resources.ApplyResources(this.buttonFocus, "buttonFocus");
         this.buttonFocus.Name = "buttonFocus";
         this.buttonFocus.UseVisualStyleBackColor = true;
         // 
         // tabControlHydrographs
         // 
         this.tabControlHydrographs.Controls.Add(this.tabPageHydrographs);
         this.tabControlHydrographs.Controls.Add(this.tabPageNotes);
         resources.ApplyResources(this.tabControlHydrographs, "tabControlHydrographs");
         this.tabControlHydrographs.Name = "tabControlHydrographs";
         this.tabControlHydrographs.SelectedIndex = 0;
         // 
         // tabPageHydrographs
         // 
         this.tabPageHydrographs.Controls.Add(this.splitContainerRight);
         resources.ApplyResources(this.tabPageHydrographs, "tabPageHydrographs");
         this.tabPageHydrographs.Name = "tabPageHydrographs";
         // 
         // splitContainerRight
         // 
         resources.ApplyResources(this.splitContainerRight, "splitContainerRight");
         this.splitContainerRight.Name = "splitContainerRight";
         this.splitContainerRight.Panel1.Controls.Add(this.buttonConstruct);
         this.splitContainerRight.Panel1.Controls.Add(this.fieldDefinitionControlSource);
         this.splitContainerRight.Panel1.Controls.Add(this.collectionFieldDefinitionControlHydrograph);
         this.splitContainerRight.Panel1.Controls.Add(this.fieldDefinitionControlTag);
         this.splitContainerRight.Panel1.Controls.Add(this.fieldDefinitionControlEndTime);
         this.splitContainerRight.Panel1.Controls.Add(this.fieldDefinitionControlIncrement);
         this.splitContainerRight.Panel1.Controls.Add(this.fieldDefinitionControlStartTime);
         this.splitContainerRight.Panel2.Controls.Add(this.lineChartControlHydrograph);
         // 
         // buttonConstruct
         // 
         resources.ApplyResources(this.buttonConstruct, "buttonConstruct");
         this.buttonConstruct.Name = "buttonConstruct";
         this.buttonConstruct.UseVisualStyleBackColor = true;
         this.buttonConstruct.Click += new EventHandler(this.buttonConstruct_Click);
         // 
         // fieldDefinitionControlSource
         // 
         this.fieldDefinitionControlSource.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlSource.FieldDefinition = null;
         this.fieldDefinitionControlSource.FieldDefinitionName = null;
         this.fieldDefinitionControlSource.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlSource, "fieldDefinitionControlSource");
         this.fieldDefinitionControlSource.Name = "fieldDefinitionControlSource";
         this.fieldDefinitionControlSource.ReadOnlyDelegate = null;
         // 
         // collectionFieldDefinitionControlHydrograph
         // 
         resources.ApplyResources(this.collectionFieldDefinitionControlHydrograph, "collectionFieldDefinitionControlHydrograph");
         this.collectionFieldDefinitionControlHydrograph.CollectionDomainFieldDefinition = null;
         this.collectionFieldDefinitionControlHydrograph.Name = "collectionFieldDefinitionControlHydrograph";
         this.collectionFieldDefinitionControlHydrograph.NoCollectionDisplayText = "<No Collection>";
         this.collectionFieldDefinitionControlHydrograph.ItemsChanged += new ItemsChangedEventHandler(this.collectionFieldDefinitionControlHydrograph_ItemsChanged);
         // 
         // fieldDefinitionControlTag
         // 
         this.fieldDefinitionControlTag.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlTag.FieldDefinition = null;
         this.fieldDefinitionControlTag.FieldDefinitionName = null;
         this.fieldDefinitionControlTag.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlTag, "fieldDefinitionControlTag");
         this.fieldDefinitionControlTag.Name = "fieldDefinitionControlTag";
         this.fieldDefinitionControlTag.ReadOnlyDelegate = null;
         // 
         // fieldDefinitionControlEndTime
         // 
         this.fieldDefinitionControlEndTime.FieldDefinition = null;
         this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
         this.fieldDefinitionControlEndTime.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
         this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
         this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
         this.fieldDefinitionControlEndTime.StandardCheckBox = false;
         // 
         // fieldDefinitionControlIncrement
         // 
         this.fieldDefinitionControlIncrement.FieldDefinition = null;
         this.fieldDefinitionControlIncrement.FieldDefinitionName = null;
         this.fieldDefinitionControlIncrement.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlIncrement, "fieldDefinitionControlIncrement");
         this.fieldDefinitionControlIncrement.Name = "fieldDefinitionControlIncrement";
         this.fieldDefinitionControlIncrement.ReadOnlyDelegate = null;
         this.fieldDefinitionControlIncrement.StandardCheckBox = false;
         // 
         // fieldDefinitionControlStartTime
         // 
         this.fieldDefinitionControlStartTime.FieldDefinition = null;
         this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
         this.fieldDefinitionControlStartTime.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
         this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
         this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
         this.fieldDefinitionControlStartTime.StandardCheckBox = false;
         // 
         // lineChartControlHydrograph
         // 
         this.lineChartControlHydrograph.ClearSeriesOnInitialization = false;
         resources.ApplyResources(this.lineChartControlHydrograph, "lineChartControlHydrograph");
         this.lineChartControlHydrograph.FactorySettingsStream = null;
         this.lineChartControlHydrograph.GraphModel = null;
         this.lineChartControlHydrograph.IsComponentGraph = true;
         this.lineChartControlHydrograph.IsLegendVisible = true;
         this.lineChartControlHydrograph.IsStepWiseFormat = false;
         this.lineChartControlHydrograph.IsVerticalAxisAlwaysAboveZero = false;
         this.lineChartControlHydrograph.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
         this.lineChartControlHydrograph.MergeChart = false;
         this.lineChartControlHydrograph.Name = "lineChartControlHydrograph";
         this.lineChartControlHydrograph.OverrideUserSettings = false;
         this.lineChartControlHydrograph.SettingsStream = null;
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
         // HydrographEditorForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.splitContainerOuter);
         this.MinimizeBox = false;
         this.Name = "HydrographEditorForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.splitContainerOuter.Panel1.ResumeLayout(false);
         this.splitContainerOuter.Panel2.ResumeLayout(false);
         this.splitContainerOuter.ResumeLayout(false);
         this.tabControlHydrographs.ResumeLayout(false);
         this.tabPageHydrographs.ResumeLayout(false);
         this.splitContainerRight.Panel1.ResumeLayout(false);
         this.splitContainerRight.Panel2.ResumeLayout(false);
         this.splitContainerRight.ResumeLayout(false);
         this.tabPageNotes.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
