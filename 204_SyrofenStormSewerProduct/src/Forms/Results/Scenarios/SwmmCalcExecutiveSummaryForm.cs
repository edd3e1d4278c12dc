/*
 * Shows the results of a SWMM calculation in a modeless window. The constructor builds the
 * controls, wires help, sets localized captions and then loads data from the form model that
 * ExecFormModel exposes. The report file is shown as read-only plain text, and a table-of-contents
 * list scrolls it to a chosen section. A section list drives a property grid, and the node, link,
 * catchment, storage and pump grids get their editor models when their tab is selected. Tabs are
 * removed when the report file or the results are missing, and the compute checkbox reads and
 * writes a global user option.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.Support.Support;
using System.IO;

namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
    /// <summary>
    /// The controls are created and laid out in InitializeComponent, which the constructor must
    /// call before any method here touches them.
    /// </summary>
    public class SwmmCalcExecutiveSummaryForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenModelessForm
    {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuRichTextBox;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private SplitContainer splitContainer3;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdClose;
        private ToolStrip miniToolStrip;
        private TabControl tabControlSwmmExecutiveSummary;
        private TabPage tabExecSummary;
        private SplitContainer splitContainerExecSummary;
        private ListBox listBoxSummarySections;
        private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControlExecutiveSummary;
        private System.Windows.Forms.TabPage tabReport;
        private SplitContainer splitContainer2;
        private ToolStrip toolStripReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private SplitContainer splitContainer4;
        private ListBox listBoxReportTOC;
        private RichTextBox richTextBoxSwmmReport;
        private TabPage tabNodes;
        private TabPage tabLinks;
        private CategoryFlexGridControl categoryFlexGridControlLinks;
        private CategoryFlexGridControl categoryFlexGridControlNodes;
        private TabPage tabCatchments;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCatchmentsSummary;
        private TabPage tabPumps;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPumpsSummary;
        private TabPage tabStorage;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlStorageUnits;
        /// <summary>
        /// Mirrors the CalculationSummary global user option in both directions.
        /// </summary>
        private CheckBox checkBoxShowOnCompute;

        #region Construction / Destruction
        public SwmmCalcExecutiveSummaryForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
            : base(formModel)
		{
            InitializeComponent();

            InitializeHelpStuff();

            SetResourceLabels();

            // LoadData runs last, so every control is already created and the captions are already
            // set.
            LoadData();
        }
        #endregion 

        #region Methods
        
        /// <summary>
        /// Saved window settings are loaded before the base load handler runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Window settings are written before the base closing handler runs, even if that handler
        /// later cancels the close.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        private void InitializeHelpStuff()
        {
            InitializeHelpEx(cmdHelp, "81280");
        }

        private void SetResourceLabels()
        {
            Text = GetResourceString("SwmmExecSummary_FormText");
            tabReport.Text = GetResourceString("SwmmExecSummary_ReportTab");
            tabExecSummary.Text = GetResourceString("SwmmExecSummary_ExecSummaryTab");
            tabNodes.Text = GetResourceString("SwmmExecSummary_NodeSummaryTab");
            tabLinks.Text = GetResourceString("SwmmExecSummary_LinkSummaryTab");
            tabPumps.Text = GetResourceString("SwmmExecSummary_PumpSummaryTab");
            tabStorage.Text = GetResourceString("SwmmExecSummary_StorageSummaryTab");
            // This caption is looked up by the control's Name through the indexer, while the tab
            // captions use the parameterless lookup in GetResourceString.
            checkBoxShowOnCompute.Text = TextManager.Current[checkBoxShowOnCompute.Name]; 
        }

        private string GetResourceString(string key)
        {
            return TextManager.Current.GetStringWithoutParameterLookup(key);
        }

        protected override void InitializeBindings()
        {
            checkBoxShowOnCompute.Checked = FormModel.LazyGlobalUserOptions.CalculationSummary;
        }

        protected override void InitializeEvents()
        {
            checkBoxShowOnCompute.CheckedChanged += checkBoxShowOnCompute_CheckedChanged;
        }

        private void checkBoxShowOnCompute_CheckedChanged(object sender, EventArgs e)
        {
            // The option changes at once on each toggle; the new value does not wait for the form
            // to close.
            FormModel.LazyGlobalUserOptions.CalculationSummary = 
                checkBoxShowOnCompute.Checked;
        }

        private void LoadData()
        {
            // When the file is missing, the report box stays empty; LoadReportTabs then decides
            // which tabs stay from the model's own ReportFileExists flag.
            if ( File.Exists(ExecFormModel.ReportFilePath) )
            {
                richTextBoxSwmmReport.LoadFile(ExecFormModel.ReportFilePath, RichTextBoxStreamType.PlainText);
            }

            // The grid starts on the top-level summary model; picking an entry in the section list
            // may swap it for another model.
            propertyGridControlExecutiveSummary.ElementEditorModel = ExecFormModel.ExecSummaryEditorModel;

            InitializeSummarySectionListBox();

            LoadReportTabs();
        }

        private void InitializeSummarySectionListBox()
        {
            listBoxSummarySections.DataSource = ExecFormModel.GetListBoxEntries();
        }

        private void LoadReportTabs()
        {
            // The checks run in order. A missing report file removes the Report tab and the five
            // summary tabs, leaving only Executive Summary. A report without results removes
            // Executive Summary and the summary tabs, leaving only Report. The table of contents
            // is filled only when both exist.
            if ( !ExecFormModel.ReportFileExists )
            {
                tabControlSwmmExecutiveSummary.TabPages.Remove(tabReport);
                RemoveSummaryTabs();
                return;
            }
            if ( !ExecFormModel.ResultsExists )
            {
                tabControlSwmmExecutiveSummary.TabPages.Remove(tabExecSummary);
                RemoveSummaryTabs();
                return;
            }

            listBoxReportTOC.DataSource = ExecFormModel.GetReportEntries();
        }

        private void RemoveSummaryTabs()
        {
            tabControlSwmmExecutiveSummary.TabPages.Remove(tabNodes);
            tabControlSwmmExecutiveSummary.TabPages.Remove(tabLinks);
            tabControlSwmmExecutiveSummary.TabPages.Remove(tabCatchments);
            tabControlSwmmExecutiveSummary.TabPages.Remove(tabPumps);
            tabControlSwmmExecutiveSummary.TabPages.Remove(tabStorage);
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["executivesummary"];
            toolStripButtonSaveAs.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["save"]).ToBitmap();
        }

        /// <summary>
        /// Only the property grid is refreshed here; the table grids keep whatever they loaded when
        /// their tab was first shown.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            propertyGridControlExecutiveSummary.RefreshControls();
        }

        #endregion

        #region Properties
        /// <summary>
        /// The cast runs on every access and throws InvalidCastException if the form was built with
        /// any other model type.
        /// </summary>
        public SwmmCalculationExecutiveSummaryFormModel ExecFormModel
        {
            get { return (SwmmCalculationExecutiveSummaryFormModel)FormModel; }
        }

        #endregion

        #region Event Handlers
        private void toolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            // The dialog appends .txt when the name has no extension, asks before overwriting an
            // existing file and requires the folder to exist.
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.AddExtension   = true;
            saveDialog.CheckFileExists= false;
            saveDialog.CheckPathExists= true;
            saveDialog.DefaultExt     = "txt";
            saveDialog.Filter         = "Text File (.txt)|*.txt";
            saveDialog.OverwritePrompt= true;
            saveDialog.ShowHelp       = false;
            saveDialog.Title = TextManager.Current["saveAs"];

            // Any failure, either while showing the dialog or while writing the file, is shown to
            // the user as a message box and is not rethrown.
            try
            {
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // Writing as plain text saves only the characters of the report, without any
                    // formatting.
                    richTextBoxSwmmReport.SaveFile(saveDialog.FileName, RichTextBoxStreamType.PlainText);
                }  
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            richTextBoxSwmmReport.Copy();
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void listBoxReportTOC_SelectedIndexChanged(object sender, EventArgs e)
        {
            var entry = listBoxReportTOC.SelectedItem as SwmmReportFile.SectionEntry;

            // Report line numbers count from 1 and the text box counts from 0, so a section entry
            // with LineNumber 25 maps to line index 24.
            int lineNum = entry.LineNumber - 1;
            int theCharIdx = richTextBoxSwmmReport.GetFirstCharIndexFromLine(lineNum);
            // An empty selection puts the caret at the start of the line, so ScrollToCaret brings
            // that line into view without highlighting anything.
            richTextBoxSwmmReport.Select(theCharIdx, 0);
            richTextBoxSwmmReport.ScrollToCaret();  
        }

        private void listBoxSummarySections_SelectedIndexChanged(object sender, EventArgs e)
        {
            var entry = (SwmmCalculationExecutiveSummaryFormModel.SummaryListBoxEntry)listBoxSummarySections.SelectedItem;

            // The grid is reassigned only when the entry holds a different model, so entries that
            // share one model do not rebind it.
            if(propertyGridControlExecutiveSummary.ElementEditorModel != entry.ElementEditorModel)
            {
                propertyGridControlExecutiveSummary.ElementEditorModel = entry.ElementEditorModel;
            }

            // The entry refreshes its model and the grid redraws on every selection, even when the
            // model was not reassigned.
            entry.UpdateEditorModel();
            propertyGridControlExecutiveSummary.RefreshControls();
        }

        private void tabControlSwmmExecutiveSummary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The indices follow the designer order: 0 Executive Summary, 1 Nodes, 2 Links, 3
            // Catchments, 4 Storage, 5 Pumps, 6 Report. After LoadReportTabs removes tabs only one
            // page is left at index 0, so no case matches. The node and link grids are given their
            // model on every selection, while the other three are bound once.
            switch (tabControlSwmmExecutiveSummary.SelectedIndex)
            {
                case 1:
                    categoryFlexGridControlNodes.SetEditorModel(ExecFormModel.SwmmNodeSummaryTableEditorModel);
                    break;
                case 2:
                    categoryFlexGridControlLinks.SetEditorModel(ExecFormModel.SwmmLinkSummaryTableEditorModel);
                    break;
                case 3:
                    InitializeTableModelIfNecessary(flexGridControlCatchmentsSummary, ExecFormModel.SwmmCatchmentTableEditorModel);
                    break;
                case 4:
                    InitializeTableModelIfNecessary(flexGridControlStorageUnits, ExecFormModel.SwmmStorageTableEditorModel);
                    break;
                case 5:
                    InitializeTableModelIfNecessary(flexGridControlPumpsSummary, ExecFormModel.SwmmPumpTableEditorModel);
                    break; 
            }
        }

        /// <summary>
        /// The grid is bound only while its TableModel is still null, so only the first time its
        /// tab is shown loads the data. The grid is hidden during the assignment and the full
        /// refresh and is shown again afterwards.
        /// </summary>
        private static void InitializeTableModelIfNecessary(Framework.Windows.Forms.Grid.Components.FlexGridControl flexGrid, Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel)
        {
            if (flexGrid.TableModel == null)
            {
                flexGrid.Visible = false;
                flexGrid.TableModel = tableEditorModel;
                flexGrid.FullRefresh();
                flexGrid.Visible = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container, which holds the context menu, is disposed only on an
			// explicit dispose; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent()
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwmmCalcExecutiveSummaryForm));
            this.contextMenuRichTextBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.tabControlSwmmExecutiveSummary = new System.Windows.Forms.TabControl();
            this.tabExecSummary = new System.Windows.Forms.TabPage();
            this.splitContainerExecSummary = new System.Windows.Forms.SplitContainer();
            this.listBoxSummarySections = new System.Windows.Forms.ListBox();
            this.propertyGridControlExecutiveSummary = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.tabNodes = new System.Windows.Forms.TabPage();
            this.categoryFlexGridControlNodes = new Syrofen.StormSewerProduct.Forms.Results.Scenarios.CategoryFlexGridControl();
            this.tabLinks = new System.Windows.Forms.TabPage();
            this.categoryFlexGridControlLinks = new Syrofen.StormSewerProduct.Forms.Results.Scenarios.CategoryFlexGridControl();
            this.tabCatchments = new System.Windows.Forms.TabPage();
            this.flexGridControlCatchmentsSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabStorage = new System.Windows.Forms.TabPage();
            this.flexGridControlStorageUnits = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPumps = new System.Windows.Forms.TabPage();
            this.flexGridControlPumpsSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabReport = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.toolStripReport = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.listBoxReportTOC = new System.Windows.Forms.ListBox();
            this.richTextBoxSwmmReport = new System.Windows.Forms.RichTextBox();
            this.checkBoxShowOnCompute = new System.Windows.Forms.CheckBox();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.panelTopLevelClientArea.SuspendLayout();
            this.contextMenuRichTextBox.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.tabControlSwmmExecutiveSummary.SuspendLayout();
            this.tabExecSummary.SuspendLayout();
            this.splitContainerExecSummary.Panel1.SuspendLayout();
            this.splitContainerExecSummary.Panel2.SuspendLayout();
            this.splitContainerExecSummary.SuspendLayout();
            this.tabNodes.SuspendLayout();
            this.tabLinks.SuspendLayout();
            this.tabCatchments.SuspendLayout();
            this.tabStorage.SuspendLayout();
            this.tabPumps.SuspendLayout();
            this.tabReport.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStripReport.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.splitContainer3);
            this.panelTopLevelClientArea.Margin = new System.Windows.Forms.Padding(2);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
            this.panelTopLevelClientArea.Size = new System.Drawing.Size(796, 461);
            // 
            // contextMenuRichTextBox
            // 
            this.contextMenuRichTextBox.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuRichTextBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.contextMenuRichTextBox.Name = "contextMenuRichTextBox";
            this.contextMenuRichTextBox.Size = new System.Drawing.Size(103, 26);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.tabControlSwmmExecutiveSummary);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.checkBoxShowOnCompute);
            this.splitContainer3.Panel2.Controls.Add(this.cmdHelp);
            this.splitContainer3.Panel2.Controls.Add(this.cmdClose);
            this.splitContainer3.Size = new System.Drawing.Size(796, 461);
            this.splitContainer3.SplitterDistance = 424;
            this.splitContainer3.SplitterWidth = 3;
            this.splitContainer3.TabIndex = 1;
            // 
            // tabControlSwmmExecutiveSummary
            // 
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabExecSummary);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabNodes);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabLinks);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabCatchments);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabStorage);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabPumps);
            this.tabControlSwmmExecutiveSummary.Controls.Add(this.tabReport);
            this.tabControlSwmmExecutiveSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlSwmmExecutiveSummary.Location = new System.Drawing.Point(0, 0);
            this.tabControlSwmmExecutiveSummary.Margin = new System.Windows.Forms.Padding(2);
            this.tabControlSwmmExecutiveSummary.Name = "tabControlSwmmExecutiveSummary";
            this.tabControlSwmmExecutiveSummary.SelectedIndex = 0;
            this.tabControlSwmmExecutiveSummary.Size = new System.Drawing.Size(796, 424);
            this.tabControlSwmmExecutiveSummary.TabIndex = 0;
            this.tabControlSwmmExecutiveSummary.SelectedIndexChanged += new System.EventHandler(this.tabControlSwmmExecutiveSummary_SelectedIndexChanged);
            // 
            // tabExecSummary
            // 
            this.tabExecSummary.Controls.Add(this.splitContainerExecSummary);
            this.tabExecSummary.Location = new System.Drawing.Point(4, 22);
            this.tabExecSummary.Margin = new System.Windows.Forms.Padding(2);
            this.tabExecSummary.Name = "tabExecSummary";
            this.tabExecSummary.Padding = new System.Windows.Forms.Padding(2);
            this.tabExecSummary.Size = new System.Drawing.Size(788, 398);
            this.tabExecSummary.TabIndex = 0;
            this.tabExecSummary.Text = "Executive Summary";
            this.tabExecSummary.UseVisualStyleBackColor = true;
            // 
            // splitContainerExecSummary
            // 
            this.splitContainerExecSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerExecSummary.Location = new System.Drawing.Point(2, 2);
            this.splitContainerExecSummary.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainerExecSummary.Name = "splitContainerExecSummary";
            // 
            // splitContainerExecSummary.Panel1
            // 
            this.splitContainerExecSummary.Panel1.Controls.Add(this.listBoxSummarySections);
            // 
            // splitContainerExecSummary.Panel2
            // 
            this.splitContainerExecSummary.Panel2.Controls.Add(this.propertyGridControlExecutiveSummary);
            this.splitContainerExecSummary.Size = new System.Drawing.Size(784, 394);
            this.splitContainerExecSummary.SplitterDistance = 160;
            this.splitContainerExecSummary.SplitterWidth = 3;
            this.splitContainerExecSummary.TabIndex = 2;
            // 
            // listBoxSummarySections
            // 
            this.listBoxSummarySections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxSummarySections.FormattingEnabled = true;
            this.listBoxSummarySections.Location = new System.Drawing.Point(0, 0);
            this.listBoxSummarySections.Margin = new System.Windows.Forms.Padding(2);
            this.listBoxSummarySections.Name = "listBoxSummarySections";
            this.listBoxSummarySections.Size = new System.Drawing.Size(160, 394);
            this.listBoxSummarySections.TabIndex = 0;
            this.listBoxSummarySections.SelectedIndexChanged += new System.EventHandler(this.listBoxSummarySections_SelectedIndexChanged);
            // 
            // propertyGridControlExecutiveSummary
            // 
            this.propertyGridControlExecutiveSummary.AllowModelChange = true;
            this.propertyGridControlExecutiveSummary.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            this.propertyGridControlExecutiveSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControlExecutiveSummary.ElementEditorModel = null;
            this.propertyGridControlExecutiveSummary.HasUserDefinedAmbiguousSelectionLabel = false;
            this.propertyGridControlExecutiveSummary.IgnoreEqualCheck = true;
            this.propertyGridControlExecutiveSummary.Location = new System.Drawing.Point(0, 0);
            this.propertyGridControlExecutiveSummary.Margin = new System.Windows.Forms.Padding(2);
            this.propertyGridControlExecutiveSummary.Name = "propertyGridControlExecutiveSummary";
            this.propertyGridControlExecutiveSummary.PropertyGridHelpVisible = true;
            this.propertyGridControlExecutiveSummary.PropertyGridToolbarVisible = true;
            this.propertyGridControlExecutiveSummary.ShowCustomizations = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControlExecutiveSummary, false);
            this.propertyGridControlExecutiveSummary.ShowToolbar = false;
            this.propertyGridControlExecutiveSummary.Size = new System.Drawing.Size(621, 394);
            this.propertyGridControlExecutiveSummary.TabIndex = 1;
            // 
            // tabNodes
            // 
            this.tabNodes.Controls.Add(this.categoryFlexGridControlNodes);
            this.tabNodes.Location = new System.Drawing.Point(4, 22);
            this.tabNodes.Margin = new System.Windows.Forms.Padding(2);
            this.tabNodes.Name = "tabNodes";
            this.tabNodes.Size = new System.Drawing.Size(284, 212);
            this.tabNodes.TabIndex = 2;
            this.tabNodes.Text = "Nodes";
            this.tabNodes.UseVisualStyleBackColor = true;
            // 
            // categoryFlexGridControlNodes
            // 
            this.categoryFlexGridControlNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryFlexGridControlNodes.Location = new System.Drawing.Point(0, 0);
            this.categoryFlexGridControlNodes.Margin = new System.Windows.Forms.Padding(2);
            this.categoryFlexGridControlNodes.Name = "categoryFlexGridControlNodes";
            this.categoryFlexGridControlNodes.Size = new System.Drawing.Size(284, 212);
            this.categoryFlexGridControlNodes.TabIndex = 1;
            // 
            // tabLinks
            // 
            this.tabLinks.Controls.Add(this.categoryFlexGridControlLinks);
            this.tabLinks.Location = new System.Drawing.Point(4, 22);
            this.tabLinks.Margin = new System.Windows.Forms.Padding(2);
            this.tabLinks.Name = "tabLinks";
            this.tabLinks.Size = new System.Drawing.Size(284, 212);
            this.tabLinks.TabIndex = 3;
            this.tabLinks.Text = "Links";
            this.tabLinks.UseVisualStyleBackColor = true;
            // 
            // categoryFlexGridControlLinks
            // 
            this.categoryFlexGridControlLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryFlexGridControlLinks.Location = new System.Drawing.Point(0, 0);
            this.categoryFlexGridControlLinks.Margin = new System.Windows.Forms.Padding(2);
            this.categoryFlexGridControlLinks.Name = "categoryFlexGridControlLinks";
            this.categoryFlexGridControlLinks.Size = new System.Drawing.Size(284, 212);
            this.categoryFlexGridControlLinks.TabIndex = 0;
            // 
            // tabCatchments
            // 
            this.tabCatchments.Controls.Add(this.flexGridControlCatchmentsSummary);
            this.tabCatchments.Location = new System.Drawing.Point(4, 22);
            this.tabCatchments.Margin = new System.Windows.Forms.Padding(2);
            this.tabCatchments.Name = "tabCatchments";
            this.tabCatchments.Size = new System.Drawing.Size(284, 212);
            this.tabCatchments.TabIndex = 4;
            this.tabCatchments.Text = "Catchments";
            this.tabCatchments.UseVisualStyleBackColor = true;
            // 
            // flexGridControlCatchmentsSummary
            // 
            this.flexGridControlCatchmentsSummary.AllowGlobalEdit = true;
            this.flexGridControlCatchmentsSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlCatchmentsSummary.ApplicationModel = null;
            this.flexGridControlCatchmentsSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCatchmentsSummary.CausesValidation = false;
            this.flexGridControlCatchmentsSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlCatchmentsSummary.IsDockingWindow = false;
            this.flexGridControlCatchmentsSummary.ListViewMode = false;
            this.flexGridControlCatchmentsSummary.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlCatchmentsSummary.Margin = new System.Windows.Forms.Padding(4);
            this.flexGridControlCatchmentsSummary.Name = "flexGridControlCatchmentsSummary";
            this.flexGridControlCatchmentsSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlCatchmentsSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCatchmentsSummary, false);
            this.flexGridControlCatchmentsSummary.Size = new System.Drawing.Size(284, 212);
            this.flexGridControlCatchmentsSummary.SupportsColumnTooltips = false;
            this.flexGridControlCatchmentsSummary.TabIndex = 2;
            this.flexGridControlCatchmentsSummary.TableModel = null;
            // 
            // tabStorage
            // 
            this.tabStorage.Controls.Add(this.flexGridControlStorageUnits);
            this.tabStorage.Location = new System.Drawing.Point(4, 22);
            this.tabStorage.Margin = new System.Windows.Forms.Padding(2);
            this.tabStorage.Name = "tabStorage";
            this.tabStorage.Size = new System.Drawing.Size(284, 212);
            this.tabStorage.TabIndex = 7;
            this.tabStorage.Text = "Storage Units";
            this.tabStorage.UseVisualStyleBackColor = true;
            // 
            // flexGridControlStorageUnits
            // 
            this.flexGridControlStorageUnits.AllowGlobalEdit = true;
            this.flexGridControlStorageUnits.AllowQueryBasedFiltering = false;
            this.flexGridControlStorageUnits.ApplicationModel = null;
            this.flexGridControlStorageUnits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlStorageUnits.CausesValidation = false;
            this.flexGridControlStorageUnits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlStorageUnits.IsDockingWindow = false;
            this.flexGridControlStorageUnits.ListViewMode = false;
            this.flexGridControlStorageUnits.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlStorageUnits.Margin = new System.Windows.Forms.Padding(4);
            this.flexGridControlStorageUnits.Name = "flexGridControlStorageUnits";
            this.flexGridControlStorageUnits.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlStorageUnits.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlStorageUnits, false);
            this.flexGridControlStorageUnits.Size = new System.Drawing.Size(284, 212);
            this.flexGridControlStorageUnits.SupportsColumnTooltips = false;
            this.flexGridControlStorageUnits.TabIndex = 4;
            this.flexGridControlStorageUnits.TableModel = null;
            // 
            // tabPumps
            // 
            this.tabPumps.Controls.Add(this.flexGridControlPumpsSummary);
            this.tabPumps.Location = new System.Drawing.Point(4, 22);
            this.tabPumps.Name = "tabPumps";
            this.tabPumps.Size = new System.Drawing.Size(284, 212);
            this.tabPumps.TabIndex = 5;
            this.tabPumps.Text = "Pumps";
            this.tabPumps.UseVisualStyleBackColor = true;
            // 
            // flexGridControlPumpsSummary
            // 
            this.flexGridControlPumpsSummary.AllowGlobalEdit = true;
            this.flexGridControlPumpsSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlPumpsSummary.ApplicationModel = null;
            this.flexGridControlPumpsSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPumpsSummary.CausesValidation = false;
            this.flexGridControlPumpsSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlPumpsSummary.IsDockingWindow = false;
            this.flexGridControlPumpsSummary.ListViewMode = false;
            this.flexGridControlPumpsSummary.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlPumpsSummary.Margin = new System.Windows.Forms.Padding(4);
            this.flexGridControlPumpsSummary.Name = "flexGridControlPumpsSummary";
            this.flexGridControlPumpsSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlPumpsSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPumpsSummary, false);
            this.flexGridControlPumpsSummary.Size = new System.Drawing.Size(284, 212);
            this.flexGridControlPumpsSummary.SupportsColumnTooltips = false;
            this.flexGridControlPumpsSummary.TabIndex = 3;
            this.flexGridControlPumpsSummary.TableModel = null;
            // 
            // tabReport
            // 
            this.tabReport.Controls.Add(this.splitContainer2);
            this.tabReport.Location = new System.Drawing.Point(4, 22);
            this.tabReport.Margin = new System.Windows.Forms.Padding(2);
            this.tabReport.Name = "tabReport";
            this.tabReport.Padding = new System.Windows.Forms.Padding(2);
            this.tabReport.Size = new System.Drawing.Size(284, 212);
            this.tabReport.TabIndex = 1;
            this.tabReport.Text = "Report";
            this.tabReport.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(2, 2);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.toolStripReport);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer2.Size = new System.Drawing.Size(280, 208);
            this.splitContainer2.SplitterDistance = 32;
            this.splitContainer2.SplitterWidth = 3;
            this.splitContainer2.TabIndex = 2;
            // 
            // toolStripReport
            // 
            this.toolStripReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripReport.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSaveAs});
            this.toolStripReport.Location = new System.Drawing.Point(0, 0);
            this.toolStripReport.Name = "toolStripReport";
            this.toolStripReport.Size = new System.Drawing.Size(280, 32);
            this.toolStripReport.TabIndex = 1;
            this.toolStripReport.Text = "toolStrip1";
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAs.Image")));
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = "toolStripButtonSaveAs";
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(24, 29);
            this.toolStripButtonSaveAs.Text = "toolStripButton1";
            this.toolStripButtonSaveAs.ToolTipText = "Save Report...";
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.toolStripButtonSaveAs_Click);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.listBoxReportTOC);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.richTextBoxSwmmReport);
            this.splitContainer4.Size = new System.Drawing.Size(280, 173);
            this.splitContainer4.SplitterDistance = 39;
            this.splitContainer4.SplitterWidth = 3;
            this.splitContainer4.TabIndex = 1;
            // 
            // listBoxReportTOC
            // 
            this.listBoxReportTOC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxReportTOC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxReportTOC.FormattingEnabled = true;
            this.listBoxReportTOC.Location = new System.Drawing.Point(0, 0);
            this.listBoxReportTOC.Margin = new System.Windows.Forms.Padding(2);
            this.listBoxReportTOC.Name = "listBoxReportTOC";
            this.listBoxReportTOC.Size = new System.Drawing.Size(39, 173);
            this.listBoxReportTOC.TabIndex = 0;
            this.listBoxReportTOC.SelectedIndexChanged += new System.EventHandler(this.listBoxReportTOC_SelectedIndexChanged);
            // 
            // richTextBoxSwmmReport
            // 
            this.richTextBoxSwmmReport.ContextMenuStrip = this.contextMenuRichTextBox;
            this.richTextBoxSwmmReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxSwmmReport.Font = new System.Drawing.Font("Courier New", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxSwmmReport.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxSwmmReport.Margin = new System.Windows.Forms.Padding(2);
            this.richTextBoxSwmmReport.Name = "richTextBoxSwmmReport";
            this.richTextBoxSwmmReport.ReadOnly = true;
            this.richTextBoxSwmmReport.Size = new System.Drawing.Size(238, 173);
            this.richTextBoxSwmmReport.TabIndex = 0;
            this.richTextBoxSwmmReport.Text = "";
            this.richTextBoxSwmmReport.WordWrap = false;
            // 
            // checkBoxShowOnCompute
            // 
            this.checkBoxShowOnCompute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowOnCompute.AutoSize = true;
            this.checkBoxShowOnCompute.Location = new System.Drawing.Point(6, 9);
            this.checkBoxShowOnCompute.Name = "checkBoxShowOnCompute";
            this.checkBoxShowOnCompute.Size = new System.Drawing.Size(178, 17);
            this.checkBoxShowOnCompute.TabIndex = 2;
            this.checkBoxShowOnCompute.Text = "[Show this dialog after Compute]";
            this.checkBoxShowOnCompute.UseVisualStyleBackColor = true;
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdHelp.Location = new System.Drawing.Point(718, 4);
            this.cmdHelp.Margin = new System.Windows.Forms.Padding(2);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(67, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.Text = "Help";
            this.cmdHelp.UseVisualStyleBackColor = true;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(647, 4);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(2);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(67, 25);
            this.cmdClose.TabIndex = 0;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.AutoSize = false;
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.miniToolStrip.Location = new System.Drawing.Point(33, 17);
            this.miniToolStrip.Name = "miniToolStrip";
            this.miniToolStrip.Size = new System.Drawing.Size(278, 25);
            this.miniToolStrip.TabIndex = 1;
            // 
            // SwmmCalcExecutiveSummaryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(796, 461);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SwmmCalcExecutiveSummaryForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "SwmmCalcExecutiveSummaryForm";
            this.Controls.SetChildIndex(this.panelTopLevelClientArea, 0);
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.contextMenuRichTextBox.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            this.tabControlSwmmExecutiveSummary.ResumeLayout(false);
            this.tabExecSummary.ResumeLayout(false);
            this.splitContainerExecSummary.Panel1.ResumeLayout(false);
            this.splitContainerExecSummary.Panel2.ResumeLayout(false);
            this.splitContainerExecSummary.ResumeLayout(false);
            this.tabNodes.ResumeLayout(false);
            this.tabLinks.ResumeLayout(false);
            this.tabCatchments.ResumeLayout(false);
            this.tabStorage.ResumeLayout(false);
            this.tabPumps.ResumeLayout(false);
            this.tabReport.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.toolStripReport.ResumeLayout(false);
            this.toolStripReport.PerformLayout();
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
    }

  }
