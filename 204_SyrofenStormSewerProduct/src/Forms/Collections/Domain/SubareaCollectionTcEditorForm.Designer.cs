namespace Syrofen.StormSewerProduct.Forms.Collections.Domain
{
	partial class SubareaCollectionTcEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubareaCollectionTcEditorForm));
            this.fieldDefinitionControlTcMethodType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTc1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTc2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTc3 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTc4 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTc5 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlTcMethodType
            // 
            this.fieldDefinitionControlTcMethodType.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTcMethodType.ControlWidthPercent = 60;
            this.fieldDefinitionControlTcMethodType.FieldDefinition = null;
            this.fieldDefinitionControlTcMethodType.FieldDefinitionName = null;
            this.fieldDefinitionControlTcMethodType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTcMethodType.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTcMethodType, "fieldDefinitionControlTcMethodType");
            this.fieldDefinitionControlTcMethodType.ManualSizing = true;
            this.fieldDefinitionControlTcMethodType.Name = "fieldDefinitionControlTcMethodType";
            this.fieldDefinitionControlTcMethodType.OverrideExtraEditButton = true;
            this.fieldDefinitionControlTcMethodType.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTcMethodType.StandardCheckBox = false;
            this.fieldDefinitionControlTcMethodType.SupportsTooltips = false;
            this.fieldDefinitionControlTcMethodType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTcMethodType.UnitsContextMenu = false;
            this.fieldDefinitionControlTcMethodType.UnitWidth = 0;
            this.fieldDefinitionControlTcMethodType.UseDropdownButton = false;
            this.fieldDefinitionControlTcMethodType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlTcMethodType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlTcMethodType_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlTc1
            // 
            this.fieldDefinitionControlTc1.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTc1.ControlWidthPercent = 60;
            this.fieldDefinitionControlTc1.FieldDefinition = null;
            this.fieldDefinitionControlTc1.FieldDefinitionName = null;
            this.fieldDefinitionControlTc1.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTc1.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTc1, "fieldDefinitionControlTc1");
            this.fieldDefinitionControlTc1.ManualSizing = true;
            this.fieldDefinitionControlTc1.Name = "fieldDefinitionControlTc1";
            this.fieldDefinitionControlTc1.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTc1.StandardCheckBox = false;
            this.fieldDefinitionControlTc1.SupportsTooltips = false;
            this.fieldDefinitionControlTc1.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTc1.UnitWidth = 90;
            this.fieldDefinitionControlTc1.UseDropdownButton = false;
            this.fieldDefinitionControlTc1.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlTc2
            // 
            this.fieldDefinitionControlTc2.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTc2.ControlWidthPercent = 60;
            this.fieldDefinitionControlTc2.FieldDefinition = null;
            this.fieldDefinitionControlTc2.FieldDefinitionName = null;
            this.fieldDefinitionControlTc2.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTc2.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTc2, "fieldDefinitionControlTc2");
            this.fieldDefinitionControlTc2.ManualSizing = true;
            this.fieldDefinitionControlTc2.Name = "fieldDefinitionControlTc2";
            this.fieldDefinitionControlTc2.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTc2.StandardCheckBox = false;
            this.fieldDefinitionControlTc2.SupportsTooltips = false;
            this.fieldDefinitionControlTc2.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTc2.UnitWidth = 90;
            this.fieldDefinitionControlTc2.UseDropdownButton = false;
            this.fieldDefinitionControlTc2.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlTc3
            // 
            this.fieldDefinitionControlTc3.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTc3.ControlWidthPercent = 60;
            this.fieldDefinitionControlTc3.FieldDefinition = null;
            this.fieldDefinitionControlTc3.FieldDefinitionName = null;
            this.fieldDefinitionControlTc3.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTc3.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTc3, "fieldDefinitionControlTc3");
            this.fieldDefinitionControlTc3.ManualSizing = true;
            this.fieldDefinitionControlTc3.Name = "fieldDefinitionControlTc3";
            this.fieldDefinitionControlTc3.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTc3.StandardCheckBox = false;
            this.fieldDefinitionControlTc3.SupportsTooltips = false;
            this.fieldDefinitionControlTc3.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTc3.UnitWidth = 90;
            this.fieldDefinitionControlTc3.UseDropdownButton = false;
            this.fieldDefinitionControlTc3.UseExtraEditButton2 = false;
            this.fieldDefinitionControlTc3.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlTc3_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlTc4
            // 
            this.fieldDefinitionControlTc4.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTc4.ControlWidthPercent = 60;
            this.fieldDefinitionControlTc4.FieldDefinition = null;
            this.fieldDefinitionControlTc4.FieldDefinitionName = null;
            this.fieldDefinitionControlTc4.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTc4.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTc4, "fieldDefinitionControlTc4");
            this.fieldDefinitionControlTc4.ManualSizing = true;
            this.fieldDefinitionControlTc4.Name = "fieldDefinitionControlTc4";
            this.fieldDefinitionControlTc4.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTc4.StandardCheckBox = false;
            this.fieldDefinitionControlTc4.SupportsTooltips = false;
            this.fieldDefinitionControlTc4.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTc4.UnitWidth = 90;
            this.fieldDefinitionControlTc4.UseDropdownButton = false;
            this.fieldDefinitionControlTc4.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlTc5
            // 
            this.fieldDefinitionControlTc5.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlTc5.ControlWidthPercent = 60;
            this.fieldDefinitionControlTc5.FieldDefinition = null;
            this.fieldDefinitionControlTc5.FieldDefinitionName = null;
            this.fieldDefinitionControlTc5.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTc5.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlTc5, "fieldDefinitionControlTc5");
            this.fieldDefinitionControlTc5.ManualSizing = true;
            this.fieldDefinitionControlTc5.Name = "fieldDefinitionControlTc5";
            this.fieldDefinitionControlTc5.ReadOnlyDelegate = null;
            this.fieldDefinitionControlTc5.StandardCheckBox = false;
            this.fieldDefinitionControlTc5.SupportsTooltips = false;
            this.fieldDefinitionControlTc5.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTc5.UnitWidth = 90;
            this.fieldDefinitionControlTc5.UseDropdownButton = false;
            this.fieldDefinitionControlTc5.UseExtraEditButton2 = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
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
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // SubareaCollectionTcEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.fieldDefinitionControlTc5);
            this.Controls.Add(this.fieldDefinitionControlTc4);
            this.Controls.Add(this.fieldDefinitionControlTc3);
            this.Controls.Add(this.fieldDefinitionControlTc2);
            this.Controls.Add(this.fieldDefinitionControlTc1);
            this.Controls.Add(this.fieldDefinitionControlTcMethodType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubareaCollectionTcEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTcMethodType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTc1;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTc2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTc3;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTc4;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTc5;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
	}
}
