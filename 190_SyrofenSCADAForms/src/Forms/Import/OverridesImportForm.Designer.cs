namespace Syrofen.SCADA.Forms.Forms.Import
{
    partial class OverridesImportForm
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverridesImportForm));
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelFilter = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.fieldDefinitionUseQuestionableValues = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.fieldDefinitionControlRelativeChangeTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelRelativeChangeTolerance = new System.Windows.Forms.Label();
            this.fieldDefinitionControlHistoricalEndTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHistoricalEndDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelHistoricalEnd = new System.Windows.Forms.Label();
            this.labelHistoricalStart = new System.Windows.Forms.Label();
            this.fieldDefinitionControlHistoricalStartTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHistoricalStartDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.splitContainerSignals = new System.Windows.Forms.SplitContainer();
            this.historicalOverridesListViewControl = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.historicalOverridePreviewUserControl = new Syrofen.SCADA.Forms.UserControls.Import.HistoricalOverridePreviewUserControl();
            this.splitContainerSignals.Panel1.SuspendLayout();
            this.splitContainerSignals.Panel2.SuspendLayout();
            this.splitContainerSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonImport, ((bool)(resources.GetObject("buttonImport.ShowHelp"))));
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // labelFilter
            // 
            resources.ApplyResources(this.labelFilter, "labelFilter");
            this.labelFilter.GroupLabel = "[Filter]";
            this.labelFilter.Name = "labelFilter";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelFilter, ((bool)(resources.GetObject("labelFilter.ShowHelp"))));
            // 
            // fieldDefinitionUseQuestionableValues
            // 
            this.fieldDefinitionUseQuestionableValues.ControlWidthPercent = 20;
            this.fieldDefinitionUseQuestionableValues.FieldDefinition = null;
            this.fieldDefinitionUseQuestionableValues.FieldDefinitionName = null;
            this.fieldDefinitionUseQuestionableValues.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionUseQuestionableValues.LabelWidthPercent = 80;
            resources.ApplyResources(this.fieldDefinitionUseQuestionableValues, "fieldDefinitionUseQuestionableValues");
            this.fieldDefinitionUseQuestionableValues.Name = "fieldDefinitionUseQuestionableValues";
            this.fieldDefinitionUseQuestionableValues.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionUseQuestionableValues, ((bool)(resources.GetObject("fieldDefinitionUseQuestionableValues.ShowHelp"))));
            this.fieldDefinitionUseQuestionableValues.SupportsTooltips = false;
            this.fieldDefinitionUseQuestionableValues.TooltipAutoPopDelay = 0;
            this.fieldDefinitionUseQuestionableValues.UseDropdownButton = false;
            this.fieldDefinitionUseQuestionableValues.UseExtraEditButton2 = false;
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonRefresh, ((bool)(resources.GetObject("buttonRefresh.ShowHelp"))));
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // fieldDefinitionControlRelativeChangeTolerance
            // 
            this.fieldDefinitionControlRelativeChangeTolerance.ControlWidthPercent = 100;
            this.fieldDefinitionControlRelativeChangeTolerance.FieldDefinition = null;
            this.fieldDefinitionControlRelativeChangeTolerance.FieldDefinitionName = null;
            this.fieldDefinitionControlRelativeChangeTolerance.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRelativeChangeTolerance.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlRelativeChangeTolerance, "fieldDefinitionControlRelativeChangeTolerance");
            this.fieldDefinitionControlRelativeChangeTolerance.ManualSizing = true;
            this.fieldDefinitionControlRelativeChangeTolerance.Name = "fieldDefinitionControlRelativeChangeTolerance";
            this.fieldDefinitionControlRelativeChangeTolerance.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRelativeChangeTolerance, ((bool)(resources.GetObject("fieldDefinitionControlRelativeChangeTolerance.ShowHelp"))));
            this.fieldDefinitionControlRelativeChangeTolerance.SupportsTooltips = false;
            this.fieldDefinitionControlRelativeChangeTolerance.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRelativeChangeTolerance.UnitWidth = 12;
            this.fieldDefinitionControlRelativeChangeTolerance.UseDropdownButton = false;
            this.fieldDefinitionControlRelativeChangeTolerance.UseExtraEditButton2 = false;
            // 
            // labelRelativeChangeTolerance
            // 
            resources.ApplyResources(this.labelRelativeChangeTolerance, "labelRelativeChangeTolerance");
            this.labelRelativeChangeTolerance.Name = "labelRelativeChangeTolerance";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelRelativeChangeTolerance, ((bool)(resources.GetObject("labelRelativeChangeTolerance.ShowHelp"))));
            // 
            // fieldDefinitionControlHistoricalEndTime
            // 
            this.fieldDefinitionControlHistoricalEndTime.ControlWidthPercent = 100;
            this.fieldDefinitionControlHistoricalEndTime.FieldDefinition = null;
            this.fieldDefinitionControlHistoricalEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlHistoricalEndTime.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHistoricalEndTime.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlHistoricalEndTime, "fieldDefinitionControlHistoricalEndTime");
            this.fieldDefinitionControlHistoricalEndTime.ManualSizing = true;
            this.fieldDefinitionControlHistoricalEndTime.Name = "fieldDefinitionControlHistoricalEndTime";
            this.fieldDefinitionControlHistoricalEndTime.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalEndTime, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalEndTime.ShowHelp"))));
            this.fieldDefinitionControlHistoricalEndTime.SupportsTooltips = false;
            this.fieldDefinitionControlHistoricalEndTime.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHistoricalEndTime.UnitWidth = 0;
            this.fieldDefinitionControlHistoricalEndTime.UseDropdownButton = false;
            this.fieldDefinitionControlHistoricalEndTime.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlHistoricalEndDate
            // 
            this.fieldDefinitionControlHistoricalEndDate.ControlWidthPercent = 100;
            this.fieldDefinitionControlHistoricalEndDate.FieldDefinition = null;
            this.fieldDefinitionControlHistoricalEndDate.FieldDefinitionName = null;
            this.fieldDefinitionControlHistoricalEndDate.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHistoricalEndDate.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlHistoricalEndDate, "fieldDefinitionControlHistoricalEndDate");
            this.fieldDefinitionControlHistoricalEndDate.ManualSizing = true;
            this.fieldDefinitionControlHistoricalEndDate.Name = "fieldDefinitionControlHistoricalEndDate";
            this.fieldDefinitionControlHistoricalEndDate.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalEndDate, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalEndDate.ShowHelp"))));
            this.fieldDefinitionControlHistoricalEndDate.SupportsTooltips = false;
            this.fieldDefinitionControlHistoricalEndDate.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHistoricalEndDate.UnitWidth = 0;
            this.fieldDefinitionControlHistoricalEndDate.UseDropdownButton = false;
            this.fieldDefinitionControlHistoricalEndDate.UseExtraEditButton2 = false;
            // 
            // labelHistoricalEnd
            // 
            resources.ApplyResources(this.labelHistoricalEnd, "labelHistoricalEnd");
            this.labelHistoricalEnd.Name = "labelHistoricalEnd";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelHistoricalEnd, ((bool)(resources.GetObject("labelHistoricalEnd.ShowHelp"))));
            // 
            // labelHistoricalStart
            // 
            resources.ApplyResources(this.labelHistoricalStart, "labelHistoricalStart");
            this.labelHistoricalStart.Name = "labelHistoricalStart";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelHistoricalStart, ((bool)(resources.GetObject("labelHistoricalStart.ShowHelp"))));
            // 
            // fieldDefinitionControlHistoricalStartTime
            // 
            this.fieldDefinitionControlHistoricalStartTime.ControlWidthPercent = 100;
            this.fieldDefinitionControlHistoricalStartTime.FieldDefinition = null;
            this.fieldDefinitionControlHistoricalStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlHistoricalStartTime.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHistoricalStartTime.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlHistoricalStartTime, "fieldDefinitionControlHistoricalStartTime");
            this.fieldDefinitionControlHistoricalStartTime.ManualSizing = true;
            this.fieldDefinitionControlHistoricalStartTime.Name = "fieldDefinitionControlHistoricalStartTime";
            this.fieldDefinitionControlHistoricalStartTime.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalStartTime, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalStartTime.ShowHelp"))));
            this.fieldDefinitionControlHistoricalStartTime.SupportsTooltips = false;
            this.fieldDefinitionControlHistoricalStartTime.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHistoricalStartTime.UnitWidth = 0;
            this.fieldDefinitionControlHistoricalStartTime.UseDropdownButton = false;
            this.fieldDefinitionControlHistoricalStartTime.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlHistoricalStartDate
            // 
            this.fieldDefinitionControlHistoricalStartDate.ControlWidthPercent = 100;
            this.fieldDefinitionControlHistoricalStartDate.FieldDefinition = null;
            this.fieldDefinitionControlHistoricalStartDate.FieldDefinitionName = null;
            this.fieldDefinitionControlHistoricalStartDate.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHistoricalStartDate.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlHistoricalStartDate, "fieldDefinitionControlHistoricalStartDate");
            this.fieldDefinitionControlHistoricalStartDate.ManualSizing = true;
            this.fieldDefinitionControlHistoricalStartDate.Name = "fieldDefinitionControlHistoricalStartDate";
            this.fieldDefinitionControlHistoricalStartDate.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalStartDate, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalStartDate.ShowHelp"))));
            this.fieldDefinitionControlHistoricalStartDate.SupportsTooltips = false;
            this.fieldDefinitionControlHistoricalStartDate.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHistoricalStartDate.UnitWidth = 0;
            this.fieldDefinitionControlHistoricalStartDate.UseDropdownButton = false;
            this.fieldDefinitionControlHistoricalStartDate.UseExtraEditButton2 = false;
            // 
            // splitContainerSignals
            // 
            resources.ApplyResources(this.splitContainerSignals, "splitContainerSignals");
            this.splitContainerSignals.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerSignals.Name = "splitContainerSignals";
            // 
            // splitContainerSignals.Panel1
            // 
            this.splitContainerSignals.Panel1.Controls.Add(this.historicalOverridesListViewControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerSignals.Panel1, ((bool)(resources.GetObject("splitContainerSignals.Panel1.ShowHelp"))));
            // 
            // splitContainerSignals.Panel2
            // 
            this.splitContainerSignals.Panel2.Controls.Add(this.historicalOverridePreviewUserControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerSignals.Panel2, ((bool)(resources.GetObject("splitContainerSignals.Panel2.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerSignals, ((bool)(resources.GetObject("splitContainerSignals.ShowHelp"))));
            // 
            // historicalOverridesListViewControl
            // 
            resources.ApplyResources(this.historicalOverridesListViewControl, "historicalOverridesListViewControl");
            this.historicalOverridesListViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.historicalOverridesListViewControl.CanEditDelegate = null;
            this.historicalOverridesListViewControl.IncludeEditContextMenuItem = true;
            this.historicalOverridesListViewControl.ListViewLargeImageList = null;
            this.historicalOverridesListViewControl.ListViewModel = null;
            this.historicalOverridesListViewControl.ListViewSmallImageList = null;
            this.historicalOverridesListViewControl.Name = "historicalOverridesListViewControl";
            this.historicalOverridesListViewControl.OverrideDoubleClick = false;
            this.historicalOverridesListViewControl.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.historicalOverridesListViewControl, ((bool)(resources.GetObject("historicalOverridesListViewControl.ShowHelp"))));
            // 
            // historicalOverridePreviewUserControl
            // 
            resources.ApplyResources(this.historicalOverridePreviewUserControl, "historicalOverridePreviewUserControl");
            this.historicalOverridePreviewUserControl.SyrofenContainerControlModel = null;
            this.historicalOverridePreviewUserControl.Name = "historicalOverridePreviewUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.historicalOverridePreviewUserControl, ((bool)(resources.GetObject("historicalOverridePreviewUserControl.ShowHelp"))));
            // 
            // OverridesImportForm
            // 
            this.AcceptButton = this.buttonImport;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitContainerSignals);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.fieldDefinitionUseQuestionableValues);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.fieldDefinitionControlRelativeChangeTolerance);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.labelRelativeChangeTolerance);
            this.Controls.Add(this.fieldDefinitionControlHistoricalStartDate);
            this.Controls.Add(this.fieldDefinitionControlHistoricalEndTime);
            this.Controls.Add(this.fieldDefinitionControlHistoricalStartTime);
            this.Controls.Add(this.fieldDefinitionControlHistoricalEndDate);
            this.Controls.Add(this.labelHistoricalStart);
            this.Controls.Add(this.labelHistoricalEnd);
            this.FormHelpButton = this.buttonHelp;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverridesImportForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.OverridesImportForm_Load);
            this.splitContainerSignals.Panel1.ResumeLayout(false);
            this.splitContainerSignals.Panel2.ResumeLayout(false);
            this.splitContainerSignals.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.SplitContainer splitContainerSignals;
        private Framework.Windows.Forms.Components.ListViewControl historicalOverridesListViewControl;
        private UserControls.Import.HistoricalOverridePreviewUserControl historicalOverridePreviewUserControl;
        private System.Windows.Forms.Button buttonRefresh;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRelativeChangeTolerance;
        private System.Windows.Forms.Label labelRelativeChangeTolerance;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHistoricalEndTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHistoricalEndDate;
        private System.Windows.Forms.Label labelHistoricalEnd;
        private System.Windows.Forms.Label labelHistoricalStart;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHistoricalStartTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHistoricalStartDate;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionUseQuestionableValues;
        protected Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl labelFilter;
        
    }
}
