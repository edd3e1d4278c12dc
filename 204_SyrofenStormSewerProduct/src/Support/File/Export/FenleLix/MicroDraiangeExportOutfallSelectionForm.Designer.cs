using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using System.Drawing;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
    public partial class MicroDraiangeExportOutfallSelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fdcSelectedOutfall = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxOutfallSelection = new System.Windows.Forms.GroupBox();
            this.groupBoxBranchLabeling = new System.Windows.Forms.GroupBox();
            this.radioButtonUseLinkLabels = new System.Windows.Forms.RadioButton();
            this.radioButtonDefaultLabeling = new System.Windows.Forms.RadioButton();
            this.groupBoxSelectFileType = new System.Windows.Forms.GroupBox();
            this.radioButtonMDX = new System.Windows.Forms.RadioButton();
            this.radioButtonSWS = new System.Windows.Forms.RadioButton();
            this.groupBoxOutfallSelection.SuspendLayout();
            this.groupBoxBranchLabeling.SuspendLayout();
            this.groupBoxSelectFileType.SuspendLayout();
            this.SuspendLayout();
            // 
            // fdcSelectedOutfall
            // 
            this.fdcSelectedOutfall.ControlWidthPercent = 70;
            this.fdcSelectedOutfall.FieldDefinition = null;
            this.fdcSelectedOutfall.FieldDefinitionName = null;
            this.fdcSelectedOutfall.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSelectedOutfall.LabelWidthPercent = 30;
            this.fdcSelectedOutfall.Location = new System.Drawing.Point(7, 22);
            this.fdcSelectedOutfall.ManualSizing = true;
            this.fdcSelectedOutfall.Margin = new System.Windows.Forms.Padding(4);
            this.fdcSelectedOutfall.Name = "fdcSelectedOutfall";
            this.fdcSelectedOutfall.ReadOnlyDelegate = null;
            this.fdcSelectedOutfall.Size = new System.Drawing.Size(406, 27);
            this.fdcSelectedOutfall.SupportsTooltips = false;
            this.fdcSelectedOutfall.TabIndex = 0;
            this.fdcSelectedOutfall.TooltipAutoPopDelay = 0;
            this.fdcSelectedOutfall.UnitWidth = 20;
            this.fdcSelectedOutfall.UseDropdownButton = false;
            this.fdcSelectedOutfall.UseExtraEditButton2 = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(221, 326);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(329, 326);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 28);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxOutfallSelection
            // 
            this.groupBoxOutfallSelection.Controls.Add(this.fdcSelectedOutfall);
            this.groupBoxOutfallSelection.Location = new System.Drawing.Point(16, 224);
            this.groupBoxOutfallSelection.Name = "groupBoxOutfallSelection";
            this.groupBoxOutfallSelection.Size = new System.Drawing.Size(420, 95);
            this.groupBoxOutfallSelection.TabIndex = 4;
            this.groupBoxOutfallSelection.TabStop = false;
            this.groupBoxOutfallSelection.Text = "Select Subnetwork to Export:";
            // 
            // groupBoxBranchLabeling
            // 
            this.groupBoxBranchLabeling.Controls.Add(this.radioButtonUseLinkLabels);
            this.groupBoxBranchLabeling.Controls.Add(this.radioButtonDefaultLabeling);
            this.groupBoxBranchLabeling.Location = new System.Drawing.Point(16, 13);
            this.groupBoxBranchLabeling.Name = "groupBoxBranchLabeling";
            this.groupBoxBranchLabeling.Size = new System.Drawing.Size(420, 98);
            this.groupBoxBranchLabeling.TabIndex = 5;
            this.groupBoxBranchLabeling.TabStop = false;
            this.groupBoxBranchLabeling.Text = "Branch Labeling:";
            // 
            // radioButtonUseLinkLabels
            // 
            this.radioButtonUseLinkLabels.AutoSize = true;
            this.radioButtonUseLinkLabels.Location = new System.Drawing.Point(28, 59);
            this.radioButtonUseLinkLabels.Name = "radioButtonUseLinkLabels";
            this.radioButtonUseLinkLabels.Size = new System.Drawing.Size(229, 21);
            this.radioButtonUseLinkLabels.TabIndex = 1;
            this.radioButtonUseLinkLabels.Text = "Use link labels as pipe numbers";
            this.radioButtonUseLinkLabels.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefaultLabeling
            // 
            this.radioButtonDefaultLabeling.AutoSize = true;
            this.radioButtonDefaultLabeling.Checked = true;
            this.radioButtonDefaultLabeling.Location = new System.Drawing.Point(28, 31);
            this.radioButtonDefaultLabeling.Name = "radioButtonDefaultLabeling";
            this.radioButtonDefaultLabeling.Size = new System.Drawing.Size(328, 21);
            this.radioButtonDefaultLabeling.TabIndex = 0;
            this.radioButtonDefaultLabeling.TabStop = true;
            this.radioButtonDefaultLabeling.Text = "Generate pipe numbers automatically on export";
            this.radioButtonDefaultLabeling.UseVisualStyleBackColor = true;
            // 
            // groupBoxSelectFileType
            // 
            this.groupBoxSelectFileType.Controls.Add(this.radioButtonSWS);
            this.groupBoxSelectFileType.Controls.Add(this.radioButtonMDX);
            this.groupBoxSelectFileType.Location = new System.Drawing.Point(16, 117);
            this.groupBoxSelectFileType.Name = "groupBoxSelectFileType";
            this.groupBoxSelectFileType.Size = new System.Drawing.Size(420, 101);
            this.groupBoxSelectFileType.TabIndex = 6;
            this.groupBoxSelectFileType.TabStop = false;
            this.groupBoxSelectFileType.Text = "Select Fenlelix File Type:";
            // 
            // radioButtonMDX
            // 
            this.radioButtonMDX.AutoSize = true;
            this.radioButtonMDX.Checked = true;
            this.radioButtonMDX.Location = new System.Drawing.Point(28, 32);
            this.radioButtonMDX.Name = "radioButtonMDX";
            this.radioButtonMDX.Size = new System.Drawing.Size(89, 21);
            this.radioButtonMDX.TabIndex = 0;
            this.radioButtonMDX.TabStop = true;
            this.radioButtonMDX.Text = ".MDX File";
            this.radioButtonMDX.UseVisualStyleBackColor = true;
            // 
            // radioButtonSWS
            // 
            this.radioButtonSWS.AutoSize = true;
            this.radioButtonSWS.Location = new System.Drawing.Point(28, 60);
            this.radioButtonSWS.Name = "radioButtonSWS";
            this.radioButtonSWS.Size = new System.Drawing.Size(90, 21);
            this.radioButtonSWS.TabIndex = 1;
            this.radioButtonSWS.Text = ".SWS File";
            this.radioButtonSWS.UseVisualStyleBackColor = true;
            // 
            // MicroDraiangeExportOutfallSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 367);
            this.Controls.Add(this.groupBoxSelectFileType);
            this.Controls.Add(this.groupBoxBranchLabeling);
            this.Controls.Add(this.groupBoxOutfallSelection);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MicroDraiangeExportOutfallSelectionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowIcon = false;
            this.Text = "Fenlelix Export Options";
            this.groupBoxOutfallSelection.ResumeLayout(false);
            this.groupBoxBranchLabeling.ResumeLayout(false);
            this.groupBoxBranchLabeling.PerformLayout();
            this.groupBoxSelectFileType.ResumeLayout(false);
            this.groupBoxSelectFileType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSelectedOutfall;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxOutfallSelection;
        private System.Windows.Forms.GroupBox groupBoxBranchLabeling;
        private System.Windows.Forms.RadioButton radioButtonUseLinkLabels;
        private System.Windows.Forms.RadioButton radioButtonDefaultLabeling;
        private System.Windows.Forms.GroupBox groupBoxSelectFileType;
        private System.Windows.Forms.RadioButton radioButtonSWS;
        private System.Windows.Forms.RadioButton radioButtonMDX;
    }
}
