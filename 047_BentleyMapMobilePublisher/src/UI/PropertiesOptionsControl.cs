/*
 * A WinForms user control that edits two things for one selected feature: which of its properties
 * serves as the display label, and which properties are searchable. SetSelectedFeature stores the
 * feature, and LoadFeature builds m_properties through GetProperties. LoadFeature then fills the
 * drop-down with a placeholder followed by each property's display name, so drop-down index equals
 * list index plus one, and fills the grid rows in the same order as the list. User edits come back
 * through the drop-down handler, checkbox clicks and the Search All/None menu items, which update
 * SearchableItem objects or the feature's custom attributes. Depending on the path, they then
 * raise CustomAttributesChanged and/or refresh FeatureSelectionCtrl. The m_loadingFeature flag
 * keeps the drop-down handler from writing attributes while LoadFeature or Clear rebuilds the data
 * source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.ECObjects.Schema;
using Bentley.Interop.Xft;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    /// <summary>
    /// Options for each feature being published.
    /// Works with the FeatureSelectionControl
    /// </summary>
    public class PropertiesOptionsControl : UserControl
        {
        /// <summary>
        /// Changes are made to objects visible on FeatureSelectionControl
        /// </summary>
        public event EventHandler CustomAttributesChanged;

        private Feature m_selectedfeature = null;  // currently selected feature - set in SetSelectedFeature(s)
        /// <summary>
        /// Sorted by display name; element i backs grid row i and drop-down item i + 1, and every
        /// index calculation below relies on that alignment.
        /// </summary>
        private List<SearchableItem> m_properties = null; // used to re-sync when multiple features are selected.
        /// <summary>
        /// Also raised by Clear, since rebinding the drop-down there fires SelectedIndexChanged
        /// too.
        /// </summary>
        private bool m_loadingFeature = false;  // When loading features, ignore selected index change events

        /// <summary>
        /// Must be assigned before a non-null feature is loaded or any user edit is handled,
        /// because LoadFeature, the drop-down handler and the cell click handler dereference it
        /// without a null check.
        /// </summary>
        public FeatureSelectionControl FeatureSelectionCtrl { get; set; }

        /// <summary>
        /// Initialize the options panel
        /// </summary>
        public PropertiesOptionsControl()
            {
            InitializeComponent();

            // Runs after InitializeComponent because it writes localized text into controls and
            // columns created there, replacing the designer's placeholder text.
            InitializeUI();
            }

        /// <summary>
        /// Provide access to various UI elements via Resource files
        /// </summary>
        private void InitializeUI()
            {
            m_featureOptionsLabel.Text = Res.Feature_Options;
            m_displayLabel.Text = Res.Display_label;
            m_nameColumn.HeaderText = Res.Name;
            m_searchableColumn.HeaderText = Res.Searchable;
            m_publishColumn.HeaderText = Res.Publish;
            m_propertiesLabel.Text = Res.Properties;
            m_publishAllMenuItem.Text = Res.Properties_Publish_All;
            m_publishNoneMenuItem.Text = Res.Properties_Publish_None;
            m_searchAllMenuItem.Text = Res.Properties_Search_All;
            m_searchNoneMenuItem.Text = Res.Properties_Search_None;
            // The designer gives the searchable column empty-string TrueValue and FalseValue; this
            // resets both columns to real booleans so the (bool) casts in the click handler and
            // SaveAttributes succeed.
            ConfigureColumn(m_publishColumn);
            ConfigureColumn(m_searchableColumn);
            }

        /// <summary>
        /// Less typing in repetitive code;
        /// </summary>
        /// <param name="column"></param>
        private void ConfigureColumn(DataGridViewCheckBoxColumn column)
            {
            column.TrueValue = true;
            column.FalseValue = false;
            column.ValueType = typeof(Boolean);
            }

        /// <summary>
        /// Used by FeatureSelectionControl
        /// </summary>
        /// <param name="newFeature"></param>
        public void SetSelectedFeature(Feature newFeature)
            {
            // A null feature is stored without hiding, clearing or reloading the control, so the
            // previous grid contents remain on screen.
            m_selectedfeature = newFeature;

            if (m_selectedfeature != null)
                {
                Visible = true;
                LoadFeature();
                }
            }

        /// <summary>
        /// Ensures DataGridView properties and DisplayLabel are up-to-date
        /// Called by SetSelectedFeature
        /// </summary>
        private void LoadFeature()
            {
            // Without this flag, assigning DataSource and SelectedIndex below would run
            // DisplayLabelDropDown_SelectedIndexChanged and add or remove custom attributes on the
            // feature while it is merely being shown.
            m_loadingFeature = true;
            m_featureClassLabel.Text = m_selectedfeature.DisplayName;
            // Don't change featureIcon to PropertyImage if there's a PropertyImage in the feature.
            // Keep it set to design class image.
            m_featureIcon.Image = GisTypeImages.GetGisTypeImageList().Images[m_selectedfeature.Icon];

            m_properties = GetProperties(m_selectedfeature);

            m_dropDownSource.DataSource = GetItemsForDropDown(Res.Select_Display_label);
            m_displayLabelDropDown.DataSource = m_dropDownSource;

            // The factory's attribute is only used for its Name, which identifies the
            // instance-label attribute among the feature's custom attributes; the lookup yields
            // null if the feature has none.
            InstanceLabelCustomAttributeFactory instanceLabelFactory = new InstanceLabelCustomAttributeFactory();
            var instanceAttribute = instanceLabelFactory.CreateCustomAttribute();

            instanceAttribute = m_selectedfeature.CustomAttributes.FirstOrDefault(ca => ca.Name == instanceAttribute.Name);

            bool instanceSelected = false;

            if (instanceAttribute != null)
                {
                // The stored property name is in encoded valid-name form and is decoded before
                // comparing with SearchableItem.Name. For example, a match at list index 2 selects
                // drop-down index 3.
                var displayLabel = instanceAttribute.AttributeProperties["PropertyName"].Value.ToString();
                ECNameValidation.DecodeFromValidName(ref displayLabel);

                var property =
                    m_properties.FirstOrDefault(p => p.Name == displayLabel);

                if (property != null)
                    {
                    m_displayLabelDropDown.SelectedIndex = m_properties.IndexOf(property) + 1;
                    instanceSelected = true;
                    }
                }

            // Falls back to the placeholder both when there is no instance-label attribute and
            // when it names a property absent from the current list.
            if (!instanceSelected)
                {
                    m_displayLabelDropDown.SelectedIndex = 0;
                }

            m_propertiesDataGridView.Rows.Clear();

            // DataGridViewRowCollection.Add(int) rejects a count below one, so a feature with no
            // properties skips the call.
            if (m_properties.Count > 0)
                {
                m_propertiesDataGridView.Rows.Add(m_properties.Count);
                }

            for (int i = 0; i < m_properties.Count; ++i)
                {
                // Cells are addressed by column Name, so the grid's column order does not matter
                // here; row i always shows m_properties[i].
                var row = m_propertiesDataGridView.Rows[i];
                row.Cells[m_nameColumn.Name].Value = m_properties[i].DisplayName;
                row.Cells[m_searchableColumn.Name].Value = m_properties[i].Searchable;
                row.Cells[m_publishColumn.Name].Value = m_properties[i].Checked;
                }

            //Scroll back top to beginning of list
            if (m_propertiesDataGridView.Rows.Count > 0)
                {
                m_propertiesDataGridView.FirstDisplayedScrollingRowIndex = 0;
                }

            // SelectedIndex - 1 turns the drop-down position into a list index; the placeholder
            // gives -1, which matches no row and leaves every row editable.
            UpdateReadOnly(m_displayLabelDropDown.SelectedIndex - 1);

            // The grid stays disabled when there is nothing to edit or when the feature is not
            // checked in FeatureSelectionCtrl.
            if (m_properties.Count == 0 || !FeatureSelectionCtrl.IsCheckedFeature(m_selectedfeature))
            {
                SetEnabled(false);
            }
            else
            {
                SetEnabled(true);
            }

            m_loadingFeature = false;
            }

        /// <summary>
        /// Called when the display label selection changes
        /// </summary>
        private void DisplayLabelDropDown_SelectedIndexChanged(object sender, EventArgs e)
            {
            //Do nothing while loading new feature
            if (m_loadingFeature)
                return;

            //No valid selection yet.
            if (m_displayLabelDropDown.SelectedIndex < 0)
                return;

            // Choosing the placeholder removes the feature's instance label and every
            // SearchSuggestion attribute from its properties.
            if (m_displayLabelDropDown.SelectedIndex == 0)
                {
                CustomAttributesHelper.RemoveInstanceLabelFromFeature(m_selectedfeature);
                CustomAttributesHelper.RemoveCustomAttributesFromProperties(m_selectedfeature, "SearchSuggestion");
                }
            else
                {
                // The chosen label property gets a SearchSuggestion attribute and is forced to
                // searchable. UpdateSearchable mirrors that into the grid, and UpdateReadOnly then
                // locks the row so it cannot be unchecked.
                SearchableItem searchableItem = m_properties[m_displayLabelDropDown.SelectedIndex - 1];

                CustomAttributesHelper.AddInstanceLabel(m_selectedfeature, searchableItem);

                SearchSuggestionCustomAttributeFactory factory = new SearchSuggestionCustomAttributeFactory();
                CustomAttributesHelper.AddCustomAttributeToProperties(m_selectedfeature, searchableItem, true, factory.CreateCustomAttribute());
                searchableItem.Searchable = true;
                UpdateSearchable(m_displayLabelDropDown.SelectedIndex - 1);
                }

            UpdateReadOnly(m_displayLabelDropDown.SelectedIndex - 1);
            OnCustomAttributesChanged(EventArgs.Empty);
            FeatureSelectionCtrl.Refresh();
            }

        /// <summary>
        /// Called by multiple callers
        /// </summary>
        private void UpdateReadOnly(int propertiesIndex)
            {
            // Only the row whose index equals propertiesIndex is locked; -1 or any out-of-range
            // value unlocks all rows. Both background colours are set so a selected locked row
            // still looks gray.
            for (int i = 0; i < m_propertiesDataGridView.Rows.Count; ++i)
                {
                bool selected = (propertiesIndex == i);

                m_propertiesDataGridView.Rows[i].ReadOnly = selected;

                m_propertiesDataGridView.Rows[i].DefaultCellStyle.BackColor = selected ? Color.LightGray : Color.White;
                m_propertiesDataGridView.Rows[i].DefaultCellStyle.SelectionBackColor = selected ? Color.LightGray : Color.White;
                }
            }

        /// <summary>
        /// Called when selecting InstanceLabel type.
        /// </summary>
        /// <param name="propertiesIndex"></param>
        private void UpdateSearchable(int propertiesIndex)
            {
            // EditMode is EditProgrammatically, so the value is written through BeginEdit/EndEdit
            // on the current cell; as a side effect the current cell moves to this row's
            // searchable cell.
            m_propertiesDataGridView.CurrentCell = m_propertiesDataGridView[m_searchableColumn.Index, propertiesIndex];
            m_propertiesDataGridView.BeginEdit(false);
            m_propertiesDataGridView.CurrentCell.Value = m_properties[propertiesIndex].Searchable;
            m_propertiesDataGridView.EndEdit();
            }

        /// <summary>
        /// Called when the user selects a property
        /// </summary>
        private void PropertiesDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
            {
            // Header clicks report a negative row or column index and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                {
                }
            else if (m_propertiesDataGridView[e.ColumnIndex, e.RowIndex] is DataGridViewCheckBoxCell &&
                !m_propertiesDataGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                {
                    m_propertiesDataGridView.CurrentCell = m_propertiesDataGridView[e.ColumnIndex, e.RowIndex];
                    m_propertiesDataGridView.BeginEdit(false);

                    // The cast holds because ConfigureColumn and LoadFeature keep these cells
                    // boolean.
                    bool value = (bool)m_propertiesDataGridView.CurrentCell.Value;

                    m_propertiesDataGridView.CurrentCell.Value = !value;
                    m_propertiesDataGridView.EndEdit();

                    // The grid is flipped first; SaveAttributes then reads the new value back from
                    // the cell into m_properties.
                    SaveAttributes(e.ColumnIndex, e.RowIndex);
                    FeatureSelectionCtrl.Refresh();
                    }
                }

        private void PropertiesDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
            {
            PropertiesDataGridView_CellClick(sender, e);
            }

        /// <summary>
        /// Called when selecting attributes on-screen in DataGridView
        /// </summary>
        private void SaveAttributes(int column, int row)
            {
            // Only a searchable change raises CustomAttributesChanged; a publish change updates
            // Checked silently.
            if (column == m_searchableColumn.Index)
                {
                m_properties[row].Searchable = (bool)m_propertiesDataGridView[column, row].Value;
                OnCustomAttributesChanged(EventArgs.Empty);
                }
            else if (column == m_publishColumn.Index)
                {
                m_properties[row].Checked = (bool)m_propertiesDataGridView[column, row].Value;
                }
            }

        /// <summary>
        /// Designed for drop-down source format. Use as my_bindingSource.DataSource = GetItemsForDropDown("my first label");
        /// </summary>
        private IEnumerable<string> GetItemsForDropDown(string firstItem)
            {
            // Index 0 is always the caller's placeholder text, which shifts every property name up
            // by one position.
            yield return firstItem;

            foreach (ItemsControlItem<FeatureProperty> item in m_properties)
                {
                yield return item.DisplayName;
                }
            }

        /// <summary>
        /// Firing event which updates the feature when the event is handled.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCustomAttributesChanged(EventArgs e)
            {
            // With no subscribers this does nothing.
            CustomAttributesChanged?.Invoke(this, e);
            }

        /// <summary>
        /// Returns a list of properties, used by MSTNPublisher to update the feature data.
        /// </summary>
        public static List<SearchableItem> GetProperties(Feature feature)
            {
            List<SearchableItem> properties = new List<SearchableItem>();

            FeatureMgr mgr = new FeatureMgr();
            // The definition is looked up by the feature's Name, and its property definitions
            // drive the list, so a definition property with no matching feature property still
            // gets an item, with a null property.
            FeatureDef definition = mgr.GetFeatureDefinition(feature.Name);

            for (int i = 0; i < definition.PropertyCount; ++i)
                {
                PropertyDef propertyDefinition = definition.GetPropertyDefinition(i);
                // SingleOrDefault yields null when no feature property has this name and throws if
                // more than one does.
                FeatureProperty correspondingProperty = feature.Properties.SingleOrDefault(prop => prop.Name == propertyDefinition.Name);
                string displayName = NativeApiWrapper.XfmHelper.GetPropertyDefDisplayName(definition.Name, propertyDefinition.Name);
                // Falls back to the internal property name when no display name is returned.
                displayName = displayName ?? propertyDefinition.Name;

                SearchableItem item = new SearchableItem(displayName, propertyDefinition.Name, correspondingProperty, feature);

                properties.Add(item);
                }

            // Sorted by display name, e.g. definitions "Zone" then "Area" come back as "Area",
            // "Zone"; LoadFeature's drop-down and grid inherit this order.
            return properties.OrderBy(searchableItem => searchableItem.DisplayName).ToList();
            }

        /// <summary>
        /// Marks all editable properties as searchable.
        /// </summary>
        private void SearchAllMenuItem_Click(object sender, EventArgs e)
            {
            ChangeSearch(searchAll: true);
            }

        /// <summary>
        /// Marks all editable properties as not searchable.
        /// </summary>
        private void SearchNoneMenuItem_Click(object sender, EventArgs e)
            {
            ChangeSearch(searchAll: false);
            }

        /// <summary>
        /// Iterates through all properties and uses the searchAll bool to create and delete CustomAttributes.
        /// </summary>
        /// <param name="searchAll"></param>
        private void ChangeSearch(bool searchAll)
            {
            // Indexes grid rows by list position, relying on LoadFeature having created exactly
            // one row per property.
            for (int i = 0; i < m_properties.Count; ++i)
                {
                DataGridViewRow row = m_propertiesDataGridView.Rows[i];

                // Read-only rows (the display label property) are skipped, so Search None never
                // unmarks the label property.
                if (row.ReadOnly)
                    {
                    continue;
                    }

                m_properties[i].Searchable = searchAll;
                UpdateSearchable(i);
                }

            // Raised once after the loop, even if every row was skipped.
            OnCustomAttributesChanged(EventArgs.Empty);
            }

        /// <summary>
        /// If Disabled controls become grayed out.
        /// Used whenever we change options e.g. SetSelectedFeature,..
        /// </summary>
        public void SetEnabled(bool enable)
            {
            m_propertiesPanel.Enabled = enable;
            // Disabling the whole UserControl also blocks the context menu and drop-down, not just
            // the grid.
            Enabled = enable;

            EnablePropertiesDataGridView(enable);
            m_propertiesLabel.Enabled = enable;
            }

        /// <summary>
        /// Ensure DataGridView is visibly grayed out when everything gets disabled.
        /// </summary>
        private void EnablePropertiesDataGridView(bool enabled)
            {
            m_propertiesDataGridView.BackgroundColor = enabled ? SystemColors.Window : SystemColors.Control;

            m_propertiesDataGridView.Enabled = enabled;

            // Per-cell Style overrides take precedence over row and grid styles, so they are reset
            // explicitly in both directions.
            foreach (DataGridViewRow row in m_propertiesDataGridView.Rows)
                {
                foreach (DataGridViewCell cell in row.Cells)
                    {
                    if (enabled)
                        {
                        // Copying the column defaults restores inherited colours, since empty
                        // colours fall through to the grid's DefaultCellStyle.
                        cell.Style.BackColor = cell.OwningColumn.DefaultCellStyle.BackColor;
                        cell.Style.ForeColor = cell.OwningColumn.DefaultCellStyle.ForeColor;
                        }
                    else
                        {
                        cell.Style.ForeColor = SystemColors.InactiveCaptionText;
                        cell.Style.BackColor = SystemColors.Control;
                        }
                    }
                }
            }

        /// <summary>
        /// Resets the values contained in this control to default.
        /// </summary>
        public void Clear()
            {
            // Leaves the drop-down with only the placeholder and the grid empty; m_selectedfeature
            // is not reset.
            m_loadingFeature = true;
            m_properties = new List<SearchableItem>();
            m_dropDownSource.DataSource = GetItemsForDropDown(Res.Select_Display_label);
            m_displayLabelDropDown.DataSource = m_dropDownSource;
            m_propertiesDataGridView.Rows.Clear();
            m_loadingFeature = false;
            }

        #region Component Designer generated code

        private Label m_featureOptionsLabel;
        private Label m_featureClassLabel;
        private Label m_displayLabel;
        private ComboBox m_displayLabelDropDown;
        private Panel m_propertiesPanel;
        /// <summary>
        /// Sits between the GetItemsForDropDown iterator and the combo box, which LoadFeature and
        /// Clear rebind on each reload.
        /// </summary>
        private BindingSource m_dropDownSource;
        private PictureBox m_featureIcon;
        private TableLayoutPanel tableLayoutPanel1;
        private ContextMenuStrip m_propertiesContextMenu;
        private ToolStripMenuItem m_publishAllMenuItem;
        private ToolStripMenuItem m_publishNoneMenuItem;
        private ToolStripMenuItem m_searchAllMenuItem;
        private ToolStripMenuItem m_searchNoneMenuItem;
        private DataGridView m_propertiesDataGridView;
        protected Label m_propertiesLabel;
        private DataGridViewCheckBoxColumn m_publishColumn;
        private DataGridViewCheckBoxColumn m_searchableColumn;
        private DataGridViewTextBoxColumn m_nameColumn;

        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            // The container owns the context menu and the binding source created with it in
            // InitializeComponent.
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Builds the layout with placeholder texts that InitializeUI replaces. It sets EditMode to
        /// EditProgrammatically, which is why checkbox toggling goes through BeginEdit/EndEdit in
        /// code, and wires CellContentClick to PropertiesDataGridView_CellClick. The publish
        /// column, publish menu items and feature header row are created hidden.
        /// </summary>
        private void InitializeComponent()
            {
            components = new Container();
            DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
            m_featureOptionsLabel = new Label();
            m_featureClassLabel = new Label();
            m_displayLabel = new Label();
            m_displayLabelDropDown = new ComboBox();
            m_propertiesPanel = new Panel();
            m_propertiesDataGridView = new DataGridView();
            m_propertiesContextMenu = new ContextMenuStrip(components);
            m_publishAllMenuItem = new ToolStripMenuItem();
            m_publishNoneMenuItem = new ToolStripMenuItem();
            m_searchAllMenuItem = new ToolStripMenuItem();
            m_searchNoneMenuItem = new ToolStripMenuItem();
            tableLayoutPanel1 = new TableLayoutPanel();
            m_featureIcon = new PictureBox();
            m_propertiesLabel = new Label();
            m_dropDownSource = new BindingSource(components);
            m_publishColumn = new DataGridViewCheckBoxColumn();
            m_searchableColumn = new DataGridViewCheckBoxColumn();
            m_nameColumn = new DataGridViewTextBoxColumn();
            m_propertiesPanel.SuspendLayout();
            ((ISupportInitialize)m_propertiesDataGridView).BeginInit();
            m_propertiesContextMenu.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)m_featureIcon).BeginInit();
            ((ISupportInitialize)m_dropDownSource).BeginInit();
            SuspendLayout();
            //
            // m_featureOptionsLabel
            //
            m_featureOptionsLabel.Anchor = AnchorStyles.None;
            m_featureOptionsLabel.AutoSize = true;
            m_featureOptionsLabel.Location = new Point(3, 4);
            m_featureOptionsLabel.Name = "m_featureOptionsLabel";
            m_featureOptionsLabel.Padding = new Padding(0, 3, 0, 0);
            m_featureOptionsLabel.Size = new Size(98, 16);
            m_featureOptionsLabel.TabIndex = 0;
            m_featureOptionsLabel.Text = "~Feature Options - ";
            m_featureOptionsLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_featureOptionsLabel.Visible = false;
            //
            // m_featureClassLabel
            //
            m_featureClassLabel.AutoSize = true;
            m_featureClassLabel.Location = new Point(107, 0);
            m_featureClassLabel.Name = "m_featureClassLabel";
            m_featureClassLabel.Padding = new Padding(0, 3, 0, 0);
            m_featureClassLabel.Size = new Size(60, 16);
            m_featureClassLabel.TabIndex = 1;
            m_featureClassLabel.Text = "~City Limits";
            m_featureClassLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_featureClassLabel.Visible = false;
            //
            // m_displayLabel
            //
            m_displayLabel.AutoSize = true;
            m_displayLabel.Location = new Point(122, 0);
            m_displayLabel.Name = "m_displayLabel";
            m_displayLabel.Size = new Size(77, 13);
            m_displayLabel.TabIndex = 2;
            m_displayLabel.Text = "~Display Label";
            m_displayLabel.Visible = false;
            //
            // m_displayLabelDropDown
            //
            m_displayLabelDropDown.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_displayLabelDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            m_displayLabelDropDown.FormattingEnabled = true;
            m_displayLabelDropDown.Location = new Point(3, 21);
            m_displayLabelDropDown.Margin = new Padding(3, 0, 3, 0);
            m_displayLabelDropDown.Name = "m_displayLabelDropDown";
            m_displayLabelDropDown.Size = new Size(214, 21);
            m_displayLabelDropDown.TabIndex = 3;
            m_displayLabelDropDown.SelectedIndexChanged += new EventHandler(DisplayLabelDropDown_SelectedIndexChanged);
            //
            // m_propertiesPanel
            //
            m_propertiesPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_propertiesPanel.Controls.Add(m_propertiesDataGridView);
            m_propertiesPanel.Controls.Add(tableLayoutPanel1);
            m_propertiesPanel.Controls.Add(m_propertiesLabel);
            m_propertiesPanel.Controls.Add(m_displayLabel);
            m_propertiesPanel.Controls.Add(m_displayLabelDropDown);
            m_propertiesPanel.Location = new Point(0, 0);
            m_propertiesPanel.Margin = new Padding(0);
            m_propertiesPanel.Name = "m_propertiesPanel";
            m_propertiesPanel.Size = new Size(220, 250);
            m_propertiesPanel.TabIndex = 4;
            //
            // m_propertiesDataGridView
            //
            m_propertiesDataGridView.AllowUserToAddRows = false;
            m_propertiesDataGridView.AllowUserToDeleteRows = false;
            m_propertiesDataGridView.AllowUserToResizeRows = false;
            m_propertiesDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_propertiesDataGridView.BackgroundColor = Color.White;
            m_propertiesDataGridView.BorderStyle = BorderStyle.Fixed3D;
            m_propertiesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_propertiesDataGridView.Columns.AddRange(new DataGridViewColumn[] { m_publishColumn, m_searchableColumn, m_nameColumn });
            m_propertiesDataGridView.ContextMenuStrip = m_propertiesContextMenu;
            gridCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            gridCellStyle.BackColor = SystemColors.Window;
            gridCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            gridCellStyle.ForeColor = SystemColors.ControlText;
            gridCellStyle.SelectionBackColor = SystemColors.Window;
            gridCellStyle.SelectionForeColor = SystemColors.ControlText;
            gridCellStyle.WrapMode = DataGridViewTriState.False;
            m_propertiesDataGridView.DefaultCellStyle = gridCellStyle;
            m_propertiesDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            m_propertiesDataGridView.ImeMode = ImeMode.Disable;
            m_propertiesDataGridView.Location = new Point(3, 48);
            m_propertiesDataGridView.Margin = new Padding(0);
            m_propertiesDataGridView.Name = "m_propertiesDataGridView";
            m_propertiesDataGridView.RowHeadersVisible = false;
            m_propertiesDataGridView.RowHeadersWidth = 217;
            m_propertiesDataGridView.Size = new Size(217, 198);
            m_propertiesDataGridView.TabIndex = 5;
            m_propertiesDataGridView.CellContentClick += new DataGridViewCellEventHandler(PropertiesDataGridView_CellClick);
            //
            // m_propertiesContextMenu
            //
            m_propertiesContextMenu.Items.AddRange(new ToolStripItem[] { m_publishAllMenuItem, m_publishNoneMenuItem, m_searchAllMenuItem, m_searchNoneMenuItem });
            m_propertiesContextMenu.Name = "m_propertiesContextMenu";
            m_propertiesContextMenu.Size = new Size(154, 92);
            //
            // m_publishAllMenuItem
            //
            m_publishAllMenuItem.Name = "m_publishAllMenuItem";
            m_publishAllMenuItem.Size = new Size(153, 22);
            m_publishAllMenuItem.Text = "~Publish All";
            m_publishAllMenuItem.Visible = false;
            //
            // m_publishNoneMenuItem
            //
            m_publishNoneMenuItem.Name = "m_publishNoneMenuItem";
            m_publishNoneMenuItem.Size = new Size(153, 22);
            m_publishNoneMenuItem.Text = "~Publish None";
            m_publishNoneMenuItem.Visible = false;
            //
            // m_searchAllMenuItem
            //
            m_searchAllMenuItem.Name = "m_searchAllMenuItem";
            m_searchAllMenuItem.Size = new Size(153, 22);
            m_searchAllMenuItem.Text = "~Search All";
            m_searchAllMenuItem.Click += new EventHandler(SearchAllMenuItem_Click);
            //
            // m_searchNoneMenuItem
            //
            m_searchNoneMenuItem.Name = "m_searchNoneMenuItem";
            m_searchNoneMenuItem.Size = new Size(153, 22);
            m_searchNoneMenuItem.Text = "~Search None";
            m_searchNoneMenuItem.Click += new EventHandler(SearchNoneMenuItem_Click);
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
            tableLayoutPanel1.Controls.Add(m_featureClassLabel, 1, 0);
            tableLayoutPanel1.Controls.Add(m_featureOptionsLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(m_featureIcon, 2, 0);
            tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanel1.Location = new Point(4, 254);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(195, 24);
            tableLayoutPanel1.TabIndex = 6;
            tableLayoutPanel1.Visible = false;
            //
            // m_featureIcon
            //
            m_featureIcon.Location = new Point(173, 3);
            m_featureIcon.Name = "m_featureIcon";
            m_featureIcon.Size = new Size(18, 18);
            m_featureIcon.TabIndex = 5;
            m_featureIcon.TabStop = false;
            m_featureIcon.Visible = false;
            //
            // m_propertiesLabel
            //
            m_propertiesLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_propertiesLabel.Location = new Point(3, 0);
            m_propertiesLabel.Margin = new Padding(0);
            m_propertiesLabel.Name = "m_propertiesLabel";
            m_propertiesLabel.Size = new Size(214, 18);
            m_propertiesLabel.TabIndex = 4;
            m_propertiesLabel.Text = "~Properties";
            //
            // m_publishColumn
            //
            m_publishColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            m_publishColumn.HeaderText = "~Publish";
            m_publishColumn.Name = "m_publishColumn";
            m_publishColumn.ReadOnly = true;
            m_publishColumn.Visible = false;
            m_publishColumn.Width = 54;
            //
            // m_searchableColumn
            //
            m_searchableColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            m_searchableColumn.FalseValue = "";
            m_searchableColumn.HeaderText = "~Search";
            m_searchableColumn.Name = "m_searchableColumn";
            m_searchableColumn.TrueValue = "";
            m_searchableColumn.Width = 54;
            //
            // m_nameColumn
            //
            m_nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_nameColumn.DataPropertyName = "Name";
            m_nameColumn.HeaderText = "~Name";
            m_nameColumn.Name = "m_nameColumn";
            m_nameColumn.ReadOnly = true;
            //
            // PropertiesOptionsControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(m_propertiesPanel);
            Name = "PropertiesOptionsControl";
            Size = new Size(220, 250);
            m_propertiesPanel.ResumeLayout(false);
            m_propertiesPanel.PerformLayout();
            ((ISupportInitialize)m_propertiesDataGridView).EndInit();
            m_propertiesContextMenu.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)m_featureIcon).EndInit();
            ((ISupportInitialize)m_dropDownSource).EndInit();
            ResumeLayout(false);
            }

        #endregion
        }
    }
