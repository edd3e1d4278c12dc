namespace Syrofen.StormSewer.Forms.Tools {
    partial class InterpolationToolEditorForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.StormSewer.Forms.Tools.InterpolationToolEditorForm));
            this.fieldDefinitionControlLayoutType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxLayoutSettings = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlDownstreamPipeID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUpstreamNodeID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDownstreamNodeID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxScenarioAlternative = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlNewScenarioLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNewAlternativeLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlOverrideAlternativeLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlParentScenarioID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCreateNewScenario = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxPathSettings = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlOverwritePipeProperties = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlInterpolateInvert = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlInterpolateGround = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNumberOfManholes = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonInterpolate = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxNewPathSettings = new System.Windows.Forms.GroupBox();
            this.groupBoxLayoutSettings.SuspendLayout();
            this.groupBoxScenarioAlternative.SuspendLayout();
            this.groupBoxPathSettings.SuspendLayout();
            this.groupBoxNewPathSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlLayoutType
            // 
            this.fieldDefinitionControlLayoutType.FieldDefinition = null;
            this.fieldDefinitionControlLayoutType.FieldDefinitionName = null;
            this.fieldDefinitionControlLayoutType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlLayoutType, "fieldDefinitionControlLayoutType");
            this.fieldDefinitionControlLayoutType.Name = "fieldDefinitionControlLayoutType";
            this.fieldDefinitionControlLayoutType.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLayoutType.StandardCheckBox = false;
            this.fieldDefinitionControlLayoutType.SupportsTooltips = false;
            this.fieldDefinitionControlLayoutType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLayoutType.UseDropdownButton = false;
            this.fieldDefinitionControlLayoutType.UseExtraEditButton2 = false;
            // 
            // groupBoxLayoutSettings
            // 
            this.groupBoxLayoutSettings.Controls.Add(this.fieldDefinitionControlDownstreamPipeID);
            this.groupBoxLayoutSettings.Controls.Add(this.fieldDefinitionControlLayoutType);
            this.groupBoxLayoutSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxLayoutSettings, "groupBoxLayoutSettings");
            this.groupBoxLayoutSettings.Name = "groupBoxLayoutSettings";
            this.groupBoxLayoutSettings.TabStop = false;
            // 
            // fieldDefinitionControlDownstreamPipeID
            // 
            this.fieldDefinitionControlDownstreamPipeID.FieldDefinition = null;
            this.fieldDefinitionControlDownstreamPipeID.FieldDefinitionName = null;
            this.fieldDefinitionControlDownstreamPipeID.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDownstreamPipeID, "fieldDefinitionControlDownstreamPipeID");
            this.fieldDefinitionControlDownstreamPipeID.Name = "fieldDefinitionControlDownstreamPipeID";
            this.fieldDefinitionControlDownstreamPipeID.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDownstreamPipeID.StandardCheckBox = false;
            this.fieldDefinitionControlDownstreamPipeID.SupportsTooltips = false;
            this.fieldDefinitionControlDownstreamPipeID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDownstreamPipeID.UseDropdownButton = false;
            this.fieldDefinitionControlDownstreamPipeID.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlUpstreamNodeID
            // 
            this.fieldDefinitionControlUpstreamNodeID.FieldDefinition = null;
            this.fieldDefinitionControlUpstreamNodeID.FieldDefinitionName = null;
            this.fieldDefinitionControlUpstreamNodeID.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUpstreamNodeID, "fieldDefinitionControlUpstreamNodeID");
            this.fieldDefinitionControlUpstreamNodeID.Name = "fieldDefinitionControlUpstreamNodeID";
            this.fieldDefinitionControlUpstreamNodeID.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUpstreamNodeID.StandardCheckBox = false;
            this.fieldDefinitionControlUpstreamNodeID.SupportsTooltips = false;
            this.fieldDefinitionControlUpstreamNodeID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUpstreamNodeID.UseDropdownButton = false;
            this.fieldDefinitionControlUpstreamNodeID.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDownstreamNodeID
            // 
            this.fieldDefinitionControlDownstreamNodeID.FieldDefinition = null;
            this.fieldDefinitionControlDownstreamNodeID.FieldDefinitionName = null;
            this.fieldDefinitionControlDownstreamNodeID.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDownstreamNodeID, "fieldDefinitionControlDownstreamNodeID");
            this.fieldDefinitionControlDownstreamNodeID.Name = "fieldDefinitionControlDownstreamNodeID";
            this.fieldDefinitionControlDownstreamNodeID.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDownstreamNodeID.StandardCheckBox = false;
            this.fieldDefinitionControlDownstreamNodeID.SupportsTooltips = false;
            this.fieldDefinitionControlDownstreamNodeID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDownstreamNodeID.UseDropdownButton = false;
            this.fieldDefinitionControlDownstreamNodeID.UseExtraEditButton2 = false;
            // 
            // groupBoxScenarioAlternative
            // 
            this.groupBoxScenarioAlternative.Controls.Add(this.fieldDefinitionControlNewScenarioLabel);
            this.groupBoxScenarioAlternative.Controls.Add(this.fieldDefinitionControlNewAlternativeLabel);
            this.groupBoxScenarioAlternative.Controls.Add(this.fieldDefinitionControlOverrideAlternativeLabel);
            this.groupBoxScenarioAlternative.Controls.Add(this.fieldDefinitionControlParentScenarioID);
            this.groupBoxScenarioAlternative.Controls.Add(this.fieldDefinitionControlCreateNewScenario);
            this.groupBoxScenarioAlternative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxScenarioAlternative, "groupBoxScenarioAlternative");
            this.groupBoxScenarioAlternative.Name = "groupBoxScenarioAlternative";
            this.groupBoxScenarioAlternative.TabStop = false;
            // 
            // fieldDefinitionControlNewScenarioLabel
            // 
            this.fieldDefinitionControlNewScenarioLabel.FieldDefinition = null;
            this.fieldDefinitionControlNewScenarioLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlNewScenarioLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNewScenarioLabel, "fieldDefinitionControlNewScenarioLabel");
            this.fieldDefinitionControlNewScenarioLabel.Name = "fieldDefinitionControlNewScenarioLabel";
            this.fieldDefinitionControlNewScenarioLabel.ReadOnlyDelegate = null;
            this.fieldDefinitionControlNewScenarioLabel.SupportsTooltips = false;
            this.fieldDefinitionControlNewScenarioLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNewScenarioLabel.UseDropdownButton = false;
            this.fieldDefinitionControlNewScenarioLabel.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNewAlternativeLabel
            // 
            this.fieldDefinitionControlNewAlternativeLabel.FieldDefinition = null;
            this.fieldDefinitionControlNewAlternativeLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlNewAlternativeLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNewAlternativeLabel, "fieldDefinitionControlNewAlternativeLabel");
            this.fieldDefinitionControlNewAlternativeLabel.Name = "fieldDefinitionControlNewAlternativeLabel";
            this.fieldDefinitionControlNewAlternativeLabel.ReadOnlyDelegate = null;
            this.fieldDefinitionControlNewAlternativeLabel.StandardCheckBox = false;
            this.fieldDefinitionControlNewAlternativeLabel.SupportsTooltips = false;
            this.fieldDefinitionControlNewAlternativeLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNewAlternativeLabel.UseDropdownButton = false;
            this.fieldDefinitionControlNewAlternativeLabel.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlOverrideAlternativeLabel
            // 
            this.fieldDefinitionControlOverrideAlternativeLabel.FieldDefinition = null;
            this.fieldDefinitionControlOverrideAlternativeLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlOverrideAlternativeLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlOverrideAlternativeLabel, "fieldDefinitionControlOverrideAlternativeLabel");
            this.fieldDefinitionControlOverrideAlternativeLabel.Name = "fieldDefinitionControlOverrideAlternativeLabel";
            this.fieldDefinitionControlOverrideAlternativeLabel.ReadOnlyDelegate = null;
            this.fieldDefinitionControlOverrideAlternativeLabel.SupportsTooltips = false;
            this.fieldDefinitionControlOverrideAlternativeLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlOverrideAlternativeLabel.UseDropdownButton = false;
            this.fieldDefinitionControlOverrideAlternativeLabel.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlParentScenarioID
            // 
            this.fieldDefinitionControlParentScenarioID.FieldDefinition = null;
            this.fieldDefinitionControlParentScenarioID.FieldDefinitionName = null;
            this.fieldDefinitionControlParentScenarioID.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlParentScenarioID, "fieldDefinitionControlParentScenarioID");
            this.fieldDefinitionControlParentScenarioID.Name = "fieldDefinitionControlParentScenarioID";
            this.fieldDefinitionControlParentScenarioID.ReadOnlyDelegate = null;
            this.fieldDefinitionControlParentScenarioID.StandardCheckBox = false;
            this.fieldDefinitionControlParentScenarioID.SupportsTooltips = false;
            this.fieldDefinitionControlParentScenarioID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlParentScenarioID.UseDropdownButton = false;
            this.fieldDefinitionControlParentScenarioID.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCreateNewScenario
            // 
            this.fieldDefinitionControlCreateNewScenario.FieldDefinition = null;
            this.fieldDefinitionControlCreateNewScenario.FieldDefinitionName = null;
            this.fieldDefinitionControlCreateNewScenario.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCreateNewScenario, "fieldDefinitionControlCreateNewScenario");
            this.fieldDefinitionControlCreateNewScenario.Name = "fieldDefinitionControlCreateNewScenario";
            this.fieldDefinitionControlCreateNewScenario.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCreateNewScenario.SupportsTooltips = false;
            this.fieldDefinitionControlCreateNewScenario.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCreateNewScenario.UseDropdownButton = false;
            this.fieldDefinitionControlCreateNewScenario.UseExtraEditButton2 = false;
            // 
            // groupBoxPathSettings
            // 
            this.groupBoxPathSettings.Controls.Add(this.fieldDefinitionControlOverwritePipeProperties);
            this.groupBoxPathSettings.Controls.Add(this.fieldDefinitionControlInterpolateInvert);
            this.groupBoxPathSettings.Controls.Add(this.fieldDefinitionControlInterpolateGround);
            resources.ApplyResources(this.groupBoxPathSettings, "groupBoxPathSettings");
            this.groupBoxPathSettings.Name = "groupBoxPathSettings";
            this.groupBoxPathSettings.TabStop = false;
            // 
            // fieldDefinitionControlOverwritePipeProperties
            // 
            this.fieldDefinitionControlOverwritePipeProperties.FieldDefinition = null;
            this.fieldDefinitionControlOverwritePipeProperties.FieldDefinitionName = null;
            this.fieldDefinitionControlOverwritePipeProperties.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlOverwritePipeProperties, "fieldDefinitionControlOverwritePipeProperties");
            this.fieldDefinitionControlOverwritePipeProperties.Name = "fieldDefinitionControlOverwritePipeProperties";
            this.fieldDefinitionControlOverwritePipeProperties.ReadOnlyDelegate = null;
            this.fieldDefinitionControlOverwritePipeProperties.SupportsTooltips = false;
            this.fieldDefinitionControlOverwritePipeProperties.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlOverwritePipeProperties.UseDropdownButton = false;
            this.fieldDefinitionControlOverwritePipeProperties.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlInterpolateInvert
            // 
            this.fieldDefinitionControlInterpolateInvert.FieldDefinition = null;
            this.fieldDefinitionControlInterpolateInvert.FieldDefinitionName = null;
            this.fieldDefinitionControlInterpolateInvert.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInterpolateInvert, "fieldDefinitionControlInterpolateInvert");
            this.fieldDefinitionControlInterpolateInvert.Name = "fieldDefinitionControlInterpolateInvert";
            this.fieldDefinitionControlInterpolateInvert.ReadOnlyDelegate = null;
            this.fieldDefinitionControlInterpolateInvert.SupportsTooltips = false;
            this.fieldDefinitionControlInterpolateInvert.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInterpolateInvert.UseDropdownButton = false;
            this.fieldDefinitionControlInterpolateInvert.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlInterpolateGround
            // 
            this.fieldDefinitionControlInterpolateGround.FieldDefinition = null;
            this.fieldDefinitionControlInterpolateGround.FieldDefinitionName = null;
            this.fieldDefinitionControlInterpolateGround.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInterpolateGround, "fieldDefinitionControlInterpolateGround");
            this.fieldDefinitionControlInterpolateGround.Name = "fieldDefinitionControlInterpolateGround";
            this.fieldDefinitionControlInterpolateGround.ReadOnlyDelegate = null;
            this.fieldDefinitionControlInterpolateGround.SupportsTooltips = false;
            this.fieldDefinitionControlInterpolateGround.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInterpolateGround.UseDropdownButton = false;
            this.fieldDefinitionControlInterpolateGround.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNumberOfManholes
            // 
            this.fieldDefinitionControlNumberOfManholes.FieldDefinition = null;
            this.fieldDefinitionControlNumberOfManholes.FieldDefinitionName = null;
            this.fieldDefinitionControlNumberOfManholes.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNumberOfManholes, "fieldDefinitionControlNumberOfManholes");
            this.fieldDefinitionControlNumberOfManholes.Name = "fieldDefinitionControlNumberOfManholes";
            this.fieldDefinitionControlNumberOfManholes.ReadOnlyDelegate = null;
            this.fieldDefinitionControlNumberOfManholes.StandardCheckBox = false;
            this.fieldDefinitionControlNumberOfManholes.SupportsTooltips = false;
            this.fieldDefinitionControlNumberOfManholes.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNumberOfManholes.UseDropdownButton = false;
            this.fieldDefinitionControlNumberOfManholes.UseExtraEditButton2 = false;
            // 
            // buttonInterpolate
            // 
            resources.ApplyResources(this.buttonInterpolate, "buttonInterpolate");
            this.buttonInterpolate.Name = "buttonInterpolate";
            this.buttonInterpolate.UseVisualStyleBackColor = true;
            this.buttonInterpolate.Click += new System.EventHandler(this.buttonInterpolate_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // groupBoxNewPathSettings
            // 
            this.groupBoxNewPathSettings.Controls.Add(this.fieldDefinitionControlNumberOfManholes);
            resources.ApplyResources(this.groupBoxNewPathSettings, "groupBoxNewPathSettings");
            this.groupBoxNewPathSettings.Name = "groupBoxNewPathSettings";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxNewPathSettings, ((bool)(resources.GetObject("groupBoxNewPathSettings.ShowHelp"))));
            this.groupBoxNewPathSettings.TabStop = false;
            // 
            // InterpolationToolEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxNewPathSettings);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonInterpolate);
            this.Controls.Add(this.groupBoxScenarioAlternative);
            this.Controls.Add(this.fieldDefinitionControlDownstreamNodeID);
            this.Controls.Add(this.fieldDefinitionControlUpstreamNodeID);
            this.Controls.Add(this.groupBoxLayoutSettings);
            this.Controls.Add(this.groupBoxPathSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InterpolationToolEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBoxLayoutSettings.ResumeLayout(false);
            this.groupBoxScenarioAlternative.ResumeLayout(false);
            this.groupBoxPathSettings.ResumeLayout(false);
            this.groupBoxNewPathSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLayoutType;
        private System.Windows.Forms.GroupBox groupBoxLayoutSettings;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUpstreamNodeID;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDownstreamNodeID;
        private System.Windows.Forms.GroupBox groupBoxScenarioAlternative;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNewAlternativeLabel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlOverrideAlternativeLabel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlParentScenarioID;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCreateNewScenario;
        private System.Windows.Forms.GroupBox groupBoxPathSettings;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumberOfManholes;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlOverwritePipeProperties;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInterpolateInvert;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInterpolateGround;
        private System.Windows.Forms.Button buttonInterpolate;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNewScenarioLabel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDownstreamPipeID;
        private System.Windows.Forms.GroupBox groupBoxNewPathSettings;
    }
}
