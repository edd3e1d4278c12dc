/*
 * Edits the default design constraints of a system alternative in a dialog: gravity pipe velocity,
 * cover, slope, tractive stress, part-full, barrel and section-size limits, node drop-structure
 * settings and, when supported, inlet limits. InitializeComponent builds nested tab controls, and
 * InitializeBindings then attaches each field control to a named field definition of the form
 * model's DesignConstraintsSystemAlternativeEditorModel and hooks ValueSet events on most of them.
 * Value changes, grid deletes, outer tab switches, format changes and item changes all lead to
 * RefreshBoundControls, which redraws the selected inner tabs and recomputes which dependent
 * controls are enabled. Four constraint-type combos switch their page between fixed fields and a
 * versus-rise table grid through the Update...UI methods, both at bind time and on each committed
 * selection. Edits stay buffered in the editor model until the Close button commits it.
 */
#region Namespaces

using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.Alternatives;
using Syrofen.Framework.Application;
using System.Drawing;
using System.Collections.Generic;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Forms.Alternatives
{
    /// <summary>
    /// Dialog built on SyrofenForm that overrides its binding, event, text and visual hooks; the
    /// constructor's formModel must be a DesignConstraintsSystemAlternativeEditorFormModel, because
    /// the DesignConstraintsFormModel property casts to that type.
    /// </summary>
    public class DefaultDesignConstraintsEditorForm : SyrofenForm
    {
		#region Designer controls

		/// <summary>
		/// Outer tabs in the order gravity pipe, gravity node, inlet; the constructor removes the
		/// inlet page by position, so this order must hold.
		/// </summary>
		private TabControl tabControlDesignConstraints;
		private TabPage tabPageGravityPipe;
		private GroupBox groupBoxGravityPipeDefaultConstraints;
		/// <summary>
		/// Inner pipe-constraint tabs; RefreshBoundControls treats index 0 as velocity, 1 as cover
		/// and 2 as slope, and InitializeVisually can remove the tractive stress page that follows
		/// them.
		/// </summary>
		private TabControl tabControlDefaultConstraints;
		private TabPage tabPageVelocityConstraint;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVelocityConstraintType;
		/// <summary>
		/// Holds the velocity table grid and its toolbar in the area the min/max velocity fields
		/// also use; UpdateVelocityUI decides which of the two is visible.
		/// </summary>
		private Panel panelVelocity;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlVelocity;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarVelocity;
		private TabPage tabPageCoverConstraint;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoverConstraintType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxCover;
		private Panel panelCover;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlCover;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarCover;
		private TabPage tabPageSlopeConstraint;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSlopeConstraintType;
		private Panel panelSlope;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlSlope;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarSlope;
		private GroupBox groupBoxGravityPipeExtendedDesign;
		/// <summary>
		/// Extended design tabs; RefreshBoundControls treats index 0 as part-full, 1 as multiple
		/// barrels and 2 as section size.
		/// </summary>
		private TabControl tabControlExtendedDesign;
		private TabPage tabPagePartFullDesign;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPartFullDesignType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPercentageFull;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsPartFullDesign;
		private Panel panelPartFull;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlPartFullDesign;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionToolbarPartFull;
		private TabPage tabPageMultipleBarrels;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximumNumberOfBarrels;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsAllowMultipleBarrels;
		private TabPage tabPageSectionSize;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaximumRise;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsLimitSectionSize;
		private TabPage tabPageGravityNode;
		private GroupBox groupBoxNodeDesignConstraints;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeAllowDropStructure;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeMatchingOffset;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodePipeMatching;
		private TabPage tabPageInlet;
		private GroupBox groupBoxInletDefaultOnGradeDesignConstraints;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMinEfficiencyOnGrade;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMaxDepthInSag;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInletMaxSpreadInSag;
		private Button buttonHelp;
		private Button buttonClose;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUseVariableCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMeasureCoverType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUseDropStructureToMinimizeCover;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinimumDropDepth;
		/// <summary>
		/// Enabled only while the use-variable-cover value is true, as set in RefreshBoundControls.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActiveTerrainLabel;
		private Button buttonBeSearch;
		private TabPage tabPageTractiveStress;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTractiveStress;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIncludeTractiveStress;
		/// <summary>
		/// Container for designer components; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion

        #region Constructors

        /////////////////////////////////////////////////////////////////////////////////////////
        // Constructors

        public DefaultDesignConstraintsEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Must run first, since the tab pages the next lines touch are created here.
            InitializeComponent();

            // Remove inlet tab if there is no inlet support
            if (!DesignConstraintsFormModel.SupportsInlet())
            {
                // Index 2 is the inlet page only because InitializeComponent adds the pages as
                // pipe, node, inlet; InitializeBindings and RefreshBoundControls skip the inlet
                // fields under the same SupportsInlet test.
                tabControlDesignConstraints.TabPages.RemoveAt(2);
            }
            
            // Select the first tab
            tabControlDesignConstraints.SelectedIndex = 0;
        }

        #endregion

        #region Operations

        /////////////////////////////////////////////////////////////////////////////////////////
        // Operations

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false when called from a finalizer; managed components are
            // released only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call runs in every case, so the form's own resources are released even when
            // components is null.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultDesignConstraintsEditorForm));
            this.tabControlDesignConstraints = new System.Windows.Forms.TabControl();
            this.tabPageGravityPipe = new System.Windows.Forms.TabPage();
            this.groupBoxGravityPipeDefaultConstraints = new System.Windows.Forms.GroupBox();
            this.tabControlDefaultConstraints = new System.Windows.Forms.TabControl();
            this.tabPageVelocityConstraint = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlVelocityConstraintType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelVelocity = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlVelocity = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarVelocity = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.fieldDefinitionControlMinVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMaxVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageCoverConstraint = new System.Windows.Forms.TabPage();
            this.panelCover = new System.Windows.Forms.Panel();
            this.collectionToolbarCover = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.collectionFieldDefinitionControlCover = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.fieldDefinitionControlActiveTerrainLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUseVariableCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoverConstraintType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMeasureCoverType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMaxCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
            this.fieldDefinitionControlIsPartFullDesign = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelPartFull = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlPartFullDesign = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionToolbarPartFull = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.fieldDefinitionControlPercentageFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPartFullDesignType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageMultipleBarrels = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaximumNumberOfBarrels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsAllowMultipleBarrels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageSectionSize = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlMaximumRise = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsLimitSectionSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageGravityNode = new System.Windows.Forms.TabPage();
            this.groupBoxNodeDesignConstraints = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlMinimumDropDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUseDropStructureToMinimizeCover = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeAllowDropStructure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeMatchingOffset = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodePipeMatching = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageInlet = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlInletMaxDepthInSag = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxInletDefaultOnGradeDesignConstraints = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlInletMinEfficiencyOnGrade = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlInletMaxSpreadInSag = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonBeSearch = new System.Windows.Forms.Button();
            this.tabControlDesignConstraints.SuspendLayout();
            this.tabPageGravityPipe.SuspendLayout();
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
            this.tabPageGravityNode.SuspendLayout();
            this.groupBoxNodeDesignConstraints.SuspendLayout();
            this.tabPageInlet.SuspendLayout();
            this.groupBoxInletDefaultOnGradeDesignConstraints.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlDesignConstraints
            // 
            resources.ApplyResources(this.tabControlDesignConstraints, "tabControlDesignConstraints");
            this.tabControlDesignConstraints.Controls.Add(this.tabPageGravityPipe);
            this.tabControlDesignConstraints.Controls.Add(this.tabPageGravityNode);
            this.tabControlDesignConstraints.Controls.Add(this.tabPageInlet);
            this.tabControlDesignConstraints.Name = "tabControlDesignConstraints";
            this.tabControlDesignConstraints.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDesignConstraints, ((bool)(resources.GetObject("tabControlDesignConstraints.ShowHelp"))));
            this.tabControlDesignConstraints.SelectedIndexChanged += new System.EventHandler(this.tabControlDesignConstraints_SelectedIndexChanged);
            // 
            // tabPageGravityPipe
            // 
            this.tabPageGravityPipe.Controls.Add(this.groupBoxGravityPipeDefaultConstraints);
            this.tabPageGravityPipe.Controls.Add(this.groupBoxGravityPipeExtendedDesign);
            resources.ApplyResources(this.tabPageGravityPipe, "tabPageGravityPipe");
            this.tabPageGravityPipe.Name = "tabPageGravityPipe";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGravityPipe, ((bool)(resources.GetObject("tabPageGravityPipe.ShowHelp"))));
            // 
            // groupBoxGravityPipeDefaultConstraints
            // 
            this.groupBoxGravityPipeDefaultConstraints.Controls.Add(this.tabControlDefaultConstraints);
            this.groupBoxGravityPipeDefaultConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGravityPipeDefaultConstraints, "groupBoxGravityPipeDefaultConstraints");
            this.groupBoxGravityPipeDefaultConstraints.Name = "groupBoxGravityPipeDefaultConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityPipeDefaultConstraints, ((bool)(resources.GetObject("groupBoxGravityPipeDefaultConstraints.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDefaultConstraints, ((bool)(resources.GetObject("tabControlDefaultConstraints.ShowHelp"))));
            // 
            // tabPageVelocityConstraint
            // 
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlVelocityConstraintType);
            this.tabPageVelocityConstraint.Controls.Add(this.panelVelocity);
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlMinVelocity);
            this.tabPageVelocityConstraint.Controls.Add(this.fieldDefinitionControlMaxVelocity);
            resources.ApplyResources(this.tabPageVelocityConstraint, "tabPageVelocityConstraint");
            this.tabPageVelocityConstraint.Name = "tabPageVelocityConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageVelocityConstraint, ((bool)(resources.GetObject("tabPageVelocityConstraint.ShowHelp"))));
            // 
            // fieldDefinitionControlVelocityConstraintType
            // 
            this.fieldDefinitionControlVelocityConstraintType.FieldDefinition = null;
            this.fieldDefinitionControlVelocityConstraintType.FieldDefinitionName = null;
            this.fieldDefinitionControlVelocityConstraintType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlVelocityConstraintType, "fieldDefinitionControlVelocityConstraintType");
            this.fieldDefinitionControlVelocityConstraintType.Name = "fieldDefinitionControlVelocityConstraintType";
            this.fieldDefinitionControlVelocityConstraintType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlVelocityConstraintType, ((bool)(resources.GetObject("fieldDefinitionControlVelocityConstraintType.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.panelVelocity, ((bool)(resources.GetObject("panelVelocity.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlVelocity
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlVelocity, "collectionFieldDefinitionControlVelocity");
            this.collectionFieldDefinitionControlVelocity.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlVelocity.Name = "collectionFieldDefinitionControlVelocity";
            this.collectionFieldDefinitionControlVelocity.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlVelocity, ((bool)(resources.GetObject("collectionFieldDefinitionControlVelocity.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarVelocity, ((bool)(resources.GetObject("collectionToolbarVelocity.ShowHelp"))));
            this.collectionToolbarVelocity.DeleteClicked += new System.EventHandler(this.collectionToolbarVelocity_DeleteClicked);
            // 
            // fieldDefinitionControlMinVelocity
            // 
            this.fieldDefinitionControlMinVelocity.FieldDefinition = null;
            this.fieldDefinitionControlMinVelocity.FieldDefinitionName = null;
            this.fieldDefinitionControlMinVelocity.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMinVelocity, "fieldDefinitionControlMinVelocity");
            this.fieldDefinitionControlMinVelocity.Name = "fieldDefinitionControlMinVelocity";
            this.fieldDefinitionControlMinVelocity.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinVelocity, ((bool)(resources.GetObject("fieldDefinitionControlMinVelocity.ShowHelp"))));
            this.fieldDefinitionControlMinVelocity.SupportsTooltips = false;
            this.fieldDefinitionControlMinVelocity.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinVelocity.UseDropdownButton = false;
            this.fieldDefinitionControlMinVelocity.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMaxVelocity
            // 
            this.fieldDefinitionControlMaxVelocity.FieldDefinition = null;
            this.fieldDefinitionControlMaxVelocity.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxVelocity.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxVelocity, "fieldDefinitionControlMaxVelocity");
            this.fieldDefinitionControlMaxVelocity.Name = "fieldDefinitionControlMaxVelocity";
            this.fieldDefinitionControlMaxVelocity.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxVelocity, ((bool)(resources.GetObject("fieldDefinitionControlMaxVelocity.ShowHelp"))));
            this.fieldDefinitionControlMaxVelocity.SupportsTooltips = false;
            this.fieldDefinitionControlMaxVelocity.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxVelocity.UseDropdownButton = false;
            this.fieldDefinitionControlMaxVelocity.UseExtraEditButton2 = false;
            // 
            // tabPageCoverConstraint
            // 
            this.tabPageCoverConstraint.Controls.Add(this.panelCover);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlActiveTerrainLabel);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlUseVariableCover);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlCoverConstraintType);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMinCover);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMeasureCoverType);
            this.tabPageCoverConstraint.Controls.Add(this.fieldDefinitionControlMaxCover);
            resources.ApplyResources(this.tabPageCoverConstraint, "tabPageCoverConstraint");
            this.tabPageCoverConstraint.Name = "tabPageCoverConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCoverConstraint, ((bool)(resources.GetObject("tabPageCoverConstraint.ShowHelp"))));
            // 
            // panelCover
            // 
            resources.ApplyResources(this.panelCover, "panelCover");
            this.panelCover.Controls.Add(this.collectionToolbarCover);
            this.panelCover.Controls.Add(this.collectionFieldDefinitionControlCover);
            this.panelCover.Name = "panelCover";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelCover, ((bool)(resources.GetObject("panelCover.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarCover, ((bool)(resources.GetObject("collectionToolbarCover.ShowHelp"))));
            this.collectionToolbarCover.DeleteClicked += new System.EventHandler(this.collectionToolbarCover_DeleteClicked);
            // 
            // collectionFieldDefinitionControlCover
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlCover, "collectionFieldDefinitionControlCover");
            this.collectionFieldDefinitionControlCover.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlCover.Name = "collectionFieldDefinitionControlCover";
            this.collectionFieldDefinitionControlCover.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlCover, ((bool)(resources.GetObject("collectionFieldDefinitionControlCover.ShowHelp"))));
            // 
            // fieldDefinitionControlActiveTerrainLabel
            // 
            this.fieldDefinitionControlActiveTerrainLabel.FieldDefinition = null;
            this.fieldDefinitionControlActiveTerrainLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlActiveTerrainLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlActiveTerrainLabel, "fieldDefinitionControlActiveTerrainLabel");
            this.fieldDefinitionControlActiveTerrainLabel.Name = "fieldDefinitionControlActiveTerrainLabel";
            this.fieldDefinitionControlActiveTerrainLabel.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActiveTerrainLabel, ((bool)(resources.GetObject("fieldDefinitionControlActiveTerrainLabel.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUseVariableCover, ((bool)(resources.GetObject("fieldDefinitionControlUseVariableCover.ShowHelp"))));
            this.fieldDefinitionControlUseVariableCover.SupportsTooltips = false;
            this.fieldDefinitionControlUseVariableCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUseVariableCover.UseDropdownButton = false;
            this.fieldDefinitionControlUseVariableCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCoverConstraintType
            // 
            this.fieldDefinitionControlCoverConstraintType.FieldDefinition = null;
            this.fieldDefinitionControlCoverConstraintType.FieldDefinitionName = null;
            this.fieldDefinitionControlCoverConstraintType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCoverConstraintType, "fieldDefinitionControlCoverConstraintType");
            this.fieldDefinitionControlCoverConstraintType.Name = "fieldDefinitionControlCoverConstraintType";
            this.fieldDefinitionControlCoverConstraintType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCoverConstraintType, ((bool)(resources.GetObject("fieldDefinitionControlCoverConstraintType.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinCover, (bool)(resources.GetObject("fieldDefinitionControlMinCover.ShowHelp")));
            this.fieldDefinitionControlMinCover.SupportsTooltips = false;
            this.fieldDefinitionControlMinCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinCover.UseDropdownButton = false;
            this.fieldDefinitionControlMinCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMeasureCoverType
            // 
            this.fieldDefinitionControlMeasureCoverType.FieldDefinition = null;
            this.fieldDefinitionControlMeasureCoverType.FieldDefinitionName = null;
            this.fieldDefinitionControlMeasureCoverType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMeasureCoverType, "fieldDefinitionControlMeasureCoverType");
            this.fieldDefinitionControlMeasureCoverType.Name = "fieldDefinitionControlMeasureCoverType";
            this.fieldDefinitionControlMeasureCoverType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMeasureCoverType, ((bool)(resources.GetObject("fieldDefinitionControlMeasureCoverType.ShowHelp"))));
            this.fieldDefinitionControlMeasureCoverType.SupportsTooltips = false;
            this.fieldDefinitionControlMeasureCoverType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMeasureCoverType.UseDropdownButton = false;
            this.fieldDefinitionControlMeasureCoverType.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMaxCover
            // 
            this.fieldDefinitionControlMaxCover.FieldDefinition = null;
            this.fieldDefinitionControlMaxCover.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxCover, "fieldDefinitionControlMaxCover");
            this.fieldDefinitionControlMaxCover.Name = "fieldDefinitionControlMaxCover";
            this.fieldDefinitionControlMaxCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxCover, (bool)(resources.GetObject("fieldDefinitionControlMaxCover.ShowHelp")));
            this.fieldDefinitionControlMaxCover.SupportsTooltips = false;
            this.fieldDefinitionControlMaxCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxCover.UseDropdownButton = false;
            this.fieldDefinitionControlMaxCover.UseExtraEditButton2 = false;
            // 
            // tabPageSlopeConstraint
            // 
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlMaxSlope);
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlMinSlope);
            this.tabPageSlopeConstraint.Controls.Add(this.fieldDefinitionControlSlopeConstraintType);
            this.tabPageSlopeConstraint.Controls.Add(this.panelSlope);
            resources.ApplyResources(this.tabPageSlopeConstraint, "tabPageSlopeConstraint");
            this.tabPageSlopeConstraint.Name = "tabPageSlopeConstraint";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSlopeConstraint, ((bool)(resources.GetObject("tabPageSlopeConstraint.ShowHelp"))));
            // 
            // fieldDefinitionControlMaxSlope
            // 
            this.fieldDefinitionControlMaxSlope.FieldDefinition = null;
            this.fieldDefinitionControlMaxSlope.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxSlope.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaxSlope, "fieldDefinitionControlMaxSlope");
            this.fieldDefinitionControlMaxSlope.Name = "fieldDefinitionControlMaxSlope";
            this.fieldDefinitionControlMaxSlope.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxSlope, ((bool)(resources.GetObject("fieldDefinitionControlMaxSlope.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinSlope, ((bool)(resources.GetObject("fieldDefinitionControlMinSlope.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSlopeConstraintType, ((bool)(resources.GetObject("fieldDefinitionControlSlopeConstraintType.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSlope, ((bool)(resources.GetObject("panelSlope.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlSlope
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlSlope, "collectionFieldDefinitionControlSlope");
            this.collectionFieldDefinitionControlSlope.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlSlope.Name = "collectionFieldDefinitionControlSlope";
            this.collectionFieldDefinitionControlSlope.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlSlope, ((bool)(resources.GetObject("collectionFieldDefinitionControlSlope.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarSlope, ((bool)(resources.GetObject("collectionToolbarSlope.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTractiveStress, ((bool)(resources.GetObject("fieldDefinitionControlTractiveStress.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIncludeTractiveStress, ((bool)(resources.GetObject("fieldDefinitionControlIncludeTractiveStress.ShowHelp"))));
            this.fieldDefinitionControlIncludeTractiveStress.SupportsTooltips = false;
            this.fieldDefinitionControlIncludeTractiveStress.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIncludeTractiveStress.UseDropdownButton = false;
            this.fieldDefinitionControlIncludeTractiveStress.UseExtraEditButton2 = false;
            // 
            // groupBoxGravityPipeExtendedDesign
            // 
            this.groupBoxGravityPipeExtendedDesign.Controls.Add(this.tabControlExtendedDesign);
            this.groupBoxGravityPipeExtendedDesign.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGravityPipeExtendedDesign, "groupBoxGravityPipeExtendedDesign");
            this.groupBoxGravityPipeExtendedDesign.Name = "groupBoxGravityPipeExtendedDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGravityPipeExtendedDesign, ((bool)(resources.GetObject("groupBoxGravityPipeExtendedDesign.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtendedDesign, ((bool)(resources.GetObject("tabControlExtendedDesign.ShowHelp"))));
            // 
            // tabPagePartFullDesign
            // 
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlIsPartFullDesign);
            this.tabPagePartFullDesign.Controls.Add(this.panelPartFull);
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlPercentageFull);
            this.tabPagePartFullDesign.Controls.Add(this.fieldDefinitionControlPartFullDesignType);
            resources.ApplyResources(this.tabPagePartFullDesign, "tabPagePartFullDesign");
            this.tabPagePartFullDesign.Name = "tabPagePartFullDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePartFullDesign, ((bool)(resources.GetObject("tabPagePartFullDesign.ShowHelp"))));
            // 
            // fieldDefinitionControlIsPartFullDesign
            // 
            this.fieldDefinitionControlIsPartFullDesign.FieldDefinition = null;
            this.fieldDefinitionControlIsPartFullDesign.FieldDefinitionName = null;
            this.fieldDefinitionControlIsPartFullDesign.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIsPartFullDesign, "fieldDefinitionControlIsPartFullDesign");
            this.fieldDefinitionControlIsPartFullDesign.Name = "fieldDefinitionControlIsPartFullDesign";
            this.fieldDefinitionControlIsPartFullDesign.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsPartFullDesign, ((bool)(resources.GetObject("fieldDefinitionControlIsPartFullDesign.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.panelPartFull, ((bool)(resources.GetObject("panelPartFull.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlPartFullDesign
            // 
            this.collectionFieldDefinitionControlPartFullDesign.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlPartFullDesign, "collectionFieldDefinitionControlPartFullDesign");
            this.collectionFieldDefinitionControlPartFullDesign.Name = "collectionFieldDefinitionControlPartFullDesign";
            this.collectionFieldDefinitionControlPartFullDesign.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlPartFullDesign, ((bool)(resources.GetObject("collectionFieldDefinitionControlPartFullDesign.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionToolbarPartFull, ((bool)(resources.GetObject("collectionToolbarPartFull.ShowHelp"))));
            this.collectionToolbarPartFull.DeleteClicked += new System.EventHandler(this.collectionToolbarPartFull_DeleteClicked);
            // 
            // fieldDefinitionControlPercentageFull
            // 
            this.fieldDefinitionControlPercentageFull.FieldDefinition = null;
            this.fieldDefinitionControlPercentageFull.FieldDefinitionName = null;
            this.fieldDefinitionControlPercentageFull.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPercentageFull, "fieldDefinitionControlPercentageFull");
            this.fieldDefinitionControlPercentageFull.Name = "fieldDefinitionControlPercentageFull";
            this.fieldDefinitionControlPercentageFull.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPercentageFull, ((bool)(resources.GetObject("fieldDefinitionControlPercentageFull.ShowHelp"))));
            this.fieldDefinitionControlPercentageFull.SupportsTooltips = false;
            this.fieldDefinitionControlPercentageFull.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPercentageFull.UseDropdownButton = false;
            this.fieldDefinitionControlPercentageFull.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPartFullDesignType
            // 
            this.fieldDefinitionControlPartFullDesignType.FieldDefinition = null;
            this.fieldDefinitionControlPartFullDesignType.FieldDefinitionName = null;
            this.fieldDefinitionControlPartFullDesignType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPartFullDesignType, "fieldDefinitionControlPartFullDesignType");
            this.fieldDefinitionControlPartFullDesignType.Name = "fieldDefinitionControlPartFullDesignType";
            this.fieldDefinitionControlPartFullDesignType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPartFullDesignType, ((bool)(resources.GetObject("fieldDefinitionControlPartFullDesignType.ShowHelp"))));
            this.fieldDefinitionControlPartFullDesignType.SupportsTooltips = false;
            this.fieldDefinitionControlPartFullDesignType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPartFullDesignType.UseDropdownButton = false;
            this.fieldDefinitionControlPartFullDesignType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPartFullDesignType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPartFullDesignType_ComboSelectionCommitted);
            // 
            // tabPageMultipleBarrels
            // 
            this.tabPageMultipleBarrels.Controls.Add(this.fieldDefinitionControlMaximumNumberOfBarrels);
            this.tabPageMultipleBarrels.Controls.Add(this.fieldDefinitionControlIsAllowMultipleBarrels);
            resources.ApplyResources(this.tabPageMultipleBarrels, "tabPageMultipleBarrels");
            this.tabPageMultipleBarrels.Name = "tabPageMultipleBarrels";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMultipleBarrels, ((bool)(resources.GetObject("tabPageMultipleBarrels.ShowHelp"))));
            // 
            // fieldDefinitionControlMaximumNumberOfBarrels
            // 
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition = null;
            this.fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinitionName = null;
            this.fieldDefinitionControlMaximumNumberOfBarrels.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaximumNumberOfBarrels, "fieldDefinitionControlMaximumNumberOfBarrels");
            this.fieldDefinitionControlMaximumNumberOfBarrels.Name = "fieldDefinitionControlMaximumNumberOfBarrels";
            this.fieldDefinitionControlMaximumNumberOfBarrels.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaximumNumberOfBarrels, ((bool)(resources.GetObject("fieldDefinitionControlMaximumNumberOfBarrels.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsAllowMultipleBarrels, ((bool)(resources.GetObject("fieldDefinitionControlIsAllowMultipleBarrels.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSectionSize, ((bool)(resources.GetObject("tabPageSectionSize.ShowHelp"))));
            // 
            // fieldDefinitionControlMaximumRise
            // 
            this.fieldDefinitionControlMaximumRise.FieldDefinition = null;
            this.fieldDefinitionControlMaximumRise.FieldDefinitionName = null;
            this.fieldDefinitionControlMaximumRise.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMaximumRise, "fieldDefinitionControlMaximumRise");
            this.fieldDefinitionControlMaximumRise.Name = "fieldDefinitionControlMaximumRise";
            this.fieldDefinitionControlMaximumRise.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaximumRise, ((bool)(resources.GetObject("fieldDefinitionControlMaximumRise.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsLimitSectionSize, ((bool)(resources.GetObject("fieldDefinitionControlIsLimitSectionSize.ShowHelp"))));
            this.fieldDefinitionControlIsLimitSectionSize.SupportsTooltips = false;
            this.fieldDefinitionControlIsLimitSectionSize.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsLimitSectionSize.UseDropdownButton = false;
            this.fieldDefinitionControlIsLimitSectionSize.UseExtraEditButton2 = false;
            // 
            // tabPageGravityNode
            // 
            this.tabPageGravityNode.Controls.Add(this.groupBoxNodeDesignConstraints);
            resources.ApplyResources(this.tabPageGravityNode, "tabPageGravityNode");
            this.tabPageGravityNode.Name = "tabPageGravityNode";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGravityNode, ((bool)(resources.GetObject("tabPageGravityNode.ShowHelp"))));
            // 
            // groupBoxNodeDesignConstraints
            // 
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlMinimumDropDepth);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlUseDropStructureToMinimizeCover);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodeAllowDropStructure);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodeMatchingOffset);
            this.groupBoxNodeDesignConstraints.Controls.Add(this.fieldDefinitionControlNodePipeMatching);
            this.groupBoxNodeDesignConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxNodeDesignConstraints, "groupBoxNodeDesignConstraints");
            this.groupBoxNodeDesignConstraints.Name = "groupBoxNodeDesignConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxNodeDesignConstraints, ((bool)(resources.GetObject("groupBoxNodeDesignConstraints.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinimumDropDepth, ((bool)(resources.GetObject("fieldDefinitionControlMinimumDropDepth.ShowHelp"))));
            this.fieldDefinitionControlMinimumDropDepth.SupportsTooltips = false;
            this.fieldDefinitionControlMinimumDropDepth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinimumDropDepth.UseDropdownButton = false;
            this.fieldDefinitionControlMinimumDropDepth.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlUseDropStructureToMinimizeCover
            // 
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.FieldDefinition = null;
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.FieldDefinitionName = null;
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUseDropStructureToMinimizeCover, "fieldDefinitionControlUseDropStructureToMinimizeCover");
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.Name = "fieldDefinitionControlUseDropStructureToMinimizeCover";
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUseDropStructureToMinimizeCover, ((bool)(resources.GetObject("fieldDefinitionControlUseDropStructureToMinimizeCover.ShowHelp"))));
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.SupportsTooltips = false;
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.UseDropdownButton = false;
            this.fieldDefinitionControlUseDropStructureToMinimizeCover.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodeAllowDropStructure
            // 
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinition = null;
            this.fieldDefinitionControlNodeAllowDropStructure.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeAllowDropStructure.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodeAllowDropStructure, "fieldDefinitionControlNodeAllowDropStructure");
            this.fieldDefinitionControlNodeAllowDropStructure.Name = "fieldDefinitionControlNodeAllowDropStructure";
            this.fieldDefinitionControlNodeAllowDropStructure.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeAllowDropStructure, ((bool)(resources.GetObject("fieldDefinitionControlNodeAllowDropStructure.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeMatchingOffset, ((bool)(resources.GetObject("fieldDefinitionControlNodeMatchingOffset.ShowHelp"))));
            this.fieldDefinitionControlNodeMatchingOffset.SupportsTooltips = false;
            this.fieldDefinitionControlNodeMatchingOffset.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeMatchingOffset.UseDropdownButton = false;
            this.fieldDefinitionControlNodeMatchingOffset.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNodePipeMatching
            // 
            this.fieldDefinitionControlNodePipeMatching.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlNodePipeMatching.FieldDefinition = null;
            this.fieldDefinitionControlNodePipeMatching.FieldDefinitionName = null;
            this.fieldDefinitionControlNodePipeMatching.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodePipeMatching, "fieldDefinitionControlNodePipeMatching");
            this.fieldDefinitionControlNodePipeMatching.Name = "fieldDefinitionControlNodePipeMatching";
            this.fieldDefinitionControlNodePipeMatching.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodePipeMatching, ((bool)(resources.GetObject("fieldDefinitionControlNodePipeMatching.ShowHelp"))));
            this.fieldDefinitionControlNodePipeMatching.SupportsTooltips = false;
            this.fieldDefinitionControlNodePipeMatching.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodePipeMatching.UseDropdownButton = false;
            this.fieldDefinitionControlNodePipeMatching.UseExtraEditButton2 = false;
            // 
            // tabPageInlet
            // 
            this.tabPageInlet.Controls.Add(this.fieldDefinitionControlInletMaxDepthInSag);
            this.tabPageInlet.Controls.Add(this.groupBoxInletDefaultOnGradeDesignConstraints);
            this.tabPageInlet.Controls.Add(this.fieldDefinitionControlInletMaxSpreadInSag);
            resources.ApplyResources(this.tabPageInlet, "tabPageInlet");
            this.tabPageInlet.Name = "tabPageInlet";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageInlet, ((bool)(resources.GetObject("tabPageInlet.ShowHelp"))));
            // 
            // fieldDefinitionControlInletMaxDepthInSag
            // 
            this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinition = null;
            this.fieldDefinitionControlInletMaxDepthInSag.FieldDefinitionName = null;
            this.fieldDefinitionControlInletMaxDepthInSag.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletMaxDepthInSag, "fieldDefinitionControlInletMaxDepthInSag");
            this.fieldDefinitionControlInletMaxDepthInSag.Name = "fieldDefinitionControlInletMaxDepthInSag";
            this.fieldDefinitionControlInletMaxDepthInSag.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMaxDepthInSag, ((bool)(resources.GetObject("fieldDefinitionControlInletMaxDepthInSag.ShowHelp"))));
            this.fieldDefinitionControlInletMaxDepthInSag.SupportsTooltips = false;
            this.fieldDefinitionControlInletMaxDepthInSag.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMaxDepthInSag.UseDropdownButton = false;
            this.fieldDefinitionControlInletMaxDepthInSag.UseExtraEditButton2 = false;
            // 
            // groupBoxInletDefaultOnGradeDesignConstraints
            // 
            this.groupBoxInletDefaultOnGradeDesignConstraints.Controls.Add(this.fieldDefinitionControlInletMinEfficiencyOnGrade);
            this.groupBoxInletDefaultOnGradeDesignConstraints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxInletDefaultOnGradeDesignConstraints, "groupBoxInletDefaultOnGradeDesignConstraints");
            this.groupBoxInletDefaultOnGradeDesignConstraints.Name = "groupBoxInletDefaultOnGradeDesignConstraints";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxInletDefaultOnGradeDesignConstraints, ((bool)(resources.GetObject("groupBoxInletDefaultOnGradeDesignConstraints.ShowHelp"))));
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
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMinEfficiencyOnGrade, ((bool)(resources.GetObject("fieldDefinitionControlInletMinEfficiencyOnGrade.ShowHelp"))));
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.SupportsTooltips = false;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.UseDropdownButton = false;
            this.fieldDefinitionControlInletMinEfficiencyOnGrade.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlInletMaxSpreadInSag
            // 
            this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition = null;
            this.fieldDefinitionControlInletMaxSpreadInSag.FieldDefinitionName = null;
            this.fieldDefinitionControlInletMaxSpreadInSag.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletMaxSpreadInSag, "fieldDefinitionControlInletMaxSpreadInSag");
            this.fieldDefinitionControlInletMaxSpreadInSag.Name = "fieldDefinitionControlInletMaxSpreadInSag";
            this.fieldDefinitionControlInletMaxSpreadInSag.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletMaxSpreadInSag, ((bool)(resources.GetObject("fieldDefinitionControlInletMaxSpreadInSag.ShowHelp"))));
            this.fieldDefinitionControlInletMaxSpreadInSag.SupportsTooltips = false;
            this.fieldDefinitionControlInletMaxSpreadInSag.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletMaxSpreadInSag.UseDropdownButton = false;
            this.fieldDefinitionControlInletMaxSpreadInSag.UseExtraEditButton2 = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonBeSearch
            // 
            resources.ApplyResources(this.buttonBeSearch, "buttonBeSearch");
            this.buttonBeSearch.Name = "buttonBeSearch";
            this.buttonBeSearch.UseVisualStyleBackColor = true;
            this.buttonBeSearch.Click += new System.EventHandler(this.buttonBeSearch_Click);
            // 
            // DefaultDesignConstraintsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonBeSearch);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.tabControlDesignConstraints);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefaultDesignConstraintsEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.tabControlDesignConstraints.ResumeLayout(false);
            this.tabPageGravityPipe.ResumeLayout(false);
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
            this.tabPageGravityNode.ResumeLayout(false);
            this.groupBoxNodeDesignConstraints.ResumeLayout(false);
            this.tabPageInlet.ResumeLayout(false);
            this.groupBoxInletDefaultOnGradeDesignConstraints.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Binds every field control to a named field definition of the alternative editor model,
        /// lays out each table-capable page from its current constraint type and loads the grid
        /// toolbars.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Connects the help button to the help topic key given here.
            InitializeHelpEx(buttonHelp, "45010");
            
            #region Velocity bindings

            // The type combo is bound before its page is laid out, so the call below can read the
            // current stored value.
            fieldDefinitionControlVelocityConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemVelocityConstraintsType");
            // Wraps the stored value in the same event-args type the combo raises, so one method
            // lays out the page both at open time and after each committed selection.
            UpdateVelocityUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlVelocityConstraintType.FieldDefinition.Value));

            // A set on min or max velocity goes through SystemAlternativeField_ValueSet, which
            // runs a full RefreshBoundControls.
            fieldDefinitionControlMinVelocity.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinVelocity");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMinVelocity.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);
                
            fieldDefinitionControlMaxVelocity.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxVelocity");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMaxVelocity.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            #endregion

            #region Cover bindings

            // Same bind-then-lay-out pattern as velocity, for the cover page.
            fieldDefinitionControlCoverConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemCoverConstraintsType");
            // Lays out the cover page from the stored cover constraint type before the dependent
            // fields are bound.
            UpdateCoverUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlCoverConstraintType.FieldDefinition.Value));

            // Min cover, max cover and use-variable-cover all trigger a refresh on set; the
            // refresh is what enables the terrain label when variable cover is on.
            fieldDefinitionControlMinCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinCover");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMinCover.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            fieldDefinitionControlMaxCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxCover");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMaxCover.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            fieldDefinitionControlUseVariableCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemUseVariableCover");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlUseVariableCover.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            // The terrain label and measure-cover-type fields get no ValueSet handler, so a change
            // to either does not trigger a refresh by itself.
            fieldDefinitionControlActiveTerrainLabel.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("ActiveTerrainModelLabel");

            // Bound without a ValueSet handler, like the terrain label above.
            fieldDefinitionControlMeasureCoverType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemMeasureCoverType");

            #endregion

            #region Slope bindings

            // Same bind-then-lay-out pattern, for the slope page.
            fieldDefinitionControlSlopeConstraintType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemSlopeConstraintType");
            // Lays out the slope page from the stored slope constraint type.
            UpdateSlopeUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlSlopeConstraintType.FieldDefinition.Value));

            // Min and max slope changes run a full refresh through
            // SystemAlternativeField_ValueSet.
            fieldDefinitionControlMinSlope.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinSlope");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMinSlope.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            // Bound and hooked the same way as min slope.
            fieldDefinitionControlMaxSlope.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxSlope");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMaxSlope.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            #endregion

            #region Part full bindings

            // The part-full page layout also depends on the is-part-full value, which
            // UpdatePartFullUI reads from the model itself.
            fieldDefinitionControlPartFullDesignType.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemPercentFullConstraintType");
            // Lays out the part-full page from the stored percent-full constraint type.
            UpdatePartFullUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlPartFullDesignType.FieldDefinition.Value));

            // Is-part-full and percentage-full use SystemIsPartFullDesign_ValueSet, which re-runs
            // UpdatePartFullUI so the table panel's Enabled state follows the new value.
            fieldDefinitionControlIsPartFullDesign.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIsPartFullDesign");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlIsPartFullDesign.FieldDefinition).ValueSet += new EventHandler(SystemIsPartFullDesign_ValueSet);

            // Hooked to the same part-full handler as the is-part-full field.
            fieldDefinitionControlPercentageFull.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemPercentageFull");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlPercentageFull.FieldDefinition).ValueSet += new EventHandler(SystemIsPartFullDesign_ValueSet);

            #endregion

            #region Multiple barrels bindings

            // Its handler only refreshes; it is kept separate from
            // SystemAlternativeField_ValueSet.
            fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemAllowMultipleBarrels");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlIsAllowMultipleBarrels.FieldDefinition).ValueSet += new EventHandler(SystemAllowMultipleBarrels_ValueSet);

            // Maximum barrels uses the generic refresh handler.
            fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxBarrels");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMaximumNumberOfBarrels.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            #endregion

            #region Section size

            // Like the barrels flag, this uses its own handler, which also only refreshes.
            fieldDefinitionControlIsLimitSectionSize.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemLimitSectionSize");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlIsLimitSectionSize.FieldDefinition).ValueSet += new EventHandler(SystemLimitSectionSize_ValueSet);

            // Maximum rise uses the generic refresh handler.
            fieldDefinitionControlMaximumRise.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaxRise");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMaximumRise.FieldDefinition).ValueSet += new EventHandler(SystemAlternativeField_ValueSet);

            #endregion

            #region Tractive Stress

            // Both tractive stress fields are bound without ValueSet handlers;
            // RefreshBoundControls refreshes them on every pass.
            fieldDefinitionControlIncludeTractiveStress.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIncludeTractiveStressDesign");
            // Bound to the minimum tractive stress field definition, also without a ValueSet
            // handler.
            fieldDefinitionControlTractiveStress.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemTractiveStressDesignMinimum");

            #endregion
            
            #region CollectionFieldDefinitionControl bindings

            // Grids use FieldDefinitionNamed rather than BindingFieldDefinitionNamed; the cast
            // throws InvalidCastException if the named field is not a
            // CollectionDomainFieldDefinition.
            collectionFieldDefinitionControlVelocity.CollectionDomainFieldDefinition =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemVelocityVersusRiseTable");
            
            // Cover-versus-rise table for the cover page grid.
            collectionFieldDefinitionControlCover.CollectionDomainFieldDefinition =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemCoverVersusRiseTable");

            // Slope-versus-rise table for the slope page grid.
            collectionFieldDefinitionControlSlope.CollectionDomainFieldDefinition =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemSlopeVersusRiseTable");

            // Percent-full-versus-rise table for the part-full page grid.
            collectionFieldDefinitionControlPartFullDesign.CollectionDomainFieldDefinition =
                (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FieldDefinitionNamed("SystemPercentFullVersusRiseTable");

            // Each toolbar is loaded with its own grid's table model, read after the grid's
            // collection definition has been set above.
            collectionToolbarVelocity.LoadToolbar(collectionFieldDefinitionControlVelocity.CollectionTableModel, true, true);
            // Cover toolbar, loaded from the cover grid's table model.
            collectionToolbarCover.LoadToolbar(collectionFieldDefinitionControlCover.CollectionTableModel, true, true);
            // Slope toolbar, loaded from the slope grid's table model.
            collectionToolbarSlope.LoadToolbar(collectionFieldDefinitionControlSlope.CollectionTableModel, true, true);
            // Part-full toolbar, loaded from the part-full grid's table model.
            collectionToolbarPartFull.LoadToolbar(collectionFieldDefinitionControlPartFullDesign.CollectionTableModel, true, true);

            #endregion

            // Pipe Design constraints.
            fieldDefinitionControlNodePipeMatching.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("SystemPipeMatching");

            // The node fields below all refresh on set, because the allow-drop and use-drop values
            // decide which node controls RefreshBoundControls enables.
            fieldDefinitionControlNodeMatchingOffset.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMatchlineOffset");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlNodeMatchingOffset.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

            // Allow-drop-structure gates both the use-drop toggle and the minimum drop depth in
            // RefreshBoundControls.
            fieldDefinitionControlNodeAllowDropStructure.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemAllowDropStructure");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlNodeAllowDropStructure.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

            // Use-drop-structure gates the minimum drop depth in RefreshBoundControls.
            fieldDefinitionControlUseDropStructureToMinimizeCover.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemUseDropStructureToMinimizeCover");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlUseDropStructureToMinimizeCover.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

            // Minimum drop depth is enabled only when both drop-structure flags are true.
            fieldDefinitionControlMinimumDropDepth.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinimumDropDepth");
            ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlMinimumDropDepth.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

            // Inlet Design constraints.
            if (DesignConstraintsFormModel.SupportsInlet())
            {
                // Inlet fields are bound only when inlets are supported, matching the
                // constructor's removal of the inlet page; otherwise they keep no field
                // definition.
                fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaximumSpreadInSag");
                ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlInletMaxSpreadInSag.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

                // Inlet max depth in sag, bound and hooked like the spread field.
                fieldDefinitionControlInletMaxDepthInSag.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMaximumDepthInSag");
                ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlInletMaxDepthInSag.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);

                // Inlet minimum efficiency on grade, bound and hooked the same way.
                fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemMinimumEfficiencyOnGrade");
                ((Syrofen.Framework.Adapting.FieldDefinitionBase)fieldDefinitionControlInletMinEfficiencyOnGrade.FieldDefinition).ValueSet += new System.EventHandler(SystemAlternativeField_ValueSet);
            }
        }

        /// <summary>
        /// Subscribes to the editor model's format and item change events; DisposeEvents removes
        /// the same pair.
        /// </summary>
        protected override void InitializeEvents()
        {
            
            // A format change can alter how values are shown, so it triggers a full refresh.
            DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FormatChanged
                += new Syrofen.Framework.Support.FormatChangeHandler(DesignConstraintsSystemAlternativeEditorModel_FormatChanged);
            // An item change in the model also triggers a full refresh.
            DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.ItemsChanged
                += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(DesignConstraintsSystemAlternativeEditorModel_ItemsChanged);
        }

        /// <summary>
        /// Removal with a new delegate instance works because C# delegates compare equal when
        /// target and method match.
        /// </summary>
        protected override void DisposeEvents()
        {
            
            // Detaches the format change handler added in InitializeEvents.
            DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.FormatChanged
                -= new Syrofen.Framework.Support.FormatChangeHandler(DesignConstraintsSystemAlternativeEditorModel_FormatChanged);
            // Detaches the items changed handler added in InitializeEvents.
            DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.ItemsChanged
                -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(DesignConstraintsSystemAlternativeEditorModel_ItemsChanged);
        }

        /// <summary>
        /// Sets the two texts that resource loading does not cover, then lets the base apply the
        /// rest.
        /// </summary>
        protected override void InitializeText()
        {
            // The button text comes from a toolbar text key, not from a key named after this
            // control.
            buttonBeSearch.Text = TextManager.Current["toolBarButtonBeHelp"];
            // The tab caption is looked up by the control's own Name, so renaming the control
            // changes the lookup key.
            tabPageTractiveStress.Text = TextManager.Current[this.tabPageTractiveStress.Name];
            base.InitializeText();
        }

        /// <summary>
        /// Runs the visual setup: it can drop the tractive stress page, then sets the form icon and
        /// the search button image.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Remove the tractive stress tab if this control isn't supported
            if (!DesignConstraintsFormModel.SupportsTractiveStress())
            {
                // Removal is by reference, so it does not depend on the page's position; the
                // tractive stress fields are still bound and refreshed.
                tabControlDefaultConstraints.TabPages.Remove(tabPageTractiveStress);
            }
            // The cast assumes the resource manager stores an Icon under this key.
            this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["designconstraints"];

			// This icon is converted to a bitmap below, because a Button's Image property takes an
			// Image, not an Icon.
			System.Drawing.Icon icon = (System.Drawing.Icon)GraphicResourceManager.Current["bentley16"];
			// Converts the small icon to a bitmap so the button can show it.
			Image bentleybmp = icon.ToBitmap();

			// Image at the left and text at the right keep the two from overlapping on the button.
			this.buttonBeSearch.Image = bentleybmp;
			// Keeps the image at the left edge of the button.
			this.buttonBeSearch.ImageAlign = ContentAlignment.MiddleLeft;
			// Keeps the text at the right edge of the button.
			this.buttonBeSearch.TextAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>
        /// This swaps between the fixed min/max fields and the velocity table panel by visibility
        /// and z-order, since they occupy the same area. Only Simple and Table (084's ConstraintType) are
        /// handled. Any other value leaves the current layout as it is.
        /// </summary>
        private void UpdateVelocityUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Unboxing to the enum throws InvalidCastException unless e.Value holds a
            // ConstraintType or its underlying integer type.
            switch ((Syrofen.Calculations.GVFSolver.Design.ConstraintType)e.Value)
            {
                // Fixed limits: the table panel is hidden and the min/max fields are raised to the
                // top of the shared area.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple:
                    panelVelocity.Visible = false;
                    fieldDefinitionControlMinVelocity.BringToFront();
                    fieldDefinitionControlMaxVelocity.BringToFront();
                    break;

                // Table: z-order is set with the panel on top before it is made visible, so it
                // covers the min/max fields it shares space with.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table:
                    panelVelocity.BringToFront();
                    fieldDefinitionControlMinVelocity.SendToBack();
                    fieldDefinitionControlMaxVelocity.SendToBack();
                    panelVelocity.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Applies the velocity page's swap to the cover page, toggling panelCover against the min
        /// and max cover fields.
        /// </summary>
        private void UpdateCoverUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Same unboxing rule as UpdateVelocityUI.
            switch ((Syrofen.Calculations.GVFSolver.Design.ConstraintType)e.Value)
            {
                // Fixed min/max cover values, with the table panel hidden.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple:
                    panelCover.Visible = false;
                    fieldDefinitionControlMinCover.BringToFront();
                    fieldDefinitionControlMaxCover.BringToFront();
                    break;

                // Cover-versus-rise table shown on top of the fixed fields.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table:
                    panelCover.BringToFront();
                    fieldDefinitionControlMinCover.SendToBack();
                    fieldDefinitionControlMaxCover.SendToBack();
                    panelCover.Visible = true;
                    break;

            }
        }

        // SlopeConstraintUI
        private void UpdateSlopeUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Same swap as the velocity page, for panelSlope and the min and max slope fields.
            switch ((Syrofen.Calculations.GVFSolver.Design.ConstraintType)e.Value)
            {
                // Fixed min/max slope values, with the table panel hidden.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple:
                    panelSlope.Visible = false;
                    fieldDefinitionControlMinSlope.BringToFront();
                    fieldDefinitionControlMaxSlope.BringToFront();
                    break;

                // Slope-versus-rise table shown on top of the fixed fields.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table:
                    panelSlope.BringToFront();
                    fieldDefinitionControlMinSlope.SendToBack();
                    fieldDefinitionControlMaxSlope.SendToBack();
                    panelSlope.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Lays out the part-full page like the other pages and also enables the table panel only
        /// while part-full design is on.
        /// </summary>
        private void UpdatePartFullUI(Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // The is-part-full flag is read from the model, because e carries only the constraint
            // type value.
            var d = DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.BindingFieldDefinitionNamed("Design_SystemIsPartFullDesign");
            // The cast requires the stored value to be a boxed bool.
            var partFull = (bool)d.Value;

            switch ((Syrofen.Calculations.GVFSolver.Design.ConstraintType)e.Value)
            {
                // Simple mode shows the is-part-full and percentage fields and hides the table
                // panel.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple:
                    panelPartFull.Visible = false;
                    fieldDefinitionControlIsPartFullDesign.BringToFront();
                    fieldDefinitionControlPercentageFull.BringToFront();
                    break;

                // Table mode shows the percent-full-versus-rise grid on top of the fixed fields.
                case Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table:
                    panelPartFull.BringToFront();
                    fieldDefinitionControlIsPartFullDesign.SendToBack();
                    fieldDefinitionControlPercentageFull.SendToBack();
                    panelPartFull.Visible = true;
                    break;
            }

            // Set after the switch for either type: with Table selected and part-full false, the
            // grid is visible but disabled; with Simple it is hidden anyway.
            panelPartFull.Enabled = partFull;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Typed view of the base FormModel; the cast throws if the form was built with another
        /// model type.
        /// </summary>
        private DesignConstraintsSystemAlternativeEditorFormModel DesignConstraintsFormModel
        {
            // Casts the base FormModel on each access.
            get { return (DesignConstraintsSystemAlternativeEditorFormModel)FormModel; }
        }
        #endregion

        /// <summary>
        /// Refreshes only the controls on the selected inner pipe tab and the selected
        /// extended-design tab, then the tractive stress, node and inlet controls, and resets the
        /// enabled state of the dependent controls.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {

            // Velocity page: the type combo, both fixed fields and the table grid.
            if (tabControlDefaultConstraints.SelectedIndex == 0)
            {
                fieldDefinitionControlVelocityConstraintType.RefreshControls();
                fieldDefinitionControlMinVelocity.RefreshControls();
                fieldDefinitionControlMaxVelocity.RefreshControls();
                // Grid controls expose RefeshControls under that spelling.
                collectionFieldDefinitionControlVelocity.RefeshControls();
            }
            // Cover page, which also decides whether the terrain label is enabled.
            if (tabControlDefaultConstraints.SelectedIndex == 1)
            {
                // The cover controls are refreshed before the terrain label's enabled state is
                // decided.
                fieldDefinitionControlUseVariableCover.RefreshControls();
                fieldDefinitionControlMeasureCoverType.RefreshControls();
                fieldDefinitionControlCoverConstraintType.RefreshControls();
                fieldDefinitionControlMinCover.RefreshControls();
                fieldDefinitionControlMaxCover.RefreshControls();
                collectionFieldDefinitionControlCover.RefeshControls();
                // Requires a boxed bool; true enables the terrain label and false disables it.
                if ((bool)fieldDefinitionControlUseVariableCover.FieldDefinition.Value)
                {
                    fieldDefinitionControlActiveTerrainLabel.Enabled = true;
                }
                else
                {
                    fieldDefinitionControlActiveTerrainLabel.Enabled = false;
                }
                // Both controls are refreshed again after the enabled state changes.
                fieldDefinitionControlUseVariableCover.RefreshControls();
                fieldDefinitionControlActiveTerrainLabel.RefreshControls();
            }
            // Slope page: the type combo, both fixed fields and the table grid.
            if (tabControlDefaultConstraints.SelectedIndex == 2)
            {
                fieldDefinitionControlSlopeConstraintType.RefreshControls();
                fieldDefinitionControlMinSlope.RefreshControls();
                fieldDefinitionControlMaxSlope.RefreshControls();
                collectionFieldDefinitionControlSlope.RefeshControls();
            }

            // The extended-design tab control is checked on its own, so one page from each tab
            // control is refreshed per call.
            if (tabControlExtendedDesign.SelectedIndex == 0)
            {
                fieldDefinitionControlPartFullDesignType.RefreshControls();
                fieldDefinitionControlIsPartFullDesign.RefreshControls();
                fieldDefinitionControlPercentageFull.RefreshControls();
                collectionFieldDefinitionControlPartFullDesign.RefeshControls();
            }
            // Multiple barrels page: the allow flag and the maximum count.
            if (tabControlExtendedDesign.SelectedIndex == 1)
            {
                fieldDefinitionControlIsAllowMultipleBarrels.RefreshControls();
                fieldDefinitionControlMaximumNumberOfBarrels.RefreshControls();
            }
            // Section size page: the limit flag and the maximum rise.
            if (tabControlExtendedDesign.SelectedIndex == 2)
            {
                fieldDefinitionControlIsLimitSectionSize.RefreshControls();
                fieldDefinitionControlMaximumRise.RefreshControls();
            }
            // Tractive stress fields sit outside the index checks and are refreshed on every call,
            // even when their page was removed.
            fieldDefinitionControlIncludeTractiveStress.RefreshControls();
            fieldDefinitionControlTractiveStress.RefreshControls();

            // Node fields are refreshed whichever outer tab is selected.
            fieldDefinitionControlNodePipeMatching.RefreshControls();
            fieldDefinitionControlNodeMatchingOffset.RefreshControls();
            fieldDefinitionControlNodeAllowDropStructure.RefreshControls();
            fieldDefinitionControlUseDropStructureToMinimizeCover.RefreshControls();
            // Three-level gating: with allow-drop true and use-drop false, use-drop is enabled and
            // minimum drop depth is disabled; with allow-drop false, both are disabled whatever
            // use-drop holds.
            if ((bool)fieldDefinitionControlNodeAllowDropStructure.FieldDefinition.Value)
            {
                // Allow-drop on enables the use-drop toggle, and use-drop then decides the depth
                // field.
                fieldDefinitionControlUseDropStructureToMinimizeCover.Enabled = true;
                if ((bool)fieldDefinitionControlUseDropStructureToMinimizeCover.FieldDefinition.Value)
                    fieldDefinitionControlMinimumDropDepth.Enabled = true;
                else
                    fieldDefinitionControlMinimumDropDepth.Enabled = false;
            }
            else
            {
                // Allow-drop off disables both dependent controls regardless of use-drop.
                fieldDefinitionControlUseDropStructureToMinimizeCover.Enabled = false;
                fieldDefinitionControlMinimumDropDepth.Enabled = false;
            }
            // Refreshed after their Enabled values are set so the controls show the new state.
            fieldDefinitionControlUseDropStructureToMinimizeCover.RefreshControls();
            fieldDefinitionControlMinimumDropDepth.RefreshControls();

            // Inlet fields were bound only under this same test.
            if (DesignConstraintsFormModel.SupportsInlet())
            {
                fieldDefinitionControlInletMaxSpreadInSag.RefreshControls();
                fieldDefinitionControlInletMaxDepthInSag.RefreshControls();
                fieldDefinitionControlInletMinEfficiencyOnGrade.RefreshControls();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Used by most bound fields; any set value leads to a full refresh.
        /// </summary>
        private void SystemAlternativeField_ValueSet(object sender, System.EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Passes the stored constraint type, not a new combo selection, so only the panel's
        /// Enabled state effectively changes before the refresh.
        /// </summary>
        private void SystemIsPartFullDesign_ValueSet(object sender, System.EventArgs e)
        {
            // Re-lays out the part-full page from the stored constraint type before the refresh.
            UpdatePartFullUI(new Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs(fieldDefinitionControlPartFullDesignType.FieldDefinition.Value));
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Refreshes all bound controls after the allow-multiple-barrels value is set.
        /// </summary>
        private void SystemAllowMultipleBarrels_ValueSet(object sender, System.EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Refreshes all bound controls after the limit-section-size value is set.
        /// </summary>
        private void SystemLimitSectionSize_ValueSet(object sender, System.EventArgs e)
        {
            RefreshBoundControls(this, e);
        }

        // This method will be called whenever the combo is changed. This
        // is called BEFORE the value on the underlying type is changed.
        // Validation of controls needs to occur because the data is buffered
        // until the holding edit model is committed.
        private void fieldDefinitionControlVelocityConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Uses the value carried in e, since the bound field still holds the old one when this
            // runs.
            UpdateVelocityUI(e);
        }

        private void fieldDefinitionControlCoverConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Uses the selection carried in e, as the velocity handler does.
            UpdateCoverUI(e);
        }

        private void fieldDefinitionControlSlopeConstraintType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Uses the selection carried in e, as the velocity handler does.
            UpdateSlopeUI(e);
        }

        private void fieldDefinitionControlPartFullDesignType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            // Uses the selection in e; the is-part-full flag is still read from the model inside
            // UpdatePartFullUI.
            UpdatePartFullUI(e);
        }

        /// <summary>
        /// Close acts as the accept path: it commits buffered edits before closing.
        /// </summary>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // Each grid's HandleLeave runs before the commit, so the commit happens after whatever
            // the grids do on leave.
            this.collectionFieldDefinitionControlVelocity.HandleLeave();
            this.collectionFieldDefinitionControlCover.HandleLeave();
            this.collectionFieldDefinitionControlSlope.HandleLeave();
            this.collectionFieldDefinitionControlPartFullDesign.HandleLeave();

            // Writes the buffered edits of the alternative editor model; Ok on the form model
            // follows, then the form closes.
            this.DesignConstraintsFormModel.DesignConstraintsSystemAlternativeEditorModel.Commit();
            this.DesignConstraintsFormModel.Ok();
            // Closes the dialog after the form model has been told Ok.
            this.Close();
        }

        /// <summary>
        /// Deletes the selected velocity table rows, then refreshes so dependent controls reflect
        /// the change.
        /// </summary>
        private void collectionToolbarVelocity_DeleteClicked(object sender, System.EventArgs e)
        {
            // Acts on the grid's current selection.
            this.collectionFieldDefinitionControlVelocity.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Same as the velocity delete, for the cover table.
        /// </summary>
        private void collectionToolbarCover_DeleteClicked(object sender, System.EventArgs e)
        {
            this.collectionFieldDefinitionControlCover.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Same as the velocity delete, for the slope table.
        /// </summary>
        private void collectionToolbarSlope_DeleteClicked(object sender, System.EventArgs e)
        {
            this.collectionFieldDefinitionControlSlope.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Same as the velocity delete, for the part-full table.
        /// </summary>
        private void collectionToolbarPartFull_DeleteClicked(object sender, System.EventArgs e)
        {
            this.collectionFieldDefinitionControlPartFullDesign.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, e);
        }

        /// <summary>
        /// Hooked in InitializeEvents; any format change redraws the bound controls.
        /// </summary>
        private void DesignConstraintsSystemAlternativeEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Runs the same full refresh as the selection handler below.
        /// </summary>
        private void tabControlDesignConstraints_TabIndexChanged(object sender, System.EventArgs e)
        {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Wired in InitializeComponent; switching outer tabs redraws, while the inner tab indexes
        /// still decide which pipe pages refresh.
        /// </summary>
        private void tabControlDesignConstraints_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Hands the search request to the form model.
        /// </summary>
        private void buttonBeSearch_Click(object sender, System.EventArgs e)
        {
            DesignConstraintsFormModel.OpenBeSearch();
        }

        /// <summary>
        /// Hooked in InitializeEvents; any model item change redraws the bound controls.
        /// </summary>
        private void DesignConstraintsSystemAlternativeEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            RefreshBoundControls(this, System.EventArgs.Empty);
        }
        #endregion

    }
}
