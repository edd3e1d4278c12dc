namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis
{
    partial class CriticalStormAnalysisScenarioChooserForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriticalStormAnalysisScenarioChooserForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.treeViewControlScenarios = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.labelAnalyze = new System.Windows.Forms.Label();
            this.toolStripScenarioChooser = new System.Windows.Forms.ToolStrip();
            this.toolStripSplitButtonCheckAll = new System.Windows.Forms.ToolStripSplitButton();
            this.checkAllValidScenariosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.checkChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkHierarchyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonUncheckAll = new System.Windows.Forms.ToolStripSplitButton();
            this.uncheckAllScenariosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.uncheckChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckHierarchyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorCustomOptions = new System.Windows.Forms.ToolStripSeparator();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolStripOptions = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelCSAAnalysisType = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxCSAAnalysisType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBoxRENDATIAAnalysisType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBoxFlowAnalysisType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripScenarioChooser.SuspendLayout();
            this.toolStripOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // treeViewControlScenarios
            // 
            resources.ApplyResources(this.treeViewControlScenarios, "treeViewControlScenarios");
            this.treeViewControlScenarios.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlScenarios.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlScenarios.EditAfterAdd = true;
            this.treeViewControlScenarios.Name = "treeViewControlScenarios";
            this.treeViewControlScenarios.ReflectChildOrder = false;
            this.treeViewControlScenarios.TreeModel = null;
            this.treeViewControlScenarios.TreeViewImageList = null;
            this.treeViewControlScenarios.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlScenarios_TreeNodeChanged);
            this.treeViewControlScenarios.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlScenarios_TreeNodeMenuRequested);
            // 
            // labelAnalyze
            // 
            resources.ApplyResources(this.labelAnalyze, "labelAnalyze");
            this.labelAnalyze.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAnalyze.Name = "labelAnalyze";
            // 
            // toolStripScenarioChooser
            // 
            this.toolStripScenarioChooser.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripScenarioChooser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonCheckAll,
            this.toolStripSplitButtonUncheckAll,
            this.toolStripSeparator1,
            this.toolStripButtonExpandAll,
            this.toolStripButtonCollapseAll,
            this.toolStripSeparatorCustomOptions});
            resources.ApplyResources(this.toolStripScenarioChooser, "toolStripScenarioChooser");
            this.toolStripScenarioChooser.Name = "toolStripScenarioChooser";
            // 
            // toolStripSplitButtonCheckAll
            // 
            this.toolStripSplitButtonCheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonCheckAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllValidScenariosToolStripMenuItem,
            this.toolStripSeparator2,
            this.checkChildrenToolStripMenuItem,
            this.checkHierarchyToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonCheckAll, "toolStripSplitButtonCheckAll");
            this.toolStripSplitButtonCheckAll.Name = "toolStripSplitButtonCheckAll";
            this.toolStripSplitButtonCheckAll.ButtonClick += new System.EventHandler(this.toolStripSplitButtonCheckAll_Click);
            // 
            // checkAllValidScenariosToolStripMenuItem
            // 
            this.checkAllValidScenariosToolStripMenuItem.Name = "checkAllValidScenariosToolStripMenuItem";
            resources.ApplyResources(this.checkAllValidScenariosToolStripMenuItem, "checkAllValidScenariosToolStripMenuItem");
            this.checkAllValidScenariosToolStripMenuItem.Click += new System.EventHandler(this.toolStripSplitButtonCheckAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // checkChildrenToolStripMenuItem
            // 
            this.checkChildrenToolStripMenuItem.Name = "checkChildrenToolStripMenuItem";
            resources.ApplyResources(this.checkChildrenToolStripMenuItem, "checkChildrenToolStripMenuItem");
            this.checkChildrenToolStripMenuItem.Click += new System.EventHandler(this.checkChildrenToolStripMenuItem_Click);
            // 
            // checkHierarchyToolStripMenuItem
            // 
            this.checkHierarchyToolStripMenuItem.Name = "checkHierarchyToolStripMenuItem";
            resources.ApplyResources(this.checkHierarchyToolStripMenuItem, "checkHierarchyToolStripMenuItem");
            this.checkHierarchyToolStripMenuItem.Click += new System.EventHandler(this.checkHierarchyToolStripMenuItem_Click);
            // 
            // toolStripSplitButtonUncheckAll
            // 
            this.toolStripSplitButtonUncheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonUncheckAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uncheckAllScenariosToolStripMenuItem,
            this.toolStripSeparator3,
            this.uncheckChildrenToolStripMenuItem,
            this.uncheckHierarchyToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonUncheckAll, "toolStripSplitButtonUncheckAll");
            this.toolStripSplitButtonUncheckAll.Name = "toolStripSplitButtonUncheckAll";
            this.toolStripSplitButtonUncheckAll.ButtonClick += new System.EventHandler(this.toolStripSplitButtonUncheckAll_Click);
            // 
            // uncheckAllScenariosToolStripMenuItem
            // 
            this.uncheckAllScenariosToolStripMenuItem.Name = "uncheckAllScenariosToolStripMenuItem";
            resources.ApplyResources(this.uncheckAllScenariosToolStripMenuItem, "uncheckAllScenariosToolStripMenuItem");
            this.uncheckAllScenariosToolStripMenuItem.Click += new System.EventHandler(this.toolStripSplitButtonUncheckAll_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // uncheckChildrenToolStripMenuItem
            // 
            this.uncheckChildrenToolStripMenuItem.Name = "uncheckChildrenToolStripMenuItem";
            resources.ApplyResources(this.uncheckChildrenToolStripMenuItem, "uncheckChildrenToolStripMenuItem");
            this.uncheckChildrenToolStripMenuItem.Click += new System.EventHandler(this.uncheckChildrenToolStripMenuItem_Click);
            // 
            // uncheckHierarchyToolStripMenuItem
            // 
            this.uncheckHierarchyToolStripMenuItem.Name = "uncheckHierarchyToolStripMenuItem";
            resources.ApplyResources(this.uncheckHierarchyToolStripMenuItem, "uncheckHierarchyToolStripMenuItem");
            this.uncheckHierarchyToolStripMenuItem.Click += new System.EventHandler(this.uncheckHierarchyToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExpandAll, "toolStripButtonExpandAll");
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.toolStripButtonCollapseAll_Click);
            // 
            // toolStripSeparatorCustomOptions
            // 
            this.toolStripSeparatorCustomOptions.Name = "toolStripSeparatorCustomOptions";
            resources.ApplyResources(this.toolStripSeparatorCustomOptions, "toolStripSeparatorCustomOptions");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // toolStripOptions
            // 
            this.toolStripOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelCSAAnalysisType,
            this.toolStripComboBoxCSAAnalysisType,
            this.toolStripComboBoxRENDATIAAnalysisType,
            this.toolStripComboBoxFlowAnalysisType});
            resources.ApplyResources(this.toolStripOptions, "toolStripOptions");
            this.toolStripOptions.Name = "toolStripOptions";
            // 
            // toolStripLabelCSAAnalysisType
            // 
            this.toolStripLabelCSAAnalysisType.Name = "toolStripLabelCSAAnalysisType";
            resources.ApplyResources(this.toolStripLabelCSAAnalysisType, "toolStripLabelCSAAnalysisType");
            // 
            // toolStripComboBoxCSAAnalysisType
            // 
            this.toolStripComboBoxCSAAnalysisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxCSAAnalysisType.Name = "toolStripComboBoxCSAAnalysisType";
            resources.ApplyResources(this.toolStripComboBoxCSAAnalysisType, "toolStripComboBoxCSAAnalysisType");
            // 
            // toolStripComboBoxRENDATIAAnalysisType
            // 
            this.toolStripComboBoxRENDATIAAnalysisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxRENDATIAAnalysisType.Name = "toolStripComboBoxRENDATIAAnalysisType";
            resources.ApplyResources(this.toolStripComboBoxRENDATIAAnalysisType, "toolStripComboBoxRENDATIAAnalysisType");
            // 
            // toolStripComboBoxFlowAnalysisType
            // 
            this.toolStripComboBoxFlowAnalysisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFlowAnalysisType.Name = "toolStripComboBoxFlowAnalysisType";
            resources.ApplyResources(this.toolStripComboBoxFlowAnalysisType, "toolStripComboBoxFlowAnalysisType");
            // 
            // CriticalStormAnalysisScenarioChooserForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.toolStripOptions);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelAnalyze);
            this.Controls.Add(this.treeViewControlScenarios);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.toolStripScenarioChooser);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CriticalStormAnalysisScenarioChooserForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.toolStripScenarioChooser.ResumeLayout(false);
            this.toolStripScenarioChooser.PerformLayout();
            this.toolStripOptions.ResumeLayout(false);
            this.toolStripOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlScenarios;
        private System.Windows.Forms.Label labelAnalyze;
        private System.Windows.Forms.ToolStrip toolStripScenarioChooser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonExpandAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonCollapseAll;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonCheckAll;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonUncheckAll;
        private System.Windows.Forms.ToolStripMenuItem checkChildrenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkHierarchyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uncheckChildrenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uncheckHierarchyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkAllValidScenariosToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem uncheckAllScenariosToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorCustomOptions;
        private System.Windows.Forms.ToolStrip toolStripOptions;
        private System.Windows.Forms.ToolStripLabel toolStripLabelCSAAnalysisType;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxCSAAnalysisType;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxRENDATIAAnalysisType;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFlowAnalysisType;
    }
}
