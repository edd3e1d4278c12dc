namespace Syrofen.StormSewerProduct.Forms.Components
{
    partial class BranchLabelingSettingEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BranchLabelingSettingEditorForm));
            this.fieldDefinitionControlStartNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlBranchNumberIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPipeStartNumber = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPipeNumberIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSeparatorString = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupHeaderUserControl2 = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.fieldDefinitionControlNumOfDecimalPlaces = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupHeaderUserControlBranchNumbering = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.groupHeaderUserControlPipeNumbering = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.groupHeaderUserControl1 = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.fieldDefinitionControlPreview = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlStartNumber
            // 
            this.fieldDefinitionControlStartNumber.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlStartNumber.ControlWidthPercent = 40;
            this.fieldDefinitionControlStartNumber.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlStartNumber.FieldDefinition = null;
            this.fieldDefinitionControlStartNumber.FieldDefinitionName = null;
            this.fieldDefinitionControlStartNumber.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlStartNumber.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlStartNumber, "fieldDefinitionControlStartNumber");
            this.fieldDefinitionControlStartNumber.ManualSizing = true;
            this.fieldDefinitionControlStartNumber.Name = "fieldDefinitionControlStartNumber";
            this.fieldDefinitionControlStartNumber.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStartNumber, ((bool)(resources.GetObject("fieldDefinitionControlStartNumber.ShowHelp"))));
            this.fieldDefinitionControlStartNumber.SupportsTooltips = false;
            this.fieldDefinitionControlStartNumber.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStartNumber.UnitsContextMenu = false;
            this.fieldDefinitionControlStartNumber.UnitWidth = 0;
            this.fieldDefinitionControlStartNumber.UseDropdownButton = false;
            this.fieldDefinitionControlStartNumber.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlBranchNumberIncrement
            // 
            this.fieldDefinitionControlBranchNumberIncrement.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlBranchNumberIncrement.ControlWidthPercent = 40;
            this.fieldDefinitionControlBranchNumberIncrement.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlBranchNumberIncrement.FieldDefinition = null;
            this.fieldDefinitionControlBranchNumberIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlBranchNumberIncrement.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlBranchNumberIncrement.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlBranchNumberIncrement, "fieldDefinitionControlBranchNumberIncrement");
            this.fieldDefinitionControlBranchNumberIncrement.ManualSizing = true;
            this.fieldDefinitionControlBranchNumberIncrement.Name = "fieldDefinitionControlBranchNumberIncrement";
            this.fieldDefinitionControlBranchNumberIncrement.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlBranchNumberIncrement, ((bool)(resources.GetObject("fieldDefinitionControlBranchNumberIncrement.ShowHelp"))));
            this.fieldDefinitionControlBranchNumberIncrement.SupportsTooltips = false;
            this.fieldDefinitionControlBranchNumberIncrement.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBranchNumberIncrement.UnitsContextMenu = false;
            this.fieldDefinitionControlBranchNumberIncrement.UnitWidth = 0;
            this.fieldDefinitionControlBranchNumberIncrement.UseDropdownButton = false;
            this.fieldDefinitionControlBranchNumberIncrement.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPipeStartNumber
            // 
            this.fieldDefinitionControlPipeStartNumber.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlPipeStartNumber.ControlWidthPercent = 40;
            this.fieldDefinitionControlPipeStartNumber.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPipeStartNumber.FieldDefinition = null;
            this.fieldDefinitionControlPipeStartNumber.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeStartNumber.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlPipeStartNumber.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlPipeStartNumber, "fieldDefinitionControlPipeStartNumber");
            this.fieldDefinitionControlPipeStartNumber.ManualSizing = true;
            this.fieldDefinitionControlPipeStartNumber.Name = "fieldDefinitionControlPipeStartNumber";
            this.fieldDefinitionControlPipeStartNumber.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPipeStartNumber, ((bool)(resources.GetObject("fieldDefinitionControlPipeStartNumber.ShowHelp"))));
            this.fieldDefinitionControlPipeStartNumber.SupportsTooltips = false;
            this.fieldDefinitionControlPipeStartNumber.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeStartNumber.UnitsContextMenu = false;
            this.fieldDefinitionControlPipeStartNumber.UnitWidth = 0;
            this.fieldDefinitionControlPipeStartNumber.UseDropdownButton = false;
            this.fieldDefinitionControlPipeStartNumber.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPipeNumberIncrement
            // 
            this.fieldDefinitionControlPipeNumberIncrement.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlPipeNumberIncrement.ControlWidthPercent = 40;
            this.fieldDefinitionControlPipeNumberIncrement.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPipeNumberIncrement.FieldDefinition = null;
            this.fieldDefinitionControlPipeNumberIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeNumberIncrement.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlPipeNumberIncrement.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlPipeNumberIncrement, "fieldDefinitionControlPipeNumberIncrement");
            this.fieldDefinitionControlPipeNumberIncrement.ManualSizing = true;
            this.fieldDefinitionControlPipeNumberIncrement.Name = "fieldDefinitionControlPipeNumberIncrement";
            this.fieldDefinitionControlPipeNumberIncrement.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPipeNumberIncrement, ((bool)(resources.GetObject("fieldDefinitionControlPipeNumberIncrement.ShowHelp"))));
            this.fieldDefinitionControlPipeNumberIncrement.SupportsTooltips = false;
            this.fieldDefinitionControlPipeNumberIncrement.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeNumberIncrement.UnitsContextMenu = false;
            this.fieldDefinitionControlPipeNumberIncrement.UnitWidth = 0;
            this.fieldDefinitionControlPipeNumberIncrement.UseDropdownButton = false;
            this.fieldDefinitionControlPipeNumberIncrement.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSeparatorString
            // 
            this.fieldDefinitionControlSeparatorString.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlSeparatorString.ControlWidthPercent = 39;
            this.fieldDefinitionControlSeparatorString.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlSeparatorString.FieldDefinition = null;
            this.fieldDefinitionControlSeparatorString.FieldDefinitionName = null;
            this.fieldDefinitionControlSeparatorString.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlSeparatorString.LabelWidthPercent = 61;
            resources.ApplyResources(this.fieldDefinitionControlSeparatorString, "fieldDefinitionControlSeparatorString");
            this.fieldDefinitionControlSeparatorString.ManualSizing = true;
            this.fieldDefinitionControlSeparatorString.Name = "fieldDefinitionControlSeparatorString";
            this.fieldDefinitionControlSeparatorString.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSeparatorString, ((bool)(resources.GetObject("fieldDefinitionControlSeparatorString.ShowHelp"))));
            this.fieldDefinitionControlSeparatorString.SupportsTooltips = false;
            this.fieldDefinitionControlSeparatorString.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSeparatorString.UnitsContextMenu = false;
            this.fieldDefinitionControlSeparatorString.UnitWidth = 0;
            this.fieldDefinitionControlSeparatorString.UseDropdownButton = false;
            this.fieldDefinitionControlSeparatorString.UseExtraEditButton2 = false;
            // 
            // groupHeaderUserControl2
            // 
            resources.ApplyResources(this.groupHeaderUserControl2, "groupHeaderUserControl2");
            this.groupHeaderUserControl2.GroupLabel = "";
            this.groupHeaderUserControl2.Name = "groupHeaderUserControl2";
            this.groupHeaderUserControl2.TabStop = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new global::System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new global::System.EventHandler(this.buttonOK_Click);
            // 
            // fieldDefinitionControlNumOfDecimalPlaces
            // 
            this.fieldDefinitionControlNumOfDecimalPlaces.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlNumOfDecimalPlaces.ControlWidthPercent = 40;
            this.fieldDefinitionControlNumOfDecimalPlaces.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlNumOfDecimalPlaces.FieldDefinition = null;
            this.fieldDefinitionControlNumOfDecimalPlaces.FieldDefinitionName = null;
            this.fieldDefinitionControlNumOfDecimalPlaces.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlNumOfDecimalPlaces.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlNumOfDecimalPlaces, "fieldDefinitionControlNumOfDecimalPlaces");
            this.fieldDefinitionControlNumOfDecimalPlaces.ManualSizing = true;
            this.fieldDefinitionControlNumOfDecimalPlaces.Name = "fieldDefinitionControlNumOfDecimalPlaces";
            this.fieldDefinitionControlNumOfDecimalPlaces.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNumOfDecimalPlaces, ((bool)(resources.GetObject("fieldDefinitionControlNumOfDecimalPlaces.ShowHelp"))));
            this.fieldDefinitionControlNumOfDecimalPlaces.SupportsTooltips = false;
            this.fieldDefinitionControlNumOfDecimalPlaces.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNumOfDecimalPlaces.UnitsContextMenu = false;
            this.fieldDefinitionControlNumOfDecimalPlaces.UnitWidth = 0;
            this.fieldDefinitionControlNumOfDecimalPlaces.UseDropdownButton = false;
            this.fieldDefinitionControlNumOfDecimalPlaces.UseExtraEditButton2 = false;
            // 
            // groupHeaderUserControlBranchNumbering
            // 
            resources.ApplyResources(this.groupHeaderUserControlBranchNumbering, "groupHeaderUserControlBranchNumbering");
            this.groupHeaderUserControlBranchNumbering.GroupLabel = "[Branch Numbering]";
            this.groupHeaderUserControlBranchNumbering.Name = "groupHeaderUserControlBranchNumbering";
            this.groupHeaderUserControlBranchNumbering.TabStop = false;
            // 
            // groupHeaderUserControlPipeNumbering
            // 
            resources.ApplyResources(this.groupHeaderUserControlPipeNumbering, "groupHeaderUserControlPipeNumbering");
            this.groupHeaderUserControlPipeNumbering.GroupLabel = "[Pipe Numbering]";
            this.groupHeaderUserControlPipeNumbering.Name = "groupHeaderUserControlPipeNumbering";
            this.groupHeaderUserControlPipeNumbering.TabStop = false;
            // 
            // groupHeaderUserControl1
            // 
            resources.ApplyResources(this.groupHeaderUserControl1, "groupHeaderUserControl1");
            this.groupHeaderUserControl1.GroupLabel = "";
            this.groupHeaderUserControl1.Name = "groupHeaderUserControl1";
            this.groupHeaderUserControl1.TabStop = false;
            // 
            // fieldDefinitionControlPreview
            // 
            this.fieldDefinitionControlPreview.BackColor = global::System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlPreview.ControlWidthPercent = 39;
            this.fieldDefinitionControlPreview.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPreview.FieldDefinition = null;
            this.fieldDefinitionControlPreview.FieldDefinitionName = null;
            this.fieldDefinitionControlPreview.InputBackColor = global::System.Drawing.Color.Empty;
            this.fieldDefinitionControlPreview.LabelWidthPercent = 61;
            resources.ApplyResources(this.fieldDefinitionControlPreview, "fieldDefinitionControlPreview");
            this.fieldDefinitionControlPreview.ManualSizing = true;
            this.fieldDefinitionControlPreview.Name = "fieldDefinitionControlPreview";
            this.fieldDefinitionControlPreview.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPreview, ((bool)(resources.GetObject("fieldDefinitionControlPreview.ShowHelp"))));
            this.fieldDefinitionControlPreview.SupportsTooltips = false;
            this.fieldDefinitionControlPreview.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPreview.UnitsContextMenu = false;
            this.fieldDefinitionControlPreview.UnitWidth = 0;
            this.fieldDefinitionControlPreview.UseDropdownButton = false;
            this.fieldDefinitionControlPreview.UseExtraEditButton2 = false;
            // 
            // BranchLabelingSettingEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fieldDefinitionControlPreview);
            this.Controls.Add(this.groupHeaderUserControl1);
            this.Controls.Add(this.groupHeaderUserControlPipeNumbering);
            this.Controls.Add(this.groupHeaderUserControlBranchNumbering);
            this.Controls.Add(this.fieldDefinitionControlNumOfDecimalPlaces);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupHeaderUserControl2);
            this.Controls.Add(this.fieldDefinitionControlSeparatorString);
            this.Controls.Add(this.fieldDefinitionControlPipeNumberIncrement);
            this.Controls.Add(this.fieldDefinitionControlPipeStartNumber);
            this.Controls.Add(this.fieldDefinitionControlBranchNumberIncrement);
            this.Controls.Add(this.fieldDefinitionControlStartNumber);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BranchLabelingSettingEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ResumeLayout(false);

        }

        #endregion

        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStartNumber;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBranchNumberIncrement;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStartNumber;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeNumberIncrement;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSeparatorString;
        private Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControl2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonOK;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumOfDecimalPlaces;
        private Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlBranchNumbering;
        private Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlPipeNumbering;
        private Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControl1;
        private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPreview;
    }
}
