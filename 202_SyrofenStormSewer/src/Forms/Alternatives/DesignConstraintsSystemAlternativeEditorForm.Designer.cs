using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.Alternatives
{
#region - DesignConstraintsAlternativeEditorForm Class -

/// <summary>
/// <see cref="DesignConstraintsSystemAlternativeEditorForm"/> is used to make changes to a system alternative component.
/// </summary>
public class DesignConstraintsSystemAlternativeEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenModelessForm
{
	#region - Designer Variables -

		private System.Windows.Forms.GroupBox groupBoxGravityPipe;
		private System.Windows.Forms.Button buttonReport;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TabControl tabControlDesignConstraints;
		private System.Windows.Forms.TabPage tabPageGravityPipe;
		private System.Windows.Forms.TabPage tabPageGravityNode;
		private System.Windows.Forms.TabPage tabPageInlet;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridGravityPipes;
		private System.Windows.Forms.TabControl tabControlDefaultConstraints;
		private System.Windows.Forms.TabPage tabPageVelocityConstraint;
		private System.Windows.Forms.TabPage tabPageCoverConstraint;
		private System.Windows.Forms.TabPage tabPageSlopeConstraint;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVelocityConstraintType;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoverConstraintType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSlopeConstraintType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsPartFullDesign;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPercentageFull;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximumNumberOfBarrels;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsAllowMultipleBarrels;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximumRise;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsLimitSectionSize;
		private System.Windows.Forms.TabControl tabControlExtendedDesign;
		private System.Windows.Forms.TabPage tabPagePartFullDesign;
		private System.Windows.Forms.TabPage tabPageMultipleBarrels;
		private System.Windows.Forms.TabPage tabPageSectionSize;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPartFullDesignType;
		private System.Windows.Forms.GroupBox groupBoxGravityPipeDefaultConstraints;
		private System.Windows.Forms.GroupBox groupBoxGravityPipeExtendedDesign;
		private System.Windows.Forms.GroupBox groupBoxNodeDesignConstraints;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodePipeMatching;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeMatchingOffset;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeAllowDropStructure;
		private System.Windows.Forms.GroupBox groupBoxGravityStructure;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlGravityStructure;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMaxDepthInSag;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMaxSpreadInSag;
		private System.Windows.Forms.GroupBox groupBoxInletDefaultOnGradeDesignConstraints;
		private System.Windows.Forms.GroupBox groupBoxInlet;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlInlet;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMinEfficiencyOnGrade;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlCover;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlSlope;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlPartFullDesign;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarVelocity;
		private System.Windows.Forms.Panel panelVelocity;
		private System.Windows.Forms.Panel panelCover;
		private System.Windows.Forms.Panel panelSlope;
		private System.Windows.Forms.Panel panelPartFull;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarCover;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarSlope;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarPartFull;
		private System.Windows.Forms.Panel panelGravityPipeTop;
		private System.Windows.Forms.Splitter splitterHorizontal;
		private System.Windows.Forms.Panel panelGravityPipeBottom;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeUseDropStructureToMinimizeCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinimumDropDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActiveTerrainLabel;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUseVariableCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMeasureCoverType;
		private System.Windows.Forms.Button buttonBeSearch;
		private System.Windows.Forms.TabPage tabPageTractiveStress;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTractiveStress;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIncludeTractiveStress;
		private System.ComponentModel.Container components;

	#endregion

	#region - Constructor -

		public DesignConstraintsSystemAlternativeEditorForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();

            if(!DesignConstraintsFormModel.SupportsInlet())
            {
                this.tabControlDesignConstraints.TabPages.RemoveAt(2);
            }

            if (!DesignConstraintsFormModel.SupportsTractiveStress())
            {
                int index = this.tabControlDefaultConstraints.TabCount - 1;
                this.tabControlDefaultConstraints.TabPages.RemoveAt(index);
            }

			this.tabControlDesignConstraints.SelectedIndex = 0;
			this.tabControlDefaultConstraints.SelectedIndex = 0;
		}

	#endregion

	#region - Protected Methods -

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

	#endregion

		#region - Windows Form Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignConstraintsSystemAlternativeEditorForm));
            this.groupBoxGravityPipeDefaultConstraints = new System.Windows.Forms.GroupBox();
            this.tabControlDefaultConstraints = new System.Windows.Forms.TabControl();
            this.tabPageVelocityConstraint = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaxVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlVelocityConstraintType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelVelocity = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlVelocity = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarVelocity = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.tabPageCoverConstraint = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlActiveTerrainLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUseVariableCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMeasureCoverType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoverConstraintType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMaxCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelCover = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlCover = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarCover = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.tabPageSlopeConstraint = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaxSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSlopeConstraintType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelSlope = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlSlope = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarSlope = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.tabPageTractiveStress = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlTractiveStress = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIncludeTractiveStress = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxGravityPipeExtendedDesign = new System.Windows.Forms.GroupBox();
            this.tabControlExtendedDesign = new System.Windows.Forms.TabControl();
            this.tabPagePartFullDesign = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlPartFullDesignType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPercentageFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsPartFullDesign = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelPartFull = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlPartFullDesign = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarPartFull = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.tabPageMultipleBarrels = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaximumNumberOfBarrels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsAllowMultipleBarrels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageSectionSize = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaximumRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsLimitSectionSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlDesignConstraints = new System.Windows.Forms.TabControl();
            this.tabPageGravityPipe = new System.Windows.Forms.TabPage();
            this.panelGravityPipeBottom = new System.Windows.Forms.Panel();
            this.groupBoxGravityPipe = new System.Windows.Forms.GroupBox();
            this.flexGridGravityPipes = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.splitterHorizontal = new System.Windows.Forms.Splitter();
            this.panelGravityPipeTop = new System.Windows.Forms.Panel();
            this.tabPageGravityNode = new System.Windows.Forms.TabPage();
            this.groupBoxGravityStructure = new System.Windows.Forms.GroupBox();
            this.flexGridControlGravityStructure = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.groupBoxNodeDesignConstraints = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlMinimumDropDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeAllowDropStructure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeMatchingOffset = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodePipeMatching = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageInlet = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlInletMaxDepthInSag = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxInlet = new System.Windows.Forms.GroupBox();
            this.flexGridControlInlet = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fieldDefinitionControlInletMaxSpreadInSag = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxInletDefaultOnGradeDesignConstraints = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlInletMinEfficiencyOnGrade = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonReport = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonBeSearch = new System.Windows.Forms.Button();
            this.panelTopLevelClientArea.SuspendLayout();
            this.groupBoxGravityPipeDefaultConstraints.SuspendLayout();
            this.tabControlDefaultConstraints.SuspendLayout();
            this.tabPageVelocityConstraint.SuspendLayout();
            this.panelVelocity.SuspendLayout();
            this.tabPageCoverConstraint.SuspendLayout();
            this.panelCover.SuspendLayout();
            this.tabPageSlopeConstraint.SuspendLayout();
            this.panelSlope.SuspendLayout();
            this.tabPageTractiveStress.SuspendLayout();
            this.groupBoxGravityPipeExtendedDesign.SuspendLayout();
            this.tabControlExtendedDesign.SuspendLayout();
            this.tabPagePartFullDesign.SuspendLayout();
            this.panelPartFull.SuspendLayout();
            this.tabPageMultipleBarrels.SuspendLayout();
            this.tabPageSectionSize.SuspendLayout();
            this.tabControlDesignConstraints.SuspendLayout();
            this.tabPageGravityPipe.SuspendLayout();
            this.panelGravityPipeBottom.SuspendLayout();
            this.groupBoxGravityPipe.SuspendLayout();
            this.panelGravityPipeTop.SuspendLayout();
            this.tabPageGravityNode.SuspendLayout();
            this.groupBoxGravityStructure.SuspendLayout();
            this.groupBoxNodeDesignConstraints.SuspendLayout();
            this.tabPageInlet.SuspendLayout();
            this.groupBoxInlet.SuspendLayout();
            this.groupBoxInletDefaultOnGradeDesignConstraints.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.buttonBeSearch);
            this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
            this.panelTopLevelClientArea.Controls.Add(this.buttonClose);
            this.panelTopLevelClientArea.Controls.Add(this.buttonReport);
            this.panelTopLevelClientArea.Controls.Add(this.tabControlDesignConstraints);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool) (resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // groupBoxGravityPipeDefaultConstraints
            // 
            resources.ApplyResources(this.groupBoxGravityPipeDefaultConstraints, "groupBoxGravityPipeDefaultConstraints");
            this.groupBoxGravityPipeDefaultConstraints.Controls.Add(this.tabControlDefaultConstraints);
            this.groupBoxGravityPipeDefaultConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGravityPipeDefaultConstraints.Name = "groupBoxGravityPipeDefaultConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityPipeDefaultConstraints, ((bool) (resources.GetObject("groupBoxGravityPipeDefaultConstraints.ShowHelp"))));
            this.groupBoxGravityPipeDefaultConstraints.TabStop = false;
            // 
            // tabControlDefaultConstraints
            // 
            this.tabControlDefaultConstraints.Controls.Add(this.tabPageVelocityConstraint);
            this.tabControlDefaultConstraints.Controls.Add(this.tabPageCoverConstraint);
            this.tabControlDefaultConstraints.Controls.Add(this.tabPageSlopeConstraint);
            this.tabControlDefaultConstraints.Controls.Add(this.tabPageTractiveStress);
            resources.ApplyResources(this.tabControlDefaultConstraints, "tabControlDefaultConstraints");
            this.tabControlDefaultConstraints.Name = "tabControlDefaultConstraints";
            this.tabControlDefaultConstraints.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDefaultConstraints, ((bool) (resources.GetObject("tabControlDefaultConstraints.ShowHelp"))));
            // 
            // tabPageVelocityConstraint
            // 
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlMaxVelocity);
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlMinVelocity);
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlVelocityConstraintType);
            this.tabPageVelocityConstraint.Controls.Add(this.panelVelocity);
            resources.ApplyResources(this.tabPageVelocityConstraint, "tabPageVelocityConstraint");
            this.tabPageVelocityConstraint.Name = "tabPageVelocityConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageVelocityConstraint, ((bool) (resources.GetObject("tabPageVelocityConstraint.ShowHelp"))));
            // 
            // fieldDefinitionControlMaxVelocity
            // 
            this.fieldDefinitionControlMaxVelocity.FieldDefinition = null;
            this.fieldDefinitionControlMaxVelocity.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxVelocity.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxVelocity, "fieldDefinitionControlMaxVelocity");
            this.fieldDefinitionControlMaxVelocity.Name = "fieldDefinitionControlMaxVelocity";
            this.fieldDefinitionControlMaxVelocity.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxVelocity, ((bool) (resources.GetObject("fieldDefinitionControlMaxVelocity.ShowHelp"))));
            this.fieldDefinitionControlMaxVelocity.SupportsTooltips = false;
            this.fieldDefinitionControlMaxVelocity.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxVelocity.UseDropdownButton = false;
            this.fieldDefinitionControlMaxVelocity.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMinVelocity
            // 
            this.fieldDefinitionControlMinVelocity.FieldDefinition = null;
            this.fieldDefinitionControlMinVelocity.FieldDefinitionName = null;
            this.fieldDefinitionControlMinVelocity.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinVelocity, "fieldDefinitionControlMinVelocity");
            this.fieldDefinitionControlMinVelocity.Name = "fieldDefinitionControlMinVelocity";
            this.fieldDefinitionControlMinVelocity.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinVelocity, ((bool) (resources.GetObject("fieldDefinitionControlMinVelocity.ShowHelp"))));
            this.fieldDefinitionControlMinVelocity.SupportsTooltips = false;
            this.fieldDefinitionControlMinVelocity.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinVelocity.UseDropdownButton = false;
            this.fieldDefinitionControlMinVelocity.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlVelocityConstraintType
            // 
            this.fieldDefinitionControlVelocityConstraintType.FieldDefinition = null;
            this.fieldDefinitionControlVelocityConstraintType.FieldDefinitionName = null;
            this.fieldDefinitionControlVelocityConstraintType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVelocityConstraintType, "fieldDefinitionControlVelocityConstraintType");
            this.fieldDefinitionControlVelocityConstraintType.Name = "fieldDefinitionControlVelocityConstraintType";
            this.fieldDefinitionControlVelocityConstraintType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlVelocityConstraintType, ((bool) (resources.GetObject("fieldDefinitionControlVelocityConstraintType.ShowHelp"))));
            this.fieldDefinitionControlVelocityConstraintType.SupportsTooltips = false;
            this.fieldDefinitionControlVelocityConstraintType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlVelocityConstraintType.UseDropdownButton = false;
            this.fieldDefinitionControlVelocityConstraintType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlVelocityConstraintType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlVelocityConstraintType_ComboSelectionCommitted);
            // 
            // panelVelocity
            // 
            resources.ApplyResources(this.panelVelocity, "panelVelocity");
            this.panelVelocity.Controls.Add(this.collectionFieldDefinitionControlVelocity);
            this.panelVelocity.Controls.Add(this.collectionToolbarVelocity);
            this.panelVelocity.Name = "panelVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelVelocity, ((bool) (resources.GetObject("panelVelocity.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlVelocity
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlVelocity, "collectionFieldDefinitionControlVelocity");
            this.collectionFieldDefinitionControlVelocity.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlVelocity.Name = "collectionFieldDefinitionControlVelocity";
            this.collectionFieldDefinitionControlVelocity.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlVelocity, ((bool) (resources.GetObject("collectionFieldDefinitionControlVelocity.ShowHelp"))));
            // 
            // collectionToolbarVelocity
            // 
            this.collectionToolbarVelocity.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionToolbarVelocity, "collectionToolbarVelocity");
            this.collectionToolbarVelocity.SyrofenContainerControlModel = null;
            this.collectionToolbarVelocity.IsGraphable = false;
            this.collectionToolbarVelocity.IsReportable = false;
            this.collectionToolbarVelocity.IsTablable = false;
            this.collectionToolbarVelocity.Name = "collectionToolbarVelocity";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarVelocity, ((bool) (resources.GetObject("collectionToolbarVelocity.ShowHelp"))));
            this.collectionToolbarVelocity.DeleteClicked += new System.EventHandler(this.collectionToolbarVelocity_DeleteClicked);
            // 
            // tabPageCoverConstraint
            // 
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlActiveTerrainLabel);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlUseVariableCover);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMeasureCoverType);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlCoverConstraintType);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMinCover);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMaxCover);
            this.tabPageCoverConstraint.Controls.Add(this.panelCover);
            resources.ApplyResources(this.tabPageCoverConstraint, "tabPageCoverConstraint");
            this.tabPageCoverConstraint.Name = "tabPageCoverConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCoverConstraint, ((bool) (resources.GetObject("tabPageCoverConstraint.ShowHelp"))));
            // 
            // fieldDefinitionControlActiveTerrainLabel
            // 
            this.fieldDefinitionControlActiveTerrainLabel.FieldDefinition = null;
            this.fieldDefinitionControlActiveTerrainLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlActiveTerrainLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlActiveTerrainLabel, "fieldDefinitionControlActiveTerrainLabel");
            this.fieldDefinitionControlActiveTerrainLabel.Name = "fieldDefinitionControlActiveTerrainLabel";
            this.fieldDefinitionControlActiveTerrainLabel.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActiveTerrainLabel, ((bool) (resources.GetObject("fieldDefinitionControlActiveTerrainLabel.ShowHelp"))));
            this.fieldDefinitionControlActiveTerrainLabel.SupportsTooltips = false;
            this.fieldDefinitionControlActiveTerrainLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlActiveTerrainLabel.UseDropdownButton = false;
            this.fieldDefinitionControlActiveTerrainLabel.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlUseVariableCover
            // 
            this.fieldDefinitionControlUseVariableCover.FieldDefinition = null;
            this.fieldDefinitionControlUseVariableCover.FieldDefinitionName = null;
            this.fieldDefinitionControlUseVariableCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUseVariableCover, "fieldDefinitionControlUseVariableCover");
            this.fieldDefinitionControlUseVariableCover.Name = "fieldDefinitionControlUseVariableCover";
            this.fieldDefinitionControlUseVariableCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUseVariableCover, ((bool) (resources.GetObject("fieldDefinitionControlUseVariableCover.ShowHelp"))));
            this.fieldDefinitionControlUseVariableCover.SupportsTooltips = false;
            this.fieldDefinitionControlUseVariableCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUseVariableCover.UseDropdownButton = false;
            this.fieldDefinitionControlUseVariableCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMeasureCoverType
            // 
            this.fieldDefinitionControlMeasureCoverType.FieldDefinition = null;
            this.fieldDefinitionControlMeasureCoverType.FieldDefinitionName = null;
            this.fieldDefinitionControlMeasureCoverType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMeasureCoverType, "fieldDefinitionControlMeasureCoverType");
            this.fieldDefinitionControlMeasureCoverType.Name = "fieldDefinitionControlMeasureCoverType";
            this.fieldDefinitionControlMeasureCoverType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMeasureCoverType, ((bool) (resources.GetObject("fieldDefinitionControlMeasureCoverType.ShowHelp"))));
            this.fieldDefinitionControlMeasureCoverType.SupportsTooltips = false;
            this.fieldDefinitionControlMeasureCoverType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMeasureCoverType.UseDropdownButton = false;
            this.fieldDefinitionControlMeasureCoverType.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCoverConstraintType
            // 
            this.fieldDefinitionControlCoverConstraintType.FieldDefinition = null;
            this.fieldDefinitionControlCoverConstraintType.FieldDefinitionName = null;
            this.fieldDefinitionControlCoverConstraintType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoverConstraintType, "fieldDefinitionControlCoverConstraintType");
            this.fieldDefinitionControlCoverConstraintType.Name = "fieldDefinitionControlCoverConstraintType";
            this.fieldDefinitionControlCoverConstraintType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCoverConstraintType, ((bool) (resources.GetObject("fieldDefinitionControlCoverConstraintType.ShowHelp"))));
            this.fieldDefinitionControlCoverConstraintType.SupportsTooltips = false;
            this.fieldDefinitionControlCoverConstraintType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCoverConstraintType.UseDropdownButton = false;
            this.fieldDefinitionControlCoverConstraintType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCoverConstraintType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlCoverConstraintType_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlMinCover
            // 
            this.fieldDefinitionControlMinCover.FieldDefinition = null;
            this.fieldDefinitionControlMinCover.FieldDefinitionName = null;
            this.fieldDefinitionControlMinCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinCover, "fieldDefinitionControlMinCover");
            this.fieldDefinitionControlMinCover.Name = "fieldDefinitionControlMinCover";
            this.fieldDefinitionControlMinCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinCover, ((bool) (resources.GetObject("fieldDefinitionControlMinCover.ShowHelp"))));
            this.fieldDefinitionControlMinCover.SupportsTooltips = false;
            this.fieldDefinitionControlMinCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinCover.UseDropdownButton = false;
            this.fieldDefinitionControlMinCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMaxCover
            // 
            this.fieldDefinitionControlMaxCover.FieldDefinition = null;
            this.fieldDefinitionControlMaxCover.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxCover, "fieldDefinitionControlMaxCover");
            this.fieldDefinitionControlMaxCover.Name = "fieldDefinitionControlMaxCover";
            this.fieldDefinitionControlMaxCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxCover, ((bool) (resources.GetObject("fieldDefinitionControlMaxCover.ShowHelp"))));
            this.fieldDefinitionControlMaxCover.SupportsTooltips = false;
            this.fieldDefinitionControlMaxCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxCover.UseDropdownButton = false;
            this.fieldDefinitionControlMaxCover.UseExtraEditButton2 = false;
            // 
            // panelCover
            // 
            resources.ApplyResources(this.panelCover, "panelCover");
            this.panelCover.Controls.Add(this.collectionFieldDefinitionControlCover);
            this.panelCover.Controls.Add(this.collectionToolbarCover);
            this.panelCover.Name = "panelCover";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelCover, ((bool) (resources.GetObject("panelCover.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlCover
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlCover, "collectionFieldDefinitionControlCover");
            this.collectionFieldDefinitionControlCover.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlCover.Name = "collectionFieldDefinitionControlCover";
            this.collectionFieldDefinitionControlCover.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlCover, ((bool) (resources.GetObject("collectionFieldDefinitionControlCover.ShowHelp"))));
            // 
            // collectionToolbarCover
            // 
            this.collectionToolbarCover.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionToolbarCover, "collectionToolbarCover");
            this.collectionToolbarCover.SyrofenContainerControlModel = null;
            this.collectionToolbarCover.IsGraphable = false;
            this.collectionToolbarCover.IsReportable = false;
            this.collectionToolbarCover.IsTablable = false;
            this.collectionToolbarCover.Name = "collectionToolbarCover";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarCover, ((bool) (resources.GetObject("collectionToolbarCover.ShowHelp"))));
            this.collectionToolbarCover.DeleteClicked += new System.EventHandler(this.collectionToolbarCover_DeleteClicked);
            // 
            // tabPageSlopeConstraint
            // 
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlMaxSlope);
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlMinSlope);
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlSlopeConstraintType);
            this.tabPageSlopeConstraint.Controls.Add(this.panelSlope);
            resources.ApplyResources(this.tabPageSlopeConstraint, "tabPageSlopeConstraint");
            this.tabPageSlopeConstraint.Name = "tabPageSlopeConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSlopeConstraint, ((bool) (resources.GetObject("tabPageSlopeConstraint.ShowHelp"))));
            // 
            // fieldDefinitionControlMaxSlope
            // 
            this.fieldDefinitionControlMaxSlope.FieldDefinition = null;
            this.fieldDefinitionControlMaxSlope.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxSlope.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxSlope, "fieldDefinitionControlMaxSlope");
            this.fieldDefinitionControlMaxSlope.Name = "fieldDefinitionControlMaxSlope";
            this.fieldDefinitionControlMaxSlope.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxSlope, ((bool) (resources.GetObject("fieldDefinitionControlMaxSlope.ShowHelp"))));
            this.fieldDefinitionControlMaxSlope.SupportsTooltips = false;
            this.fieldDefinitionControlMaxSlope.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxSlope.UseDropdownButton = false;
            this.fieldDefinitionControlMaxSlope.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMinSlope
            // 
            this.fieldDefinitionControlMinSlope.FieldDefinition = null;
            this.fieldDefinitionControlMinSlope.FieldDefinitionName = null;
            this.fieldDefinitionControlMinSlope.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinSlope, "fieldDefinitionControlMinSlope");
            this.fieldDefinitionControlMinSlope.Name = "fieldDefinitionControlMinSlope";
            this.fieldDefinitionControlMinSlope.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinSlope, ((bool) (resources.GetObject("fieldDefinitionControlMinSlope.ShowHelp"))));
            this.fieldDefinitionControlMinSlope.SupportsTooltips = false;
            this.fieldDefinitionControlMinSlope.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinSlope.UseDropdownButton = false;
            this.fieldDefinitionControlMinSlope.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSlopeConstraintType
            // 
            this.fieldDefinitionControlSlopeConstraintType.FieldDefinition = null;
            this.fieldDefinitionControlSlopeConstraintType.FieldDefinitionName = null;
            this.fieldDefinitionControlSlopeConstraintType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlopeConstraintType, "fieldDefinitionControlSlopeConstraintType");
            this.fieldDefinitionControlSlopeConstraintType.Name = "fieldDefinitionControlSlopeConstraintType";
            this.fieldDefinitionControlSlopeConstraintType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSlopeConstraintType, ((bool) (resources.GetObject("fieldDefinitionControlSlopeConstraintType.ShowHelp"))));
            this.fieldDefinitionControlSlopeConstraintType.SupportsTooltips = false;
            this.fieldDefinitionControlSlopeConstraintType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlopeConstraintType.UseDropdownButton = false;
            this.fieldDefinitionControlSlopeConstraintType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlSlopeConstraintType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSlopeConstraintType_ComboSelectionCommitted);
            // 
            // panelSlope
            // 
            resources.ApplyResources(this.panelSlope, "panelSlope");
            this.panelSlope.Controls.Add(this.collectionFieldDefinitionControlSlope);
            this.panelSlope.Controls.Add(this.collectionToolbarSlope);
            this.panelSlope.Name = "panelSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSlope, ((bool) (resources.GetObject("panelSlope.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlSlope
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlSlope, "collectionFieldDefinitionControlSlope");
            this.collectionFieldDefinitionControlSlope.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlSlope.Name = "collectionFieldDefinitionControlSlope";
            this.collectionFieldDefinitionControlSlope.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlSlope, ((bool) (resources.GetObject("collectionFieldDefinitionControlSlope.ShowHelp"))));
            // 
            // collectionToolbarSlope
            // 
            this.collectionToolbarSlope.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionToolbarSlope, "collectionToolbarSlope");
            this.collectionToolbarSlope.SyrofenContainerControlModel = null;
            this.collectionToolbarSlope.IsGraphable = false;
            this.collectionToolbarSlope.IsReportable = false;
            this.collectionToolbarSlope.IsTablable = false;
            this.collectionToolbarSlope.Name = "collectionToolbarSlope";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarSlope, ((bool) (resources.GetObject("collectionToolbarSlope.ShowHelp"))));
            this.collectionToolbarSlope.DeleteClicked += new System.EventHandler(this.collectionToolbarSlope_DeleteClicked);
            // 
            // tabPageTractiveStress
            // 
            this.tabPageTractiveStress.Controls.Add(this.fieldDefinitionControlTractiveStress);
            this.tabPageTractiveStress.Controls.Add(this.fieldDefinitionControlIncludeTractiveStress);
            resources.ApplyResources(this.tabPageTractiveStress, "tabPageTractiveStress");
            this.tabPageTractiveStress.Name = "tabPageTractiveStress";
            // 
            // fieldDefinitionControlTractiveStress
            // 
            this.fieldDefinitionControlTractiveStress.ControlWidthPercent = 45;
            this.fieldDefinitionControlTractiveStress.FieldDefinition = null;
            this.fieldDefinitionControlTractiveStress.FieldDefinitionName = null;
            this.fieldDefinitionControlTractiveStress.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTractiveStress.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlTractiveStress, "fieldDefinitionControlTractiveStress");
            this.fieldDefinitionControlTractiveStress.ManualSizing = true;
            this.fieldDefinitionControlTractiveStress.Name = "fieldDefinitionControlTractiveStress";
            this.fieldDefinitionControlTractiveStress.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTractiveStress, ((bool) (resources.GetObject("fieldDefinitionControlTractiveStress.ShowHelp"))));
            this.fieldDefinitionControlTractiveStress.SupportsTooltips = false;
            this.fieldDefinitionControlTractiveStress.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTractiveStress.UseDropdownButton = false;
            this.fieldDefinitionControlTractiveStress.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlIncludeTractiveStress
            // 
            this.fieldDefinitionControlIncludeTractiveStress.FieldDefinition = null;
            this.fieldDefinitionControlIncludeTractiveStress.FieldDefinitionName = null;
            this.fieldDefinitionControlIncludeTractiveStress.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIncludeTractiveStress, "fieldDefinitionControlIncludeTractiveStress");
            this.fieldDefinitionControlIncludeTractiveStress.Name = "fieldDefinitionControlIncludeTractiveStress";
            this.fieldDefinitionControlIncludeTractiveStress.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIncludeTractiveStress, ((bool) (resources.GetObject("fieldDefinitionControlIncludeTractiveStress.ShowHelp"))));
            this.fieldDefinitionControlIncludeTractiveStress.SupportsTooltips = false;
            this.fieldDefinitionControlIncludeTractiveStress.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIncludeTractiveStress.UseDropdownButton = false;
            this.fieldDefinitionControlIncludeTractiveStress.UseExtraEditButton2 = false;
            // 
            // groupBoxGravityPipeExtendedDesign
            // 
            resources.ApplyResources(this.groupBoxGravityPipeExtendedDesign, "groupBoxGravityPipeExtendedDesign");
            this.groupBoxGravityPipeExtendedDesign.Controls.Add(this.tabControlExtendedDesign);
            this.groupBoxGravityPipeExtendedDesign.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGravityPipeExtendedDesign.Name = "groupBoxGravityPipeExtendedDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityPipeExtendedDesign, ((bool) (resources.GetObject("groupBoxGravityPipeExtendedDesign.ShowHelp"))));
            this.groupBoxGravityPipeExtendedDesign.TabStop = false;
            // 
            // tabControlExtendedDesign
            // 
            this.tabControlExtendedDesign.Controls.Add(this.tabPagePartFullDesign);
            this.tabControlExtendedDesign.Controls.Add(this.tabPageMultipleBarrels);
            this.tabControlExtendedDesign.Controls.Add(this.tabPageSectionSize);
            resources.ApplyResources(this.tabControlExtendedDesign, "tabControlExtendedDesign");
            this.tabControlExtendedDesign.Name = "tabControlExtendedDesign";
            this.tabControlExtendedDesign.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtendedDesign, ((bool) (resources.GetObject("tabControlExtendedDesign.ShowHelp"))));
            // 
            // tabPagePartFullDesign
            // 
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlPartFullDesignType);
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlPercentageFull);
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlIsPartFullDesign);
            this.tabPagePartFullDesign.Controls.Add(this.panelPartFull);
            resources.ApplyResources(this.tabPagePartFullDesign, "tabPagePartFullDesign");
            this.tabPagePartFullDesign.Name = "tabPagePartFullDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePartFullDesign, ((bool) (resources.GetObject("tabPagePartFullDesign.ShowHelp"))));
            // 
            // fieldDefinitionControlPartFullDesignType
            // 
            this.fieldDefinitionControlPartFullDesignType.FieldDefinition = null;
            this.fieldDefinitionControlPartFullDesignType.FieldDefinitionName = null;
            this.fieldDefinitionControlPartFullDesignType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPartFullDesignType, "fieldDefinitionControlPartFullDesignType");
            this.fieldDefinitionControlPartFullDesignType.Name = "fieldDefinitionControlPartFullDesignType";
            this.fieldDefinitionControlPartFullDesignType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPartFullDesignType, ((bool) (resources.GetObject("fieldDefinitionControlPartFullDesignType.ShowHelp"))));
            this.fieldDefinitionControlPartFullDesignType.SupportsTooltips = false;
            this.fieldDefinitionControlPartFullDesignType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPartFullDesignType.UseDropdownButton = false;
            this.fieldDefinitionControlPartFullDesignType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPartFullDesignType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPartFullDesignType_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPercentageFull
            // 
            this.fieldDefinitionControlPercentageFull.FieldDefinition = null;
            this.fieldDefinitionControlPercentageFull.FieldDefinitionName = null;
            this.fieldDefinitionControlPercentageFull.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPercentageFull, "fieldDefinitionControlPercentageFull");
            this.fieldDefinitionControlPercentageFull.Name = "fieldDefinitionControlPercentageFull";
            this.fieldDefinitionControlPercentageFull.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPercentageFull, ((bool) (resources.GetObject("fieldDefinitionControlPercentageFull.ShowHelp"))));
            this.fieldDefinitionControlPercentageFull.SupportsTooltips = false;
            this.fieldDefinitionControlPercentageFull.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPercentageFull.UseDropdownButton = false;
            this.fieldDefinitionControlPercentageFull.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlIsPartFullDesign
            // 
            this.fieldDefinitionControlIsPartFullDesign.FieldDefinition = null;
            this.fieldDefinitionControlIsPartFullDesign.FieldDefinitionName = null;
            this.fieldDefinitionControlIsPartFullDesign.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIsPartFullDesign, "fieldDefinitionControlIsPartFullDesign");
            this.fieldDefinitionControlIsPartFullDesign.Name = "fieldDefinitionControlIsPartFullDesign";
            this.fieldDefinitionControlIsPartFullDesign.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsPartFullDesign, ((bool) (resources.GetObject("fieldDefinitionControlIsPartFullDesign.ShowHelp"))));
            this.fieldDefinitionControlIsPartFullDesign.SupportsTooltips = false;
            this.fieldDefinitionControlIsPartFullDesign.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsPartFullDesign.UseDropdownButton = false;
            this.fieldDefinitionControlIsPartFullDesign.UseExtraEditButton2 = false;
            // 
            // panelPartFull
            // 
            resources.ApplyResources(this.panelPartFull, "panelPartFull");
            this.panelPartFull.Controls.Add(this.collectionFieldDefinitionControlPartFullDesign);
            this.panelPartFull.Controls.Add(this.collectionToolbarPartFull);
            this.panelPartFull.Name = "panelPartFull";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelPartFull, ((bool) (resources.GetObject("panelPartFull.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlPartFullDesign
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlPartFullDesign, "collectionFieldDefinitionControlPartFullDesign");
            this.collectionFieldDefinitionControlPartFullDesign.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlPartFullDesign.Name = "collectionFieldDefinitionControlPartFullDesign";
            this.collectionFieldDefinitionControlPartFullDesign.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlPartFullDesign, ((bool) (resources.GetObject("collectionFieldDefinitionControlPartFullDesign.ShowHelp"))));
            // 
            // collectionToolbarPartFull
            // 
            this.collectionToolbarPartFull.DeleteStatusDelegate = null;
            resources.ApplyResources(this.collectionToolbarPartFull, "collectionToolbarPartFull");
            this.collectionToolbarPartFull.SyrofenContainerControlModel = null;
            this.collectionToolbarPartFull.IsGraphable = false;
            this.collectionToolbarPartFull.IsReportable = false;
            this.collectionToolbarPartFull.IsTablable = false;
            this.collectionToolbarPartFull.Name = "collectionToolbarPartFull";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarPartFull, ((bool) (resources.GetObject("collectionToolbarPartFull.ShowHelp"))));
            this.collectionToolbarPartFull.DeleteClicked += new System.EventHandler(this.collectionToolbarPartFull_DeleteClicked);
            // 
            // tabPageMultipleBarrels
            // 
            this.tabPageMultipleBarrels.Controls.Add(this.fieldDefinitionControlMaximumNumberOfBarrels);
            this.tabPageMultipleBarrels.Controls.Add(this.fieldDefinitionControlIsAllowMultipleBarrels);
            resources.ApplyResources(this.tabPageMultipleBarrels, "tabPageMultipleBarrels");
            this.tabPageMultipleBarrels.Name = "tabPageMultipleBarrels";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMultipleBarrels, ((bool) (resources.GetObject("tabPageMultipleBarrels.ShowHelp"))));
            // 
            // fieldDefinitionControlMaximumNumberOfBarrels
            // 
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition = null;
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinitionName = null;
            this.fieldDefinitionControlMaximumNumberOfBarrels.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaximumNumberOfBarrels, "fieldDefinitionControlMaximumNumberOfBarrels");
            this.fieldDefinitionControlMaximumNumberOfBarrels.Name = "fieldDefinitionControlMaximumNumberOfBarrels";
            this.fieldDefinitionControlMaximumNumberOfBarrels.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaximumNumberOfBarrels, ((bool) (resources.GetObject("fieldDefinitionControlMaximumNumberOfBarrels.ShowHelp"))));
            this.fieldDefinitionControlMaximumNumberOfBarrels.SupportsTooltips = false;
            this.fieldDefinitionControlMaximumNumberOfBarrels.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaximumNumberOfBarrels.UseDropdownButton = false;
            this.fieldDefinitionControlMaximumNumberOfBarrels.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlIsAllowMultipleBarrels
            // 
            this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition = null;
            this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinitionName = null;
            this.fieldDefinitionControlIsAllowMultipleBarrels.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIsAllowMultipleBarrels, "fieldDefinitionControlIsAllowMultipleBarrels");
            this.fieldDefinitionControlIsAllowMultipleBarrels.Name = "fieldDefinitionControlIsAllowMultipleBarrels";
            this.fieldDefinitionControlIsAllowMultipleBarrels.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsAllowMultipleBarrels, ((bool) (resources.GetObject("fieldDefinitionControlIsAllowMultipleBarrels.ShowHelp"))));
            this.fieldDefinitionControlIsAllowMultipleBarrels.SupportsTooltips = false;
            this.fieldDefinitionControlIsAllowMultipleBarrels.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsAllowMultipleBarrels.UseDropdownButton = false;
            this.fieldDefinitionControlIsAllowMultipleBarrels.UseExtraEditButton2 = false;
            // 
            // tabPageSectionSize
            // 
            this.tabPageSectionSize.Controls.Add(this.fieldDefinitionControlMaximumRise);
            this.tabPageSectionSize.Controls.Add(this.fieldDefinitionControlIsLimitSectionSize);
            resources.ApplyResources(this.tabPageSectionSize, "tabPageSectionSize");
            this.tabPageSectionSize.Name = "tabPageSectionSize";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSectionSize, ((bool) (resources.GetObject("tabPageSectionSize.ShowHelp"))));
            // 
            // fieldDefinitionControlMaximumRise
            // 
            this.fieldDefinitionControlMaximumRise.FieldDefinition = null;
            this.fieldDefinitionControlMaximumRise.FieldDefinitionName = null;
            this.fieldDefinitionControlMaximumRise.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaximumRise, "fieldDefinitionControlMaximumRise");
            this.fieldDefinitionControlMaximumRise.Name = "fieldDefinitionControlMaximumRise";
            this.fieldDefinitionControlMaximumRise.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaximumRise, ((bool) (resources.GetObject("fieldDefinitionControlMaximumRise.ShowHelp"))));
            this.fieldDefinitionControlMaximumRise.SupportsTooltips = false;
            this.fieldDefinitionControlMaximumRise.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaximumRise.UseDropdownButton = false;
            this.fieldDefinitionControlMaximumRise.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlIsLimitSectionSize
            // 
            this.fieldDefinitionControlIsLimitSectionSize.FieldDefinition = null;
            this.fieldDefinitionControlIsLimitSectionSize.FieldDefinitionName = null;
            this.fieldDefinitionControlIsLimitSectionSize.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIsLimitSectionSize, "fieldDefinitionControlIsLimitSectionSize");
            this.fieldDefinitionControlIsLimitSectionSize.Name = "fieldDefinitionControlIsLimitSectionSize";
            this.fieldDefinitionControlIsLimitSectionSize.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsLimitSectionSize, ((bool) (resources.GetObject("fieldDefinitionControlIsLimitSectionSize.ShowHelp"))));
            this.fieldDefinitionControlIsLimitSectionSize.SupportsTooltips = false;
            this.fieldDefinitionControlIsLimitSectionSize.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsLimitSectionSize.UseDropdownButton = false;
            this.fieldDefinitionControlIsLimitSectionSize.UseExtraEditButton2 = false;
            // 
            // tabControlDesignConstraints
            // 
            resources.ApplyResources(this.tabControlDesignConstraints, "tabControlDesignConstraints");
            this.tabControlDesignConstraints.Controls.Add(this.tabPageGravityPipe);
            this.tabControlDesignConstraints.Controls.Add(this.tabPageGravityNode);
            this.tabControlDesignConstraints.Controls.Add(this.tabPageInlet);
            this.tabControlDesignConstraints.Name = "tabControlDesignConstraints";
            this.tabControlDesignConstraints.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDesignConstraints, ((bool) (resources.GetObject("tabControlDesignConstraints.ShowHelp"))));
            this.tabControlDesignConstraints.SelectedIndexChanged += new System.EventHandler(this.tabControlDesignConstraints_SelectedIndexChanged);
            // 
            // tabPageGravityPipe
            // 
            this.tabPageGravityPipe.Controls.Add(this.panelGravityPipeBottom);
            this.tabPageGravityPipe.Controls.Add(this.splitterHorizontal);
            this.tabPageGravityPipe.Controls.Add(this.panelGravityPipeTop);
            resources.ApplyResources(this.tabPageGravityPipe, "tabPageGravityPipe");
            this.tabPageGravityPipe.Name = "tabPageGravityPipe";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGravityPipe, ((bool) (resources.GetObject("tabPageGravityPipe.ShowHelp"))));
            // 
            // panelGravityPipeBottom
            // 
            this.panelGravityPipeBottom.Controls.Add(this.groupBoxGravityPipe);
            resources.ApplyResources(this.panelGravityPipeBottom, "panelGravityPipeBottom");
            this.panelGravityPipeBottom.Name = "panelGravityPipeBottom";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGravityPipeBottom, ((bool) (resources.GetObject("panelGravityPipeBottom.ShowHelp"))));
            // 
            // groupBoxGravityPipe
            // 
            this.groupBoxGravityPipe.Controls.Add(this.flexGridGravityPipes);
            resources.ApplyResources(this.groupBoxGravityPipe, "groupBoxGravityPipe");
            this.groupBoxGravityPipe.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGravityPipe.Name = "groupBoxGravityPipe";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityPipe, ((bool) (resources.GetObject("groupBoxGravityPipe.ShowHelp"))));
            this.groupBoxGravityPipe.TabStop = false;
            // 
            // flexGridGravityPipes
            // 
            this.flexGridGravityPipes.AllowGlobalEdit = true;
            this.flexGridGravityPipes.AllowQueryBasedFiltering = false;
            this.flexGridGravityPipes.ApplicationModel = null;
            this.flexGridGravityPipes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridGravityPipes.CausesValidation = false;
            resources.ApplyResources(this.flexGridGravityPipes, "flexGridGravityPipes");
            this.flexGridGravityPipes.IsDockingWindow = false;
            this.flexGridGravityPipes.ListViewMode = false;
            this.flexGridGravityPipes.Name = "flexGridGravityPipes";
            this.flexGridGravityPipes.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
            this.flexGridGravityPipes.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridGravityPipes, ((bool) (resources.GetObject("flexGridGravityPipes.ShowHelp"))));
            this.flexGridGravityPipes.SupportsColumnTooltips = false;
            this.flexGridGravityPipes.TableModel = null;
            // 
            // splitterHorizontal
            // 
            resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
            this.splitterHorizontal.Name = "splitterHorizontal";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool) (resources.GetObject("splitterHorizontal.ShowHelp"))));
            this.splitterHorizontal.TabStop = false;
            // 
            // panelGravityPipeTop
            // 
            this.panelGravityPipeTop.Controls.Add(this.groupBoxGravityPipeDefaultConstraints);
            this.panelGravityPipeTop.Controls.Add(this.groupBoxGravityPipeExtendedDesign);
            resources.ApplyResources(this.panelGravityPipeTop, "panelGravityPipeTop");
            this.panelGravityPipeTop.Name = "panelGravityPipeTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGravityPipeTop, ((bool) (resources.GetObject("panelGravityPipeTop.ShowHelp"))));
            // 
            // tabPageGravityNode
            // 
            this.tabPageGravityNode.Controls.Add(this.groupBoxGravityStructure);
            this.tabPageGravityNode.Controls.Add(this.groupBoxNodeDesignConstraints);
            resources.ApplyResources(this.tabPageGravityNode, "tabPageGravityNode");
            this.tabPageGravityNode.Name = "tabPageGravityNode";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGravityNode, ((bool) (resources.GetObject("tabPageGravityNode.ShowHelp"))));
            // 
            // groupBoxGravityStructure
            // 
            resources.ApplyResources(this.groupBoxGravityStructure, "groupBoxGravityStructure");
            this.groupBoxGravityStructure.Controls.Add(this.flexGridControlGravityStructure);
            this.groupBoxGravityStructure.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGravityStructure.Name = "groupBoxGravityStructure";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityStructure, ((bool) (resources.GetObject("groupBoxGravityStructure.ShowHelp"))));
            this.groupBoxGravityStructure.TabStop = false;
            // 
            // flexGridControlGravityStructure
            // 
            this.flexGridControlGravityStructure.AllowGlobalEdit = true;
            this.flexGridControlGravityStructure.AllowQueryBasedFiltering = false;
            this.flexGridControlGravityStructure.ApplicationModel = null;
            this.flexGridControlGravityStructure.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlGravityStructure.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlGravityStructure, "flexGridControlGravityStructure");
            this.flexGridControlGravityStructure.IsDockingWindow = false;
            this.flexGridControlGravityStructure.ListViewMode = false;
            this.flexGridControlGravityStructure.Name = "flexGridControlGravityStructure";
            this.flexGridControlGravityStructure.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
            this.flexGridControlGravityStructure.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlGravityStructure, ((bool) (resources.GetObject("flexGridControlGravityStructure.ShowHelp"))));
            this.flexGridControlGravityStructure.SupportsColumnTooltips = false;
            this.flexGridControlGravityStructure.TableModel = null;
            // 
            // groupBoxNodeDesignConstraints
            // 
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlMinimumDropDepth);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodeAllowDropStructure);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodeMatchingOffset);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodePipeMatching);
            this.groupBoxNodeDesignConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxNodeDesignConstraints, "groupBoxNodeDesignConstraints");
            this.groupBoxNodeDesignConstraints.Name = "groupBoxNodeDesignConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxNodeDesignConstraints, ((bool) (resources.GetObject("groupBoxNodeDesignConstraints.ShowHelp"))));
            this.groupBoxNodeDesignConstraints.TabStop = false;
            // 
            // fieldDefinitionControlMinimumDropDepth
            // 
            this.fieldDefinitionControlMinimumDropDepth.FieldDefinition = null;
            this.fieldDefinitionControlMinimumDropDepth.FieldDefinitionName = null;
            this.fieldDefinitionControlMinimumDropDepth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinimumDropDepth, "fieldDefinitionControlMinimumDropDepth");
            this.fieldDefinitionControlMinimumDropDepth.Name = "fieldDefinitionControlMinimumDropDepth";
            this.fieldDefinitionControlMinimumDropDepth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinimumDropDepth, ((bool) (resources.GetObject("fieldDefinitionControlMinimumDropDepth.ShowHelp"))));
            this.fieldDefinitionControlMinimumDropDepth.SupportsTooltips = false;
            this.fieldDefinitionControlMinimumDropDepth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinimumDropDepth.UseDropdownButton = false;
            this.fieldDefinitionControlMinimumDropDepth.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodeUseDropStructureToMinimizeCover
            // 
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.FieldDefinition = null;
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover, "fieldDefinitionControlNodeUseDropStructureToMinimizeCover");
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.Name = "fieldDefinitionControlNodeUseDropStructureToMinimizeCover";
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover, ((bool) (resources.GetObject("fieldDefinitionControlNodeUseDropStructureToMinimizeCover.ShowHelp"))));
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.SupportsTooltips = false;
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.UseDropdownButton = false;
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodeAllowDropStructure
            // 
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition = null;
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeAllowDropStructure.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodeAllowDropStructure, "fieldDefinitionControlNodeAllowDropStructure");
            this.fieldDefinitionControlNodeAllowDropStructure.Name = "fieldDefinitionControlNodeAllowDropStructure";
            this.fieldDefinitionControlNodeAllowDropStructure.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeAllowDropStructure, ((bool) (resources.GetObject("fieldDefinitionControlNodeAllowDropStructure.ShowHelp"))));
            this.fieldDefinitionControlNodeAllowDropStructure.SupportsTooltips = false;
            this.fieldDefinitionControlNodeAllowDropStructure.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeAllowDropStructure.UseDropdownButton = false;
            this.fieldDefinitionControlNodeAllowDropStructure.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodeMatchingOffset
            // 
            this.fieldDefinitionControlNodeMatchingOffset.FieldDefinition = null;
            this.fieldDefinitionControlNodeMatchingOffset.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeMatchingOffset.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodeMatchingOffset, "fieldDefinitionControlNodeMatchingOffset");
            this.fieldDefinitionControlNodeMatchingOffset.Name = "fieldDefinitionControlNodeMatchingOffset";
            this.fieldDefinitionControlNodeMatchingOffset.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeMatchingOffset, ((bool) (resources.GetObject("fieldDefinitionControlNodeMatchingOffset.ShowHelp"))));
            this.fieldDefinitionControlNodeMatchingOffset.SupportsTooltips = false;
            this.fieldDefinitionControlNodeMatchingOffset.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeMatchingOffset.UseDropdownButton = false;
            this.fieldDefinitionControlNodeMatchingOffset.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodePipeMatching
            // 
            this.fieldDefinitionControlNodePipeMatching.FieldDefinition = null;
            this.fieldDefinitionControlNodePipeMatching.FieldDefinitionName = null;
            this.fieldDefinitionControlNodePipeMatching.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodePipeMatching, "fieldDefinitionControlNodePipeMatching");
            this.fieldDefinitionControlNodePipeMatching.Name = "fieldDefinitionControlNodePipeMatching";
            this.fieldDefinitionControlNodePipeMatching.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodePipeMatching, ((bool) (resources.GetObject("fieldDefinitionControlNodePipeMatching.ShowHelp"))));
            this.fieldDefinitionControlNodePipeMatching.SupportsTooltips = false;
            this.fieldDefinitionControlNodePipeMatching.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodePipeMatching.UseDropdownButton = false;
            this.fieldDefinitionControlNodePipeMatching.UseExtraEditButton2 = false;
            this.fieldDefinitionControlNodePipeMatching.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlNodePipeMatching_ComboSelectionCommitted);
            // 
            // tabPageInlet
            // 
            this.tabPageInlet.Controls.Add(this.fieldDefinitionControlInletMaxDepthInSag);
            this.tabPageInlet.Controls.Add(this.groupBoxInlet);
            this.tabPageInlet.Controls.Add(this.fieldDefinitionControlInletMaxSpreadInSag);
            this.tabPageInlet.Controls.Add(this.groupBoxInletDefaultOnGradeDesignConstraints);
            resources.ApplyResources(this.tabPageInlet, "tabPageInlet");
            this.tabPageInlet.Name = "tabPageInlet";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageInlet, ((bool) (resources.GetObject("tabPageInlet.ShowHelp"))));
            // 
            // fieldDefinitionControlInletMaxDepthInSag
            // 
            this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinition = null;
            this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinitionName = null;
            this.fieldDefinitionControlInletMaxDepthInSag.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletMaxDepthInSag, "fieldDefinitionControlInletMaxDepthInSag");
            this.fieldDefinitionControlInletMaxDepthInSag.Name = "fieldDefinitionControlInletMaxDepthInSag";
            this.fieldDefinitionControlInletMaxDepthInSag.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMaxDepthInSag, ((bool) (resources.GetObject("fieldDefinitionControlInletMaxDepthInSag.ShowHelp"))));
            this.fieldDefinitionControlInletMaxDepthInSag.SupportsTooltips = false;
            this.fieldDefinitionControlInletMaxDepthInSag.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMaxDepthInSag.UseDropdownButton = false;
            this.fieldDefinitionControlInletMaxDepthInSag.UseExtraEditButton2 = false;
            // 
            // groupBoxInlet
            // 
            resources.ApplyResources(this.groupBoxInlet, "groupBoxInlet");
            this.groupBoxInlet.Controls.Add(this.flexGridControlInlet);
            this.groupBoxInlet.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxInlet.Name = "groupBoxInlet";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxInlet, ((bool) (resources.GetObject("groupBoxInlet.ShowHelp"))));
            this.groupBoxInlet.TabStop = false;
            // 
            // flexGridControlInlet
            // 
            this.flexGridControlInlet.AllowGlobalEdit = true;
            this.flexGridControlInlet.AllowQueryBasedFiltering = false;
            this.flexGridControlInlet.ApplicationModel = null;
            this.flexGridControlInlet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlInlet.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlInlet, "flexGridControlInlet");
            this.flexGridControlInlet.IsDockingWindow = false;
            this.flexGridControlInlet.ListViewMode = false;
            this.flexGridControlInlet.Name = "flexGridControlInlet";
            this.flexGridControlInlet.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pipe;
            this.flexGridControlInlet.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlInlet, ((bool) (resources.GetObject("flexGridControlInlet.ShowHelp"))));
            this.flexGridControlInlet.SupportsColumnTooltips = false;
            this.flexGridControlInlet.TableModel = null;
            // 
            // fieldDefinitionControlInletMaxSpreadInSag
            // 
            this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition = null;
            this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinitionName = null;
            this.fieldDefinitionControlInletMaxSpreadInSag.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletMaxSpreadInSag, "fieldDefinitionControlInletMaxSpreadInSag");
            this.fieldDefinitionControlInletMaxSpreadInSag.Name = "fieldDefinitionControlInletMaxSpreadInSag";
            this.fieldDefinitionControlInletMaxSpreadInSag.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMaxSpreadInSag, ((bool) (resources.GetObject("fieldDefinitionControlInletMaxSpreadInSag.ShowHelp"))));
            this.fieldDefinitionControlInletMaxSpreadInSag.SupportsTooltips = false;
            this.fieldDefinitionControlInletMaxSpreadInSag.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMaxSpreadInSag.UseDropdownButton = false;
            this.fieldDefinitionControlInletMaxSpreadInSag.UseExtraEditButton2 = false;
            // 
            // groupBoxInletDefaultOnGradeDesignConstraints
            // 
            this.groupBoxInletDefaultOnGradeDesignConstraints.Controls.Add(this.fieldDefinitionControlInletMinEfficiencyOnGrade);
            this.groupBoxInletDefaultOnGradeDesignConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxInletDefaultOnGradeDesignConstraints, "groupBoxInletDefaultOnGradeDesignConstraints");
            this.groupBoxInletDefaultOnGradeDesignConstraints.Name = "groupBoxInletDefaultOnGradeDesignConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxInletDefaultOnGradeDesignConstraints, ((bool) (resources.GetObject("groupBoxInletDefaultOnGradeDesignConstraints.ShowHelp"))));
            this.groupBoxInletDefaultOnGradeDesignConstraints.TabStop = false;
            // 
            // fieldDefinitionControlInletMinEfficiencyOnGrade
            // 
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition = null;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinitionName = null;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletMinEfficiencyOnGrade, "fieldDefinitionControlInletMinEfficiencyOnGrade");
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.Name = "fieldDefinitionControlInletMinEfficiencyOnGrade";
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMinEfficiencyOnGrade, ((bool) (resources.GetObject("fieldDefinitionControlInletMinEfficiencyOnGrade.ShowHelp"))));
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.SupportsTooltips = false;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.UseDropdownButton = false;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.UseExtraEditButton2 = false;
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.buttonReport.Name = "buttonReport";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool) (resources.GetObject("buttonReport.ShowHelp"))));
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool) (resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool) (resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonBeSearch
            // 
            resources.ApplyResources(this.buttonBeSearch, "buttonBeSearch");
            this.buttonBeSearch.Name = "buttonBeSearch";
            this.buttonBeSearch.UseVisualStyleBackColor = true;
            this.buttonBeSearch.Click += new System.EventHandler(this.buttonBeSearch_Click);
            // 
            // DesignConstraintsSystemAlternativeEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DesignConstraintsSystemAlternativeEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool) (resources.GetObject("$this.ShowHelp"))));
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.groupBoxGravityPipeDefaultConstraints.ResumeLayout(false);
            this.tabControlDefaultConstraints.ResumeLayout(false);
            this.tabPageVelocityConstraint.ResumeLayout(false);
            this.panelVelocity.ResumeLayout(false);
            this.tabPageCoverConstraint.ResumeLayout(false);
            this.panelCover.ResumeLayout(false);
            this.tabPageSlopeConstraint.ResumeLayout(false);
            this.panelSlope.ResumeLayout(false);
            this.tabPageTractiveStress.ResumeLayout(false);
            this.groupBoxGravityPipeExtendedDesign.ResumeLayout(false);
            this.tabControlExtendedDesign.ResumeLayout(false);
            this.tabPagePartFullDesign.ResumeLayout(false);
            this.panelPartFull.ResumeLayout(false);
            this.tabPageMultipleBarrels.ResumeLayout(false);
            this.tabPageSectionSize.ResumeLayout(false);
            this.tabControlDesignConstraints.ResumeLayout(false);
            this.tabPageGravityPipe.ResumeLayout(false);
            this.panelGravityPipeBottom.ResumeLayout(false);
            this.groupBoxGravityPipe.ResumeLayout(false);
            this.panelGravityPipeTop.ResumeLayout(false);
            this.tabPageGravityNode.ResumeLayout(false);
            this.groupBoxGravityStructure.ResumeLayout(false);
            this.groupBoxNodeDesignConstraints.ResumeLayout(false);
            this.tabPageInlet.ResumeLayout(false);
            this.groupBoxInlet.ResumeLayout(false);
            this.groupBoxInletDefaultOnGradeDesignConstraints.ResumeLayout(false);
            this.ResumeLayout(false);

        }
          

		#endregion

		#region - Protected Methods -

        protected override void InitializeBindings()
        {
            this.fieldDefinitionControlVelocityConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemVelocityConstraintsType");
            UpdateVelocityUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlVelocityConstraintType.FieldDefinition.Value));

            this.fieldDefinitionControlMinVelocity.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinVelocity");
            this.fieldDefinitionControlMinVelocity.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlMaxVelocity.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxVelocity");
            this.fieldDefinitionControlMaxVelocity.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            this.fieldDefinitionControlCoverConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemCoverConstraintsType");
            UpdateCoverUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlCoverConstraintType.FieldDefinition.Value));

            this.fieldDefinitionControlUseVariableCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemUseVariableCover");
            this.fieldDefinitionControlUseVariableCover.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlActiveTerrainLabel.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("ActiveTerrainModelLabel");
            this.fieldDefinitionControlMeasureCoverType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemMeasureCoverType");
            this.fieldDefinitionControlMinCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinCover");
            this.fieldDefinitionControlMinCover.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlMaxCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxCover");
            this.fieldDefinitionControlMaxCover.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            this.fieldDefinitionControlSlopeConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemSlopeConstraintType");
            UpdateSlopeUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlSlopeConstraintType.FieldDefinition.Value));

            this.fieldDefinitionControlMinSlope.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinSlope");
            this.fieldDefinitionControlMinSlope.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlMaxSlope.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxSlope");
            this.fieldDefinitionControlMaxSlope.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            this.fieldDefinitionControlPartFullDesignType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemPercentFullConstraintType");
            UpdatePartFullUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlPartFullDesignType.FieldDefinition.Value));

            this.fieldDefinitionControlIsPartFullDesign.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIsPartFullDesign");
            this.fieldDefinitionControlIsPartFullDesign.FieldDefinition.ValueSet += new EventHandler(SystemIsPartFullDesign_ValueSet);
            this.fieldDefinitionControlPercentageFull.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemPercentageFull");
            this.fieldDefinitionControlPercentageFull.FieldDefinition.ValueSet += new EventHandler(SystemIsPartFullDesign_ValueSet);

            this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemAllowMultipleBarrels");
            this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition.ValueSet += new EventHandler(SystemAllowMultipleBarrels_ValueSet);
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxBarrels");
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            this.fieldDefinitionControlIsLimitSectionSize.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemLimitSectionSize");
            this.fieldDefinitionControlIsLimitSectionSize.FieldDefinition.ValueSet += new EventHandler(SystemLimitSectionSize_ValueSet);
            this.fieldDefinitionControlMaximumRise.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxRise");
            this.fieldDefinitionControlMaximumRise.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            this.fieldDefinitionControlIncludeTractiveStress.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIncludeTractiveStressDesign");
            this.fieldDefinitionControlTractiveStress.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemTractiveStressDesignMinimum");

            this.flexGridGravityPipes.TableModel = DesignConstraintsFormModel.DesignConstraintsAlternativeConduitTableEditorModel;
			this.collectionFieldDefinitionControlVelocity.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemVelocityVersusRiseTable");
			this.collectionFieldDefinitionControlCover.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemCoverVersusRiseTable");
			this.collectionFieldDefinitionControlSlope.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemSlopeVersusRiseTable");
			this.collectionFieldDefinitionControlPartFullDesign.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemPercentFullVersusRiseTable");
			this.collectionToolbarVelocity.LoadToolbar(this.collectionFieldDefinitionControlVelocity.CollectionTableModel, true, true);
			this.collectionToolbarCover.LoadToolbar(this.collectionFieldDefinitionControlCover.CollectionTableModel, true, true);
			this.collectionToolbarSlope.LoadToolbar(this.collectionFieldDefinitionControlSlope.CollectionTableModel, true, true);
			this.collectionToolbarPartFull.LoadToolbar(this.collectionFieldDefinitionControlPartFullDesign.CollectionTableModel, true, true);


            this.fieldDefinitionControlNodePipeMatching.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemPipeMatching");
            this.fieldDefinitionControlNodeMatchingOffset.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMatchlineOffset");
            this.fieldDefinitionControlNodeMatchingOffset.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemAllowDropStructure");
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemUseDropStructureToMinimizeCover");
            this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
            this.fieldDefinitionControlMinimumDropDepth.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinimumDropDepth");
            this.fieldDefinitionControlMinimumDropDepth.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);


            this.flexGridControlGravityStructure.TableModel = DesignConstraintsFormModel.DesignConstraintsAlternativeGravityStructureTableEditorModel;
            this.flexGridControlGravityStructure.FullRefresh();

            if (DesignConstraintsFormModel.SupportsInlet())
            {
                // CatchBasin

                this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaximumSpreadInSag");
                this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
                this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaximumDepthInSag");
                this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
                this.fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinimumEfficiencyOnGrade");
                this.fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition.ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

                this.flexGridControlInlet.TableModel = DesignConstraintsFormModel.DesignConstraintsAlternativeCatchbasinTableEditorModel;
                this.flexGridControlInlet.FullRefresh();
            }

            InitializeHelpEx(buttonHelp, "45025");
		}

		protected override void InitializeEvents()
		{
			DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FormatChanged 
                += DesignConstraintsSystemAlternativeEditorModel_FormatChanged;

            DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.ItemsChanged += DesignConstraintsSystemAlternativeEditorModel_ItemsChanged;
            this.flexGridControlGravityStructure.TableModel.ItemsChanged += HandleTableModelNode_ItemsChanged;
            this.flexGridGravityPipes.TableModel.ItemsChanged += HandleTableModelPipe_ItemsChanged;
            if (DesignConstraintsFormModel.SupportsInlet()) {
                this.flexGridControlInlet.TableModel.ItemsChanged += HandleTableModelInlet_ItemsChanged;
            }

            flexGridControlGravityStructure.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
            flexGridGravityPipes.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
            flexGridControlInlet.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
        }

        void DesignConstraintsSystemAlternativeEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        void HandleTableModelInlet_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemChangedNoAffect)
            {
                return;
            }

            UpdateTabPageInletAvailabilityStatus();
        }

        void HandleTableModelPipe_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemChangedNoAffect)
            {
                return;
            }

            UpdateTabPagePipeAvailabilityStatus();
        }

        void HandleTableModelNode_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemChangedNoAffect)
            {
                return;
            }

            UpdateTabPageNodeAvailabilityStatus();
        }

        private void UpdateTabPageNodeAvailabilityStatus() 
        {
            UpdateTabPageAvailabilityStatus(this.tabPageGravityNode, flexGridControlGravityStructure.TableModel);
        }

        private void UpdateTabPagePipeAvailabilityStatus()
        {
            UpdateTabPageAvailabilityStatus(this.tabPageGravityPipe, flexGridGravityPipes.TableModel);
        }

        private void UpdateTabPageInletAvailabilityStatus()
        {
            UpdateTabPageAvailabilityStatus(this.tabPageInlet, flexGridControlInlet.TableModel);
        }

        private void UpdateTabPageAvailabilityStatus(TabPage tabPage,
            Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel)
        {
            int imageIndex = (tableEditorModel.Count == 0) ? 1 : 0;

            if (tabPage.ImageIndex != imageIndex)
            {
                tabPage.ImageIndex = imageIndex;
            }
        }

		protected override void DisposeEvents()
		{
			if(this.EventsDisposed == false)
			{
                flexGridControlGravityStructure.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;
                flexGridGravityPipes.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;
                flexGridControlInlet.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;

				DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FormatChanged 
                    -= DesignConstraintsSystemAlternativeEditorModel_FormatChanged;
                if (this.fieldDefinitionControlMinVelocity.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMinVelocity.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlMaxVelocity.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMaxVelocity.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlMinCover.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMinCover.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlMaxCover.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMaxCover.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlMinSlope.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMinSlope.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlMaxSlope.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMaxSlope.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlIsPartFullDesign.FieldDefinition != null)
                {
                    this.fieldDefinitionControlIsPartFullDesign.FieldDefinition.ValueSet -= new EventHandler(SystemIsPartFullDesign_ValueSet);
                }
                if (this.fieldDefinitionControlPercentageFull.FieldDefinition != null)
                {
                    this.fieldDefinitionControlPercentageFull.FieldDefinition.ValueSet -= new EventHandler(SystemIsPartFullDesign_ValueSet);
                }
                if (this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition != null)
                {
                    this.fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition.ValueSet -= new EventHandler(SystemAllowMultipleBarrels_ValueSet);
                }
                if (this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlIsLimitSectionSize.FieldDefinition != null)
                {
                    this.fieldDefinitionControlIsLimitSectionSize.FieldDefinition.ValueSet -= new EventHandler(SystemLimitSectionSize_ValueSet);
                }
                if (this.fieldDefinitionControlMaximumRise.FieldDefinition != null)
                {
                    this.fieldDefinitionControlMaximumRise.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                this.collectionToolbarVelocity.UnloadUserControl();
                this.collectionToolbarCover.UnloadUserControl();
                this.collectionToolbarSlope.UnloadUserControl();
                this.collectionToolbarPartFull.UnloadUserControl();
                if (this.fieldDefinitionControlNodeMatchingOffset.FieldDefinition != null)
                {
                    this.fieldDefinitionControlNodeMatchingOffset.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }
                if (this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition != null)
                {
                    this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                }

                if (DesignConstraintsFormModel.SupportsInlet()) {
                    if (this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition != null) {
                        this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                    }
                    if (this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition != null) {
                        this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                    }
                    if (this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition != null) {
                        this.fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition.ValueSet -= new EventHandler(SystemAlternativeField_ValueSet);
                    }
                }
				if(this.flexGridControlGravityStructure.TableModel != null)
					this.flexGridControlGravityStructure.TableModel.Dispose();
				this.flexGridControlGravityStructure.TableModel = null;

                if (DesignConstraintsFormModel.SupportsInlet())
                {
                    if (this.flexGridControlInlet.TableModel != null)
                        this.flexGridControlInlet.TableModel.Dispose();
                    this.flexGridControlInlet.TableModel = null;
                }

                if (this.flexGridGravityPipes.TableModel != null)
                    this.flexGridGravityPipes.TableModel.Dispose();
				this.flexGridGravityPipes.TableModel = null;
				this.collectionFieldDefinitionControlCover.CollectionDomainFieldDefinition = null;
				this.collectionFieldDefinitionControlCover.FlexGridControl.TableModel = null;
				this.collectionFieldDefinitionControlPartFullDesign.CollectionDomainFieldDefinition = null;
				this.collectionFieldDefinitionControlPartFullDesign.FlexGridControl.TableModel = null;
				this.collectionFieldDefinitionControlSlope.CollectionDomainFieldDefinition = null;
				this.collectionFieldDefinitionControlSlope.FlexGridControl.TableModel = null;
				this.collectionFieldDefinitionControlVelocity.CollectionDomainFieldDefinition = null;
				this.collectionFieldDefinitionControlVelocity.FlexGridControl.TableModel = null;
                DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(DesignConstraintsSystemAlternativeEditorModel_ItemsChanged);

				this.EventsDisposed = true;
			}
		}

        protected override void InitializeVisually() {

            base.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["alternatives"];

            ImageList imageList = new ImageList();
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextable"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["unavailable"]);
            tabControlDesignConstraints.ImageList = imageList;

            Icon bentleyIcon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["bentley16"];
            Bitmap bentleyBitmap = bentleyIcon.ToBitmap();
            buttonBeSearch.Image = bentleyBitmap;
            buttonBeSearch.ImageAlign = ContentAlignment.MiddleLeft;
            buttonBeSearch.TextAlign = ContentAlignment.MiddleRight;
        }

        protected override void InitializeText() {
			this.Text = Syrofen.Support.Support.TextManager.Current["DesignConstraintsAlternativeEditor", new string[]{DesignConstraintsFormModel.AlternativeLabel}];
            tabPageTractiveStress.Text = Syrofen.Support.Support.TextManager.Current[tabPageTractiveStress.Name];
            buttonBeSearch.Text = Syrofen.Support.Support.TextManager.Current["toolBarButtonBeHelp"];
        }

		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
			// Design Constraints
            if(tabControlDesignConstraints.SelectedIndex == 0)
            {
                if (this.tabControlDefaultConstraints.SelectedIndex == 0)
                {
                    this.fieldDefinitionControlVelocityConstraintType.RefreshControls();
                    this.fieldDefinitionControlMinVelocity.RefreshControls();
                    this.fieldDefinitionControlMaxVelocity.RefreshControls();
                    this.collectionFieldDefinitionControlVelocity.RefeshControls();
                }
                if (this.tabControlDefaultConstraints.SelectedIndex == 1)
                {
                    this.fieldDefinitionControlCoverConstraintType.RefreshControls();
                    this.fieldDefinitionControlMinCover.RefreshControls();
                    this.fieldDefinitionControlMaxCover.RefreshControls();
                    this.collectionFieldDefinitionControlCover.RefeshControls();
                    if (((bool)this.fieldDefinitionControlUseVariableCover.FieldDefinition.Value) == true)
                    {
                        this.fieldDefinitionControlActiveTerrainLabel.Enabled = true;
                    }
                    else
                    {
                        this.fieldDefinitionControlActiveTerrainLabel.Enabled = false;
                    }
                    this.fieldDefinitionControlActiveTerrainLabel.RefreshControls();
                    this.fieldDefinitionControlUseVariableCover.RefreshControls();
                }
                if (this.tabControlDefaultConstraints.SelectedIndex == 2)
                {
                    this.fieldDefinitionControlSlopeConstraintType.RefreshControls();
                    this.fieldDefinitionControlMinSlope.RefreshControls();
                    this.fieldDefinitionControlMaxSlope.RefreshControls();
                    this.collectionFieldDefinitionControlSlope.RefeshControls();
                }

                if (tabControlExtendedDesign.SelectedIndex == 0)
                {
                    this.fieldDefinitionControlPartFullDesignType.RefreshControls();
                    this.fieldDefinitionControlIsPartFullDesign.RefreshControls();
                    this.fieldDefinitionControlPercentageFull.RefreshControls();
                    this.collectionFieldDefinitionControlPartFullDesign.RefeshControls();
                }
                if (tabControlExtendedDesign.SelectedIndex == 1)
                {
                    this.fieldDefinitionControlIsAllowMultipleBarrels.RefreshControls();
                    this.fieldDefinitionControlMaximumNumberOfBarrels.RefreshControls();
                }
                if (tabControlExtendedDesign.SelectedIndex == 2)
                {
                    this.fieldDefinitionControlIsLimitSectionSize.RefreshControls();
                    this.fieldDefinitionControlMaximumRise.RefreshControls();
                }

                this.flexGridGravityPipes.FullRefresh();
            }

            this.fieldDefinitionControlIncludeTractiveStress.RefreshControls();
            this.fieldDefinitionControlTractiveStress.RefreshControls();

            // Nodes
            if (tabControlDesignConstraints.SelectedIndex == 1)
            {
                this.fieldDefinitionControlNodePipeMatching.RefreshControls();
                this.fieldDefinitionControlNodeMatchingOffset.RefreshControls();
                this.fieldDefinitionControlNodeAllowDropStructure.RefreshControls();

                if ((bool)this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition.Value == true)
                {
                    this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.Enabled = true;
                    if ((bool)this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.FieldDefinition.Value == true)
                    {
                        this.fieldDefinitionControlMinimumDropDepth.Enabled = true;
                    }
                    else
                    {
                        this.fieldDefinitionControlMinimumDropDepth.Enabled = false;
                    }
                }
                else
                {
                    this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.Enabled = false;
                    this.fieldDefinitionControlMinimumDropDepth.Enabled = false;
                }
                this.fieldDefinitionControlNodeUseDropStructureToMinimizeCover.RefreshControls();
                this.fieldDefinitionControlMinimumDropDepth.RefreshControls();

                this.flexGridControlGravityStructure.FullRefresh();
            }

            // Inlet

            if (DesignConstraintsFormModel.SupportsInlet()) {

                if (tabControlDesignConstraints.SelectedIndex == 2) {
                    this.fieldDefinitionControlInletMaxSpreadInSag.RefreshControls();
                    this.fieldDefinitionControlInletMaxDepthInSag.RefreshControls();
                    this.fieldDefinitionControlInletMinEfficiencyOnGrade.RefreshControls();

                    this.flexGridControlInlet.FullRefresh();
                }
            }
		}

        private void UpdateVelocityUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            switch(((int)e.Value))
            {
                case 0:
                    this.panelVelocity.Visible = false;
                    this.fieldDefinitionControlMinVelocity.BringToFront(); 
                    this.fieldDefinitionControlMaxVelocity.BringToFront();
                    break;
                case 1:
                    this.panelVelocity.BringToFront(); 
                    this.fieldDefinitionControlMinVelocity.SendToBack(); 
                    this.fieldDefinitionControlMaxVelocity.SendToBack();
                    this.panelVelocity.Visible = true;
                    break;
            }
        }

        private void UpdateCoverUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            switch(((int)e.Value))
            {
                case 0: 
                    this.panelCover.Visible = false; 
                    this.fieldDefinitionControlMinCover.BringToFront(); 
                    this.fieldDefinitionControlMaxCover.BringToFront(); 
                    break;
                case 1:
                    this.panelCover.BringToFront(); 
                    this.fieldDefinitionControlMinCover.SendToBack(); 
                    this.fieldDefinitionControlMaxCover.SendToBack();
                    this.panelCover.Visible = true;
                    break;
            }
        }

        private void UpdateSlopeUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            switch(((int)e.Value))
            {
                case 0: 
                    this.panelSlope.Visible = false; 
                    this.fieldDefinitionControlMinSlope.BringToFront(); 
                    this.fieldDefinitionControlMaxSlope.BringToFront(); 
                    break;
                case 1:
                    this.panelSlope.BringToFront(); 
                    this.fieldDefinitionControlMinSlope.SendToBack(); 
                    this.fieldDefinitionControlMaxSlope.SendToBack(); 
                    this.panelSlope.Visible = true;
                    break;
            }
        }

        private void UpdatePartFullUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            Syrofen.Framework.Adapting.IBindingFieldDefinition isPartFullDesign = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIsPartFullDesign");
            bool boolIsPartFullDesign = (bool)isPartFullDesign.Value;

            switch (((int)e.Value))
            {
                case 0:
                    this.panelPartFull.Visible = false;
                    this.fieldDefinitionControlIsPartFullDesign.BringToFront();
                    this.fieldDefinitionControlPercentageFull.BringToFront();
                    break;
                case 1:
                    this.panelPartFull.BringToFront();
                    this.fieldDefinitionControlIsPartFullDesign.SendToBack();
                    this.fieldDefinitionControlPercentageFull.SendToBack();
                    this.panelPartFull.Visible = true;
                    break;
            }

            this.panelPartFull.Enabled = boolIsPartFullDesign;
        }

        #endregion

		#region - Properties -
            private Syrofen.StormSewer.Application.Alternatives.DesignConstraintsSystemAlternativeEditorFormModel DesignConstraintsFormModel
            {
                get
                {
                    return (Syrofen.StormSewer.Application.Alternatives.DesignConstraintsSystemAlternativeEditorFormModel)this.FormModel;
                }
            }
        
            private bool EventsDisposed
            {
                get{ return m_boolEventsDisposed; }
                set{ m_boolEventsDisposed = value; }
            }


		#endregion

		#region - Member Variables -
				
			private bool m_boolEventsDisposed;

		#endregion

		#region - Event Handlers -

        private void HandleCurrentCellBecameDirty(object sender, DataGridViewCellEventArgs e) {
            Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControl 
                = (Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl)sender;

            Syrofen.Framework.Adapting.ITableEditorModel tableEditorModel
                = flexGridControl.TableModel;

            ColumnDefinition columnDefinition 
                = (ColumnDefinition)tableEditorModel.ColumnDefinitions[0];

            Syrofen.Framework.Adapting.IPositioningFieldDefinition isActiveFieldDefinition 
                = columnDefinition.FieldDefinition;

            if (flexGridControl.GridCurrentCellAddress.X == 0) {
                isActiveFieldDefinition.SetValueAt(tableEditorModel.Position, 
                    !(bool)isActiveFieldDefinition.GetValueAt(tableEditorModel.Position));

                tableEditorModel.Commit();
            }
            else {
                if (!(bool)isActiveFieldDefinition.GetValueAt(tableEditorModel.Position)) {
                    isActiveFieldDefinition.SetValueAt(tableEditorModel.Position, true);

                    flexGridControl.RefreshCell(0, flexGridControl.GridCurrentCellAddress.Y);
                } 
            }
        }

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.SyrofenForm_Load (sender, e);
			base.LoadFormSettings();

            UpdateTabPageNodeAvailabilityStatus();
            UpdateTabPagePipeAvailabilityStatus();
            if (DesignConstraintsFormModel.SupportsInlet()) {
                UpdateTabPageInletAvailabilityStatus();
            }
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.collectionFieldDefinitionControlVelocity.HandleLeave();
			this.collectionFieldDefinitionControlCover.HandleLeave();
			this.collectionFieldDefinitionControlSlope.HandleLeave();
			this.collectionFieldDefinitionControlPartFullDesign.HandleLeave();
			this.DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.Commit();
            if (DesignConstraintsFormModel.SupportsInlet()) {
                this.DesignConstraintsFormModel.DesignConstraintsAlternativeCatchbasinTableEditorModel.Commit();
            }
            this.DesignConstraintsFormModel.DesignConstraintsAlternativeConduitTableEditorModel.Commit();
            this.DesignConstraintsFormModel.DesignConstraintsAlternativeGravityStructureTableEditorModel.Commit();
            this.DesignConstraintsFormModel.Ok();
			this.Close();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{				
			base.SaveFormSettings();
			base.SyrofenForm_Closing (sender, e);
		}

		private void DesignConstraintsSystemAlternativeEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, afea);
		}

        private void fieldDefinitionControlVelocityConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            UpdateVelocityUI(e);
        }

        private void fieldDefinitionControlCoverConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            UpdateCoverUI(e);
        }

        private void fieldDefinitionControlSlopeConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            UpdateSlopeUI(e);
        }

        private void fieldDefinitionControlPartFullDesignType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            UpdatePartFullUI(e);
        }

        private void SystemIsPartFullDesign_ValueSet(object sender, EventArgs e)
        {
            UpdatePartFullUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlPartFullDesignType.FieldDefinition.Value));
            RefreshBoundControls(this, e);
        }

        private void SystemAllowMultipleBarrels_ValueSet(object sender, EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        private void SystemLimitSectionSize_ValueSet(object sender, EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        private void SystemAlternativeField_ValueSet(object sender, EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        private void collectionToolbarVelocity_DeleteClicked(object sender, EventArgs e)
        {
            this.collectionFieldDefinitionControlVelocity.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        private void collectionToolbarCover_DeleteClicked(object sender, EventArgs e)
        {
            this.collectionFieldDefinitionControlCover.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        private void collectionToolbarSlope_DeleteClicked(object sender, EventArgs e)
        {
            this.collectionFieldDefinitionControlSlope.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        private void collectionToolbarPartFull_DeleteClicked(object sender, EventArgs e)
        {
            this.collectionFieldDefinitionControlPartFullDesign.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        private void buttonReport_Click(object sender, System.EventArgs e)
        {
            Graphics gfx = CreateGraphics();
            try
            {
                this.DesignConstraintsFormModel.ShowDesignConstraintsAlternativeReport(this.Text, gfx.MeasureString,
                  new Syrofen.Framework.Adapting.ITableEditorModel[] {
					this.collectionFieldDefinitionControlVelocity.CollectionTableModel,
					this.collectionFieldDefinitionControlCover.CollectionTableModel,
					this.collectionFieldDefinitionControlSlope.CollectionTableModel, 
					this.collectionFieldDefinitionControlPartFullDesign.CollectionTableModel, 
					this.flexGridGravityPipes.TableModel,
					this.flexGridControlGravityStructure.TableModel,
                    this.flexGridControlInlet.TableModel
					});
            }
            finally
            {
                gfx.Dispose();
            }
        }

        private void fieldDefinitionControlNodePipeMatching_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            RefreshBoundControls(sender, e);
        }

        private void tabControlDesignConstraints_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        private void buttonBeSearch_Click(object sender, EventArgs e) 
        {
            this.DesignConstraintsFormModel.OpenBeSearch();
        }
		#endregion
	}

#endregion
}
