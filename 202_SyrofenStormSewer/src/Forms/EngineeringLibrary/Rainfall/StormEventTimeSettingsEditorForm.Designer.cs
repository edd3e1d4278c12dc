namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
    partial class StormEventTimeSettingsEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StormEventTimeSettingsEditorForm));
            this.fieldDefinitionControlStartTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIncrementTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEndTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlStartTime
            // 
            this.fieldDefinitionControlStartTime.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlStartTime.FieldDefinition = null;
            this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStartTime.StandardCheckBox = false;
            // 
            // fieldDefinitionControlIncrementTime
            // 
            this.fieldDefinitionControlIncrementTime.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlIncrementTime.FieldDefinition = null;
            this.fieldDefinitionControlIncrementTime.FieldDefinitionName = null;
            this.fieldDefinitionControlIncrementTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIncrementTime, "fieldDefinitionControlIncrementTime");
            this.fieldDefinitionControlIncrementTime.Name = "fieldDefinitionControlIncrementTime";
            this.fieldDefinitionControlIncrementTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIncrementTime.StandardCheckBox = false;
            // 
            // fieldDefinitionControlEndTime
            // 
            this.fieldDefinitionControlEndTime.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlEndTime.FieldDefinition = null;
            this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlEndTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
            this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
            this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlEndTime.StandardCheckBox = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // StormEventTimeSettingsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.fieldDefinitionControlEndTime);
            this.Controls.Add(this.fieldDefinitionControlIncrementTime);
            this.Controls.Add(this.fieldDefinitionControlStartTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StormEventTimeSettingsEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStartTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIncrementTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEndTime;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
    }
}
