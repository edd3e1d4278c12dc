/*
 * Hosts a property grid that edits an element editor model, plus a customization picker and a
 * search box that filters the shown fields. Models with a TypeConverterAttribute are wrapped in an
 * ElementEditorModelCustomDescriptor before reaching the grid, and any other non-null model is
 * shown as-is only when assigned before Load. Assigning ElementEditorModel disposes the previous
 * model and descriptor, rebuilds the grid and raises PropertyEditorModelChanged, while the model's
 * ItemsChanged and FormatChanged events refresh or rebuild it. Search text flows into the
 * descriptor's filter and a history handler, guarded by a flag so programmatic text changes are
 * not treated as searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Support = Syrofen.Support;
	/// <summary>
	/// UserControl whose visible face flips between the properties panel and an ambiguous-selection
	/// label depending on whether a model is set.
	/// </summary>
	public class PropertyGridControl : UserControl
	{
		private PropertyGridEx propertyGrid;
		/// <summary>
		/// True when the host supplied its own ambiguous-selection text, so Load must not overwrite
		/// it.
		/// </summary>
		private bool m_boolAmbiguousSelectionLabel = false;
        /// <summary>
        /// When false, the ElementEditorModel setter returns at once and the ItemsRemoved rebuild
        /// is skipped.
        /// </summary>
        bool m_boolAllowModelChange = true;
		/// <summary>
		/// Field definition of the last selected grid item; read later by the units context menu
		/// handler.
		/// </summary>
		IFieldDefinition m_fieldDefinition = null;
		/// <summary>
		/// Forces a rebuild in the ElementEditorModel setter even when IsEquals reports the new
		/// model matches the current one.
		/// </summary>
		private bool m_boolIgnoreEqualCheck = false;
		/// <summary>
		/// Created lazily by UnitsContextMenu and reused for every unitized field.
		/// </summary>
		ContextMenu m_unitsContextMenu = null;
		/// <summary>
		/// Backing field of ElementEditorModel; this control disposes the model it holds when it is
		/// replaced or when the control is disposed.
		/// </summary>
		IElementEditorModel m_elementEditorModel = null;
		private Label labelAmbiguousSelection;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


        /// <summary>
        /// Remembered separately so the value can be set before the grid exists and reapplied in
        /// the constructor and Load.
        /// </summary>
        private bool m_propertyGridToolbarVisible = true;
        private ComboBox comboBoxCustomizations;
        private Panel panelProperties;
        private Panel panelCustomizations;
        private ToolStripEx toolStripCustomizer;
        private ToolStripButton toolStripButtonCustomize;
        private bool m_propertyGridHelpVisible = true;
        /// <summary>
        /// Reentrancy guard for comboBoxCustomizations_SelectedIndexChanged, which changes grid
        /// state that can raise further events.
        /// </summary>
        bool m_boolProcessing = false;

        private ToolStripEx m_searchToolStrip;
        private ToolStripSplitButton m_searchSplitButton;
        private ToolStripMenuItem m_alphabeticalToolStripMenuItem;
        private ToolStripMenuItem m_categoricalToolStripMenuItem;
        private ComboBoxEx m_searchComboBox;
        private ImageList m_searchImageList;
        private Panel m_searchPanel;
        /// <summary>
        /// Cleared while code sets the search box text itself, so SearchFieldTextBox_TextChanged
        /// ignores hint and restore writes.
        /// </summary>
        private bool m_shouldHandleSearchFieldTextChanged = true;
        /// <summary>
        /// Created in the constructor outside design mode and replaced by LoadSearchHistory with
        /// the application's shared handler.
        /// </summary>
        private PropertyGridSearchHistoryHandler m_searchHistoryHandler;

        /// <summary>
        /// Image list positions; InitializeVisually adds the search icon first and the clear icon
        /// second, and the code compares against 0 and 1 directly.
        /// </summary>
        private const int SEARCH_TOOL_IMAGEINDEX = 0;
        private const int CLEAR_TOOL_IMAGEINDEX = 1;

        /// <summary>
        /// Raised from the customization combo box with the bound list and the newly selected
        /// index, before the workspace is activated.
        /// </summary>
        public event CustomizationChangedHandler CustomizationChanged;

        public event PropertyEditorModelChangedHandler PropertyEditorModelChanged;

        public event ItemsChangedEventHandler ItemsChanged;

        /// <summary>
        /// Null means nothing to edit, so the ambiguous-selection label is raised over the
        /// properties panel; any model brings the panel back. Subscribers are told in both cases.
        /// </summary>
        public void OnPropertyEditorModelChanged(IElementEditorModel editormodel)
        {
            if (editormodel == null)
            {
                labelAmbiguousSelection.BringToFront();
            }
            else
            {
                panelProperties.BringToFront();
            }

            if (PropertyEditorModelChanged != null)
            {
                PropertyEditorModelChanged(this, new PropertyEditorModelChangedArgs(editormodel));
            }
        }

        /// <summary>
        /// Forwards both the model's own change notifications and the synthetic ItemsModified
        /// raised by RefreshControls.
        /// </summary>
        private void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

		/// <summary>
		/// Sets the grid to categorized order and the stored toolbar visibility; Load applies these
		/// again once a model may be present.
		/// </summary>
		public PropertyGridControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            
            this.PropertyGrid.Dock = DockStyle.Fill;

            PropertyGrid.PropertySort = PropertySort.Categorized;
            PropertyGrid.ToolbarVisible = this.PropertyGridToolbarVisible;
            PropertyGrid.LineColor = SystemColors.Control;
            PropertyGrid.ViewForeColor = Color.FromArgb(1, 1, 1);

            // Loads icons and hides the search panel, which stays hidden until LoadSearchHistory
            // or ShowSearchTool turns it on.
            InitializeVisually();
            // Also puts the localized hint text into the search box, which is how the box starts
            // in its grey hint state.
            InitializeText();

            if (!DesignMode)
            {
                m_searchHistoryHandler = new PropertyGridSearchHistoryHandler();
            }
        }

        /// <summary>
        /// The customize button starts disabled; the ElementEditorModel setter, LoadCustomizations
        /// and the combo box handler decide when it is enabled.
        /// </summary>
        private void InitializeVisually()
        {
            ImageList customizationImageList = new ImageList();
            customizationImageList.Images.Add((Icon)Support.Support.GraphicResourceManager.Current["edit"]);
            toolStripCustomizer.ImageList = customizationImageList;
            toolStripButtonCustomize.ImageIndex = 0;
            toolStripButtonCustomize.Enabled = false;

            // Index 0 is the search icon and index 1 the clear icon; UpdateSearchToolAppearance
            // and m_searchSplitButton_Click rely on this order.
            m_searchImageList = new ImageList();
            m_searchImageList.Images.Add((Icon)Support.Support.GraphicResourceManager.Current["search"]);
            m_searchImageList.Images.Add((Icon)Support.Support.GraphicResourceManager.Current["clear"]);
            m_searchToolStrip.ImageList = m_searchImageList;
            m_searchSplitButton.ImageIndex = 0;

            ShowSearchTool = false;
        }

        private void InitializeText()
        {
            m_searchSplitButton.ToolTipText = Support.Support.TextManager.Current["tooltipSearch"];
            m_alphabeticalToolStripMenuItem.Text = Support.Support.TextManager.Current["arrangeAlphabetically"];
            m_categoricalToolStripMenuItem.Text = Support.Support.TextManager.Current["arrangeByCategory"];
            m_searchComboBox.Text = PropertySearchHintText;
        }

        #region Dispose

        /// <summary>
        /// Unhooks model events before disposing the model so no handler runs against a disposed
        /// model during teardown.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(ElementEditorModel!=null)
				{
					DisposeEvents();
					ElementEditorModel.Dispose();
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridControl));
            this.propertyGrid = new PropertyGridEx();
            this.labelAmbiguousSelection = new System.Windows.Forms.Label();
            this.comboBoxCustomizations = new System.Windows.Forms.ComboBox();
            this.panelProperties = new System.Windows.Forms.Panel();
            this.panelCustomizations = new System.Windows.Forms.Panel();
            this.toolStripCustomizer = new ToolStripEx();
            this.toolStripButtonCustomize = new System.Windows.Forms.ToolStripButton();
            this.m_searchPanel = new System.Windows.Forms.Panel();
            this.m_searchToolStrip = new ToolStripEx();
            this.m_searchSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.m_alphabeticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_categoricalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_searchComboBox = new ComboBoxEx();
            this.panelProperties.SuspendLayout();
            this.panelCustomizations.SuspendLayout();
            this.toolStripCustomizer.SuspendLayout();
            this.m_searchPanel.SuspendLayout();
            this.m_searchToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.propertyGrid_SelectedGridItemChanged);
            // 
            // labelAmbiguousSelection
            // 
            resources.ApplyResources(this.labelAmbiguousSelection, "labelAmbiguousSelection");
            this.labelAmbiguousSelection.Name = "labelAmbiguousSelection";
            // 
            // comboBoxCustomizations
            // 
            resources.ApplyResources(this.comboBoxCustomizations, "comboBoxCustomizations");
            this.comboBoxCustomizations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCustomizations.Name = "comboBoxCustomizations";
            this.comboBoxCustomizations.SelectedIndexChanged += new System.EventHandler(this.comboBoxCustomizations_SelectedIndexChanged);
            // 
            // panelProperties
            // 
            this.panelProperties.Controls.Add(this.m_searchPanel);
            this.panelProperties.Controls.Add(this.propertyGrid);
            this.panelProperties.Controls.Add(this.panelCustomizations);
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.Name = "panelProperties";
            // 
            // panelCustomizations
            // 
            this.panelCustomizations.Controls.Add(this.toolStripCustomizer);
            this.panelCustomizations.Controls.Add(this.comboBoxCustomizations);
            resources.ApplyResources(this.panelCustomizations, "panelCustomizations");
            this.panelCustomizations.Name = "panelCustomizations";
            // 
            // toolStripCustomizer
            // 
            resources.ApplyResources(this.toolStripCustomizer, "toolStripCustomizer");
            this.toolStripCustomizer.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCustomizer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCustomize});
            this.toolStripCustomizer.Name = "toolStripCustomizer";
            this.toolStripCustomizer.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripCustomizer_ItemClicked);
            // 
            // toolStripButtonCustomize
            // 
            this.toolStripButtonCustomize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCustomize, "toolStripButtonCustomize");
            this.toolStripButtonCustomize.Name = "toolStripButtonCustomize";
            this.toolStripButtonCustomize.Tag = "Customize";
            // 
            // m_searchPanel
            // 
            this.m_searchPanel.Controls.Add(this.m_searchToolStrip);
            this.m_searchPanel.Controls.Add(this.m_searchComboBox);
            resources.ApplyResources(this.m_searchPanel, "m_searchPanel");
            this.m_searchPanel.Name = "m_searchPanel";
            // 
            // m_searchToolStrip
            // 
            resources.ApplyResources(this.m_searchToolStrip, "m_searchToolStrip");
            this.m_searchToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_searchToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_searchSplitButton});
            this.m_searchToolStrip.Name = "m_searchToolStrip";
            // 
            // m_searchSplitButton
            // 
            this.m_searchSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_searchSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_alphabeticalToolStripMenuItem,
            this.m_categoricalToolStripMenuItem});
            resources.ApplyResources(this.m_searchSplitButton, "m_searchSplitButton");
            this.m_searchSplitButton.Name = "m_searchSplitButton";
            this.m_searchSplitButton.ButtonClick += new System.EventHandler(this.m_searchSplitButton_Click);
            // 
            // m_alphabeticalToolStripMenuItem
            // 
            this.m_alphabeticalToolStripMenuItem.Name = "m_alphabeticalToolStripMenuItem";
            resources.ApplyResources(this.m_alphabeticalToolStripMenuItem, "m_alphabeticalToolStripMenuItem");
            this.m_alphabeticalToolStripMenuItem.Click += new System.EventHandler(this.arrangeAlphabeticallyToolStripMenuItem_Click);
            // 
            // m_categoricalToolStripMenuItem
            // 
            this.m_categoricalToolStripMenuItem.Name = "m_categoricalToolStripMenuItem";
            resources.ApplyResources(this.m_categoricalToolStripMenuItem, "m_categoricalToolStripMenuItem");
            this.m_categoricalToolStripMenuItem.Click += new System.EventHandler(this.arrangeCategoricallyToolStripMenuItem_Click);
            // 
            // m_searchComboBox
            // 
            resources.ApplyResources(this.m_searchComboBox, "m_searchComboBox");
            this.m_searchComboBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_searchComboBox.FormattingEnabled = true;
            this.m_searchComboBox.Name = "m_searchComboBox";
            this.m_searchComboBox.LostFocus += new System.EventHandler(this.m_searchComboBoxLostFocus);
            this.m_searchComboBox.GotFocus += new System.EventHandler(this.m_searchComboBoxGotFocus);
            this.m_searchComboBox.TextChanged += new System.EventHandler(this.SearchFieldTextBox_TextChanged);
            this.m_searchComboBox.DropDown += new System.EventHandler(this.m_searchComboBox_DropDown);
            // 
            // PropertyGridControl
            // 
            this.Controls.Add(this.labelAmbiguousSelection);
            this.Controls.Add(this.panelProperties);
            this.Name = "PropertyGridControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.PropertyGridControl_Load);
            this.panelProperties.ResumeLayout(false);
            this.panelCustomizations.ResumeLayout(false);
            this.toolStripCustomizer.ResumeLayout(false);
            this.toolStripCustomizer.PerformLayout();
            this.m_searchPanel.ResumeLayout(false);
            this.m_searchPanel.PerformLayout();
            this.m_searchToolStrip.ResumeLayout(false);
            this.m_searchToolStrip.PerformLayout();
            this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Hooks model events, sets the default ambiguous text unless the host supplied one, and
		/// wraps the model in a descriptor if its type carries a TypeConverterAttribute.
		/// </summary>
		private void PropertyGridControl_Load(object sender, EventArgs e)
		{
			InitializeEvents();

            // Set the label's text here so that the label doesn't
            // appear in blank space until the main form loads.
            if(!DesignMode && !HasUserDefinedAmbiguousSelectionLabel)
                labelAmbiguousSelection.Text = TextManager.Current["ambiguousLabel"];

			if(ElementEditorModel!=null)
			{
				if(HasTypeConverter(ElementEditorModel))
				{
					// This descriptor is built without a search filter, unlike the one built in
					// the ElementEditorModel setter.
					ElementEditorModelCustomDescriptor descriptor = new ElementEditorModelCustomDescriptor(ElementEditorModel, this);
					descriptor.PropertyGridFieldsRequested += Descriptor_PropertyGridFieldsRequested;
					// UseCache is on only while the grid reads the descriptor during assignment
					// and is switched off straight after.
					descriptor.UseCache = true;
					PropertyGrid.SelectedObject = descriptor;
					descriptor.UseCache = false;
				}
				else
				{
					PropertyGrid.SelectedObject = ElementEditorModel;
				}
			}

			// Grid settings are reapplied here because the host may have changed
			// PropertyGridHelpVisible or PropertyGridToolbarVisible after construction.
			PropertyGrid.BrowsableAttributes = null;
			PropertyGrid.HelpVisible = PropertyGridHelpVisible;
			PropertyGrid.PropertySort = PropertySort.Categorized;
			PropertyGrid.ToolbarVisible = this.PropertyGridToolbarVisible;

			// Expand all grid items when component initializes.
			if(PropertyGrid.SelectedObject!=null)
				PropertyGrid.ExpandAllGridItems();
		}

		/// <summary>
		/// Relays a descriptor's field request to the event channel; each descriptor created here
		/// is subscribed to it.
		/// </summary>
		private void Descriptor_PropertyGridFieldsRequested(object sender, PropertyGridFieldsRequestedEventArgs e)
		{
            NotifyPropertyGridFieldsRequested(e);
		}

        /// <summary>
        /// If no channel was given through SetFilterPropertyGridRequestedEventChannel the request
        /// is dropped.
        /// </summary>
        private void NotifyPropertyGridFieldsRequested(PropertyGridFieldsRequestedEventArgs args)
        {
            if (PropertyGridFieldsRequestedEventChannel != null)
            {
                PropertyGridFieldsRequestedEventChannel.NotifyPropertyGridFieldsRequested(args);
            }
        }

		/// <summary>
		/// Removing the handlers before adding them keeps each handler attached at most once,
		/// however often this runs.
		/// </summary>
		private void InitializeEvents()
		{
			if(ElementEditorModel!=null)
            {
				DisposeEvents();
				ElementEditorModel.ItemsChanged += ElementEditorModel_ItemsChanged;
				ElementEditorModel.FormatChanged += ElementEditorModel_FormatChanged;
			}
		}

		private void DisposeEvents()
		{
			if(ElementEditorModel!=null)
			{
				ElementEditorModel.ItemsChanged -= ElementEditorModel_ItemsChanged;
				ElementEditorModel.FormatChanged -= ElementEditorModel_FormatChanged;
			}
		}

		/// <summary>
		/// Besides repainting, raises ItemsChanged as ItemsModified with an empty list, so
		/// listeners hear of every refresh.
		/// </summary>
		public void RefreshControls()
		{
			PropertyGrid.Refresh();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
		}

		/// <summary>
		/// Binds the customization list once; a later call for a domain model with a list already
		/// bound only updates the customize button.
		/// </summary>
		public void LoadCustomizations(IList customizations, int activeWorkspaceIndex, bool editable)
		{
            if (ElementEditorModel != null
                && ElementEditorModel is IDomainElementEditorModel 
                && comboBoxCustomizations.DataSource != null)
			{
				// Index 0 leaves the button disabled, so for example an active index of 2 with
				// editable true enables it and 0 never does.
				toolStripButtonCustomize.Enabled = activeWorkspaceIndex > 0 && editable;
				return;
			}

            if (ElementEditorModel is IDomainElementEditorModel
			    &&	((IDomainElementEditorModel)ElementEditorModel).ElementTypeID > 0)
			{
				// The handler is detached while binding so setting DataSource and SelectedIndex
				// does not trigger a workspace switch.
				comboBoxCustomizations.SelectedIndexChanged -= comboBoxCustomizations_SelectedIndexChanged;
				comboBoxCustomizations.DisplayMember = "Key";
				comboBoxCustomizations.ValueMember = "Value";
				comboBoxCustomizations.DataSource = customizations;
				comboBoxCustomizations.SelectedIndex = activeWorkspaceIndex;
				toolStripButtonCustomize.Enabled = activeWorkspaceIndex > 0 && editable;
				comboBoxCustomizations.SelectedIndexChanged += comboBoxCustomizations_SelectedIndexChanged;
			}
			else
			{
				// Models without a positive ElementTypeID get an empty picker.
				comboBoxCustomizations.DataSource = null;
			}
		}

        /// <summary>
        /// Swaps in the application's search history handler so history is shared, and shows the
        /// search panel, which also forces the grid toolbar on.
        /// </summary>
        public void LoadSearchHistory(IDomainApplicationModel domainApplicationModel)
        {
            PropertyGridSearchHistoryHandler = domainApplicationModel.PropertyGridSearchHistoryHandler;
            ShowSearchTool = true;
        }

		/// <summary>
		/// Inherit is true, so an attribute on a base class of the model's runtime type also
		/// counts.
		/// </summary>
		private bool HasTypeConverter(IElementEditorModel aeem)
		{
			object[] attributes = aeem.GetType().GetCustomAttributes(typeof(TypeConverterAttribute), true);
			return (attributes.Length > 0);
		}

		/// <summary>
		/// Form models are created by the nearest enclosing SyrofenUserControl or SyrofenForm; the
		/// control must sit beneath one, because the loop leaves acontrol null when none is found.
		/// </summary>
		private SyrofenFormModel NewSyrofenFormModel(string astringName, Control acontrol, Type atypeFormModel, object[] aarrayArgs)
        {
            // Walks up the parent chain to the nearest Syrofen user control or form, which owns
            // the creation of form models.
            for (; acontrol != null; acontrol = acontrol.Parent)
            {
                if (acontrol is SyrofenUserControl || acontrol is Syrofen.Framework.Windows.Forms.Forms.SyrofenForm)
                    break;
            }

            if (acontrol is SyrofenUserControl)
                return ((SyrofenUserControl)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
            else
                return ((Syrofen.Framework.Windows.Forms.Forms.SyrofenForm)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
		}

        /// <summary>
        /// Two domain models match when type, ElementTypeID, ElementId and Position all agree; if
        /// either is not a domain model, or is null, they never match.
        /// </summary>
        private bool IsEquals(IElementEditorModel aeditormodelCurrent, IElementEditorModel aeditormodelNew)
        {
            if (aeditormodelCurrent is IDomainElementEditorModel
                && aeditormodelNew is IDomainElementEditorModel)
            {
                IDomainElementEditorModel deeditormodelCurrent = (IDomainElementEditorModel)aeditormodelCurrent;
                IDomainElementEditorModel deeditormodelNew = (IDomainElementEditorModel)aeditormodelNew;

                if (deeditormodelCurrent.ElementTypeID == deeditormodelNew.ElementTypeID
                    && deeditormodelCurrent.GetType() == deeditormodelNew.GetType()
                    && deeditormodelCurrent.ElementId == deeditormodelNew.ElementId
                    && deeditormodelCurrent.Position == deeditormodelNew.Position)
                {
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// BeginUpdate and EndUpdate batch the rebuild into one repaint; the items are replaced in
        /// the order the history list gives.
        /// </summary>
        private void UpdateSearchHistoryDropDownList(List<string> searchHistory)
        {
            m_searchComboBox.BeginUpdate();
            m_searchComboBox.Items.Clear();

            foreach (string historyItem in searchHistory)
            {
                m_searchComboBox.Items.Add(historyItem);
            }

            m_searchComboBox.EndUpdate();
        }

        /// <summary>
        /// Switches the box from grey hint to normal text and empties it without running a search.
        /// </summary>
        private void ClearSearchHintText()
        {
            try
            {
                m_shouldHandleSearchFieldTextChanged = false;
                m_searchComboBox.ForeColor = SystemColors.WindowText;
                m_searchComboBox.Text = "";
            }
            finally
            {
                m_shouldHandleSearchFieldTextChanged = true;
            }
        }

        /// <summary>
        /// Restores the grey hint; the setter and TextChanged compare the box text with this hint
        /// to tell it from a real query.
        /// </summary>
        private void ShowSearchHintText()
        {
            try
            {
                m_shouldHandleSearchFieldTextChanged = false;
                m_searchComboBox.ForeColor = SystemColors.GrayText;
                m_searchComboBox.Text = PropertySearchHintText;
            }
            finally
            {
                m_shouldHandleSearchFieldTextChanged = true;
            }
        }

		#region properties

        /// <summary>
        /// Shows or hides the whole customization strip, combo box and button together.
        /// </summary>
        public bool ShowCustomizations
        {
            get
            {
                return panelCustomizations.Visible;
            }
            set
            {
                panelCustomizations.Visible = value;
            }
        }

        public bool ShowToolbar
        {
            get
            {
                return toolStripCustomizer.Visible;
            }
            set
            {
                toolStripCustomizer.Visible = value;
            }
        }

        /// <summary>
        /// Lets a host freeze the displayed model, for example while several controls share one
        /// selection.
        /// </summary>
        public bool AllowModelChange
        {
            get
            {
                return m_boolAllowModelChange;
            }
            set
            {
                m_boolAllowModelChange = value;
            }
        }

        public bool IgnoreEqualCheck
        {
            get
            {
                return m_boolIgnoreEqualCheck;
            }
            set
            {
                m_boolIgnoreEqualCheck = value;
            }
        }

		/// <summary>
		/// Setting a different model tears down the old descriptor, events and model, then builds a
		/// new descriptor and raises PropertyEditorModelChanged. A model that IsEquals the current
		/// one is ignored unless IgnoreEqualCheck is set, and the current one stays in place.
		/// </summary>
		[Category("Syrofen")]
		public IElementEditorModel ElementEditorModel
		{
			get
			{
				return m_elementEditorModel;
			}
			set
			{
                if (!AllowModelChange)
					return;

				// Reassigning the same reference only re-raises the change event for prototype
				// models.
				if(m_elementEditorModel!=value)
				{
                    if (!IsEquals(m_elementEditorModel, value) || IgnoreEqualCheck)
                    {
                        // The old descriptor and context menu are dropped first because both
                        // belong to the model being replaced.
                        object target = PropertyGrid.SelectedObject;
                        DisposeLibrary.SafeDispose(ref target);
                        PropertyGrid.ContextMenu = null;

                        DisposeEvents();
                        // The outgoing model is owned here and disposed, so callers must not reuse
                        // a model after replacing it.
                        if (m_elementEditorModel != null)
                        {
                            m_elementEditorModel.Dispose();
                        }

                        m_elementEditorModel = value;

                        // Only models whose type has a TypeConverterAttribute are shown; any other
                        // value, including null, leaves the grid empty.
                        if (ElementEditorModel != null && HasTypeConverter(ElementEditorModel))
                        {
                            ElementEditorModelCustomDescriptor descriptor = NewCustomDescriptor();

                            // The hint text is not a query, so while the hint shows the new
                            // descriptor gets an empty filter; otherwise the current search
                            // carries over to the new model.
                            if (m_searchComboBox.Text == PropertySearchHintText)
                            {
                                descriptor.PropertyGridFilter = "";
                            }
                            else
                            {
                                descriptor.PropertyGridFilter = m_searchComboBox.Text;
                            }

                            // A NullReferenceException while the grid reads the descriptor is
                            // traced and swallowed, and in that case the model's events are not
                            // hooked.
                            try
                            {
                                descriptor.UseCache = true;
                                PropertyGrid.SelectedObject = descriptor;
                                descriptor.UseCache = false;
                                InitializeEvents();
                            }
                            catch (NullReferenceException)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "set_ElementEditorModel", "Failed to set SelectedObject due to null reference");
                            }
                        }
                        else
                        {
                            PropertyGrid.SelectedObject = null;
                        }
                        // An ArgumentException from the grid when resorting is traced and
                        // swallowed so the change event below still fires.
                        try
                        {
                            PropertyGrid.PropertySort = PropertySort.Categorized;
                        }
                        catch (ArgumentException)
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "set_ElementEditorModel", "Failed to set PropertySort");
                        }
                        OnPropertyEditorModelChanged(m_elementEditorModel);
                    }
				}
				else
				{
					if(m_elementEditorModel is IPrototypePropertyGridEditorModel)
						OnPropertyEditorModelChanged(m_elementEditorModel);
				}

				// Determine status of toolStripButtonCustomize and comboBoxCustomizations controls on toolStripCustomizer.
				if(ElementEditorModel is ICustomizablePropertyGridEditorModel && !(ElementEditorModel is IPrototypePropertyGridEditorModel))
				{
					// Enable toolStripButtonCustomize only if there is an active workspace;
					// otherwise, disable it.
					toolStripButtonCustomize.Enabled = WorkspacePropertyGridCustomizationFormModel.HasActiveWorkspace();
					// Customization controls are enabled only for customizable, non-prototype
					// models, and the customize button also needs an active workspace.
					comboBoxCustomizations.Enabled = true;
				}
				else
				{
					// Disable toolStripButtonCustomize and comboBoxCustomizations if m_elementEditorModel is a prototype
					// or is not a descendant of ICustomizablePropertyGridEditorModel.
					toolStripButtonCustomize.Enabled = false;
					comboBoxCustomizations.Enabled = false;
				}
			}
		}

        /// <summary>
        /// Descriptors made here are wired to the field-request channel and carry no filter until
        /// the caller sets one.
        /// </summary>
        private ElementEditorModelCustomDescriptor NewCustomDescriptor()
        {
            ElementEditorModelCustomDescriptor descriptor = new ElementEditorModelCustomDescriptor(ElementEditorModel, this);
            descriptor.PropertyGridFieldsRequested += Descriptor_PropertyGridFieldsRequested;
            return descriptor;
        }

        [Category("Syrofen")]
        public PropertyGridEx PropertyGrid
        {
            get
            {
                return propertyGrid;
            }
        }

        /// <summary>
        /// Stores the value and pushes it to the grid when it exists.
        /// </summary>
        [Category("Syrofen")]
        public bool PropertyGridToolbarVisible
        {
            get
            {
                return m_propertyGridToolbarVisible;
            }
            set
            {
                m_propertyGridToolbarVisible = value;
                if (propertyGrid != null)
                {
                    propertyGrid.ToolbarVisible = m_propertyGridToolbarVisible;
                }
            }
        }

        [Category("Syrofen")]
        public bool PropertyGridHelpVisible
        {
            get
            {
                return m_propertyGridHelpVisible;
            }
            set
            {
                m_propertyGridHelpVisible = value;
                if (propertyGrid != null)
                {
                    propertyGrid.HelpVisible = m_propertyGridHelpVisible;
                }
            }
        }
		/// <summary>
		/// Set to true by hosts that provide AmbiguousSelectionLabel themselves, so Load keeps
		/// their text.
		/// </summary>
		public bool HasUserDefinedAmbiguousSelectionLabel
		{
			get
			{
				return m_boolAmbiguousSelectionLabel;
			}
			set
			{
				m_boolAmbiguousSelectionLabel = value;
			}
		}

		public string AmbiguousSelectionLabel
		{
			get
			{
				return labelAmbiguousSelection.Text;
			}
			set
			{
				labelAmbiguousSelection.Text = value;
			}
		}

        /// <summary>
        /// Write-only; turning search on also forces the grid toolbar visible, while turning it off
        /// leaves the toolbar as it was.
        /// </summary>
        public bool ShowSearchTool
        {
            set
            {
                if (value)
                {
                    PropertyGridToolbarVisible = true;
                    m_searchPanel.Visible = true;
                }
                else
                {
                    m_searchPanel.Visible = false;
                }
            }
        }

		/// <summary>
		/// Built on first use with a single localized item that opens the numeric formatter editor
		/// for the selected field.
		/// </summary>
		private ContextMenu UnitsContextMenu
		{
			get
			{
				if(m_unitsContextMenu==null)
				{
					m_unitsContextMenu = new ContextMenu();

					MenuItem menuItem=null;
					menuItem = new MenuItem();
					menuItem.Text = Support.Support.TextManager.Current["unitsContextMenuItem"];
					menuItem.Click += HandleMenuItemUnits_Click;
					m_unitsContextMenu.MenuItems.Add(menuItem);
				}
				return m_unitsContextMenu;
			}
		}

		private IFieldDefinition FieldDefinition
		{
			get
			{
				return m_fieldDefinition;
			}
			set
			{
				m_fieldDefinition = value;
			}
		}

        /// <summary>
        /// True while a customization switch is being applied; see
        /// comboBoxCustomizations_SelectedIndexChanged.
        /// </summary>
        private bool Processing
        {
            get
            {
                return m_boolProcessing;
            }
            set
            {
                m_boolProcessing = value;
            }
        }

        private PropertyGridSearchHistoryHandler PropertyGridSearchHistoryHandler
        {
            get
            {
                return m_searchHistoryHandler;
            }
            set
            {
                m_searchHistoryHandler = value;
            }
        }

        private PropertyGridFieldsRequestedEventChannel PropertyGridFieldsRequestedEventChannel { get; set; }

        /// <summary>
        /// The channel receives field requests from every descriptor created after this control is
        /// wired.
        /// </summary>
        public void SetFilterPropertyGridRequestedEventChannel(PropertyGridFieldsRequestedEventChannel eventChannel)
        {
            PropertyGridFieldsRequestedEventChannel = eventChannel;
        }

        /// <summary>
        /// Read from the text manager on each access, so comparisons always use the current
        /// localized hint.
        /// </summary>
        private string PropertySearchHintText
        {
            get
            {
                return Support.Support.TextManager.Current["propertySearchHint"];
            }
        }

		#endregion

		#region event-handling operations
		/// <summary>
		/// Format changes only affect how values are shown, so a repaint is enough.
		/// </summary>
		private void ElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			PropertyGrid.Refresh();
		}


		/// <summary>
		/// Rebuilds or repaints the grid for the kind of change, then passes the original event on
		/// after the refresh.
		/// </summary>
		private void ElementEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			switch(e.ItemChangeType)
			{
                // In either branch the model is replaced by null through the setter, which
                // disposes it, empties the grid and raises the label.
                case ItemChangeType.ItemsAdded:
                    {
                        if (ElementEditorModel != null && (ElementEditorModel).Count == 0)
                        {
                            ElementEditorModel = null;
                        }
                        else
                        {
                            ElementEditorModel = null;
                        }

                        // Listeners therefore receive an ItemsModified event from RefreshControls
                        // followed by the original ItemsAdded event.
                        RefreshControls();
                        break;
                    }

                // Clearing the field without disposing makes the setter treat the same model as
                // new: the reference check and IsEquals(null, model) both pass, so a fresh
                // descriptor is built for the remaining items.
                case ItemChangeType.ItemsRemoved:
                    {
                        IElementEditorModel model = ElementEditorModel;

                        // The field is cleared without disposing the current model, and model is
                        // then assigned back.
                        if (AllowModelChange)
                        {
                            DisposeEvents();
                            m_elementEditorModel = null;
                        }
                        // With AllowModelChange false the setter returns at once and the grid
                        // keeps its old descriptor.
                        ElementEditorModel = model;
                        
                        RefreshControls();
                        break;
                    }

                default:
                    {
                        RefreshControls();
                        break;
                    }
			}
            OnItemsChanged(e);
		}
		#endregion

		#region User interface events

		/// <summary>
		/// Attaches the units menu only when the selected field is unitized, and remembers that
		/// field for the menu handler.
		/// </summary>
		private void propertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			if(PropertyGrid.SelectedGridItem.PropertyDescriptor!=null)
			{
				// The direct cast needs every grid property descriptor to be an
				// ElementEditorModelPropertyDescriptor.
				FieldDefinition = ((ElementEditorModelPropertyDescriptor)PropertyGrid.SelectedGridItem.PropertyDescriptor).FieldDefinition;
				if(FieldDefinition is IUnitizedFieldDefinition)
				{
					PropertyGrid.ContextMenu = UnitsContextMenu;
				}
				else
				{
					PropertyGrid.ContextMenu = null;
				}
			}
			else
			{
				PropertyGrid.ContextMenu=null;
			}
		}

		/// <summary>
		/// Only reachable through UnitsContextMenu, which is attached only when FieldDefinition is
		/// unitized, so the cast holds.
		/// </summary>
		private void HandleMenuItemUnits_Click(object sender, EventArgs e)
		{
			IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)FieldDefinition;
			NumericFormatterEditorModel nfem = unitizedFieldDefinition.NumericFormatterEditorModel();
			// The numeric formatter form model is created by the enclosing Syrofen container with
			// the field's formatter model as its single argument.
			FormLibrary.ShowNumericFormatterEditorForm((NumericFormatterFormModel)NewSyrofenFormModel("NumericFormatter", this, typeof(NumericFormatterFormModel), new object[]{nfem}), null);
		}

		/// <summary>
		/// Items are told apart by their string Tag; only the customize button, tagged "Customize"
		/// in InitializeComponent, is handled.
		/// </summary>
		private void toolStripCustomizer_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string actionTag = (string)(e.ClickedItem.Tag);

			if (actionTag == "Customize")
			{
				IDomainElementEditorModel deeditormodel = (IDomainElementEditorModel)ElementEditorModel;
				int toolTypeID = deeditormodel.ElementTypeID;

				WorkspacePropertyGridCustomizationFormModel customForm = new WorkspacePropertyGridCustomizationFormModel(null, new HmIDCollection(toolTypeID), true);
				// Without an active workspace there is nothing to edit, so the user is told and no
				// dialog opens.
				if (customForm.Workspace == null)
				{
					MessageBoxLibrary.ShowInfo(this, TextManager.Current["NoActiveCustomizationDefined"], customForm.ApplicationDescription.Label);
				}
				else
				{
					Syrofen.Framework.Windows.Forms.Forms.WorkspacePropertyGridCustomizationForm customFormUI = new Syrofen.Framework.Windows.Forms.Forms.WorkspacePropertyGridCustomizationForm(customForm);
					if (FormLibrary.ShowDialog(customFormUI, this, true) == DialogResult.OK)
					{
						// The field definitions need to be reinitialized after the customization has been changed,
						// then the property grid is refreshed.
						((ICustomizablePropertyGridEditorModel)deeditormodel).ReinitializeFieldDefinitions();
						// After the customization dialog is accepted, zero remaining fields clears
						// the grid, and a grid that was empty gets a new descriptor; an existing
						// descriptor is kept and refreshed.
						int fieldDefCount = ((ICustomizablePropertyGridEditorModel)deeditormodel).CustomFilteredFieldDefinitions().Count;
						if (fieldDefCount == 0)
						{
							PropertyGrid.SelectedObject = null;
						}
						else if (fieldDefCount > 0 && PropertyGrid.SelectedObject == null)
						{
							ElementEditorModelCustomDescriptor customDescriptor = NewCustomDescriptor();
							customDescriptor.UseCache = true;
							PropertyGrid.SelectedObject = customDescriptor;
							customDescriptor.UseCache = false;
						}
						try
						{
							PropertyGrid.PropertySort = PropertySort.Categorized;
						}
						catch (ArgumentException)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "toolBarCustomizer_ButtonClick", "Failed to set PropertySort");
						}
						RefreshControls();
					}
				}

				return;
			}
		}

		/// <summary>
		/// Switches the active customization for the model's element type and rebuilds the grid to
		/// show the fields it keeps.
		/// </summary>
		private void comboBoxCustomizations_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ElementEditorModel == null)
			{
				return;
			}

			// Nested calls while a switch is in progress are ignored, and the finally block clears
			// the flag even on failure.
			if (!Processing)
			{
				try
				{
					Processing = true;

					object selectedValue = comboBoxCustomizations.SelectedItem;
					// Items bound by LoadCustomizations are DictionaryEntryEx entries whose Value
					// is the customization id.
					if (selectedValue is DictionaryEntryEx)
					{
						DictionaryEntryEx selectedDic = (DictionaryEntryEx)selectedValue;
						int customizosationId = (int)(selectedDic.Value);

						// Obtain ToolTypeID from document
						IDomainElementEditorModel deeditormodel = (IDomainElementEditorModel)ElementEditorModel;
						int toolTypeID = deeditormodel.ElementTypeID;

						// Handle event ...
						if (CustomizationChanged != null)
							CustomizationChanged(this, new CustomizationChangedArgs((IList)comboBoxCustomizations.DataSource, comboBoxCustomizations.SelectedIndex));

						WorkspacePropertyGridCustomizationFormModel model = new WorkspacePropertyGridCustomizationFormModel(null, new HmIDCollection(toolTypeID), true);
						model.SetActiveWorkspace(customizosationId);

						// The field definitions need to be reinitialized after the customization has been changed,
						// then the property grid is refreshed.
						((ICustomizablePropertyGridEditorModel)deeditormodel).ReinitializeFieldDefinitions();

						// If counting the filtered fields fails, the error is traced and shown and
						// the count stays 0, so the grid is cleared below.
						int fieldDefCount = 0;
						try
						{
							fieldDefCount = ((ICustomizablePropertyGridEditorModel)deeditormodel).CustomFilteredFieldDefinitions().Count;
						}
						catch (Exception exception)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "comboBoxCustomizations_SelectedIndexChanged", exception);
							MessageBoxLibrary.ShowWarning(this, exception.Message, model.ApplicationDescription.Label);
						}

						if (fieldDefCount == 0)
						{
							PropertyGrid.SelectedObject = null;
						}
						else if (fieldDefCount > 0 && PropertyGrid.SelectedObject == null)
						{
							ElementEditorModelCustomDescriptor customDescriptor = NewCustomDescriptor();
							customDescriptor.UseCache = true;
							PropertyGrid.SelectedObject = customDescriptor;
							customDescriptor.UseCache = false;
						}

						try
						{
							PropertyGrid.PropertySort = PropertySort.Categorized;
						}
						catch (ArgumentException)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "comboBoxCustomizations_SelectedIndexChanged", "Failed to set PropertySort");
						}
						RefreshControls();

						// Id -1 never enables the customize button; other ids enable it only when
						// the workspace model says they are editable.
						if (customizosationId != -1 && model.IsEditable(customizosationId))
						{
							toolStripButtonCustomize.Enabled = true;
						}
						else
						{
							toolStripButtonCustomize.Enabled = false;
						}
					}
				}
				finally
				{
					Processing = false;
				}
			}
		}

        /// <summary>
        /// Entering the box removes the grey hint so typing starts from empty text.
        /// </summary>
        private void m_searchComboBoxGotFocus(object sender, EventArgs e)
        {
            if (m_searchComboBox.Text == PropertySearchHintText)
            {
                ClearSearchHintText();
            }
        }

        /// <summary>
        /// Leaving an empty box puts the hint back; any typed query is left untouched.
        /// </summary>
        private void m_searchComboBoxLostFocus(object sender, EventArgs e)
        {
            if (m_searchComboBox.Text == "")
            {
                ShowSearchHintText();
            }
        }

		/// <summary>
		/// In clear mode (image 1) the text is emptied, which runs TextChanged and so clears the
		/// filter and switches the icon back to search.
		/// </summary>
		private void m_searchSplitButton_Click(object send, EventArgs e)
		{
            if (m_searchSplitButton.ImageIndex == 1)
            {
                m_searchComboBox.Text = "";
            }

            // Move focus to the search text box
            if (!m_searchComboBox.Focused)
            {
                // Focusing an already empty box does not trigger ClearSearchHintText, since the
                // text no longer equals the hint.
                m_searchComboBox.Focus();
            }
        }

        private void arrangeAlphabeticallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGrid.PropertySort = PropertySort.Alphabetical;
        }

        private void arrangeCategoricallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGrid.PropertySort = PropertySort.Categorized;
        }

		/// <summary>
		/// Applies the typed text as the descriptor's filter, repaints, updates the search icon and
		/// records the query in history.
		/// </summary>
		private void SearchFieldTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!m_shouldHandleSearchFieldTextChanged)
			{
				return;
			}

            // SelectedObject may be null, a custom descriptor, or a plain model assigned at load
            // time without a type converter; anything but a descriptor yields null here.
            ElementEditorModelCustomDescriptor elementEditorModelCustomDescriptor = PropertyGrid.SelectedObject as ElementEditorModelCustomDescriptor;
            // Nothing to filter when the grid shows no descriptor, so neither the icon nor the
            // history changes.
            if (elementEditorModelCustomDescriptor == null)
            {
                return;
            }

            elementEditorModelCustomDescriptor.PropertyGridFilter = m_searchComboBox.Text;
            try
            {
                // QuickSearchRefresh is on only for this one Refresh and is cleared in finally
                // even if the repaint throws.
                elementEditorModelCustomDescriptor.QuickSearchRefresh = true;
                PropertyGrid.Refresh();
            }
            finally
            {
                elementEditorModelCustomDescriptor.QuickSearchRefresh = false;
            }
            UpdateSearchToolAppearance();

            m_searchHistoryHandler.SearchFieldString = m_searchComboBox.Text;
            // The number of fields left after filtering is passed to the history handler together
            // with the query.
            int filteredLength = elementEditorModelCustomDescriptor.FilteredLength;
            m_searchHistoryHandler.ModifyOriginalList(filteredLength);
        }

        /// <summary>
        /// Empty or hint text shows the search icon (image 0); any other text shows the clear icon
        /// (image 1), for example typing "len" switches to clear.
        /// </summary>
        private void UpdateSearchToolAppearance()
        {
            bool shouldShowSearch = (m_searchComboBox.Text == "" || m_searchComboBox.Text == PropertySearchHintText);
            int imageIndex;
            string toolTip;
            if (shouldShowSearch)
            {
                imageIndex = 0;
                toolTip = Support.Support.TextManager.Current["tooltipSearch"];
            }
            else
            {
                imageIndex = 1;
                toolTip = Support.Support.TextManager.Current["tooltipClearSearch"];
            }
            
            // Both image and tooltip change only on an actual switch, so repeated keystrokes do
            // not reset them.
            if (m_searchSplitButton.ImageIndex != imageIndex)
            {
                m_searchSplitButton.ImageIndex = imageIndex;
                m_searchSplitButton.ToolTipText = toolTip;
            }
        }

        private void m_searchComboBox_DropDown(object sender, EventArgs e)
        {
            /*
             * Keeps the search history combobox from clearing out the search text
             * when updating the dropdown list.
             */
            string m_searchFieldTextBoxText = m_searchComboBox.Text;
            // The caret position is saved along with the text so the restore below puts the caret
            // back where the user left it.
            int m_searchFieldTextBoxSelectionStart = m_searchComboBox.SelectionStart;
            // Rebuilding the items just before the list opens keeps the history current without
            // rebuilding on each keystroke.
            UpdateSearchHistoryDropDownList(m_searchHistoryHandler.UpdatedSearchHistory);

            try
            {
                // The restore is a programmatic write, so the flag keeps it from running a second
                // search.
                m_shouldHandleSearchFieldTextChanged = false;

                m_searchComboBox.Text = m_searchFieldTextBoxText;
                m_searchComboBox.SelectionStart = m_searchFieldTextBoxSelectionStart;
            }
            finally
            {
                m_shouldHandleSearchFieldTextChanged = true;
            }
        }
		#endregion
	}
}
