/*
 * Lets a user move fields between an available list and a selected list for a flex table, reorder
 * the selected fields, and optionally choose a table type and filter fields by the active solver.
 * Assigning ControlModel binds both list views to the model's two column picker editor models,
 * drops entries missing from TableEditorModel's unfiltered column definitions, and hooks
 * double-click and position events. Reload then binds the table-type combo box and refreshes
 * counts and button states. Each add, remove or reorder action passes the selected indices to the
 * model, then refreshes the counts, the button enablement and the quick attribute selector's list
 * of available field names. TableEditorModel and SupportsQuickAttributeSelection only take effect
 * if set before ControlModel, and ControlModel must be set before Reload or any event handler
 * runs.
 */
namespace Syrofen.Framework.Windows.Forms.Components
{
    #region Using Directives

    using System;
    using Syrofen.Framework.Application;

    #endregion

    public class FlexTableColumnPickerControl : SyrofenUserControl
    {
        #region Fields

        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonRemoveAll;
        private System.Windows.Forms.Label labelAvailableColumns;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelAdd;
        private System.Windows.Forms.Label labelRemove;
        private ListViewControl listViewSelectedColumns;
        private ListViewControl listViewAvailableColumns;
        private System.Windows.Forms.Button buttonDecreaseColumnOrder;
        private System.Windows.Forms.Button buttonIncreaseColumnOrder;
        private System.Windows.Forms.Label labelSelectedColumnCount;
        private System.Windows.Forms.Label labelAvailableColumnCount;
        private System.Windows.Forms.ComboBox comboBoxTableTypes;
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
        private System.Windows.Forms.CheckBox checkBoxFilterFieldsByActiveSolver;
        /// <summary>
        /// Created on demand by AssignImages when null and disposed in Dispose; it owns each image
        /// list created for the two views.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Most members dereference this without a null check, so they throw until ControlModel has
        /// been assigned.
        /// </summary>
        private FlexTableColumnPickerControlModel m_flexTableColumnPickerControlModel;
        /// <summary>
        /// Read only by the ControlModel setter and ColumnDefinitionsContain, so it must be
        /// assigned before ControlModel for pruning to happen.
        /// </summary>
        private EditorModel.FlexTableEditorModel m_tableEditorModel;
        private System.Windows.Forms.ImageList m_imageList;

        /// <summary>
        /// Backs AddingFlexTable; it decides whether the combo box is enabled in Reload and is
        /// passed to FilterAvailableFields.
        /// </summary>
        private bool addingFlexTable;
        /// <summary>
        /// Cache for the lazily built QuickAttributeSelectionUserControlModel; nulled when the
        /// table type changes so the next read rebuilds it.
        /// </summary>
        private Application.QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;

        #endregion

        #region Events

        /// <summary>
        /// The SelectedFieldsChanged event is fired when the selection of fields is modified.
        /// </summary>
        public event EventHandler SelectedFieldsChanged;

        #endregion

        #region Constructor

        public FlexTableColumnPickerControl()
        {
            // The text stays blank until InitializeText supplies the localized caption.
            InitializeComponent();

            //We'll set the Filter Checkbox text as a blank to display nothing until the active solver is determined
            checkBoxFilterFieldsByActiveSolver.Text = string.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requires ControlModel to be set; it rebuilds the image list and the combo box binding,
        /// then refreshes counts, buttons and the row position.
        /// </summary>
        public void Reload()
        {
            AssignImages();

            // Clearing first keeps repeated Reload calls from adding a second SelectedValue
            // binding, which WinForms rejects with an exception.
            comboBoxTableTypes.DataBindings.Clear();
            comboBoxTableTypes.DataSource = ControlModel.TableTypes;
            // The table type can be changed only while a new flex table is being added.
            comboBoxTableTypes.Enabled = AddingFlexTable;
            comboBoxTableTypes.DisplayMember = ControlModel.DisplayFieldName;
            comboBoxTableTypes.ValueMember = ControlModel.ValueFieldName;
            // Ties the combo box selection to the model's SelectedTableType, so picking an entry
            // changes the model's table type.
            comboBoxTableTypes.DataBindings.Add("SelectedValue", this.ControlModel, "SelectedTableType");

            RefreshButtonsEnableState();
            RefreshColumnCount();
            ControlModel.ResetRowPosition();
         }

        /// <summary>
        /// Hides or shows the table-type combo box together with label2, its caption.
        /// </summary>
        public void ShowTableType(bool show)
        {
            comboBoxTableTypes.Visible = show;
            label2.Visible = show;
        }
    
        #endregion

        #region Properties

        /// <summary>
        /// Assigning null only clears the field; a non-null model is loaded, pruned, bound to both
        /// lists and wired to events before the buttons are refreshed.
        /// </summary>
        public FlexTableColumnPickerControlModel ControlModel
        {
            get
            {
                return m_flexTableColumnPickerControlModel;
            }
            set
            {
                m_flexTableColumnPickerControlModel = value;

                if (m_flexTableColumnPickerControlModel != null)
                {
                    LoadUserControl(value);

                    // Pruning needs the table editor model. Example: available labels A, B, C with
                    // unfiltered definitions A and C leave A and C in the list.
                    if (m_tableEditorModel != null)
                    {
                        FilterFields(m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.FlexTableColumnPickerElementManager);
                        FilterFields(m_flexTableColumnPickerControlModel.FlexTableSelectedColumnPickerEditorModel.FlexTableColumnPickerElementManager);
                    }
    
                    listViewSelectedColumns.ListViewModel = m_flexTableColumnPickerControlModel.FlexTableSelectedColumnPickerEditorModel;
                    listViewAvailableColumns.ListViewModel = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel;

                    // Double-click on a list runs the matching add or remove handler, and
                    // selected-list position changes re-evaluate the buttons.
                    listViewAvailableColumns.ListView.DoubleClick += listViewAvailableColumns_DoubleClick;
                    listViewSelectedColumns.ListView.DoubleClick += listViewSelectedColumns_DoubleClick;
                    listViewSelectedColumns.ListViewModel.PositionChanged += ListViewModel_PositionChanged;

                    // The quick attribute selector is loaded only when
                    // SupportsQuickAttributeSelection was set beforehand, and it offers only the
                    // currently available field names.
                    quickAttributeSelectionUserControl.Visible = this.SupportsQuickAttributeSelection;
                    if (SupportsQuickAttributeSelection)
                    {
                        quickAttributeSelectionUserControl.LoadUserControl(QuickAttributeSelectionUserControlModel);
                        quickAttributeSelectionUserControl.SelectionEnded += quickAttributeSelectionUserControl_SelectionEnded;
                        QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
                    }

                    RefreshButtonsEnableState();
                }
            }
        }
        public EditorModel.FlexTableEditorModel TableEditorModel
        {
            get
            {
                return m_tableEditorModel;
            }
            set
            {
                m_tableEditorModel = value;
            }
        }

        public bool AddingFlexTable
        {
            get
            {
                return addingFlexTable;
            }
            set
            {
                addingFlexTable = value;
            }
        }

        /// <summary>
        /// Read in the ControlModel setter, so changing it afterwards has no effect until the model
        /// is assigned again.
        /// </summary>
        public bool SupportsQuickAttributeSelection { get; set; }

        #endregion

        #region Event Handling

        /// <summary>
        /// Unhooks the handlers added in the ControlModel setter before disposing the component
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                listViewAvailableColumns.ListView.DoubleClick -= listViewAvailableColumns_DoubleClick;
                listViewSelectedColumns.ListView.DoubleClick -= listViewSelectedColumns_DoubleClick;
                // The selected list's model is null when ControlModel was never assigned.
                if (listViewSelectedColumns.ListViewModel != null)
                {
                    listViewSelectedColumns.ListViewModel.PositionChanged -= ListViewModel_PositionChanged;
                }
                quickAttributeSelectionUserControl.SelectionEnded -= quickAttributeSelectionUserControl_SelectionEnded;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Refilters only when the checkbox and the model disagree, so a value the model already
        /// holds does not rebuild the list a second time.
        /// </summary>
        private void checkBoxFilterFieldsByActiveSolver_CheckedChanged(object sender, EventArgs e)
        {
            if (ControlModel.FilterFieldsByActiveSolver != checkBoxFilterFieldsByActiveSolver.Checked)
            {
                UpdateFieldFilter();
            }
        }

        /// <summary>
        /// Does nothing unless the model supports field filtering; otherwise it copies the checkbox
        /// state to the quick attribute control and the model and refilters the available list.
        /// </summary>
        private void UpdateFieldFilter()
        {
            if (!ControlModel.SupportsFieldFiltering())
            {
                return;
            }

            try
            {
                // Redrawing is suspended while the list is refiltered; the finally block ends the
                // update even if filtering throws, otherwise the list would stay frozen.
                listViewAvailableColumns.ListView.BeginUpdate();
                quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                ControlModel.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                ControlModel.FilterAvailableFields(this.addingFlexTable);

                RefreshColumnCount();
                RefreshButtonsEnableState();
                ControlModel.ResetRowPosition();
            }
            finally
            {
                listViewAvailableColumns.ListView.EndUpdate();
            }
        }

        /// <summary>
        /// Unlike RefreshButtonsEnableState, this also requires exactly one selected item. Example:
        /// with Count 5 and Position 4, increase is disabled (4 &lt; 4 fails) and decrease is
        /// enabled.
        /// </summary>
        private void listViewSelectedColumns_Click(object sender, EventArgs e)
        {
            this.buttonIncreaseColumnOrder.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0 && ControlModel.FlexTableSelectedColumnPickerEditorModel.Position < ControlModel.FlexTableSelectedColumnPickerEditorModel.Count - 1 && listViewSelectedColumns.ListView.SelectedItems.Count == 1; 
            this.buttonDecreaseColumnOrder.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0 && ControlModel.FlexTableSelectedColumnPickerEditorModel.Position > 0 && listViewSelectedColumns.ListView.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Moves the available list's current row to the field chosen in the quick attribute
        /// selector.
        /// </summary>
        private void quickAttributeSelectionUserControl_SelectionEnded(object sender, Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEventArgs e)
        {
            int position = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetPositionOfField(e.Field);
            this.m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.Position = position;
        }
        #endregion

        #region Designer

        /// <summary>
        /// Builds the child controls and applies their text, layout and help flags from the
        /// control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlexTableColumnPickerControl));
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.labelAvailableColumns = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxTableTypes = new System.Windows.Forms.ComboBox();
            this.buttonDecreaseColumnOrder = new System.Windows.Forms.Button();
            this.buttonIncreaseColumnOrder = new System.Windows.Forms.Button();
            this.labelSelectedColumnCount = new System.Windows.Forms.Label();
            this.labelAvailableColumnCount = new System.Windows.Forms.Label();
            this.labelAdd = new System.Windows.Forms.Label();
            this.labelRemove = new System.Windows.Forms.Label();
            this.listViewSelectedColumns = new ListViewControl();
            this.listViewAvailableColumns = new ListViewControl();
            this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.checkBoxFilterFieldsByActiveSolver = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonAdd, ((bool)(resources.GetObject("buttonAdd.ShowHelp"))));
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonAddAll
            // 
            resources.ApplyResources(this.buttonAddAll, "buttonAddAll");
            this.buttonAddAll.Name = "buttonAddAll";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonAddAll, ((bool)(resources.GetObject("buttonAddAll.ShowHelp"))));
            this.buttonAddAll.Click += new System.EventHandler(this.buttonAddAll_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemove, ((bool)(resources.GetObject("buttonRemove.ShowHelp"))));
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonRemoveAll
            // 
            resources.ApplyResources(this.buttonRemoveAll, "buttonRemoveAll");
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemoveAll, ((bool)(resources.GetObject("buttonRemoveAll.ShowHelp"))));
            this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
            // 
            // labelAvailableColumns
            // 
            this.labelAvailableColumns.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelAvailableColumns, "labelAvailableColumns");
            this.labelAvailableColumns.Name = "labelAvailableColumns";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAvailableColumns, ((bool)(resources.GetObject("labelAvailableColumns.ShowHelp"))));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProviderSyrofenForm.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProviderSyrofenForm.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // comboBoxTableTypes
            // 
            this.comboBoxTableTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxTableTypes, "comboBoxTableTypes");
            this.comboBoxTableTypes.Name = "comboBoxTableTypes";
            this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxTableTypes, ((bool)(resources.GetObject("comboBoxTableTypes.ShowHelp"))));
            this.comboBoxTableTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxTableTypes_SelectedIndexChanged);
            // 
            // buttonDecreaseColumnOrder
            // 
            resources.ApplyResources(this.buttonDecreaseColumnOrder, "buttonDecreaseColumnOrder");
            this.buttonDecreaseColumnOrder.Name = "buttonDecreaseColumnOrder";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonDecreaseColumnOrder, ((bool)(resources.GetObject("buttonDecreaseColumnOrder.ShowHelp"))));
            this.buttonDecreaseColumnOrder.Click += new System.EventHandler(this.buttonDecreaseColumnOrder_Click);
            // 
            // buttonIncreaseColumnOrder
            // 
            resources.ApplyResources(this.buttonIncreaseColumnOrder, "buttonIncreaseColumnOrder");
            this.buttonIncreaseColumnOrder.Name = "buttonIncreaseColumnOrder";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonIncreaseColumnOrder, ((bool)(resources.GetObject("buttonIncreaseColumnOrder.ShowHelp"))));
            this.buttonIncreaseColumnOrder.Click += new System.EventHandler(this.buttonIncreaseColumnOrder_Click);
            // 
            // labelSelectedColumnCount
            // 
            this.labelSelectedColumnCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelSelectedColumnCount, "labelSelectedColumnCount");
            this.labelSelectedColumnCount.Name = "labelSelectedColumnCount";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelSelectedColumnCount, ((bool)(resources.GetObject("labelSelectedColumnCount.ShowHelp"))));
            // 
            // labelAvailableColumnCount
            // 
            this.labelAvailableColumnCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelAvailableColumnCount, "labelAvailableColumnCount");
            this.labelAvailableColumnCount.Name = "labelAvailableColumnCount";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAvailableColumnCount, ((bool)(resources.GetObject("labelAvailableColumnCount.ShowHelp"))));
            // 
            // labelAdd
            // 
            this.labelAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelAdd, "labelAdd");
            this.labelAdd.Name = "labelAdd";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAdd, ((bool)(resources.GetObject("labelAdd.ShowHelp"))));
            // 
            // labelRemove
            // 
            this.labelRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelRemove, "labelRemove");
            this.labelRemove.Name = "labelRemove";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelRemove, ((bool)(resources.GetObject("labelRemove.ShowHelp"))));
            // 
            // listViewSelectedColumns
            // 
            this.listViewSelectedColumns.BackColor = System.Drawing.SystemColors.Window;
            this.listViewSelectedColumns.CanEditDelegate = null;
            this.listViewSelectedColumns.IncludeEditContextMenuItem = true;
            this.listViewSelectedColumns.ListViewLargeImageList = null;
            this.listViewSelectedColumns.ListViewModel = null;
            this.listViewSelectedColumns.ListViewSmallImageList = null;
            resources.ApplyResources(this.listViewSelectedColumns, "listViewSelectedColumns");
            this.listViewSelectedColumns.Name = "listViewSelectedColumns";
            this.listViewSelectedColumns.OverrideDoubleClick = false;
            this.listViewSelectedColumns.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewSelectedColumns, ((bool)(resources.GetObject("listViewSelectedColumns.ShowHelp"))));
            // 
            // listViewAvailableColumns
            // 
            this.listViewAvailableColumns.BackColor = System.Drawing.SystemColors.Window;
            this.listViewAvailableColumns.CanEditDelegate = null;
            this.listViewAvailableColumns.IncludeEditContextMenuItem = true;
            this.listViewAvailableColumns.ListViewLargeImageList = null;
            this.listViewAvailableColumns.ListViewModel = null;
            this.listViewAvailableColumns.ListViewSmallImageList = null;
            resources.ApplyResources(this.listViewAvailableColumns, "listViewAvailableColumns");
            this.listViewAvailableColumns.Name = "listViewAvailableColumns";
            this.listViewAvailableColumns.OverrideDoubleClick = false;
            this.listViewAvailableColumns.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewAvailableColumns, ((bool)(resources.GetObject("listViewAvailableColumns.ShowHelp"))));
            // 
            // quickAttributeSelectionUserControl
            // 
            this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
            this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
            this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
            this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
            this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
            // 
            // checkBoxFilterFieldsByActiveSolver
            // 
            resources.ApplyResources(this.checkBoxFilterFieldsByActiveSolver, "checkBoxFilterFieldsByActiveSolver");
            this.checkBoxFilterFieldsByActiveSolver.Checked = true;
            this.checkBoxFilterFieldsByActiveSolver.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFilterFieldsByActiveSolver.Name = "checkBoxFilterFieldsByActiveSolver";
            this.checkBoxFilterFieldsByActiveSolver.UseVisualStyleBackColor = true;
            // 
            // FlexTableColumnPickerControl
            // 
            this.Controls.Add(this.checkBoxFilterFieldsByActiveSolver);
            this.Controls.Add(this.quickAttributeSelectionUserControl);
            this.Controls.Add(this.labelRemove);
            this.Controls.Add(this.labelAdd);
            this.Controls.Add(this.labelAvailableColumnCount);
            this.Controls.Add(this.labelSelectedColumnCount);
            this.Controls.Add(this.buttonIncreaseColumnOrder);
            this.Controls.Add(this.buttonDecreaseColumnOrder);
            this.Controls.Add(this.comboBoxTableTypes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelAvailableColumns);
            this.Controls.Add(this.buttonRemoveAll);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAddAll);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewSelectedColumns);
            this.Controls.Add(this.listViewAvailableColumns);
            this.Name = "FlexTableColumnPickerControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Binds the checkbox to FilterFieldsByActiveSolver and also sets it and the quick
        /// attribute control directly, so both show the model's value at once.
        /// </summary>
        protected override void InitializeBindings()
        {
            System.Windows.Forms.Binding binding = new System.Windows.Forms.Binding("Checked", ControlModel, "FilterFieldsByActiveSolver");

            checkBoxFilterFieldsByActiveSolver.DataBindings.Add(binding);
            checkBoxFilterFieldsByActiveSolver.Checked = ControlModel.FilterFieldsByActiveSolver;
            quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = ControlModel.FilterFieldsByActiveSolver;
        }

        /// <summary>
        /// Paired with DisposeEvents, which removes the same handler.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.checkBoxFilterFieldsByActiveSolver.CheckedChanged += new EventHandler(this.checkBoxFilterFieldsByActiveSolver_CheckedChanged);
        }

        protected override void DisposeEvents()
        {
            this.checkBoxFilterFieldsByActiveSolver.CheckedChanged -= new EventHandler(this.checkBoxFilterFieldsByActiveSolver_CheckedChanged);
        }

        /// <summary>
        /// Replaces the blank caption set in the constructor.
        /// </summary>
        protected override void InitializeText()
        {
            checkBoxFilterFieldsByActiveSolver.Text = Syrofen.Support.Support.TextManager.Current["checkBoxFilterFieldsByActiveSolverText"];
        }

        /// <summary>
        /// The filter checkbox is shown only when the model supports field filtering; decreasing
        /// the order moves a column up the list, hence the shiftup icon.
        /// </summary>
        protected override void InitializeVisually()
        {
            checkBoxFilterFieldsByActiveSolver.Visible = ControlModel.SupportsFieldFiltering();
            buttonDecreaseColumnOrder.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["shiftup"]).ToBitmap();
            buttonIncreaseColumnOrder.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["shiftdown"]).ToBitmap();
        }

        #endregion

        #region Helper functions


        /// <summary>
        /// Within this control, raised only after the table type changes.
        /// </summary>
        protected void OnSelectedFieldsChanged(EventArgs e)
        {
            if (SelectedFieldsChanged != null)
                SelectedFieldsChanged(this, e);
        }

        /// <summary>
        /// Linear scan of the unfiltered column definitions using an exact, case-sensitive label
        /// comparison; it dereferences m_tableEditorModel, so that model must be set.
        /// </summary>
        private bool ColumnDefinitionsContain(string fieldName)
        {
            for (int i = 0; i < m_tableEditorModel.ColumnDefinitionsUnfiltered.Count; i++)
            {
                if (((Syrofen.Framework.Adapting.ColumnDefinition)m_tableEditorModel.ColumnDefinitionsUnfiltered[i]).Label == fieldName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes every element whose label has no matching column definition, stepping the index
        /// back after each delete so the element that moves into that slot is checked too.
        /// </summary>
        private void FilterFields(Manager.FlexTableColumnPickerElementManager manager)
        {
            var elements = manager.Elements();

            for (int i = 0; i < elements.Count; i++)
            {
                if (!ColumnDefinitionsContain(((Manager.ElementListManagerElementBase)elements[i]).Label))
                {
                    // Example: with A, B, C and B missing, deleting at i = 1 sets i to 0, and the
                    // next pass checks index 1 again, which now holds C if the delete shifted it
                    // down.
                    manager.Delete(i--);
                }
            }
        }

        /// <summary>
        /// Both views share one image list so an image index means the same icon in each: 0 is the
        /// "new" icon and 1 the result-field icon.
        /// </summary>
        private void AssignImages()
        {
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }

            // A new list is created on every Reload; passing the container makes it disposed with
            // the control.
            m_imageList = new System.Windows.Forms.ImageList(this.components);
            m_imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            m_imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextableresultfield"]);
            listViewAvailableColumns.ListViewSmallImageList = m_imageList;
            listViewSelectedColumns.ListViewSmallImageList = m_imageList;
        }

        #endregion

        #region Button event methods

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The selected indices are copied before the model changes the list, because the list
            // view's selection collection may change as items move.
            int[] indices = new int[listViewAvailableColumns.ListView.SelectedIndices.Count];
            listViewAvailableColumns.ListView.SelectedIndices.CopyTo(indices, 0);
            ControlModel.Add(indices);

            RefreshColumnCount();
            RefreshButtonsEnableState();
            // Restricts the quick attribute selector to the fields still available after the move.
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
        }

        /// <summary>
        /// Adds every available field, then refilters the available list under the active-solver
        /// setting.
        /// </summary>
        private void buttonAddAll_Click(object sender, EventArgs e)
        {
            ControlModel.AddAll();
            UpdateFieldFilter();

            RefreshButtonsEnableState();
            RefreshColumnCount();
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int[] indices = new int[listViewSelectedColumns.ListView.SelectedIndices.Count];
            listViewSelectedColumns.ListView.SelectedIndices.CopyTo(indices, 0);
            ControlModel.Remove(indices);

            RefreshColumnCount();
            RefreshButtonsEnableState();
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
            // Refiltering after the removal lets returned fields obey the active-solver filter.
            UpdateFieldFilter();
        }

        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            ControlModel.RemoveAll();

            RefreshColumnCount();
            RefreshButtonsEnableState();
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
            UpdateFieldFilter();
        }

        private void listBoxs_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtonsEnableState();
        }

        /// <summary>
        /// After moving the selected columns up, reselects the item one above the first originally
        /// selected index. Example: indices {3} select item 2; index 0 selects nothing.
        /// </summary>
        private void buttonDecreaseColumnOrder_Click(object sender, EventArgs e)
        {
            int[] indices = new int[listViewSelectedColumns.ListView.SelectedIndices.Count];
            listViewSelectedColumns.ListView.SelectedIndices.CopyTo(indices, 0);
            
            ControlModel.FlexTableSelectedColumnPickerEditorModel.ChangeColumnOrder(indices, true /*isDecrement*/);

            RefreshButtonsEnableState();

            listViewSelectedColumns.ListView.SelectedItems.Clear();
            
            if (indices.Length > 0)
            {
                if (indices[0]-1 > -1)
                    listViewSelectedColumns.ListView.Items[indices[0]-1].Selected = true;
            }
        }

        /// <summary>
        /// After moving the selected columns down, reselects the item one below the first
        /// originally selected index. Example: indices {2} select item 3.
        /// </summary>
        private void buttonIncreaseColumnOrder_Click(object sender, EventArgs e)
        {
            int[] indices = new int[listViewSelectedColumns.ListView.SelectedIndices.Count];
            listViewSelectedColumns.ListView.SelectedIndices.CopyTo(indices, 0);
             
            ControlModel.FlexTableSelectedColumnPickerEditorModel.ChangeColumnOrder(indices, false /*isDecrement*/);

            RefreshButtonsEnableState();

            listViewSelectedColumns.ListView.SelectedItems.Clear();
             
            if (indices.Length > 0)
            {
                listViewSelectedColumns.ListView.Items[indices[0] + 1].Selected = true;
            }
        }

        /// <summary>
        /// Shows the item counts of both lists formatted for the current culture.
        /// </summary>
        private void RefreshColumnCount()
        {
            labelAvailableColumnCount.Text = ControlModel.FlexTableAvailableColumnPickerEditorModel.ItemCount.ToString(System.Globalization.CultureInfo.CurrentCulture);
            labelSelectedColumnCount.Text = ControlModel.FlexTableSelectedColumnPickerEditorModel.ItemCount.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Add and remove buttons need a non-empty source list; reorder buttons also check the
        /// current position. Example: Count 3 with Position 2 disables increase, and Position 0
        /// disables decrease.
        /// </summary>
        private void RefreshButtonsEnableState()
        {
            buttonAdd.Enabled = ControlModel.FlexTableAvailableColumnPickerEditorModel.Count > 0;
            buttonAddAll.Enabled = ControlModel.FlexTableAvailableColumnPickerEditorModel.Count > 0;
            buttonRemove.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0;
            buttonRemoveAll.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0;
            buttonIncreaseColumnOrder.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0 && ControlModel.FlexTableSelectedColumnPickerEditorModel.Position < ControlModel.FlexTableSelectedColumnPickerEditorModel.Count - 1;
            buttonDecreaseColumnOrder.Enabled = ControlModel.FlexTableSelectedColumnPickerEditorModel.Count > 0 && ControlModel.FlexTableSelectedColumnPickerEditorModel.Position > 0;
        }

        /// <summary>
        /// Focus moves to a button and back to the combo box before the counts and buttons are
        /// refreshed; the quick attribute model is then rebuilt for the new table type.
        /// </summary>
        private void comboBoxTableTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (buttonAdd.Enabled)
            {
                buttonAdd.Focus();
            }
            else
            {
                buttonRemove.Focus();
            }
            
            comboBoxTableTypes.Focus();

            RefreshColumnCount();
            RefreshButtonsEnableState();
            OnSelectedFieldsChanged(EventArgs.Empty);
            // Clearing the cache makes the getter below build a model for the newly selected table
            // type.
            m_QuickAttributeSelectionUserControlModel = null;
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
            quickAttributeSelectionUserControl.LoadUserControl(QuickAttributeSelectionUserControlModel);
            // Puts the available list back on its first row before it is refiltered.
            listViewAvailableColumns.ListViewModel.Position = 0;
            this.UpdateFieldFilter();
        }

        /// <summary>
        /// Double-click removes the selected fields exactly as the Remove button does.
        /// </summary>
        private void listViewSelectedColumns_DoubleClick(object sender, EventArgs e)
        {
            buttonRemove_Click(sender, e);
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
        }

        /// <summary>
        /// Double-click adds the selected fields exactly as the Add button does.
        /// </summary>
        private void listViewAvailableColumns_DoubleClick(object sender, EventArgs e)
        {
            buttonAdd_Click(sender, e);
            QuickAttributeSelectionUserControlModel.FieldLabelsToInclude = m_flexTableColumnPickerControlModel.FlexTableAvailableColumnPickerEditorModel.GetAvailableFieldNames();
        }

        /// <summary>
        /// Keeps the reorder buttons in step with the selected list's current row.
        /// </summary>
        void ListViewModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
        {
            RefreshButtonsEnableState();
        }

        #endregion

        #region Private functions
        /// <summary>
        /// Built on first read from the control model's app model and selected table type; the cast
        /// throws if the app model is not an IDomainApplicationModel.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
        {
            get
            {
                if (m_QuickAttributeSelectionUserControlModel == null)
                {
                    m_QuickAttributeSelectionUserControlModel = new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel((IDomainApplicationModel)m_flexTableColumnPickerControlModel.AppModel, m_flexTableColumnPickerControlModel.SelectedTableType, true, true, true);
                }

                return m_QuickAttributeSelectionUserControlModel;
            }
        }
        #endregion

    }
}
