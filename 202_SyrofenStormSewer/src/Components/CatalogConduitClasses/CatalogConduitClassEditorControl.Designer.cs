namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    partial class CatalogConduitClassEditorControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogConduitClassEditorControl));
            this.groupBoxRoughnessFlow = new System.Windows.Forms.GroupBox();
            this.toolStripRoughnessFlow = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonRoughnessFlowNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRoughnessFlowDelete = new System.Windows.Forms.ToolStripButton();
            this.collectionFieldDefinitionControlRoughnessFlow = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.groupBoxAvailability = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlAvailableForDesign = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxCrossSectionShape = new System.Windows.Forms.GroupBox();
            this.groupBoxSizes = new System.Windows.Forms.GroupBox();
            this.collectionFieldDefinitionControlSizes = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionEditorToolbar = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.fieldDefinitionControlConduitShape2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlConduitShape = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.irregularChannelEditorUserControl = new Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl();
            this.groupBoxRoughnessFrictionType = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRoughnessType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxRoughnessDepthCurve = new System.Windows.Forms.GroupBox();
            this.collectionFieldDefinitionControlRoughnessDepth = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripRoughnessDepth = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonRoughnessDepthNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRoughnessDepthDelete = new System.Windows.Forms.ToolStripButton();
            this.groupBoxRoughness = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlMaterial = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHazenWilliamsC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDarcyWeisbachE = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlKuttersN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlManningsN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxRoughnessFlow.SuspendLayout();
            this.toolStripRoughnessFlow.SuspendLayout();
            this.groupBoxAvailability.SuspendLayout();
            this.groupBoxCrossSectionShape.SuspendLayout();
            this.groupBoxSizes.SuspendLayout();
            this.groupBoxRoughnessFrictionType.SuspendLayout();
            this.groupBoxRoughnessDepthCurve.SuspendLayout();
            this.toolStripRoughnessDepth.SuspendLayout();
            this.groupBoxRoughness.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRoughnessFlow
            // 
            resources.ApplyResources(this.groupBoxRoughnessFlow, "groupBoxRoughnessFlow");
            this.groupBoxRoughnessFlow.Controls.Add(this.toolStripRoughnessFlow);
            this.groupBoxRoughnessFlow.Controls.Add(this.collectionFieldDefinitionControlRoughnessFlow);
            this.groupBoxRoughnessFlow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxRoughnessFlow.Name = "groupBoxRoughnessFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughnessFlow, ((bool)(resources.GetObject("groupBoxRoughnessFlow.ShowHelp"))));
            this.groupBoxRoughnessFlow.TabStop = false;
            // 
            // toolStripRoughnessFlow
            // 
            this.toolStripRoughnessFlow.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRoughnessFlow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRoughnessFlowNew,
            this.toolStripButtonRoughnessFlowDelete});
            resources.ApplyResources(this.toolStripRoughnessFlow, "toolStripRoughnessFlow");
            this.toolStripRoughnessFlow.Name = "toolStripRoughnessFlow";
            this.toolStripRoughnessFlow.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripRoughnessFlow, ((bool)(resources.GetObject("toolStripRoughnessFlow.ShowHelp"))));
            // 
            // toolStripButtonRoughnessFlowNew
            // 
            this.toolStripButtonRoughnessFlowNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessFlowNew, "toolStripButtonRoughnessFlowNew");
            this.toolStripButtonRoughnessFlowNew.Name = "toolStripButtonRoughnessFlowNew";
            this.toolStripButtonRoughnessFlowNew.Tag = "New";
            // 
            // toolStripButtonRoughnessFlowDelete
            // 
            this.toolStripButtonRoughnessFlowDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessFlowDelete, "toolStripButtonRoughnessFlowDelete");
            this.toolStripButtonRoughnessFlowDelete.Name = "toolStripButtonRoughnessFlowDelete";
            this.toolStripButtonRoughnessFlowDelete.Tag = "Delete";
            // 
            // collectionFieldDefinitionControlRoughnessFlow
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlRoughnessFlow, "collectionFieldDefinitionControlRoughnessFlow");
            this.collectionFieldDefinitionControlRoughnessFlow.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlRoughnessFlow.Name = "collectionFieldDefinitionControlRoughnessFlow";
            this.collectionFieldDefinitionControlRoughnessFlow.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlRoughnessFlow, ((bool)(resources.GetObject("collectionFieldDefinitionControlRoughnessFlow.ShowHelp"))));
            // 
            // groupBoxAvailability
            // 
            resources.ApplyResources(this.groupBoxAvailability, "groupBoxAvailability");
            this.groupBoxAvailability.Controls.Add(this.fieldDefinitionControlAvailableForDesign);
            this.groupBoxAvailability.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxAvailability.Name = "groupBoxAvailability";
            this.groupBoxAvailability.TabStop = false;
            // 
            // fieldDefinitionControlAvailableForDesign
            // 
            this.fieldDefinitionControlAvailableForDesign.FieldDefinition = null;
            this.fieldDefinitionControlAvailableForDesign.FieldDefinitionName = null;
            this.fieldDefinitionControlAvailableForDesign.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlAvailableForDesign, "fieldDefinitionControlAvailableForDesign");
            this.fieldDefinitionControlAvailableForDesign.Name = "fieldDefinitionControlAvailableForDesign";
            this.fieldDefinitionControlAvailableForDesign.ReadOnlyDelegate = null;
            this.fieldDefinitionControlAvailableForDesign.SupportsTooltips = false;
            this.fieldDefinitionControlAvailableForDesign.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlAvailableForDesign.UseDropdownButton = false;
            this.fieldDefinitionControlAvailableForDesign.UseExtraEditButton2 = false;
            // 
            // groupBoxCrossSectionShape
            // 
            resources.ApplyResources(this.groupBoxCrossSectionShape, "groupBoxCrossSectionShape");
            this.groupBoxCrossSectionShape.Controls.Add(this.groupBoxSizes);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape2);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape);
            this.groupBoxCrossSectionShape.Controls.Add(this.irregularChannelEditorUserControl);
            this.groupBoxCrossSectionShape.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxCrossSectionShape.Name = "groupBoxCrossSectionShape";
            this.groupBoxCrossSectionShape.TabStop = false;
            // 
            // groupBoxSizes
            // 
            resources.ApplyResources(this.groupBoxSizes, "groupBoxSizes");
            this.groupBoxSizes.Controls.Add(this.collectionFieldDefinitionControlSizes);
            this.groupBoxSizes.Controls.Add(this.collectionEditorToolbar);
            this.groupBoxSizes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxSizes.Name = "groupBoxSizes";
            this.groupBoxSizes.TabStop = false;
            // 
            // collectionFieldDefinitionControlSizes
            // 
            this.collectionFieldDefinitionControlSizes.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlSizes, "collectionFieldDefinitionControlSizes");
            this.collectionFieldDefinitionControlSizes.Name = "collectionFieldDefinitionControlSizes";
            this.collectionFieldDefinitionControlSizes.NoCollectionDisplayText = "<No Collection>";
            // 
            // collectionEditorToolbar
            // 
            this.collectionEditorToolbar.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionEditorToolbar, "collectionEditorToolbar");
            this.collectionEditorToolbar.SyrofenContainerControlModel = null;
            this.collectionEditorToolbar.IsGraphable = false;
            this.collectionEditorToolbar.IsReportable = false;
            this.collectionEditorToolbar.IsTablable = false;
            this.collectionEditorToolbar.Name = "collectionEditorToolbar";
            this.collectionEditorToolbar.DeleteClicked += new System.EventHandler(this.collectionEditorToolbar_DeleteClicked);
            // 
            // fieldDefinitionControlConduitShape2
            // 
            this.fieldDefinitionControlConduitShape2.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlConduitShape2.FieldDefinition = null;
            this.fieldDefinitionControlConduitShape2.FieldDefinitionName = null;
            this.fieldDefinitionControlConduitShape2.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlConduitShape2, "fieldDefinitionControlConduitShape2");
            this.fieldDefinitionControlConduitShape2.Name = "fieldDefinitionControlConduitShape2";
            this.fieldDefinitionControlConduitShape2.ReadOnlyDelegate = null;
            this.fieldDefinitionControlConduitShape2.SupportsTooltips = false;
            this.fieldDefinitionControlConduitShape2.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConduitShape2.UseDropdownButton = false;
            this.fieldDefinitionControlConduitShape2.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlConduitShape
            // 
            this.fieldDefinitionControlConduitShape.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlConduitShape.FieldDefinition = null;
            this.fieldDefinitionControlConduitShape.FieldDefinitionName = null;
            this.fieldDefinitionControlConduitShape.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlConduitShape, "fieldDefinitionControlConduitShape");
            this.fieldDefinitionControlConduitShape.Name = "fieldDefinitionControlConduitShape";
            this.fieldDefinitionControlConduitShape.ReadOnlyDelegate = null;
            this.fieldDefinitionControlConduitShape.SupportsTooltips = false;
            this.fieldDefinitionControlConduitShape.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConduitShape.UseDropdownButton = false;
            this.fieldDefinitionControlConduitShape.UseExtraEditButton2 = false;
            this.fieldDefinitionControlConduitShape.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlConduitShape_ComboSelectionCommitted);
            // 
            // irregularChannelEditorUserControl
            // 
            resources.ApplyResources(this.irregularChannelEditorUserControl, "irregularChannelEditorUserControl");
            this.irregularChannelEditorUserControl.SyrofenContainerControlModel = null;
            this.irregularChannelEditorUserControl.Name = "irregularChannelEditorUserControl";
            // 
            // groupBoxRoughnessFrictionType
            // 
            resources.ApplyResources(this.groupBoxRoughnessFrictionType, "groupBoxRoughnessFrictionType");
            this.groupBoxRoughnessFrictionType.Controls.Add(this.fieldDefinitionControlFrictionMethod);
            this.groupBoxRoughnessFrictionType.Controls.Add(this.fieldDefinitionControlRoughnessType);
            this.groupBoxRoughnessFrictionType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxRoughnessFrictionType.Name = "groupBoxRoughnessFrictionType";
            this.groupBoxRoughnessFrictionType.TabStop = false;
            // 
            // fieldDefinitionControlFrictionMethod
            // 
            this.fieldDefinitionControlFrictionMethod.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlFrictionMethod.FieldDefinition = null;
            this.fieldDefinitionControlFrictionMethod.FieldDefinitionName = null;
            resources.ApplyResources(this.fieldDefinitionControlFrictionMethod, "fieldDefinitionControlFrictionMethod");
            this.fieldDefinitionControlFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFrictionMethod.Name = "fieldDefinitionControlFrictionMethod";
            this.fieldDefinitionControlFrictionMethod.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFrictionMethod.SupportsTooltips = false;
            this.fieldDefinitionControlFrictionMethod.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFrictionMethod.UseDropdownButton = false;
            this.fieldDefinitionControlFrictionMethod.UseExtraEditButton2 = false;
            this.fieldDefinitionControlFrictionMethod.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlFrictionMethod_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlRoughnessType
            // 
            this.fieldDefinitionControlRoughnessType.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlRoughnessType.FieldDefinition = null;
            this.fieldDefinitionControlRoughnessType.FieldDefinitionName = null;
            resources.ApplyResources(this.fieldDefinitionControlRoughnessType, "fieldDefinitionControlRoughnessType");
            this.fieldDefinitionControlRoughnessType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRoughnessType.Name = "fieldDefinitionControlRoughnessType";
            this.fieldDefinitionControlRoughnessType.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRoughnessType.SupportsTooltips = false;
            this.fieldDefinitionControlRoughnessType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRoughnessType.UseDropdownButton = false;
            this.fieldDefinitionControlRoughnessType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlRoughnessType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlRoughnessType_ComboSelectionCommitted);
            // 
            // groupBoxRoughnessDepthCurve
            // 
            resources.ApplyResources(this.groupBoxRoughnessDepthCurve, "groupBoxRoughnessDepthCurve");
            this.groupBoxRoughnessDepthCurve.Controls.Add(this.collectionFieldDefinitionControlRoughnessDepth);
            this.groupBoxRoughnessDepthCurve.Controls.Add(this.toolStripRoughnessDepth);
            this.groupBoxRoughnessDepthCurve.Name = "groupBoxRoughnessDepthCurve";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughnessDepthCurve, ((bool)(resources.GetObject("groupBoxRoughnessDepthCurve.ShowHelp"))));
            this.groupBoxRoughnessDepthCurve.TabStop = false;
            // 
            // collectionFieldDefinitionControlRoughnessDepth
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlRoughnessDepth, "collectionFieldDefinitionControlRoughnessDepth");
            this.collectionFieldDefinitionControlRoughnessDepth.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlRoughnessDepth.Name = "collectionFieldDefinitionControlRoughnessDepth";
            this.collectionFieldDefinitionControlRoughnessDepth.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlRoughnessDepth, ((bool)(resources.GetObject("collectionFieldDefinitionControlRoughnessDepth.ShowHelp"))));
            // 
            // toolStripRoughnessDepth
            // 
            this.toolStripRoughnessDepth.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRoughnessDepth.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRoughnessDepthNew,
            this.toolStripButtonRoughnessDepthDelete});
            resources.ApplyResources(this.toolStripRoughnessDepth, "toolStripRoughnessDepth");
            this.toolStripRoughnessDepth.Name = "toolStripRoughnessDepth";
            this.toolStripRoughnessDepth.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripRoughnessDepth, ((bool)(resources.GetObject("toolStripRoughnessDepth.ShowHelp"))));
            // 
            // toolStripButtonRoughnessDepthNew
            // 
            this.toolStripButtonRoughnessDepthNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessDepthNew, "toolStripButtonRoughnessDepthNew");
            this.toolStripButtonRoughnessDepthNew.Name = "toolStripButtonRoughnessDepthNew";
            this.toolStripButtonRoughnessDepthNew.Tag = "New";
            // 
            // toolStripButtonRoughnessDepthDelete
            // 
            this.toolStripButtonRoughnessDepthDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessDepthDelete, "toolStripButtonRoughnessDepthDelete");
            this.toolStripButtonRoughnessDepthDelete.Name = "toolStripButtonRoughnessDepthDelete";
            this.toolStripButtonRoughnessDepthDelete.Tag = "Delete";
            // 
            // groupBoxRoughness
            // 
            resources.ApplyResources(this.groupBoxRoughness, "groupBoxRoughness");
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlMaterial);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlHazenWilliamsC);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlDarcyWeisbachE);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlKuttersN);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlManningsN);
            this.groupBoxRoughness.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxRoughness.Name = "groupBoxRoughness";
            this.groupBoxRoughness.TabStop = false;
            // 
            // fieldDefinitionControlMaterial
            // 
            this.fieldDefinitionControlMaterial.FieldDefinition = null;
            this.fieldDefinitionControlMaterial.FieldDefinitionName = null;
            resources.ApplyResources(this.fieldDefinitionControlMaterial, "fieldDefinitionControlMaterial");
            this.fieldDefinitionControlMaterial.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMaterial.Name = "fieldDefinitionControlMaterial";
            this.fieldDefinitionControlMaterial.ReadOnlyDelegate = null;
            this.fieldDefinitionControlMaterial.SupportsTooltips = false;
            this.fieldDefinitionControlMaterial.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaterial.UseDropdownButton = false;
            this.fieldDefinitionControlMaterial.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlHazenWilliamsC
            // 
            this.fieldDefinitionControlHazenWilliamsC.FieldDefinition = null;
            this.fieldDefinitionControlHazenWilliamsC.FieldDefinitionName = null;
            this.fieldDefinitionControlHazenWilliamsC.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHazenWilliamsC, "fieldDefinitionControlHazenWilliamsC");
            this.fieldDefinitionControlHazenWilliamsC.Name = "fieldDefinitionControlHazenWilliamsC";
            this.fieldDefinitionControlHazenWilliamsC.ReadOnlyDelegate = null;
            this.fieldDefinitionControlHazenWilliamsC.SupportsTooltips = false;
            this.fieldDefinitionControlHazenWilliamsC.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHazenWilliamsC.UseDropdownButton = false;
            this.fieldDefinitionControlHazenWilliamsC.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDarcyWeisbachE
            // 
            this.fieldDefinitionControlDarcyWeisbachE.FieldDefinition = null;
            this.fieldDefinitionControlDarcyWeisbachE.FieldDefinitionName = null;
            this.fieldDefinitionControlDarcyWeisbachE.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDarcyWeisbachE, "fieldDefinitionControlDarcyWeisbachE");
            this.fieldDefinitionControlDarcyWeisbachE.Name = "fieldDefinitionControlDarcyWeisbachE";
            this.fieldDefinitionControlDarcyWeisbachE.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDarcyWeisbachE.SupportsTooltips = false;
            this.fieldDefinitionControlDarcyWeisbachE.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDarcyWeisbachE.UseDropdownButton = false;
            this.fieldDefinitionControlDarcyWeisbachE.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlKuttersN
            // 
            this.fieldDefinitionControlKuttersN.FieldDefinition = null;
            this.fieldDefinitionControlKuttersN.FieldDefinitionName = null;
            this.fieldDefinitionControlKuttersN.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlKuttersN, "fieldDefinitionControlKuttersN");
            this.fieldDefinitionControlKuttersN.Name = "fieldDefinitionControlKuttersN";
            this.fieldDefinitionControlKuttersN.ReadOnlyDelegate = null;
            this.fieldDefinitionControlKuttersN.SupportsTooltips = false;
            this.fieldDefinitionControlKuttersN.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlKuttersN.UseDropdownButton = false;
            this.fieldDefinitionControlKuttersN.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlManningsN
            // 
            this.fieldDefinitionControlManningsN.FieldDefinition = null;
            this.fieldDefinitionControlManningsN.FieldDefinitionName = null;
            this.fieldDefinitionControlManningsN.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlManningsN, "fieldDefinitionControlManningsN");
            this.fieldDefinitionControlManningsN.Name = "fieldDefinitionControlManningsN";
            this.fieldDefinitionControlManningsN.ReadOnlyDelegate = null;
            this.fieldDefinitionControlManningsN.SupportsTooltips = false;
            this.fieldDefinitionControlManningsN.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlManningsN.UseDropdownButton = false;
            this.fieldDefinitionControlManningsN.UseExtraEditButton2 = false;
            // 
            // CatalogConduitClassEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBoxAvailability);
            this.Controls.Add(this.groupBoxCrossSectionShape);
            this.Controls.Add(this.groupBoxRoughnessFrictionType);
            this.Controls.Add(this.groupBoxRoughness);
            this.Controls.Add(this.groupBoxRoughnessDepthCurve);
            this.Controls.Add(this.groupBoxRoughnessFlow);
            this.Name = "CatalogConduitClassEditorControl";
            this.groupBoxRoughnessFlow.ResumeLayout(false);
            this.groupBoxRoughnessFlow.PerformLayout();
            this.toolStripRoughnessFlow.ResumeLayout(false);
            this.toolStripRoughnessFlow.PerformLayout();
            this.groupBoxAvailability.ResumeLayout(false);
            this.groupBoxCrossSectionShape.ResumeLayout(false);
            this.groupBoxSizes.ResumeLayout(false);
            this.groupBoxRoughnessFrictionType.ResumeLayout(false);
            this.groupBoxRoughnessDepthCurve.ResumeLayout(false);
            this.groupBoxRoughnessDepthCurve.PerformLayout();
            this.toolStripRoughnessDepth.ResumeLayout(false);
            this.toolStripRoughnessDepth.PerformLayout();
            this.groupBoxRoughness.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBoxRoughnessFlow;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripRoughnessFlow;
        private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessFlowNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessFlowDelete;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlRoughnessFlow;
        private System.Windows.Forms.GroupBox groupBoxAvailability;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAvailableForDesign;
        private System.Windows.Forms.GroupBox groupBoxCrossSectionShape;
        private Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl irregularChannelEditorUserControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape2;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape;
        private System.Windows.Forms.GroupBox groupBoxRoughnessFrictionType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFrictionMethod;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRoughnessType;
        private System.Windows.Forms.GroupBox groupBoxRoughnessDepthCurve;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlRoughnessDepth;
        private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbar;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripRoughnessDepth;
        private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessDepthNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessDepthDelete;
        private System.Windows.Forms.GroupBox groupBoxRoughness;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaterial;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHazenWilliamsC;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDarcyWeisbachE;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlKuttersN;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManningsN;
        private System.Windows.Forms.GroupBox groupBoxSizes;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSizes;
    }
}
