/*
 * Shows a dialog where the user ticks scenarios in a tree for a critical storm analysis and picks
 * the analysis options, writing each choice straight into a
 * CriticalStormAnalysisScenarioChooserFormModel taken from the base form's model.
 * InitializeBindings connects the tree to the model's tree model and fills three combos with text
 * and integer-code pairs. It selects the model's current codes before attaching the change
 * handlers. Bulk check and uncheck actions call into the model with IsBatchCheck raised, so
 * per-node change events are skipped and the OK button state is worked out once at the end. OK is
 * enabled only while the tree model reports a checked scenario, and form settings are loaded on
 * load and saved on close.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;

namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis
{
    public partial class CriticalStormAnalysisScenarioChooserForm : SyrofenForm
    {
        #region Constructors

        /// <summary>
        /// The model is handed to the base before InitializeComponent creates the designer
        /// controls; the overrides below read it back through FormModel.
        /// </summary>
        public CriticalStormAnalysisScenarioChooserForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #endregion //Constructors


        #region Overrides

        protected override void InitializeBindings()
        {
            // Both the form cursor and Cursor.Current are set so the wait cursor shows during
            // binding; the finally block restores both even if tree building or binding throws.
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The tree model has to be assigned before InitializeTree, which builds the
                // visible nodes from it.
                treeViewControlScenarios.TreeModel = ScenarioChooserFormModel.ScenarioChooserTreeModel;
                treeViewControlScenarios.InitializeTree();

                IList csaAnalyzeTypeList = new ArrayList();
                // Values 0 and 1 are the codes stored in the model's CSAAnalysisType, one for RENDATIA
                // and one for flow.
                csaAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["csaanalysis_rendatia"], 0));
                csaAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["csaanalysis_flow"], 1));
                // DisplayMember and ValueMember are set before DataSource, so each entry shows its
                // Key text and carries its integer Value; SelectedValue then picks the entry whose
                // Value equals the model's code, e.g. a CSAAnalysisType of 1 selects the flow
                // entry at index 1.
                toolStripComboBoxCSAAnalysisType.ComboBox.DisplayMember = "Key";
                toolStripComboBoxCSAAnalysisType.ComboBox.ValueMember = "Value";
                toolStripComboBoxCSAAnalysisType.ComboBox.DataSource = csaAnalyzeTypeList;
                toolStripComboBoxCSAAnalysisType.ComboBox.SelectedValue = ScenarioChooserFormModel.CSAAnalysisType;

                // This runs before the handlers are attached, so it sets the visibility of the RENDATIA
                // and flow combos directly from the model's initial CSA analysis type.
                RefreshCSAAnalysisType();

                IList rendatiaAnalyzeTypeList = new ArrayList();
                // Values 0, 1 and 2 stand for maximum, mean and median, and are stored in the
                // model's RENDATIAAnalysisType.
                rendatiaAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_maximum"], 0));
                rendatiaAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_mean"], 1));
                rendatiaAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_median"], 2));                
                toolStripComboBoxRENDATIAAnalysisType.ComboBox.DisplayMember = "Key";
                toolStripComboBoxRENDATIAAnalysisType.ComboBox.ValueMember = "Value";
                // Same binding pattern as the CSA combo; a stored RENDATIAAnalysisType of 2
                // selects the median entry, the third in the list.
                toolStripComboBoxRENDATIAAnalysisType.ComboBox.DataSource = rendatiaAnalyzeTypeList;
                toolStripComboBoxRENDATIAAnalysisType.ComboBox.SelectedValue = ScenarioChooserFormModel.RENDATIAAnalysisType;

                IList flowAnalyzeTypeList = new ArrayList();
                // The flow list uses the same 0, 1, 2 coding as the RENDATIA list, but it is stored
                // separately in FlowAnalysisType.
                flowAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["flowanalysistype_maximum"], 0));
                flowAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["flowanalysistype_mean"], 1));
                flowAnalyzeTypeList.Add(new DictionaryEntryEx(TextManager.Current["flowanalysistype_median"], 2));                
                toolStripComboBoxFlowAnalysisType.ComboBox.DisplayMember = "Key";
                toolStripComboBoxFlowAnalysisType.ComboBox.ValueMember = "Value";
                toolStripComboBoxFlowAnalysisType.ComboBox.DataSource = flowAnalyzeTypeList;
                toolStripComboBoxFlowAnalysisType.ComboBox.SelectedValue = ScenarioChooserFormModel.FlowAnalysisType;

                // Attaching the handlers only after all three SelectedValue assignments keeps
                // those initial selections from firing the handlers and writing back into the
                // model; from here on each user change is copied into the model.
                toolStripComboBoxCSAAnalysisType.SelectedIndexChanged += new EventHandler(toolStripComboBoxCSAAnalysisType_SelectedIndexChanged);
                toolStripComboBoxRENDATIAAnalysisType.SelectedIndexChanged += new EventHandler(toolStripComboBoxRENDATIAAnalysisType_SelectedIndexChanged);
                toolStripComboBoxFlowAnalysisType.SelectedIndexChanged += new EventHandler(toolStripComboBoxFlowAnalysisType_SelectedIndexChanged);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }

            // Runs after the finally block so the OK button starts out reflecting whether the tree
            // model already has a checked scenario.
            SetOKButtonState();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        protected override void InitializeText()
        {
            // The window title comes from the model's Label, while every control text is looked up
            // in TextManager under the control's Name.
            Text = FormModel.Label;

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            labelAnalyze.Text = TextManager.Current[labelAnalyze.Name];
            // The check-all menu item reuses the split button's text key because the designer
            // wires both the item's Click and the button's ButtonClick to the same handler; the
            // uncheck pair below follows the same rule.
            checkAllValidScenariosToolStripMenuItem.Text = TextManager.Current[toolStripSplitButtonCheckAll.Name];
            toolStripSplitButtonCheckAll.ToolTipText = TextManager.Current[toolStripSplitButtonCheckAll.Name];
            toolStripSplitButtonUncheckAll.ToolTipText = TextManager.Current[toolStripSplitButtonUncheckAll.Name];
            uncheckAllScenariosToolStripMenuItem.Text = TextManager.Current[toolStripSplitButtonUncheckAll.Name];
            toolStripButtonExpandAll.ToolTipText = TextManager.Current[toolStripButtonExpandAll.Name];
            toolStripButtonCollapseAll.ToolTipText = TextManager.Current[toolStripButtonCollapseAll.Name]; 
            toolStripLabelCSAAnalysisType.Text = TextManager.Current[toolStripLabelCSAAnalysisType.Name]; 
        }

        protected override void InitializeVisually()
        {
            // The add order fixes indexes 0, 1 and 2 in the tree's image list, so reordering these
            // lines changes which icon those indexes show.
            ImageList imageList = new ImageList();

            // Initialize scenario image list
            imageList.Images.Add((Icon)GraphicResourceManager.Current["folderclosed"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["folderclosedinactive"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["folderclosedx"]);

            treeViewControlScenarios.TreeViewImageList = imageList;

            // Initialize toolstrip image list
            ImageList imageListToolStrip = new ImageList();

            // The add order must match the ImageIndex assignments below: checkall 0, uncheckall 1,
            // expandall 2, collapseall 3.
            imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["checkall"]);
            imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["uncheckall"]);
            imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
            imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);

            toolStripScenarioChooser.ImageList = imageListToolStrip;
            toolStripSplitButtonCheckAll.ImageIndex = 0;
            toolStripSplitButtonUncheckAll.ImageIndex = 1;
            toolStripButtonExpandAll.ImageIndex = 2;
            toolStripButtonCollapseAll.ImageIndex = 3;         
        }

        /// <summary>
        /// Left empty because the button and tree events are wired in the designer, and the combo
        /// handlers are attached at the end of InitializeBindings.
        /// </summary>
        protected override void InitializeEvents()
        {            
        }

        protected override void DisposeEvents()
        {          
        }

        #endregion //Overrides


        #region Private Methods

        /// <summary>
        /// OK is enabled exactly when the tree model reports at least one checked scenario; when it
        /// is enabled it is also made the AcceptButton so Enter confirms the dialog.
        /// </summary>
        private void SetOKButtonState()
        {
            buttonOK.Enabled = ScenarioChooserFormModel.ScenarioChooserTreeModel.HasCheckedScenarios();

            if (buttonOK.Enabled)
            {
                AcceptButton = buttonOK;
            }
        }

        /// <summary>
        /// Shows exactly one of the two option combos; it runs once during binding and again after
        /// each CSA type change.
        /// </summary>
        private void RefreshCSAAnalysisType()
        {
            // Index 0 is the RENDATIA entry, which has value 0 in the CSA list. Any other index,
            // including -1 for no selection, shows the flow combo instead.
            if (toolStripComboBoxCSAAnalysisType.SelectedIndex == 0)
            {
                toolStripComboBoxFlowAnalysisType.Visible = false;
                toolStripComboBoxRENDATIAAnalysisType.Visible = true;
            }
            else
            {
                toolStripComboBoxRENDATIAAnalysisType.Visible = false;
                toolStripComboBoxFlowAnalysisType.Visible = true;                                
            }
        }

        #endregion //Private Methods


        #region Private Properties

        /// <summary>
        /// The "as" cast gives null if the base model is of another type, so every use below
        /// presumes the form was built with a CriticalStormAnalysisScenarioChooserFormModel.
        /// </summary>
        private CriticalStormAnalysisScenarioChooserFormModel ScenarioChooserFormModel
        {
            get
            {
                return FormModel as CriticalStormAnalysisScenarioChooserFormModel;
            }
        }

        /// <summary>
        /// Raised by the bulk check and uncheck handlers so the tree change handler returns early
        /// while many nodes change, leaving SetOKButtonState to run once when the operation ends.
        /// </summary>
        private bool IsBatchCheck { get; set; }

        #endregion //Private Properties


        #region Event Handlers

        /// <summary>
        /// Stored form settings are loaded before the base load handling runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings(false);
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Settings are saved before the base closed handling runs.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {                                                
            SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }       

        /// <summary>
        /// DialogResult is set explicitly before closing; the checks and option codes are already
        /// in the model, so nothing needs copying here.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Returns at once during a bulk operation, because each bulk handler recomputes the OK
        /// state itself in its finally block.
        /// </summary>
        private void treeViewControlScenarios_TreeNodeChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeChangedEventArgs e)
        {
            if (IsBatchCheck)
            {
                return;
            }

            // Only check and uncheck changes can alter whether any scenario is checked. Expand,
            // collapse and other node changes are ignored here.
            // (146's tree raises CheckChanged for both.)
            if (e.TreeNodeChangedType == Syrofen.Framework.Adapting.TreeNodeChangedType.CheckChanged)
            {
                SetOKButtonState();
            }
        }

        /// <summary>
        /// Shared by the split button face and the check-all menu item. The flag is cleared in
        /// finally so a throwing model call can't leave the tree handler muted, and OK is
        /// recomputed only after the flag drops.
        /// </summary>
        private void toolStripSplitButtonCheckAll_Click(object sender, EventArgs e)
        {
            IsBatchCheck = true;
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ScenarioChooserFormModel.CheckAllValidScenarios();         
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();                
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Works the same way as check-all, but calls the model's UncheckAllScenarios.
        /// </summary>
        private void toolStripSplitButtonUncheckAll_Click(object sender, EventArgs e)
        {
            IsBatchCheck = true;
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                ScenarioChooserFormModel.UncheckAllScenarios();
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        private void toolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
            // BeginUpdate stops the tree from redrawing while the model expands each node, and
            // EndUpdate in finally makes sure redrawing resumes even if ExpandAll throws.
            // IsBatchCheck is not needed here because the tree handler ignores changes that are
            // not check changes.
            treeViewControlScenarios.TreeView.BeginUpdate();

            try
            {
                ScenarioChooserFormModel.ExpandAll();
            }
            finally
            {
                treeViewControlScenarios.TreeView.EndUpdate();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        private void toolStripButtonCollapseAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;
            // Same redraw suspension as expand-all, around the model's CollapseAll.
            treeViewControlScenarios.TreeView.BeginUpdate();

            try
            {
                ScenarioChooserFormModel.CollapseAll();
            }
            finally
            {
                treeViewControlScenarios.TreeView.EndUpdate();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reached from the toolbar drop-down and from the tree's context menu; it uses the same
        /// batch pattern as check-all, and the model decides which nodes count as children.
        /// </summary>
        private void checkChildrenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            IsBatchCheck = true;

            try
            {
                ScenarioChooserFormModel.CheckChildren();
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();                
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same batch pattern as checkChildren, delegating to the model's CheckHierarchy.
        /// </summary>
        private void checkHierarchyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            IsBatchCheck = true;

            try
            {
                ScenarioChooserFormModel.CheckHierarchy();
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same batch pattern, delegating to the model's UncheckChildren.
        /// </summary>
        private void uncheckChildrenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            IsBatchCheck = true;

            try
            {
                ScenarioChooserFormModel.UncheckChildren();
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same batch pattern, delegating to the model's UncheckHierarchy.
        /// </summary>
        private void uncheckHierarchyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Cursor.Current = Cursors.WaitCursor;

            IsBatchCheck = true;
            
            try
            {
                ScenarioChooserFormModel.UncheckHierarchy();
            }
            finally
            {
                IsBatchCheck = false;
                SetOKButtonState();
                this.Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The menu is cleared and rebuilt on each request so entries don't pile up. It reuses the
        /// toolbar items' Names as text keys and their click handlers so both routes behave the
        /// same, and the "-" entry adds a separator between the check and uncheck groups.
        /// </summary>
        private void treeViewControlScenarios_TreeNodeMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuEventArgs e)
        {
            e.ContextMenu.MenuItems.Clear();

            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current[checkChildrenToolStripMenuItem.Name],
                new EventHandler(checkChildrenToolStripMenuItem_Click)));

            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current[checkHierarchyToolStripMenuItem.Name],
                new EventHandler(checkHierarchyToolStripMenuItem_Click)));

            e.ContextMenu.MenuItems.Add("-");

            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current[uncheckChildrenToolStripMenuItem.Name],
                new EventHandler(uncheckChildrenToolStripMenuItem_Click)));

            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current[uncheckHierarchyToolStripMenuItem.Name],
                new EventHandler(uncheckHierarchyToolStripMenuItem_Click)));            
        }

        /// <summary>
        /// The cast expects SelectedValue to be one of the boxed integer codes from the list built
        /// in InitializeBindings; the code is stored first and then the matching option combo is
        /// shown.
        /// </summary>
        private void toolStripComboBoxCSAAnalysisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScenarioChooserFormModel.CSAAnalysisType = (int)toolStripComboBoxCSAAnalysisType.ComboBox.SelectedValue;
            RefreshCSAAnalysisType();
        }

        /// <summary>
        /// Each option combo keeps its own code in the model, so switching the CSA type leaves the
        /// hidden combo's stored value as it was.
        /// </summary>
        private void toolStripComboBoxRENDATIAAnalysisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScenarioChooserFormModel.RENDATIAAnalysisType = (int)toolStripComboBoxRENDATIAAnalysisType.ComboBox.SelectedValue;    
        }

        private void toolStripComboBoxFlowAnalysisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScenarioChooserFormModel.FlowAnalysisType = (int)toolStripComboBoxFlowAnalysisType.ComboBox.SelectedValue;  
        }

        #endregion
    }
}
