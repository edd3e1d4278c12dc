using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Forms.UserControls;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Framework.ChangeLog.Forms.Forms
{
   public class ChangeLogFilterForm : SyrofenModelessForm
   {
      #region Designer Fields

      private System.ComponentModel.IContainer components;
      private SplitContainer splitContainerChangeLogFilter;
      private ListViewControlEx listViewControlFilters;
      private Button buttonApplyFilter;
      private Label labelFilterState;
      private ChangeLogTimeStampFilterUserControl changeLogTimeStampFilterUserControl;
      private ChangeLogElementsFilterUserControl changeLogElementIDFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogAlternativeTypeFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogContextFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogScenarioFilterUserControl;
      private ChangeLogElementsFilterUserControl changeLogElementFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogElementTypeFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogUserFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogActionFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogFieldFilterUserControl;
      private ChangeLogUniqueValuesFilterUserControl changeLogAlternativeFilterUserControl;

      #endregion


      #region Public Events

      public event ApplyFilterDelegate ApplyFilterRequested;
      public event GetCustomWhereClauseDelegate CustomWhereClauseRequested;

      #endregion


      #region Constructors

      public ChangeLogFilterForm()
      {
         InitializeComponent();
         PopulateChangeLogFilterControlsList();
      }

      public ChangeLogFilterForm(SyrofenFormModel formModel)
         : base(formModel)
      {
         InitializeComponent();
         PopulateChangeLogFilterControlsList();
      }

      #endregion


      #region Model Initialization

      protected override void InitializeBindings()
      {
         if (DesignMode == false)
         {
            listViewControlFilters.ListViewModel = ChangeLogFilterFormModel.FilterListViewModel;
            listViewControlFilters.BindToListViewModel();
            listViewControlFilters.ListView.FullRowSelect = true;
            listViewControlFilters.ListView.HeaderStyle = ColumnHeaderStyle.None;

            // The starting filter counts as already applied, so closing at once does not trigger
            // the apply question.
            LastWhereClauseApplied = (string) ChangeLogFilterFormModel.FilterListViewModel.BindingFieldDefinitionNamed("Filter").Value;
         }
      }

      protected override void InitializeText()
      {
         if (DesignMode == false)
         {
            Text = FormModel.Label;
            buttonApplyFilter.Text = Syrofen.Support.Support.TextManager.Current[buttonApplyFilter.Name];
            labelFilterState.Text = ChangeLogFilterFormModel.GetXOfY();
         }
      }

      protected override void InitializeVisually()
      {
         if (DesignMode == false)
         {
            Icon = (System.Drawing.Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"filter"];
         }
      }

      protected override void InitializeEvents()
      {
         ChangeLogFilterFormModel.ItemsChanged += ChangeLogFilterFormModel_ItemsChanged;
         ChangeLogFilterFormModel.ProjectChanged += ChangeLogFilterFormModel_ProjectChanged;
      }
      #endregion


      #region VirtualMethods

      /// <summary>
      /// Guarded because FormModel may not be a ChangeLogFilterFormModel, in which case the cast
      /// property returns null.
      /// </summary>
      protected override void DisposeEvents()
      {
         if (ChangeLogFilterFormModel != null)
         {
            ChangeLogFilterFormModel.ItemsChanged -= ChangeLogFilterFormModel_ItemsChanged;
            ChangeLogFilterFormModel.ProjectChanged -= ChangeLogFilterFormModel_ProjectChanged;
         }
      }

      #endregion


      #region Private Actions

      /// <summary>
      /// Unticks every filter inside one list update so that the list redraws only once. The panels
      /// react through the list's ItemsChanged handler.
      /// </summary>
      protected void ClearFilter()
      {
         listViewControlFilters.ListView.BeginUpdate();
         try
         {
            ((ChangeLogFilterListViewEditorModel) listViewControlFilters.ListViewModel).BatchSetCheckedState(false);
         }
         finally
         {
            listViewControlFilters.ListView.EndUpdate();
         }
      }

      /// <summary>
      /// Commits every panel, then runs the resulting filter text only if it differs from the last
      /// applied one. When closing with unapplied changes, the user is asked: any answer other than
      /// Yes returns that answer without applying. Cancel makes the caller keep the form open.
      /// Returns Yes whenever the method runs to the end, including when nothing was applied.
      /// </summary>
      protected MessageHandlerResult ApplyFilter(bool isClosing)
      {
         bool canApplyFilter;

         using (CursorWaitCursor cursorWaitCursor = new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, this))
         {
            // The form model and the panels must be committed first, so that the "Filter" field
            // holds the current text when it is read below.
            FormModel.Ok();

            for (int i = 0; i < ChangeLogFilterControls.Count; i++)
            {
               ChangeLogFilterControls[i].CommitUserControl();
            }
         }

         canApplyFilter = true;

         string whereClause = (string) ChangeLogFilterFormModel.FilterListViewModel.BindingFieldDefinitionNamed("Filter").Value;

         if (whereClause != LastWhereClauseApplied)
         {
            if (isClosing)
            {
               if (ChangeLogFilterFormModel.MessageQuestionHandler != null)
               {
                  MessageHandlerResult messageResult = ChangeLogFilterFormModel.MessageQuestionHandler.ShowQuestion(Syrofen.Support.Support.TextManager.Current["changeLogFilter_ApplyFilterQuestion"],
                                                                                                                                                       Syrofen.Support.Support.TextManager.Current["changeLogFilter_ApplyFilterTitle"],
                                                                                                                                                       true);

                  if (messageResult != MessageHandlerResult.Yes) return messageResult;
               }
               else if (ChangeLogFilterFormModel.MessageQuestionHandler == null && TestUnitPermission.IsTestUnitRunning() == false)
               {
                  var diagResult = MessageBoxLibrary.ShowQuestion(this,
                                                                            Syrofen.Support.Support.TextManager.Current["changeLogFilter_ApplyFilterQuestion"],
                                                                            Syrofen.Support.Support.TextManager.Current["changeLogFilter_ApplyFilterTitle"]);
                  if (diagResult == DialogResult.Cancel)
                  {
                     return MessageHandlerResult.Cancel;
                  }
                  else if (diagResult == DialogResult.No)
                  {
                     return MessageHandlerResult.No;
                  }
               }
            }
         }
         else
         {
            // The text is unchanged, yet on closing a non-empty custom clause from a subscriber
            // blocks a re-apply. When the clause is empty or there is no subscriber, the unchanged
            // filter is still applied again.
            if (isClosing && string.IsNullOrEmpty(OnCustomWhereClauseRequested()) == false)
            {
               canApplyFilter = false;
            }
         }

         if (canApplyFilter)
         {
            using (CursorWaitCursor cursorWaitCursor = new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, this))
            {
               OnApplyFilterRequested(whereClause);
            }
            // Recorded only after the apply request, so the next comparison is against the filter
            // that was actually run.
            LastWhereClauseApplied = whereClause;
         }

         return MessageHandlerResult.Yes;
      }

      protected IList<ChangeLogFilterUserControlBase> ChangeLogFilterControls { get; private set; }

      /// <summary>
      /// The order here is the index mapping that the filter list rows, ShowUIAt and the bulk check
      /// handling all rely on. The designer adds the panels to Panel2 in a different order, and
      /// that order does not matter for the mapping.
      /// </summary>
      private void PopulateChangeLogFilterControlsList()
      {
         ChangeLogFilterControls = new List<ChangeLogFilterUserControlBase>();

         ChangeLogFilterControls.Add(changeLogTimeStampFilterUserControl);
         ChangeLogFilterControls.Add(changeLogElementIDFilterUserControl);
         ChangeLogFilterControls.Add(changeLogElementTypeFilterUserControl);
         ChangeLogFilterControls.Add(changeLogElementFilterUserControl);
         ChangeLogFilterControls.Add(changeLogActionFilterUserControl);
         ChangeLogFilterControls.Add(changeLogContextFilterUserControl);
         ChangeLogFilterControls.Add(changeLogFieldFilterUserControl);
         ChangeLogFilterControls.Add(changeLogScenarioFilterUserControl);
         ChangeLogFilterControls.Add(changeLogAlternativeTypeFilterUserControl);
         ChangeLogFilterControls.Add(changeLogAlternativeFilterUserControl);
         ChangeLogFilterControls.Add(changeLogUserFilterUserControl);
      }

      private string OnCustomWhereClauseRequested()
      {
         if (CustomWhereClauseRequested != null) return CustomWhereClauseRequested();

         return string.Empty;
      }

      private void OnApplyFilterRequested(string filter)
      {
         if (ApplyFilterRequested != null)
         {
            // CurrentCount and the "x of y" label change only when a handler is attached. With no
            // subscriber, nothing is applied and the label stays as it was.
            ChangeLogFilterFormModel.CurrentCount = ApplyFilterRequested(filter);
            labelFilterState.Text = ChangeLogFilterFormModel.GetXOfY();
         }
      }

      /// <summary>
      /// Shows the panel for the filter at this list position; the index must match the order built
      /// by PopulateChangeLogFilterControlsList. Moves the ItemsChanged subscription from the old
      /// panel to this one, so only the visible panel refreshes the filter list.
      /// </summary>
      private void ShowUIAt(int position)
      {
         if (CurrentUserControl != null)
         {
            CurrentUserControl.ItemsChanged -= ChangeLogFilterUserControl_ItemsChanged;
         }

         CurrentUserControl = ChangeLogFilterControls[position];

         if (CurrentUserControl != null)
         {
            bool loadChangeLogFilterUserControl = false;

            if (CurrentUserControl.Visible == false)
            {
               CurrentUserControl.Visible = true;
            }

            CurrentUserControl.BringToFront();
            Refresh();
            // Paints the newly shown panel before a possibly slow first load, so the user does not
            // see the previous panel while it loads.
            System.Windows.Forms.Application.DoEvents();

            if (CurrentUserControl.IsLoaded == false)
            {
               // Panels load lazily on first display. LoadControl's result decides whether the
               // panel still needs a RefreshUserControl afterwards.
               loadChangeLogFilterUserControl = CurrentUserControl.LoadControl(ChangeLogFilterFormModel.NewChangeLogFilterUserControlModelFor(position));
            }

            if (loadChangeLogFilterUserControl == false)
            {
               CurrentUserControl.RefreshUserControl();
            }

            CurrentUserControl.ItemsChanged += ChangeLogFilterUserControl_ItemsChanged;


            // The panel's enabled state follows the tick of the selected row; with no selection
            // (-1) the state is left unchanged.
            if (listViewControlFilters.ListViewModel.Position > -1)
            {
               bool isEnabled = listViewControlFilters.ListViewModel.GetCheckedAt(listViewControlFilters.ListViewModel.Position);
               CurrentUserControl.Enabled = isEnabled;
            }
         }
      }

      private ChangeLogFilterFormModel ChangeLogFilterFormModel
      {
         get
         {
            return FormModel as ChangeLogFilterFormModel;
         }
      }

      ChangeLogFilterUserControlBase CurrentUserControl { get; set; }

      string LastWhereClauseApplied { get; set; }


      #endregion


      #region SyrofenForm Events

      // Form
      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         // Settings are loaded before base load runs.
         LoadFormSettings();
         base.SyrofenForm_Load(sender, e);
      }

      protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Only Cancel keeps the form open. Yes and No both save the settings and close; with No,
         // the changes are left unapplied.
         if (ApplyFilter(true) == MessageHandlerResult.Cancel)
         {
            e.Cancel = true;
         }
         else
         {
            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
         }
      }

      protected override void SyrofenForm_Closed(object sender, EventArgs e)
      {
         // Ends the form model after the window has closed, so that closing can still commit and
         // apply.
         FormModel.End();
         base.SyrofenForm_Closed(sender, e);
      }


      #endregion


      #region Control Events

      // Filter Control
      private void ChangeLogFilterUserControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         ChangeLogFilterFormModel.FilterListViewModel.Refresh();
      }

      // List View Menu Request
      private void listViewControlFilters_PositionChanged(object aobject, PositionEventArgs apea)
      {
         // A cleared selection reports NO_POSITION. Without this guard it would be used as an
         // index into the panel list.
         if (apea.Position == ElementEditorModelBase.NO_POSITION) return;

         ShowUIAt(apea.Position);
      }

      // List View Filter Choice
      private void listViewControlFilters_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (e.ItemChangeType == ItemChangeType.Changed)
         {
            if (e.ItemIndices.Count == 1)
            {
               // This assumes the changed row is the one whose panel is currently shown.
               if (CurrentUserControl != null)
               {
                  bool isEnabled = listViewControlFilters.ListViewModel.GetCheckedAt((int) e.ItemIndices[0]);
                  bool canClear = CurrentUserControl.Enabled;
                  CurrentUserControl.Enabled = isEnabled;

                  if (canClear)
                  {
                     CurrentUserControl.ClearSearch();
                  }
               }
            }
            else if (e.ItemIndices.Count == ChangeLogFilterControls.Count)
            {
               for (int i = 0; i < ChangeLogFilterControls.Count; i++)
               {
                  bool isEnabled = listViewControlFilters.ListViewModel.GetCheckedAt(i);

                  if (!isEnabled)
                  {
                     ChangeLogFilterControls[i].ClearSearch();
                  }

                  ChangeLogFilterControls[i].Enabled = isEnabled;
               }
            }
         }
      }

      // Apply Button
      private void buttonApplyFilter_Click(object sender, EventArgs e)
      {
         ApplyFilter(false);
      }

      // List View
      private void listViewControlFilters_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
      {
         e.ContextMenu.MenuItems.Clear();
         e.ContextMenu.MenuItems.Add(new MenuItem(Syrofen.Support.Support.TextManager.Current["clearChangeLogFilter"], HandleClearFilter));
      }

      // Context Menu
      private void HandleClearFilter(object sender, EventArgs e)
      {
         ClearFilter();
      }

      // Model
      private void ChangeLogFilterFormModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (CurrentUserControl != null)
            CurrentUserControl.RefreshUserControl();

         labelFilterState.Text = ChangeLogFilterFormModel.GetXOfY();
      }

      private void ChangeLogFilterFormModel_ProjectChanged(bool enabled)
      {
         panelTopLevelClientArea.Enabled = enabled;
      }

      #endregion


      #region Locking

      /// <summary>
      /// The client area stays disabled unless the current project is associated with the model.
      /// Base lock handling runs only when the area is enabled, so it cannot re-enable controls for
      /// an unassociated project.
      /// </summary>
      protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
      {
         panelTopLevelClientArea.Enabled = ChangeLogFilterFormModel.IsCurrentProjectAssociated();
         if (panelTopLevelClientArea.Enabled)
         {
            base.HandleApplicationLock(sender, e);
         }
      }

      /// <summary>
      /// Same rule as locking: base unlock handling runs only for an associated project.
      /// </summary>
      protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
      {
         panelTopLevelClientArea.Enabled = ChangeLogFilterFormModel.IsCurrentProjectAssociated();
         if (panelTopLevelClientArea.Enabled)
         {
            base.HandleApplicationUnlock(sender, e);
         }
      }
      #endregion


      #region Designer

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.splitContainerChangeLogFilter = new System.Windows.Forms.SplitContainer();
         this.listViewControlFilters = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
         this.changeLogScenarioFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogElementTypeFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogUserFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogActionFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogFieldFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogAlternativeFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogElementFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogElementsFilterUserControl();
         this.changeLogAlternativeTypeFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.changeLogTimeStampFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogTimeStampFilterUserControl();
         this.changeLogElementIDFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogElementsFilterUserControl();
         this.changeLogContextFilterUserControl = new Syrofen.Framework.ChangeLog.Forms.UserControls.ChangeLogUniqueValuesFilterUserControl();
         this.buttonApplyFilter = new System.Windows.Forms.Button();
         this.labelFilterState = new System.Windows.Forms.Label();
         this.panelTopLevelClientArea.SuspendLayout();
         this.splitContainerChangeLogFilter.Panel1.SuspendLayout();
         this.splitContainerChangeLogFilter.Panel2.SuspendLayout();
         this.splitContainerChangeLogFilter.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelTopLevelClientArea
         // 
         this.panelTopLevelClientArea.Controls.Add(this.labelFilterState);
         this.panelTopLevelClientArea.Controls.Add(this.buttonApplyFilter);
         this.panelTopLevelClientArea.Controls.Add(this.splitContainerChangeLogFilter);
         this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
         this.panelTopLevelClientArea.Size = new System.Drawing.Size(359, 311);
         // 
         // splitContainerChangeLogFilter
         // 
         this.splitContainerChangeLogFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.splitContainerChangeLogFilter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
         this.splitContainerChangeLogFilter.IsSplitterFixed = true;
         this.splitContainerChangeLogFilter.Location = new System.Drawing.Point(0, 0);
         this.splitContainerChangeLogFilter.Name = "splitContainerChangeLogFilter";
         // 
         // splitContainerChangeLogFilter.Panel1
         // 
         this.splitContainerChangeLogFilter.Panel1.Controls.Add(this.listViewControlFilters);
         // 
         // splitContainerChangeLogFilter.Panel2
         // 
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogTimeStampFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogElementIDFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogContextFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogScenarioFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogElementTypeFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogUserFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogActionFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogFieldFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogAlternativeFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogElementFilterUserControl);
         this.splitContainerChangeLogFilter.Panel2.Controls.Add(this.changeLogAlternativeTypeFilterUserControl);
         this.splitContainerChangeLogFilter.Size = new System.Drawing.Size(359, 274);
         this.splitContainerChangeLogFilter.SplitterDistance = 142;
         this.splitContainerChangeLogFilter.TabIndex = 0;
         // 
         // listViewControlFilters
         // 
         this.listViewControlFilters.BackColor = System.Drawing.SystemColors.Window;
         this.listViewControlFilters.CanEditDelegate = null;
         this.listViewControlFilters.Dock = System.Windows.Forms.DockStyle.Fill;
         this.listViewControlFilters.IncludeEditContextMenuItem = true;
         this.listViewControlFilters.ListViewLargeImageList = null;
         this.listViewControlFilters.ListViewModel = null;
         this.listViewControlFilters.ListViewSmallImageList = null;
         this.listViewControlFilters.Location = new System.Drawing.Point(0, 0);
         this.listViewControlFilters.Name = "listViewControlFilters";
         this.listViewControlFilters.OverrideDoubleClick = false;
         this.listViewControlFilters.Position = -1;
         this.listViewControlFilters.Size = new System.Drawing.Size(142, 274);
         this.listViewControlFilters.TabIndex = 0;
         this.listViewControlFilters.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlFilters_ItemsChanged);
         this.listViewControlFilters.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlFilters_PositionChanged);
         this.listViewControlFilters.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlFilters_MenuRequested);
         // 
         // changeLogScenarioFilterUserControl
         // 
         this.changeLogScenarioFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogScenarioFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogScenarioFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogScenarioFilterUserControl.Name = "changeLogScenarioFilterUserControl";
         this.changeLogScenarioFilterUserControl.ShowSearchBox = true;
         this.changeLogScenarioFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogScenarioFilterUserControl.TabIndex = 12;
         this.changeLogScenarioFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogScenarioFilterUserControl.UseLoadButton = false;
         // 
         // changeLogElementTypeFilterUserControl
         // 
         this.changeLogElementTypeFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogElementTypeFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogElementTypeFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogElementTypeFilterUserControl.Name = "changeLogElementTypeFilterUserControl";
         this.changeLogElementTypeFilterUserControl.ShowSearchBox = true;
         this.changeLogElementTypeFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogElementTypeFilterUserControl.TabIndex = 14;
         this.changeLogElementTypeFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogElementTypeFilterUserControl.UseLoadButton = false;
         // 
         // changeLogUserFilterUserControl
         // 
         this.changeLogUserFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogUserFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogUserFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogUserFilterUserControl.Name = "changeLogUserFilterUserControl";
         this.changeLogUserFilterUserControl.ShowSearchBox = true;
         this.changeLogUserFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogUserFilterUserControl.TabIndex = 15;
         this.changeLogUserFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogUserFilterUserControl.UseLoadButton = false;
         // 
         // changeLogActionFilterUserControl
         // 
         this.changeLogActionFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogActionFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogActionFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogActionFilterUserControl.Name = "changeLogActionFilterUserControl";
         this.changeLogActionFilterUserControl.ShowSearchBox = true;
         this.changeLogActionFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogActionFilterUserControl.TabIndex = 16;
         this.changeLogActionFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogActionFilterUserControl.UseLoadButton = false;
         // 
         // changeLogFieldFilterUserControl
         // 
         this.changeLogFieldFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogFieldFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogFieldFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogFieldFilterUserControl.Name = "changeLogFieldFilterUserControl";
         this.changeLogFieldFilterUserControl.ShowSearchBox = true;
         this.changeLogFieldFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogFieldFilterUserControl.TabIndex = 17;
         this.changeLogFieldFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogFieldFilterUserControl.UseLoadButton = false;
         // 
         // changeLogAlternativeFilterUserControl
         // 
         this.changeLogAlternativeFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogAlternativeFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogAlternativeFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogAlternativeFilterUserControl.Name = "changeLogAlternativeFilterUserControl";
         this.changeLogAlternativeFilterUserControl.ShowSearchBox = true;
         this.changeLogAlternativeFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogAlternativeFilterUserControl.TabIndex = 18;
         this.changeLogAlternativeFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogAlternativeFilterUserControl.UseLoadButton = false;
         // 
         // changeLogElementFilterUserControl
         // 
         this.changeLogElementFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogElementFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogElementFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogElementFilterUserControl.Name = "changeLogElementFilterUserControl";
         this.changeLogElementFilterUserControl.ShowSearchBox = true;
         this.changeLogElementFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogElementFilterUserControl.TabIndex = 13;
         this.changeLogElementFilterUserControl.UseAlternativeLoadButton = false;
         this.changeLogElementFilterUserControl.UseLoadButton = true;
         // 
         // changeLogAlternativeTypeFilterUserControl
         // 
         this.changeLogAlternativeTypeFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogAlternativeTypeFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogAlternativeTypeFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogAlternativeTypeFilterUserControl.Name = "changeLogAlternativeTypeFilterUserControl";
         this.changeLogAlternativeTypeFilterUserControl.ShowSearchBox = true;
         this.changeLogAlternativeTypeFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogAlternativeTypeFilterUserControl.TabIndex = 19;
         this.changeLogAlternativeTypeFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogAlternativeTypeFilterUserControl.UseLoadButton = false;
         // 
         // changeLogTimeStampFilterUserControl
         // 
         this.changeLogTimeStampFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogTimeStampFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogTimeStampFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogTimeStampFilterUserControl.Name = "changeLogTimeStampFilterUserControl";
         this.changeLogTimeStampFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogTimeStampFilterUserControl.TabIndex = 0;
         this.changeLogTimeStampFilterUserControl.UseAlternativeLoadButton = false;
         this.changeLogTimeStampFilterUserControl.UseLoadButton = false;
         this.changeLogTimeStampFilterUserControl.Visible = false;
         // 
         // changeLogElementIDFilterUserControl
         // 
         this.changeLogElementIDFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogElementIDFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogElementIDFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogElementIDFilterUserControl.Name = "changeLogElementIDFilterUserControl";
         this.changeLogElementIDFilterUserControl.ShowSearchBox = false;
         this.changeLogElementIDFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogElementIDFilterUserControl.TabIndex = 6;
         this.changeLogElementIDFilterUserControl.UseAlternativeLoadButton = false;
         this.changeLogElementIDFilterUserControl.UseLoadButton = true;
         this.changeLogElementIDFilterUserControl.Visible = false;
         // 
         // changeLogContextFilterUserControl
         // 
         this.changeLogContextFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.changeLogContextFilterUserControl.SyrofenContainerControlModel = null;
         this.changeLogContextFilterUserControl.Location = new System.Drawing.Point(0, 0);
         this.changeLogContextFilterUserControl.Name = "changeLogContextFilterUserControl";
         this.changeLogContextFilterUserControl.ShowSearchBox = true;
         this.changeLogContextFilterUserControl.Size = new System.Drawing.Size(213, 274);
         this.changeLogContextFilterUserControl.TabIndex = 11;
         this.changeLogContextFilterUserControl.UseAlternativeLoadButton = true;
         this.changeLogContextFilterUserControl.UseLoadButton = false;
         // 
         // buttonApplyFilter
         // 
         this.buttonApplyFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonApplyFilter.Location = new System.Drawing.Point(280, 280);
         this.buttonApplyFilter.Name = "buttonApplyFilter";
         this.buttonApplyFilter.Size = new System.Drawing.Size(67, 25);
         this.buttonApplyFilter.TabIndex = 1;
         this.buttonApplyFilter.Text = "[Apply]";
         this.buttonApplyFilter.UseVisualStyleBackColor = true;
         this.buttonApplyFilter.Click += new System.EventHandler(this.buttonApplyFilter_Click);
         // 
         // labelFilterState
         // 
         this.labelFilterState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.labelFilterState.AutoSize = true;
         this.labelFilterState.Location = new System.Drawing.Point(12, 286);
         this.labelFilterState.Name = "labelFilterState";
         this.labelFilterState.Size = new System.Drawing.Size(38, 13);
         this.labelFilterState.TabIndex = 2;
         this.labelFilterState.Text = "[x of y]";
         // 
         // ChangeLogFilterForm
         // 
         this.AcceptButton = this.buttonApplyFilter;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(359, 311);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ChangeLogFilterForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, false);
         this.ShowInTaskbar = false;
         this.Text = "ChangeLogFilterForm";
         this.panelTopLevelClientArea.ResumeLayout(false);
         this.panelTopLevelClientArea.PerformLayout();
         this.splitContainerChangeLogFilter.Panel1.ResumeLayout(false);
         this.splitContainerChangeLogFilter.Panel2.ResumeLayout(false);
         this.splitContainerChangeLogFilter.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion
   }
}
