namespace Syrofen.Drawing.Control.Components {
    using System.ComponentModel;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Framework.Windows.Forms.Application;
    using Syrofen.Framework.Windows.Forms.Resources;
    using System;
    using System.Drawing;
    using Syrofen.Support.Support;
    
    public class ScatterGraphViewerOptionsControl : System.Windows.Forms.UserControl {
        GraphOptionsFormModel m_formModel = null;
        GraphOptionsFieldsPickerTreeEditorModel m_fieldTreeModel = null;

        QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModelHorizontal;
        QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModelVertical;


        private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModelHorizontal {
            get {
                int elementTypeId = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementType();
                m_QuickAttributeSelectionUserControlModelHorizontal = new QuickAttributeSelectionUserControlModel(m_formModel.AppModel, elementTypeId, false, true);

                return m_QuickAttributeSelectionUserControlModelHorizontal;
            }
        }


        private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModelVertical {
            get {
                int elementTypeId = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementType();
                m_QuickAttributeSelectionUserControlModelVertical = new QuickAttributeSelectionUserControlModel(m_formModel.AppModel, elementTypeId, false, true);

                return m_QuickAttributeSelectionUserControlModelVertical;
            }
        }

        private System.Windows.Forms.Panel panelOuter;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.GroupBox groupBoxFields;
        private System.Windows.Forms.Label labelFields;
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControlHorizontal;
        private System.Windows.Forms.ComboBox comboBoxHorizontalField;
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControlVertical;
        private System.Windows.Forms.ComboBox comboBoxVerticalField;
        private System.Windows.Forms.Splitter splitterRight;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.GroupBox groupBoxElements;
        private System.Windows.Forms.Label labelElementsElementType;
        private System.Windows.Forms.Label labelElementsCollapseAll;
        private System.Windows.Forms.Label labelElementsExpandAll;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControl treeViewElements;
        private System.Windows.Forms.Splitter splitterLeft;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.GroupBox groupBoxScenarios;
        private System.Windows.Forms.Label labelScenariosCollapseAll;
        private System.Windows.Forms.Label labelScenariosExpandAll;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControl treeViewScenarios;
        private System.Windows.Forms.ContextMenu contextMenuElementTypes;
        private System.Windows.Forms.ContextMenu contextMenuFieldFilters;
        private System.Windows.Forms.MenuItem menuItemShowInputFields;
        private System.Windows.Forms.MenuItem menuItemShowResultsFields;        
        private System.Windows.Forms.GroupBox groupBoxHorizontal;
        private System.Windows.Forms.GroupBox groupBoxVertical;

		private System.ComponentModel.Container components = null;

        public ScatterGraphViewerOptionsControl() {
            InitializeComponent();
        }

        public void Initialize(GraphOptionsFormModel graphOptionsFormModel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, GraphOptionsTreeEditorModelBase elementTreeModel, GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel) {
            m_formModel = graphOptionsFormModel;
            
            treeViewScenarios.TreeModel = scenarioTreeModel;
            treeViewElements.TreeModel = elementTreeModel;
            m_fieldTreeModel = fieldTreeModel;

            InitializeContextMenu();
            int elementType = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementType();
            MenuItem menuItem = FindMenuItemForElementType(contextMenuElementTypes, 
                                                           elementType );
            elementTypeMenuItem_Click(menuItem, new System.EventArgs());
            menuItemShowInputFields.Checked = m_fieldTreeModel.GetShowInputFields();
            menuItemShowResultsFields.Checked = m_fieldTreeModel.GetShowResultsFields();

            quickAttributeSelectionUserControlHorizontal.LoadUserControl(QuickAttributeSelectionUserControlModelHorizontal);
            quickAttributeSelectionUserControlVertical.LoadUserControl(QuickAttributeSelectionUserControlModelVertical);

            //Initialization occurs in the following three functions.
            //   Please do not move any code initialization outside of 
            //   the initialization functions.
            InitializeVisually();
            InitializeText();
            InitializeEvents();
        }

        protected void InitializeEvents() {
            quickAttributeSelectionUserControlHorizontal.SelectionEnded += new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControlHorizontal_SelectionEnded);
            quickAttributeSelectionUserControlVertical.SelectionEnded += new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControlVertical_SelectionEnded);

            comboBoxHorizontalField.SelectedIndexChanged += new EventHandler(comboBoxHorizontalField_SelectedIndexChanged);
            comboBoxVerticalField.SelectedIndexChanged += new EventHandler(comboBoxVerticalField_SelectedIndexChanged);

            labelFields.MouseDown += new MouseEventHandler(labelFields_MouseDown);

            labelScenariosExpandAll.Click += new EventHandler(labelScenariosExpandAll_Click);
            labelScenariosCollapseAll.Click += new EventHandler(labelScenariosCollapseAll_Click);

            labelElementsExpandAll.Click += new EventHandler(labelElementsExpandAll_Click);
            labelElementsCollapseAll.Click += new EventHandler(labelElementsCollapseAll_Click);
            labelElementsElementType.Click += new EventHandler(labelElementsElementType_Click);
            menuItemShowInputFields.Click += new EventHandler(menuItemShowInputFields_Click);
            menuItemShowResultsFields.Click += new EventHandler(menuItemShowResultsFields_Click);
        }

        protected void DisposeEvents() {
            quickAttributeSelectionUserControlHorizontal.SelectionEnded -= new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControlHorizontal_SelectionEnded);
            quickAttributeSelectionUserControlVertical.SelectionEnded -= new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControlVertical_SelectionEnded);

            comboBoxHorizontalField.SelectedIndexChanged -= new EventHandler(comboBoxHorizontalField_SelectedIndexChanged);
            comboBoxVerticalField.SelectedIndexChanged -= new EventHandler(comboBoxVerticalField_SelectedIndexChanged);

            labelFields.MouseDown -= new MouseEventHandler(labelFields_MouseDown);

            labelScenariosExpandAll.Click -= new EventHandler(labelScenariosExpandAll_Click);
            labelScenariosCollapseAll.Click -= new EventHandler(labelScenariosCollapseAll_Click);

            labelElementsExpandAll.Click -= new EventHandler(labelElementsExpandAll_Click);
            labelElementsCollapseAll.Click -= new EventHandler(labelElementsCollapseAll_Click);
            labelElementsElementType.Click -= new EventHandler(labelElementsElementType_Click);
            menuItemShowInputFields.Click -= new EventHandler(menuItemShowInputFields_Click);
            menuItemShowResultsFields.Click -= new EventHandler(menuItemShowResultsFields_Click);
        }

        protected void InitializeVisually() {
            ImageList imageListTreeViewForScenarios = new ImageList();
            ImageList imageListTreeViewForElements = new ImageList();
            //The scenario tree is a two-level tree with the following content at level 0:
            //  0: CurrentScenario 
            //  1: All Scenarios
            imageListTreeViewForScenarios.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            imageListTreeViewForScenarios.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextableresultfield"]);
            imageListTreeViewForScenarios.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["folderclosed"]);

            treeViewScenarios.TreeViewImageList = imageListTreeViewForScenarios;
                
            //The elements tree is a one-level tree that consists of only those 
            //domain element types that are supported in the grid control.
            Syrofen.Support.Support.HmIDCollection DomainElementTypes = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetDomainElementTypes();
            int index = 0;

            foreach (int domainElementType in DomainElementTypes) {
                ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).ElementTypeToImageIndexMap[domainElementType] = index;
                
                object icon = Syrofen.Support.Support.GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName(domainElementType)];
                if (icon != null) imageListTreeViewForElements.Images.Add((Icon)icon);
                else imageListTreeViewForElements.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["blankicon"]);
                
                index++;
            }            
            
            treeViewElements.TreeViewImageList = imageListTreeViewForElements;            

            //Elements toolbar buttons
            ImageList imageListToolbarButtonsForElements = new ImageList();
            imageListToolbarButtonsForElements.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["expandall"]);
            imageListToolbarButtonsForElements.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["collapseall"]);
            imageListToolbarButtonsForElements.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["layout"]);

            //The images defined in the resources come up NULL, so the toolbar button images for the
            //tree views (expand all, collapse all) are set here.
            labelElementsExpandAll.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["expandall"]).ToBitmap();
            labelElementsCollapseAll.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["collapseall"]).ToBitmap();
            labelElementsElementType.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["layout"]).ToBitmap();
            labelScenariosExpandAll.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["expandall"]).ToBitmap();
            labelScenariosCollapseAll.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["collapseall"]).ToBitmap();
            labelFields.Image = ((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["filter"]).ToBitmap();
        }

        protected void InitializeText() {
            this.groupBoxScenarios.Text = Syrofen.Support.Support.TextManager.Current["groupBoxScenarios"];
            this.groupBoxElements.Text = Syrofen.Support.Support.TextManager.Current["groupBoxElements"];
            this.groupBoxFields.Text = Syrofen.Support.Support.TextManager.Current["groupBoxFields"];
            this.groupBoxHorizontal.Text = Syrofen.Support.Support.TextManager.Current["groupBoxHorizontalField"];
            this.groupBoxVertical.Text = Syrofen.Support.Support.TextManager.Current["groupBoxVerticalField"];
            this.menuItemShowInputFields.Text = Syrofen.Support.Support.TextManager.Current["ShowInputFields"];
            this.menuItemShowResultsFields.Text = Syrofen.Support.Support.TextManager.Current["ShowResultsFields"];
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing  ) {
            if( disposing ) {
                if( components != null ) {
                    DisposeEvents();
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        # region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(){
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScatterGraphViewerOptionsControl));
            this.panelOuter = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.groupBoxVertical = new System.Windows.Forms.GroupBox();
            this.quickAttributeSelectionUserControlVertical = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.comboBoxVerticalField = new System.Windows.Forms.ComboBox();
            this.groupBoxHorizontal = new System.Windows.Forms.GroupBox();
            this.quickAttributeSelectionUserControlHorizontal = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.comboBoxHorizontalField = new System.Windows.Forms.ComboBox();
            this.groupBoxFields = new System.Windows.Forms.GroupBox();
            this.labelFields = new System.Windows.Forms.Label();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupBoxElements = new System.Windows.Forms.GroupBox();
            this.labelElementsElementType = new System.Windows.Forms.Label();
            this.labelElementsCollapseAll = new System.Windows.Forms.Label();
            this.labelElementsExpandAll = new System.Windows.Forms.Label();
            this.treeViewElements = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBoxScenarios = new System.Windows.Forms.GroupBox();
            this.labelScenariosCollapseAll = new System.Windows.Forms.Label();
            this.labelScenariosExpandAll = new System.Windows.Forms.Label();
            this.treeViewScenarios = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.contextMenuElementTypes = new System.Windows.Forms.ContextMenu();
            this.contextMenuFieldFilters = new System.Windows.Forms.ContextMenu();
            this.menuItemShowInputFields = new System.Windows.Forms.MenuItem();
            this.menuItemShowResultsFields = new System.Windows.Forms.MenuItem();
            this.panelOuter.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBoxVertical.SuspendLayout();
            this.groupBoxHorizontal.SuspendLayout();
            this.groupBoxFields.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.groupBoxElements.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.groupBoxScenarios.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOuter
            // 
            this.panelOuter.AccessibleDescription = ((string)(resources.GetObject("panelOuter.AccessibleDescription")));
            this.panelOuter.AccessibleName = ((string)(resources.GetObject("panelOuter.AccessibleName")));
            this.panelOuter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelOuter.Anchor")));
            this.panelOuter.AutoScroll = ((bool)(resources.GetObject("panelOuter.AutoScroll")));
            this.panelOuter.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelOuter.AutoScrollMargin")));
            this.panelOuter.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelOuter.AutoScrollMinSize")));
            this.panelOuter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelOuter.BackgroundImage")));
            this.panelOuter.Controls.Add(this.panelRight);
            this.panelOuter.Controls.Add(this.splitterRight);
            this.panelOuter.Controls.Add(this.panelMiddle);
            this.panelOuter.Controls.Add(this.splitterLeft);
            this.panelOuter.Controls.Add(this.panelLeft);
            this.panelOuter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelOuter.Dock")));
            this.panelOuter.Enabled = ((bool)(resources.GetObject("panelOuter.Enabled")));
            this.panelOuter.Font = ((System.Drawing.Font)(resources.GetObject("panelOuter.Font")));
            this.panelOuter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelOuter.ImeMode")));
            this.panelOuter.Location = ((System.Drawing.Point)(resources.GetObject("panelOuter.Location")));
            this.panelOuter.Name = "panelOuter";
            this.panelOuter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelOuter.RightToLeft")));
            this.panelOuter.Size = ((System.Drawing.Size)(resources.GetObject("panelOuter.Size")));
            this.panelOuter.TabIndex = ((int)(resources.GetObject("panelOuter.TabIndex")));
            this.panelOuter.Text = resources.GetString("panelOuter.Text");
            this.panelOuter.Visible = ((bool)(resources.GetObject("panelOuter.Visible")));
            // 
            // panelRight
            // 
            this.panelRight.AccessibleDescription = ((string)(resources.GetObject("panelRight.AccessibleDescription")));
            this.panelRight.AccessibleName = ((string)(resources.GetObject("panelRight.AccessibleName")));
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelRight.Anchor")));
            this.panelRight.AutoScroll = ((bool)(resources.GetObject("panelRight.AutoScroll")));
            this.panelRight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelRight.AutoScrollMargin")));
            this.panelRight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelRight.AutoScrollMinSize")));
            this.panelRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelRight.BackgroundImage")));
            this.panelRight.Controls.Add(this.groupBoxVertical);
            this.panelRight.Controls.Add(this.groupBoxHorizontal);
            this.panelRight.Controls.Add(this.groupBoxFields);
            this.panelRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelRight.Dock")));
            this.panelRight.Enabled = ((bool)(resources.GetObject("panelRight.Enabled")));
            this.panelRight.Font = ((System.Drawing.Font)(resources.GetObject("panelRight.Font")));
            this.panelRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelRight.ImeMode")));
            this.panelRight.Location = ((System.Drawing.Point)(resources.GetObject("panelRight.Location")));
            this.panelRight.Name = "panelRight";
            this.panelRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelRight.RightToLeft")));
            this.panelRight.Size = ((System.Drawing.Size)(resources.GetObject("panelRight.Size")));
            this.panelRight.TabIndex = ((int)(resources.GetObject("panelRight.TabIndex")));
            this.panelRight.Text = resources.GetString("panelRight.Text");
            this.panelRight.Visible = ((bool)(resources.GetObject("panelRight.Visible")));
            // 
            // groupBoxVertical
            // 
            this.groupBoxVertical.AccessibleDescription = ((string)(resources.GetObject("groupBoxVertical.AccessibleDescription")));
            this.groupBoxVertical.AccessibleName = ((string)(resources.GetObject("groupBoxVertical.AccessibleName")));
            this.groupBoxVertical.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxVertical.Anchor")));
            this.groupBoxVertical.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxVertical.BackgroundImage")));
            this.groupBoxVertical.Controls.Add(this.quickAttributeSelectionUserControlVertical);
            this.groupBoxVertical.Controls.Add(this.comboBoxVerticalField);
            this.groupBoxVertical.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxVertical.Dock")));
            this.groupBoxVertical.Enabled = ((bool)(resources.GetObject("groupBoxVertical.Enabled")));
            this.groupBoxVertical.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxVertical.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxVertical.Font")));
            this.groupBoxVertical.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxVertical.ImeMode")));
            this.groupBoxVertical.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxVertical.Location")));
            this.groupBoxVertical.Name = "groupBoxVertical";
            this.groupBoxVertical.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxVertical.RightToLeft")));
            this.groupBoxVertical.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxVertical.Size")));
            this.groupBoxVertical.TabIndex = ((int)(resources.GetObject("groupBoxVertical.TabIndex")));
            this.groupBoxVertical.TabStop = false;
            this.groupBoxVertical.Text = resources.GetString("groupBoxVertical.Text");
            this.groupBoxVertical.Visible = ((bool)(resources.GetObject("groupBoxVertical.Visible")));
            // 
            // quickAttributeSelectionUserControlVertical
            // 
            this.quickAttributeSelectionUserControlVertical.AccessibleDescription = ((string)(resources.GetObject("quickAttributeSelectionUserControlVertical.AccessibleDescription")));
            this.quickAttributeSelectionUserControlVertical.AccessibleName = ((string)(resources.GetObject("quickAttributeSelectionUserControlVertical.AccessibleName")));
            this.quickAttributeSelectionUserControlVertical.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("quickAttributeSelectionUserControlVertical.Anchor")));
            this.quickAttributeSelectionUserControlVertical.AutoScroll = ((bool)(resources.GetObject("quickAttributeSelectionUserControlVertical.AutoScroll")));
            this.quickAttributeSelectionUserControlVertical.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlVertical.AutoScrollMargin")));
            this.quickAttributeSelectionUserControlVertical.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlVertical.AutoScrollMinSize")));
            this.quickAttributeSelectionUserControlVertical.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("quickAttributeSelectionUserControlVertical.BackgroundImage")));
            this.quickAttributeSelectionUserControlVertical.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("quickAttributeSelectionUserControlVertical.Dock")));
            this.quickAttributeSelectionUserControlVertical.Enabled = ((bool)(resources.GetObject("quickAttributeSelectionUserControlVertical.Enabled")));
            this.quickAttributeSelectionUserControlVertical.Font = ((System.Drawing.Font)(resources.GetObject("quickAttributeSelectionUserControlVertical.Font")));
            this.quickAttributeSelectionUserControlVertical.SyrofenContainerControlModel = null;
            this.quickAttributeSelectionUserControlVertical.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("quickAttributeSelectionUserControlVertical.ImeMode")));
            this.quickAttributeSelectionUserControlVertical.Location = ((System.Drawing.Point)(resources.GetObject("quickAttributeSelectionUserControlVertical.Location")));
            this.quickAttributeSelectionUserControlVertical.Name = "quickAttributeSelectionUserControlVertical";
            this.quickAttributeSelectionUserControlVertical.QuickAttributeButtonText = ">";
            this.quickAttributeSelectionUserControlVertical.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("quickAttributeSelectionUserControlVertical.RightToLeft")));
            this.quickAttributeSelectionUserControlVertical.Size = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlVertical.Size")));
            this.quickAttributeSelectionUserControlVertical.TabIndex = ((int)(resources.GetObject("quickAttributeSelectionUserControlVertical.TabIndex")));
            this.quickAttributeSelectionUserControlVertical.Visible = ((bool)(resources.GetObject("quickAttributeSelectionUserControlVertical.Visible")));
            // 
            // comboBoxVerticalField
            // 
            this.comboBoxVerticalField.AccessibleDescription = ((string)(resources.GetObject("comboBoxVerticalField.AccessibleDescription")));
            this.comboBoxVerticalField.AccessibleName = ((string)(resources.GetObject("comboBoxVerticalField.AccessibleName")));
            this.comboBoxVerticalField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxVerticalField.Anchor")));
            this.comboBoxVerticalField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxVerticalField.BackgroundImage")));
            this.comboBoxVerticalField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxVerticalField.Dock")));
            this.comboBoxVerticalField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVerticalField.Enabled = ((bool)(resources.GetObject("comboBoxVerticalField.Enabled")));
            this.comboBoxVerticalField.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxVerticalField.Font")));
            this.comboBoxVerticalField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxVerticalField.ImeMode")));
            this.comboBoxVerticalField.IntegralHeight = ((bool)(resources.GetObject("comboBoxVerticalField.IntegralHeight")));
            this.comboBoxVerticalField.ItemHeight = ((int)(resources.GetObject("comboBoxVerticalField.ItemHeight")));
            this.comboBoxVerticalField.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxVerticalField.Location")));
            this.comboBoxVerticalField.MaxDropDownItems = ((int)(resources.GetObject("comboBoxVerticalField.MaxDropDownItems")));
            this.comboBoxVerticalField.MaxLength = ((int)(resources.GetObject("comboBoxVerticalField.MaxLength")));
            this.comboBoxVerticalField.Name = "comboBoxVerticalField";
            this.comboBoxVerticalField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxVerticalField.RightToLeft")));
            this.comboBoxVerticalField.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxVerticalField.Size")));
            this.comboBoxVerticalField.TabIndex = ((int)(resources.GetObject("comboBoxVerticalField.TabIndex")));
            this.comboBoxVerticalField.Text = resources.GetString("comboBoxVerticalField.Text");
            this.comboBoxVerticalField.Visible = ((bool)(resources.GetObject("comboBoxVerticalField.Visible")));
            // 
            // groupBoxHorizontal
            // 
            this.groupBoxHorizontal.AccessibleDescription = ((string)(resources.GetObject("groupBoxHorizontal.AccessibleDescription")));
            this.groupBoxHorizontal.AccessibleName = ((string)(resources.GetObject("groupBoxHorizontal.AccessibleName")));
            this.groupBoxHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxHorizontal.Anchor")));
            this.groupBoxHorizontal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxHorizontal.BackgroundImage")));
            this.groupBoxHorizontal.Controls.Add(this.quickAttributeSelectionUserControlHorizontal);
            this.groupBoxHorizontal.Controls.Add(this.comboBoxHorizontalField);
            this.groupBoxHorizontal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxHorizontal.Dock")));
            this.groupBoxHorizontal.Enabled = ((bool)(resources.GetObject("groupBoxHorizontal.Enabled")));
            this.groupBoxHorizontal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxHorizontal.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxHorizontal.Font")));
            this.groupBoxHorizontal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxHorizontal.ImeMode")));
            this.groupBoxHorizontal.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxHorizontal.Location")));
            this.groupBoxHorizontal.Name = "groupBoxHorizontal";
            this.groupBoxHorizontal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxHorizontal.RightToLeft")));
            this.groupBoxHorizontal.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxHorizontal.Size")));
            this.groupBoxHorizontal.TabIndex = ((int)(resources.GetObject("groupBoxHorizontal.TabIndex")));
            this.groupBoxHorizontal.TabStop = false;
            this.groupBoxHorizontal.Text = resources.GetString("groupBoxHorizontal.Text");
            this.groupBoxHorizontal.Visible = ((bool)(resources.GetObject("groupBoxHorizontal.Visible")));
            // 
            // quickAttributeSelectionUserControlHorizontal
            // 
            this.quickAttributeSelectionUserControlHorizontal.AccessibleDescription = ((string)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.AccessibleDescription")));
            this.quickAttributeSelectionUserControlHorizontal.AccessibleName = ((string)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.AccessibleName")));
            this.quickAttributeSelectionUserControlHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Anchor")));
            this.quickAttributeSelectionUserControlHorizontal.AutoScroll = ((bool)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.AutoScroll")));
            this.quickAttributeSelectionUserControlHorizontal.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.AutoScrollMargin")));
            this.quickAttributeSelectionUserControlHorizontal.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.AutoScrollMinSize")));
            this.quickAttributeSelectionUserControlHorizontal.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.BackgroundImage")));
            this.quickAttributeSelectionUserControlHorizontal.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Dock")));
            this.quickAttributeSelectionUserControlHorizontal.Enabled = ((bool)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Enabled")));
            this.quickAttributeSelectionUserControlHorizontal.Font = ((System.Drawing.Font)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Font")));
            this.quickAttributeSelectionUserControlHorizontal.SyrofenContainerControlModel = null;
            this.quickAttributeSelectionUserControlHorizontal.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.ImeMode")));
            this.quickAttributeSelectionUserControlHorizontal.Location = ((System.Drawing.Point)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Location")));
            this.quickAttributeSelectionUserControlHorizontal.Name = "quickAttributeSelectionUserControlHorizontal";
            this.quickAttributeSelectionUserControlHorizontal.QuickAttributeButtonText = ">";
            this.quickAttributeSelectionUserControlHorizontal.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.RightToLeft")));
            this.quickAttributeSelectionUserControlHorizontal.Size = ((System.Drawing.Size)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Size")));
            this.quickAttributeSelectionUserControlHorizontal.TabIndex = ((int)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.TabIndex")));
            this.quickAttributeSelectionUserControlHorizontal.Visible = ((bool)(resources.GetObject("quickAttributeSelectionUserControlHorizontal.Visible")));
            // 
            // comboBoxHorizontalField
            // 
            this.comboBoxHorizontalField.AccessibleDescription = ((string)(resources.GetObject("comboBoxHorizontalField.AccessibleDescription")));
            this.comboBoxHorizontalField.AccessibleName = ((string)(resources.GetObject("comboBoxHorizontalField.AccessibleName")));
            this.comboBoxHorizontalField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxHorizontalField.Anchor")));
            this.comboBoxHorizontalField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxHorizontalField.BackgroundImage")));
            this.comboBoxHorizontalField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxHorizontalField.Dock")));
            this.comboBoxHorizontalField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHorizontalField.Enabled = ((bool)(resources.GetObject("comboBoxHorizontalField.Enabled")));
            this.comboBoxHorizontalField.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxHorizontalField.Font")));
            this.comboBoxHorizontalField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxHorizontalField.ImeMode")));
            this.comboBoxHorizontalField.IntegralHeight = ((bool)(resources.GetObject("comboBoxHorizontalField.IntegralHeight")));
            this.comboBoxHorizontalField.ItemHeight = ((int)(resources.GetObject("comboBoxHorizontalField.ItemHeight")));
            this.comboBoxHorizontalField.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxHorizontalField.Location")));
            this.comboBoxHorizontalField.MaxDropDownItems = ((int)(resources.GetObject("comboBoxHorizontalField.MaxDropDownItems")));
            this.comboBoxHorizontalField.MaxLength = ((int)(resources.GetObject("comboBoxHorizontalField.MaxLength")));
            this.comboBoxHorizontalField.Name = "comboBoxHorizontalField";
            this.comboBoxHorizontalField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxHorizontalField.RightToLeft")));
            this.comboBoxHorizontalField.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxHorizontalField.Size")));
            this.comboBoxHorizontalField.TabIndex = ((int)(resources.GetObject("comboBoxHorizontalField.TabIndex")));
            this.comboBoxHorizontalField.Text = resources.GetString("comboBoxHorizontalField.Text");
            this.comboBoxHorizontalField.Visible = ((bool)(resources.GetObject("comboBoxHorizontalField.Visible")));
            // 
            // groupBoxFields
            // 
            this.groupBoxFields.AccessibleDescription = ((string)(resources.GetObject("groupBoxFields.AccessibleDescription")));
            this.groupBoxFields.AccessibleName = ((string)(resources.GetObject("groupBoxFields.AccessibleName")));
            this.groupBoxFields.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxFields.Anchor")));
            this.groupBoxFields.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxFields.BackgroundImage")));
            this.groupBoxFields.Controls.Add(this.labelFields);
            this.groupBoxFields.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxFields.Dock")));
            this.groupBoxFields.Enabled = ((bool)(resources.GetObject("groupBoxFields.Enabled")));
            this.groupBoxFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxFields.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxFields.Font")));
            this.groupBoxFields.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxFields.ImeMode")));
            this.groupBoxFields.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxFields.Location")));
            this.groupBoxFields.Name = "groupBoxFields";
            this.groupBoxFields.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxFields.RightToLeft")));
            this.groupBoxFields.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxFields.Size")));
            this.groupBoxFields.TabIndex = ((int)(resources.GetObject("groupBoxFields.TabIndex")));
            this.groupBoxFields.TabStop = false;
            this.groupBoxFields.Text = resources.GetString("groupBoxFields.Text");
            this.groupBoxFields.Visible = ((bool)(resources.GetObject("groupBoxFields.Visible")));
            // 
            // labelFields
            // 
            this.labelFields.AccessibleDescription = ((string)(resources.GetObject("labelFields.AccessibleDescription")));
            this.labelFields.AccessibleName = ((string)(resources.GetObject("labelFields.AccessibleName")));
            this.labelFields.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFields.Anchor")));
            this.labelFields.AutoSize = ((bool)(resources.GetObject("labelFields.AutoSize")));
            this.labelFields.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFields.Dock")));
            this.labelFields.Enabled = ((bool)(resources.GetObject("labelFields.Enabled")));
            this.labelFields.Font = ((System.Drawing.Font)(resources.GetObject("labelFields.Font")));
            this.labelFields.Image = ((System.Drawing.Image)(resources.GetObject("labelFields.Image")));
            this.labelFields.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFields.ImageAlign")));
            this.labelFields.ImageIndex = ((int)(resources.GetObject("labelFields.ImageIndex")));
            this.labelFields.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFields.ImeMode")));
            this.labelFields.Location = ((System.Drawing.Point)(resources.GetObject("labelFields.Location")));
            this.labelFields.Name = "labelFields";
            this.labelFields.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFields.RightToLeft")));
            this.labelFields.Size = ((System.Drawing.Size)(resources.GetObject("labelFields.Size")));
            this.labelFields.TabIndex = ((int)(resources.GetObject("labelFields.TabIndex")));
            this.labelFields.Text = resources.GetString("labelFields.Text");
            this.labelFields.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFields.TextAlign")));
            this.labelFields.Visible = ((bool)(resources.GetObject("labelFields.Visible")));
            // 
            // splitterRight
            // 
            this.splitterRight.AccessibleDescription = ((string)(resources.GetObject("splitterRight.AccessibleDescription")));
            this.splitterRight.AccessibleName = ((string)(resources.GetObject("splitterRight.AccessibleName")));
            this.splitterRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterRight.Anchor")));
            this.splitterRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterRight.BackgroundImage")));
            this.splitterRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterRight.Dock")));
            this.splitterRight.Enabled = ((bool)(resources.GetObject("splitterRight.Enabled")));
            this.splitterRight.Font = ((System.Drawing.Font)(resources.GetObject("splitterRight.Font")));
            this.splitterRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterRight.ImeMode")));
            this.splitterRight.Location = ((System.Drawing.Point)(resources.GetObject("splitterRight.Location")));
            this.splitterRight.MinExtra = ((int)(resources.GetObject("splitterRight.MinExtra")));
            this.splitterRight.MinSize = ((int)(resources.GetObject("splitterRight.MinSize")));
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterRight.RightToLeft")));
            this.splitterRight.Size = ((System.Drawing.Size)(resources.GetObject("splitterRight.Size")));
            this.splitterRight.TabIndex = ((int)(resources.GetObject("splitterRight.TabIndex")));
            this.splitterRight.TabStop = false;
            this.splitterRight.Visible = ((bool)(resources.GetObject("splitterRight.Visible")));
            // 
            // panelMiddle
            // 
            this.panelMiddle.AccessibleDescription = ((string)(resources.GetObject("panelMiddle.AccessibleDescription")));
            this.panelMiddle.AccessibleName = ((string)(resources.GetObject("panelMiddle.AccessibleName")));
            this.panelMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelMiddle.Anchor")));
            this.panelMiddle.AutoScroll = ((bool)(resources.GetObject("panelMiddle.AutoScroll")));
            this.panelMiddle.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelMiddle.AutoScrollMargin")));
            this.panelMiddle.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelMiddle.AutoScrollMinSize")));
            this.panelMiddle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelMiddle.BackgroundImage")));
            this.panelMiddle.Controls.Add(this.groupBoxElements);
            this.panelMiddle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelMiddle.Dock")));
            this.panelMiddle.Enabled = ((bool)(resources.GetObject("panelMiddle.Enabled")));
            this.panelMiddle.Font = ((System.Drawing.Font)(resources.GetObject("panelMiddle.Font")));
            this.panelMiddle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelMiddle.ImeMode")));
            this.panelMiddle.Location = ((System.Drawing.Point)(resources.GetObject("panelMiddle.Location")));
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelMiddle.RightToLeft")));
            this.panelMiddle.Size = ((System.Drawing.Size)(resources.GetObject("panelMiddle.Size")));
            this.panelMiddle.TabIndex = ((int)(resources.GetObject("panelMiddle.TabIndex")));
            this.panelMiddle.Text = resources.GetString("panelMiddle.Text");
            this.panelMiddle.Visible = ((bool)(resources.GetObject("panelMiddle.Visible")));
            // 
            // groupBoxElements
            // 
            this.groupBoxElements.AccessibleDescription = ((string)(resources.GetObject("groupBoxElements.AccessibleDescription")));
            this.groupBoxElements.AccessibleName = ((string)(resources.GetObject("groupBoxElements.AccessibleName")));
            this.groupBoxElements.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxElements.Anchor")));
            this.groupBoxElements.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxElements.BackgroundImage")));
            this.groupBoxElements.Controls.Add(this.labelElementsElementType);
            this.groupBoxElements.Controls.Add(this.labelElementsCollapseAll);
            this.groupBoxElements.Controls.Add(this.labelElementsExpandAll);
            this.groupBoxElements.Controls.Add(this.treeViewElements);
            this.groupBoxElements.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxElements.Dock")));
            this.groupBoxElements.Enabled = ((bool)(resources.GetObject("groupBoxElements.Enabled")));
            this.groupBoxElements.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxElements.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxElements.Font")));
            this.groupBoxElements.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxElements.ImeMode")));
            this.groupBoxElements.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxElements.Location")));
            this.groupBoxElements.Name = "groupBoxElements";
            this.groupBoxElements.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxElements.RightToLeft")));
            this.groupBoxElements.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxElements.Size")));
            this.groupBoxElements.TabIndex = ((int)(resources.GetObject("groupBoxElements.TabIndex")));
            this.groupBoxElements.TabStop = false;
            this.groupBoxElements.Text = resources.GetString("groupBoxElements.Text");
            this.groupBoxElements.Visible = ((bool)(resources.GetObject("groupBoxElements.Visible")));
            // 
            // labelElementsElementType
            // 
            this.labelElementsElementType.AccessibleDescription = ((string)(resources.GetObject("labelElementsElementType.AccessibleDescription")));
            this.labelElementsElementType.AccessibleName = ((string)(resources.GetObject("labelElementsElementType.AccessibleName")));
            this.labelElementsElementType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelElementsElementType.Anchor")));
            this.labelElementsElementType.AutoSize = ((bool)(resources.GetObject("labelElementsElementType.AutoSize")));
            this.labelElementsElementType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelElementsElementType.Dock")));
            this.labelElementsElementType.Enabled = ((bool)(resources.GetObject("labelElementsElementType.Enabled")));
            this.labelElementsElementType.Font = ((System.Drawing.Font)(resources.GetObject("labelElementsElementType.Font")));
            this.labelElementsElementType.Image = ((System.Drawing.Image)(resources.GetObject("labelElementsElementType.Image")));
            this.labelElementsElementType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsElementType.ImageAlign")));
            this.labelElementsElementType.ImageIndex = ((int)(resources.GetObject("labelElementsElementType.ImageIndex")));
            this.labelElementsElementType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelElementsElementType.ImeMode")));
            this.labelElementsElementType.Location = ((System.Drawing.Point)(resources.GetObject("labelElementsElementType.Location")));
            this.labelElementsElementType.Name = "labelElementsElementType";
            this.labelElementsElementType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelElementsElementType.RightToLeft")));
            this.labelElementsElementType.Size = ((System.Drawing.Size)(resources.GetObject("labelElementsElementType.Size")));
            this.labelElementsElementType.TabIndex = ((int)(resources.GetObject("labelElementsElementType.TabIndex")));
            this.labelElementsElementType.Text = resources.GetString("labelElementsElementType.Text");
            this.labelElementsElementType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsElementType.TextAlign")));
            this.labelElementsElementType.Visible = ((bool)(resources.GetObject("labelElementsElementType.Visible")));
            // 
            // labelElementsCollapseAll
            // 
            this.labelElementsCollapseAll.AccessibleDescription = ((string)(resources.GetObject("labelElementsCollapseAll.AccessibleDescription")));
            this.labelElementsCollapseAll.AccessibleName = ((string)(resources.GetObject("labelElementsCollapseAll.AccessibleName")));
            this.labelElementsCollapseAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelElementsCollapseAll.Anchor")));
            this.labelElementsCollapseAll.AutoSize = ((bool)(resources.GetObject("labelElementsCollapseAll.AutoSize")));
            this.labelElementsCollapseAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelElementsCollapseAll.Dock")));
            this.labelElementsCollapseAll.Enabled = ((bool)(resources.GetObject("labelElementsCollapseAll.Enabled")));
            this.labelElementsCollapseAll.Font = ((System.Drawing.Font)(resources.GetObject("labelElementsCollapseAll.Font")));
            this.labelElementsCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("labelElementsCollapseAll.Image")));
            this.labelElementsCollapseAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsCollapseAll.ImageAlign")));
            this.labelElementsCollapseAll.ImageIndex = ((int)(resources.GetObject("labelElementsCollapseAll.ImageIndex")));
            this.labelElementsCollapseAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelElementsCollapseAll.ImeMode")));
            this.labelElementsCollapseAll.Location = ((System.Drawing.Point)(resources.GetObject("labelElementsCollapseAll.Location")));
            this.labelElementsCollapseAll.Name = "labelElementsCollapseAll";
            this.labelElementsCollapseAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelElementsCollapseAll.RightToLeft")));
            this.labelElementsCollapseAll.Size = ((System.Drawing.Size)(resources.GetObject("labelElementsCollapseAll.Size")));
            this.labelElementsCollapseAll.TabIndex = ((int)(resources.GetObject("labelElementsCollapseAll.TabIndex")));
            this.labelElementsCollapseAll.Text = resources.GetString("labelElementsCollapseAll.Text");
            this.labelElementsCollapseAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsCollapseAll.TextAlign")));
            this.labelElementsCollapseAll.Visible = ((bool)(resources.GetObject("labelElementsCollapseAll.Visible")));
            // 
            // labelElementsExpandAll
            // 
            this.labelElementsExpandAll.AccessibleDescription = ((string)(resources.GetObject("labelElementsExpandAll.AccessibleDescription")));
            this.labelElementsExpandAll.AccessibleName = ((string)(resources.GetObject("labelElementsExpandAll.AccessibleName")));
            this.labelElementsExpandAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelElementsExpandAll.Anchor")));
            this.labelElementsExpandAll.AutoSize = ((bool)(resources.GetObject("labelElementsExpandAll.AutoSize")));
            this.labelElementsExpandAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelElementsExpandAll.Dock")));
            this.labelElementsExpandAll.Enabled = ((bool)(resources.GetObject("labelElementsExpandAll.Enabled")));
            this.labelElementsExpandAll.Font = ((System.Drawing.Font)(resources.GetObject("labelElementsExpandAll.Font")));
            this.labelElementsExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("labelElementsExpandAll.Image")));
            this.labelElementsExpandAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsExpandAll.ImageAlign")));
            this.labelElementsExpandAll.ImageIndex = ((int)(resources.GetObject("labelElementsExpandAll.ImageIndex")));
            this.labelElementsExpandAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelElementsExpandAll.ImeMode")));
            this.labelElementsExpandAll.Location = ((System.Drawing.Point)(resources.GetObject("labelElementsExpandAll.Location")));
            this.labelElementsExpandAll.Name = "labelElementsExpandAll";
            this.labelElementsExpandAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelElementsExpandAll.RightToLeft")));
            this.labelElementsExpandAll.Size = ((System.Drawing.Size)(resources.GetObject("labelElementsExpandAll.Size")));
            this.labelElementsExpandAll.TabIndex = ((int)(resources.GetObject("labelElementsExpandAll.TabIndex")));
            this.labelElementsExpandAll.Text = resources.GetString("labelElementsExpandAll.Text");
            this.labelElementsExpandAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelElementsExpandAll.TextAlign")));
            this.labelElementsExpandAll.Visible = ((bool)(resources.GetObject("labelElementsExpandAll.Visible")));
            // 
            // treeViewElements
            // 
            this.treeViewElements.AccessibleDescription = ((string)(resources.GetObject("treeViewElements.AccessibleDescription")));
            this.treeViewElements.AccessibleName = ((string)(resources.GetObject("treeViewElements.AccessibleName")));
            this.treeViewElements.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeViewElements.Anchor")));
            this.treeViewElements.AutoScroll = ((bool)(resources.GetObject("treeViewElements.AutoScroll")));
            this.treeViewElements.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("treeViewElements.AutoScrollMargin")));
            this.treeViewElements.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("treeViewElements.AutoScrollMinSize")));
            this.treeViewElements.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewElements.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeViewElements.BackgroundImage")));
            this.treeViewElements.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeViewElements.Dock")));
            this.treeViewElements.EditAfterAdd = true;
            this.treeViewElements.Enabled = ((bool)(resources.GetObject("treeViewElements.Enabled")));
            this.treeViewElements.Font = ((System.Drawing.Font)(resources.GetObject("treeViewElements.Font")));
            this.treeViewElements.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeViewElements.ImeMode")));
            this.treeViewElements.Location = ((System.Drawing.Point)(resources.GetObject("treeViewElements.Location")));
            this.treeViewElements.Name = "treeViewElements";
            this.treeViewElements.ReflectChildOrder = false;
            this.treeViewElements.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeViewElements.RightToLeft")));
            this.treeViewElements.Size = ((System.Drawing.Size)(resources.GetObject("treeViewElements.Size")));
            this.treeViewElements.TabIndex = ((int)(resources.GetObject("treeViewElements.TabIndex")));
            this.treeViewElements.TreeModel = null;
            this.treeViewElements.TreeViewImageList = null;
            this.treeViewElements.Visible = ((bool)(resources.GetObject("treeViewElements.Visible")));
            // 
            // splitterLeft
            // 
            this.splitterLeft.AccessibleDescription = ((string)(resources.GetObject("splitterLeft.AccessibleDescription")));
            this.splitterLeft.AccessibleName = ((string)(resources.GetObject("splitterLeft.AccessibleName")));
            this.splitterLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterLeft.Anchor")));
            this.splitterLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterLeft.BackgroundImage")));
            this.splitterLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterLeft.Dock")));
            this.splitterLeft.Enabled = ((bool)(resources.GetObject("splitterLeft.Enabled")));
            this.splitterLeft.Font = ((System.Drawing.Font)(resources.GetObject("splitterLeft.Font")));
            this.splitterLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterLeft.ImeMode")));
            this.splitterLeft.Location = ((System.Drawing.Point)(resources.GetObject("splitterLeft.Location")));
            this.splitterLeft.MinExtra = ((int)(resources.GetObject("splitterLeft.MinExtra")));
            this.splitterLeft.MinSize = ((int)(resources.GetObject("splitterLeft.MinSize")));
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterLeft.RightToLeft")));
            this.splitterLeft.Size = ((System.Drawing.Size)(resources.GetObject("splitterLeft.Size")));
            this.splitterLeft.TabIndex = ((int)(resources.GetObject("splitterLeft.TabIndex")));
            this.splitterLeft.TabStop = false;
            this.splitterLeft.Visible = ((bool)(resources.GetObject("splitterLeft.Visible")));
            // 
            // panelLeft
            // 
            this.panelLeft.AccessibleDescription = ((string)(resources.GetObject("panelLeft.AccessibleDescription")));
            this.panelLeft.AccessibleName = ((string)(resources.GetObject("panelLeft.AccessibleName")));
            this.panelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelLeft.Anchor")));
            this.panelLeft.AutoScroll = ((bool)(resources.GetObject("panelLeft.AutoScroll")));
            this.panelLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelLeft.AutoScrollMargin")));
            this.panelLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelLeft.AutoScrollMinSize")));
            this.panelLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLeft.BackgroundImage")));
            this.panelLeft.Controls.Add(this.groupBoxScenarios);
            this.panelLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelLeft.Dock")));
            this.panelLeft.Enabled = ((bool)(resources.GetObject("panelLeft.Enabled")));
            this.panelLeft.Font = ((System.Drawing.Font)(resources.GetObject("panelLeft.Font")));
            this.panelLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelLeft.ImeMode")));
            this.panelLeft.Location = ((System.Drawing.Point)(resources.GetObject("panelLeft.Location")));
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelLeft.RightToLeft")));
            this.panelLeft.Size = ((System.Drawing.Size)(resources.GetObject("panelLeft.Size")));
            this.panelLeft.TabIndex = ((int)(resources.GetObject("panelLeft.TabIndex")));
            this.panelLeft.Text = resources.GetString("panelLeft.Text");
            this.panelLeft.Visible = ((bool)(resources.GetObject("panelLeft.Visible")));
            // 
            // groupBoxScenarios
            // 
            this.groupBoxScenarios.AccessibleDescription = ((string)(resources.GetObject("groupBoxScenarios.AccessibleDescription")));
            this.groupBoxScenarios.AccessibleName = ((string)(resources.GetObject("groupBoxScenarios.AccessibleName")));
            this.groupBoxScenarios.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxScenarios.Anchor")));
            this.groupBoxScenarios.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxScenarios.BackgroundImage")));
            this.groupBoxScenarios.Controls.Add(this.labelScenariosCollapseAll);
            this.groupBoxScenarios.Controls.Add(this.labelScenariosExpandAll);
            this.groupBoxScenarios.Controls.Add(this.treeViewScenarios);
            this.groupBoxScenarios.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxScenarios.Dock")));
            this.groupBoxScenarios.Enabled = ((bool)(resources.GetObject("groupBoxScenarios.Enabled")));
            this.groupBoxScenarios.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxScenarios.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxScenarios.Font")));
            this.groupBoxScenarios.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxScenarios.ImeMode")));
            this.groupBoxScenarios.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxScenarios.Location")));
            this.groupBoxScenarios.Name = "groupBoxScenarios";
            this.groupBoxScenarios.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxScenarios.RightToLeft")));
            this.groupBoxScenarios.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxScenarios.Size")));
            this.groupBoxScenarios.TabIndex = ((int)(resources.GetObject("groupBoxScenarios.TabIndex")));
            this.groupBoxScenarios.TabStop = false;
            this.groupBoxScenarios.Text = resources.GetString("groupBoxScenarios.Text");
            this.groupBoxScenarios.Visible = ((bool)(resources.GetObject("groupBoxScenarios.Visible")));
            // 
            // labelScenariosCollapseAll
            // 
            this.labelScenariosCollapseAll.AccessibleDescription = ((string)(resources.GetObject("labelScenariosCollapseAll.AccessibleDescription")));
            this.labelScenariosCollapseAll.AccessibleName = ((string)(resources.GetObject("labelScenariosCollapseAll.AccessibleName")));
            this.labelScenariosCollapseAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelScenariosCollapseAll.Anchor")));
            this.labelScenariosCollapseAll.AutoSize = ((bool)(resources.GetObject("labelScenariosCollapseAll.AutoSize")));
            this.labelScenariosCollapseAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelScenariosCollapseAll.Dock")));
            this.labelScenariosCollapseAll.Enabled = ((bool)(resources.GetObject("labelScenariosCollapseAll.Enabled")));
            this.labelScenariosCollapseAll.Font = ((System.Drawing.Font)(resources.GetObject("labelScenariosCollapseAll.Font")));
            this.labelScenariosCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("labelScenariosCollapseAll.Image")));
            this.labelScenariosCollapseAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelScenariosCollapseAll.ImageAlign")));
            this.labelScenariosCollapseAll.ImageIndex = ((int)(resources.GetObject("labelScenariosCollapseAll.ImageIndex")));
            this.labelScenariosCollapseAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelScenariosCollapseAll.ImeMode")));
            this.labelScenariosCollapseAll.Location = ((System.Drawing.Point)(resources.GetObject("labelScenariosCollapseAll.Location")));
            this.labelScenariosCollapseAll.Name = "labelScenariosCollapseAll";
            this.labelScenariosCollapseAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelScenariosCollapseAll.RightToLeft")));
            this.labelScenariosCollapseAll.Size = ((System.Drawing.Size)(resources.GetObject("labelScenariosCollapseAll.Size")));
            this.labelScenariosCollapseAll.TabIndex = ((int)(resources.GetObject("labelScenariosCollapseAll.TabIndex")));
            this.labelScenariosCollapseAll.Text = resources.GetString("labelScenariosCollapseAll.Text");
            this.labelScenariosCollapseAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelScenariosCollapseAll.TextAlign")));
            this.labelScenariosCollapseAll.Visible = ((bool)(resources.GetObject("labelScenariosCollapseAll.Visible")));
            // 
            // labelScenariosExpandAll
            // 
            this.labelScenariosExpandAll.AccessibleDescription = ((string)(resources.GetObject("labelScenariosExpandAll.AccessibleDescription")));
            this.labelScenariosExpandAll.AccessibleName = ((string)(resources.GetObject("labelScenariosExpandAll.AccessibleName")));
            this.labelScenariosExpandAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelScenariosExpandAll.Anchor")));
            this.labelScenariosExpandAll.AutoSize = ((bool)(resources.GetObject("labelScenariosExpandAll.AutoSize")));
            this.labelScenariosExpandAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelScenariosExpandAll.Dock")));
            this.labelScenariosExpandAll.Enabled = ((bool)(resources.GetObject("labelScenariosExpandAll.Enabled")));
            this.labelScenariosExpandAll.Font = ((System.Drawing.Font)(resources.GetObject("labelScenariosExpandAll.Font")));
            this.labelScenariosExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("labelScenariosExpandAll.Image")));
            this.labelScenariosExpandAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelScenariosExpandAll.ImageAlign")));
            this.labelScenariosExpandAll.ImageIndex = ((int)(resources.GetObject("labelScenariosExpandAll.ImageIndex")));
            this.labelScenariosExpandAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelScenariosExpandAll.ImeMode")));
            this.labelScenariosExpandAll.Location = ((System.Drawing.Point)(resources.GetObject("labelScenariosExpandAll.Location")));
            this.labelScenariosExpandAll.Name = "labelScenariosExpandAll";
            this.labelScenariosExpandAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelScenariosExpandAll.RightToLeft")));
            this.labelScenariosExpandAll.Size = ((System.Drawing.Size)(resources.GetObject("labelScenariosExpandAll.Size")));
            this.labelScenariosExpandAll.TabIndex = ((int)(resources.GetObject("labelScenariosExpandAll.TabIndex")));
            this.labelScenariosExpandAll.Text = resources.GetString("labelScenariosExpandAll.Text");
            this.labelScenariosExpandAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelScenariosExpandAll.TextAlign")));
            this.labelScenariosExpandAll.Visible = ((bool)(resources.GetObject("labelScenariosExpandAll.Visible")));
            // 
            // treeViewScenarios
            // 
            this.treeViewScenarios.AccessibleDescription = ((string)(resources.GetObject("treeViewScenarios.AccessibleDescription")));
            this.treeViewScenarios.AccessibleName = ((string)(resources.GetObject("treeViewScenarios.AccessibleName")));
            this.treeViewScenarios.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("treeViewScenarios.Anchor")));
            this.treeViewScenarios.AutoScroll = ((bool)(resources.GetObject("treeViewScenarios.AutoScroll")));
            this.treeViewScenarios.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("treeViewScenarios.AutoScrollMargin")));
            this.treeViewScenarios.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("treeViewScenarios.AutoScrollMinSize")));
            this.treeViewScenarios.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewScenarios.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("treeViewScenarios.BackgroundImage")));
            this.treeViewScenarios.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("treeViewScenarios.Dock")));
            this.treeViewScenarios.EditAfterAdd = true;
            this.treeViewScenarios.Enabled = ((bool)(resources.GetObject("treeViewScenarios.Enabled")));
            this.treeViewScenarios.Font = ((System.Drawing.Font)(resources.GetObject("treeViewScenarios.Font")));
            this.treeViewScenarios.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("treeViewScenarios.ImeMode")));
            this.treeViewScenarios.Location = ((System.Drawing.Point)(resources.GetObject("treeViewScenarios.Location")));
            this.treeViewScenarios.Name = "treeViewScenarios";
            this.treeViewScenarios.ReflectChildOrder = false;
            this.treeViewScenarios.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("treeViewScenarios.RightToLeft")));
            this.treeViewScenarios.Size = ((System.Drawing.Size)(resources.GetObject("treeViewScenarios.Size")));
            this.treeViewScenarios.TabIndex = ((int)(resources.GetObject("treeViewScenarios.TabIndex")));
            this.treeViewScenarios.TreeModel = null;
            this.treeViewScenarios.TreeViewImageList = null;
            this.treeViewScenarios.Visible = ((bool)(resources.GetObject("treeViewScenarios.Visible")));
            // 
            // contextMenuElementTypes
            // 
            this.contextMenuElementTypes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuElementTypes.RightToLeft")));
            // 
            // contextMenuFieldFilters
            // 
            this.contextMenuFieldFilters.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                     this.menuItemShowInputFields,
                                                                                                     this.menuItemShowResultsFields});
            this.contextMenuFieldFilters.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuFieldFilters.RightToLeft")));
            // 
            // menuItemShowInputFields
            // 
            this.menuItemShowInputFields.Enabled = ((bool)(resources.GetObject("menuItemShowInputFields.Enabled")));
            this.menuItemShowInputFields.Index = 0;
            this.menuItemShowInputFields.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemShowInputFields.Shortcut")));
            this.menuItemShowInputFields.ShowShortcut = ((bool)(resources.GetObject("menuItemShowInputFields.ShowShortcut")));
            this.menuItemShowInputFields.Text = resources.GetString("menuItemShowInputFields.Text");
            this.menuItemShowInputFields.Visible = ((bool)(resources.GetObject("menuItemShowInputFields.Visible")));
            // 
            // menuItemShowResultsFields
            // 
            this.menuItemShowResultsFields.Enabled = ((bool)(resources.GetObject("menuItemShowResultsFields.Enabled")));
            this.menuItemShowResultsFields.Index = 1;
            this.menuItemShowResultsFields.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemShowResultsFields.Shortcut")));
            this.menuItemShowResultsFields.ShowShortcut = ((bool)(resources.GetObject("menuItemShowResultsFields.ShowShortcut")));
            this.menuItemShowResultsFields.Text = resources.GetString("menuItemShowResultsFields.Text");
            this.menuItemShowResultsFields.Visible = ((bool)(resources.GetObject("menuItemShowResultsFields.Visible")));
            // 
            // this
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelOuter);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ScatterGraphViewerOptionsControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.panelOuter.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.groupBoxVertical.ResumeLayout(false);
            this.groupBoxHorizontal.ResumeLayout(false);
            this.groupBoxFields.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.groupBoxElements.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.groupBoxScenarios.ResumeLayout(false);
            this.ResumeLayout(false);
        }		
        #endregion

        private void comboBoxHorizontalField_SelectedIndexChanged(object sender, EventArgs e) {
            m_fieldTreeModel.HorizontalField = (string)comboBoxHorizontalField.SelectedItem;
        }

        private void comboBoxVerticalField_SelectedIndexChanged(object sender, EventArgs e) {
            m_fieldTreeModel.VerticalField = (string)comboBoxVerticalField.SelectedItem;
        }

        private void labelFields_MouseDown(object sender, MouseEventArgs e) {
            contextMenuFieldFilters.Show(this, new Point(labelFields.Parent.Parent.Location.X + labelFields.Location.X + labelFields.Width, labelFields.Parent.Parent.Location.Y + labelFields.Location.Y + labelFields.Height));
        }

        private void quickAttributeSelectionUserControlHorizontal_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e) {
            comboBoxHorizontalField.SelectedItem = e.Field.Label;
        }

        private void quickAttributeSelectionUserControlVertical_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e) {
            comboBoxVerticalField.SelectedItem = e.Field.Label;
        }
        
        private void labelScenariosExpandAll_Click(object sender, EventArgs e) {
            ((ScenarioTreeEditorModel)treeViewScenarios.TreeModel).ExpandAll();
        }

        private void labelScenariosCollapseAll_Click(object sender, EventArgs e) {
            ((ScenarioTreeEditorModel)treeViewScenarios.TreeModel).CollapseAll();
        }

        private void labelElementsExpandAll_Click(object sender, EventArgs e) {
            ((GraphOptionsTreeEditorModelBase)treeViewElements.TreeModel).ExpandAll();
        }

        private void labelElementsCollapseAll_Click(object sender, EventArgs e) {
            ((GraphOptionsTreeEditorModelBase)treeViewElements.TreeModel).CollapseAll();
        }

        private void labelElementsElementType_Click(object sender, EventArgs e) {
            contextMenuElementTypes.Show(this, new Point(
                                                          labelElementsElementType.Parent.Parent.Location.X + labelElementsElementType.Location.X + labelElementsElementType.Width,
                                                          labelElementsElementType.Parent.Parent.Location.Y + labelElementsElementType.Location.Y + labelElementsElementType.Height
                                                          )
                                        );
        }

        private void elementTypeMenuItem_Click(object sender, EventArgs e) {
            MenuItem menuItem = (MenuItem)sender;
            menuItem.Checked = true;
            int newElementType;

            //Clear all selection of menu items and set the checked mark for the selected entry.
            for (int i=0; i<contextMenuElementTypes.MenuItems.Count; i++) {
                MenuItem tempMenuItem = contextMenuElementTypes.MenuItems[i];
                if (tempMenuItem != menuItem) {
                    tempMenuItem.Checked = false;
                }
            }
            newElementType = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).SetElementType(menuItem.Text);
            PopulateComboBoxSelections(newElementType);
    
            quickAttributeSelectionUserControlHorizontal.LoadUserControl(QuickAttributeSelectionUserControlModelHorizontal);
            quickAttributeSelectionUserControlVertical.LoadUserControl(QuickAttributeSelectionUserControlModelVertical);
        }

        private void menuItemShowInputFields_Click(object sender, EventArgs e) {
            menuItemShowInputFields.Checked = !menuItemShowInputFields.Checked;
            m_fieldTreeModel.ShowInputFields(menuItemShowInputFields.Checked);

            //Refresh the combo boxes.
            int elementType = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementType();
            PopulateComboBoxSelections(elementType);

        }

        private void menuItemShowResultsFields_Click(object sender, EventArgs e) {
            menuItemShowResultsFields.Checked = !menuItemShowResultsFields.Checked;
            m_fieldTreeModel.ShowResultsFields(menuItemShowResultsFields.Checked);

            //Refresh the combo boxes.
            int elementType = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementType();
            PopulateComboBoxSelections(elementType);

        }

        private MenuItem FindMenuItemForElementType(Menu menu, int elementType) {
            string menuLabelText; 
            int i;

            menuLabelText = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementTypeLabelForType(elementType);

            for (i=0; i<menu.MenuItems.Count; i++) {
                if (string.Compare(menu.MenuItems[i].Text, menuLabelText, true, System.Globalization.CultureInfo.InvariantCulture) == 0) return menu.MenuItems[i];
            }
            return menu.MenuItems[0];
        }

        private void PopulateComboBoxSelections(int elementTypeId) {
            string horizontalField = m_fieldTreeModel.HorizontalField;
            string verticalField = m_fieldTreeModel.VerticalField;
            this.comboBoxHorizontalField.Items.Clear();
            this.comboBoxVerticalField.Items.Clear();
            this.comboBoxHorizontalField.Items.AddRange(m_fieldTreeModel.GetFieldsList(elementTypeId, false));
            this.comboBoxVerticalField.Items.AddRange(m_fieldTreeModel.GetFieldsList(elementTypeId, false));
            this.comboBoxHorizontalField.SelectedItem = horizontalField;
            this.comboBoxVerticalField.SelectedItem = verticalField;
        }

        private void InitializeContextMenu() {
            contextMenuElementTypes.MenuItems.Clear();
            string[] elementTypeLabels = ((GraphOptionsElementsPickerTreeEditorModel)treeViewElements.TreeModel).GetElementTypes();
            for (int i = 0; i < elementTypeLabels.Length; i++) {
                MenuItem menuItemElementType = new MenuItem();
                menuItemElementType.Text = elementTypeLabels[i];
                menuItemElementType.Click += new EventHandler(elementTypeMenuItem_Click);
                contextMenuElementTypes.MenuItems.Add(menuItemElementType);
            }
        }
    }
}
