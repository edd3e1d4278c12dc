using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;

namespace Syrofen.StormSewerProduct.Forms.Components.Statistics
{
    partial class StatisticsSingleElementEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsSingleElementEditorForm));
            this.fieldDefinitionControlResultType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlObjectName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEventTimePeriod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStatistic = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxEventThresholds = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlSeperationTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinEventVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHasMinEventVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinEventValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHasMinEventValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.fieldDefinitionControlVariableAnalyzed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxEventThresholds.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlResultType
            // 
            this.fieldDefinitionControlResultType.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlResultType.FieldDefinition = null;
            this.fieldDefinitionControlResultType.FieldDefinitionName = null;
            this.fieldDefinitionControlResultType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlResultType, "fieldDefinitionControlResultType");
            this.fieldDefinitionControlResultType.Name = "fieldDefinitionControlResultType";
            this.fieldDefinitionControlResultType.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlObjectName
            // 
            this.fieldDefinitionControlObjectName.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlObjectName.FieldDefinition = null;
            this.fieldDefinitionControlObjectName.FieldDefinitionName = null;
            this.fieldDefinitionControlObjectName.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlObjectName, "fieldDefinitionControlObjectName");
            this.fieldDefinitionControlObjectName.Name = "fieldDefinitionControlObjectName";
            this.fieldDefinitionControlObjectName.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlEventTimePeriod
            // 
            this.fieldDefinitionControlEventTimePeriod.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlEventTimePeriod.FieldDefinition = null;
            this.fieldDefinitionControlEventTimePeriod.FieldDefinitionName = null;
            this.fieldDefinitionControlEventTimePeriod.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEventTimePeriod, "fieldDefinitionControlEventTimePeriod");
            this.fieldDefinitionControlEventTimePeriod.Name = "fieldDefinitionControlEventTimePeriod";
            this.fieldDefinitionControlEventTimePeriod.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlStatistic
            // 
            this.fieldDefinitionControlStatistic.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlStatistic.FieldDefinition = null;
            this.fieldDefinitionControlStatistic.FieldDefinitionName = null;
            this.fieldDefinitionControlStatistic.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStatistic, "fieldDefinitionControlStatistic");
            this.fieldDefinitionControlStatistic.Name = "fieldDefinitionControlStatistic";
            this.fieldDefinitionControlStatistic.ReadOnlyDelegate = null;
            // 
            // groupBoxEventThresholds
            // 
            this.groupBoxEventThresholds.Controls.Add(this.fieldDefinitionControlSeperationTime);
            this.groupBoxEventThresholds.Controls.Add(this.fieldDefinitionControlMinEventVolume);
            this.groupBoxEventThresholds.Controls.Add(this.fieldDefinitionControlHasMinEventVolume);
            this.groupBoxEventThresholds.Controls.Add(this.fieldDefinitionControlMinEventValue);
            this.groupBoxEventThresholds.Controls.Add(this.fieldDefinitionControlHasMinEventValue);
            this.groupBoxEventThresholds.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxEventThresholds, "groupBoxEventThresholds");
            this.groupBoxEventThresholds.Name = "groupBoxEventThresholds";
            this.groupBoxEventThresholds.TabStop = false;
            // 
            // fieldDefinitionControlSeperationTime
            // 
            this.fieldDefinitionControlSeperationTime.FieldDefinition = null;
            this.fieldDefinitionControlSeperationTime.FieldDefinitionName = null;
            this.fieldDefinitionControlSeperationTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSeperationTime, "fieldDefinitionControlSeperationTime");
            this.fieldDefinitionControlSeperationTime.Name = "fieldDefinitionControlSeperationTime";
            this.fieldDefinitionControlSeperationTime.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlMinEventVolume
            // 
            this.fieldDefinitionControlMinEventVolume.FieldDefinition = null;
            this.fieldDefinitionControlMinEventVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlMinEventVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinEventVolume, "fieldDefinitionControlMinEventVolume");
            this.fieldDefinitionControlMinEventVolume.Name = "fieldDefinitionControlMinEventVolume";
            this.fieldDefinitionControlMinEventVolume.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlHasMinEventVolume
            // 
            this.fieldDefinitionControlHasMinEventVolume.FieldDefinition = null;
            this.fieldDefinitionControlHasMinEventVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlHasMinEventVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHasMinEventVolume, "fieldDefinitionControlHasMinEventVolume");
            this.fieldDefinitionControlHasMinEventVolume.Name = "fieldDefinitionControlHasMinEventVolume";
            this.fieldDefinitionControlHasMinEventVolume.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlMinEventValue
            // 
            this.fieldDefinitionControlMinEventValue.FieldDefinition = null;
            this.fieldDefinitionControlMinEventValue.FieldDefinitionName = null;
            this.fieldDefinitionControlMinEventValue.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinEventValue, "fieldDefinitionControlMinEventValue");
            this.fieldDefinitionControlMinEventValue.Name = "fieldDefinitionControlMinEventValue";
            this.fieldDefinitionControlMinEventValue.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlHasMinEventValue
            // 
            this.fieldDefinitionControlHasMinEventValue.FieldDefinition = null;
            this.fieldDefinitionControlHasMinEventValue.FieldDefinitionName = null;
            this.fieldDefinitionControlHasMinEventValue.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHasMinEventValue, "fieldDefinitionControlHasMinEventValue");
            this.fieldDefinitionControlHasMinEventValue.Name = "fieldDefinitionControlHasMinEventValue";
            this.fieldDefinitionControlHasMinEventValue.ReadOnlyDelegate = null;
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
            // fieldDefinitionControlVariableAnalyzed
            // 
            this.fieldDefinitionControlVariableAnalyzed.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlVariableAnalyzed.FieldDefinition = null;
            this.fieldDefinitionControlVariableAnalyzed.FieldDefinitionName = null;
            this.fieldDefinitionControlVariableAnalyzed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVariableAnalyzed, "fieldDefinitionControlVariableAnalyzed");
            this.fieldDefinitionControlVariableAnalyzed.Name = "fieldDefinitionControlVariableAnalyzed";
            this.fieldDefinitionControlVariableAnalyzed.ReadOnlyDelegate = null;
            // 
            // StatisticsSingleElementEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.fieldDefinitionControlVariableAnalyzed);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxEventThresholds);
            this.Controls.Add(this.fieldDefinitionControlStatistic);
            this.Controls.Add(this.fieldDefinitionControlEventTimePeriod);
            this.Controls.Add(this.fieldDefinitionControlObjectName);
            this.Controls.Add(this.fieldDefinitionControlResultType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "StatisticsSingleElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StatisticsSingleElementEditorForm_FormClosed);
            this.groupBoxEventThresholds.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlResultType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlObjectName;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventTimePeriod;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStatistic;
        private System.Windows.Forms.GroupBox groupBoxEventThresholds;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSeperationTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinEventVolume;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHasMinEventVolume;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinEventValue;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHasMinEventValue;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVariableAnalyzed;
    }
}
