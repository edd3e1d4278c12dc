/*
 * A wizard page that collects the terrain source settings (data source type, elevation file or
 * layer, elevation field, spatial references, units and which features to use), checks them when
 * the user leaves the page and then runs the elevation extraction. Values live in the editor model
 * reached through the control model, and the FieldDefinitionControls show and edit them through
 * their field definitions. Editor model events are hooked in InitializeEvents and unhooked in
 * DisposeEvents, and most handlers end with RefreshBoundControls so the screen matches the model
 * again. QueryDeactivate runs its checks in a fixed order and reports only the first failure, and
 * only a page with no failure reaches CalcElevationResults.
 */
namespace Syrofen.TerrainExtractor.Components
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.TerrainExtractor.Adapting;
    using Syrofen.TerrainExtractor.Application;
    using Syrofen.TerrainExtractor.Data.Store;
    using Syrofen.TerrainExtractor.Support;

    using Framework.Application;
    using Framework.Windows.Forms;

    #endregion

    public partial class LayerSelectionPage : SyrofenUserControl, IWizardPageControl, ITRexAnimation
    {
        #region Member Variables

        /// <summary>
        /// Designer-managed child controls. They are created and laid out in InitializeComponent,
        /// and their layout and text come from the resource file.
        /// </summary>
        private System.Windows.Forms.GroupBox ElevationGroupbox;
        private System.Windows.Forms.GroupBox groupBoxFeatures;
        private System.Windows.Forms.GroupBox groupBoxModel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlElevationFilename;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlZUnits;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlXYUnits;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlElevationField;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlSpatialReference;
        private System.Windows.Forms.RadioButton m_radioButtonSelectionSet;
        private System.Windows.Forms.RadioButton m_radioButtonCurrentSelection;
        private System.Windows.Forms.RadioButton m_radioButtonAllFeatures;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlSelectionSet;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlModelSpatialReference;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlDataSourceType;
        private System.Windows.Forms.GroupBox groupBoxDataSourceType;
        private System.Windows.Forms.GroupBox groupBoxSelection;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlModelProcessInactiveElements;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlClipDataset;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlBufferPercent;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControlElevationLayer;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Shortest time, in milliseconds, that the wait form stays on screen. It keeps a very fast
        /// task from just flashing the form.
        /// </summary>
        private const double MIN_ANIMATION_DISPLAY_MS = 200;
        /// <summary>
        /// Shared clock for StartAnimation and StopAnimation. Only differences between its readings
        /// are used.
        /// </summary>
        private HmCodeTimer m_Timer = new HmCodeTimer();
        /// <summary>
        /// Timer reading taken when the last wait form was shown. There is a single slot, so a
        /// second StartAnimation before a StopAnimation replaces the first start time.
        /// </summary>
        private double m_AnimationStartedTime;

        #endregion

        #region Constructor, Destructor

        /// <summary>
        /// Only builds the layout. Every FieldDefinition is set to null in InitializeComponent, yet
        /// UpdateSpatialReferenceInformation and the browse handlers cast and dereference them, so
        /// a definition must be in place before those run.
        /// </summary>
        public LayerSelectionPage()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose (disposing is true), not
            // when called from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. SuspendLayout and ResumeLayout bracket the setup so layout runs once at
        /// the end. Two combo commit events and the three radio Click events are wired here, and
        /// "all features" starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerSelectionPage));
            this.m_fieldDefinitionControlElevationFilename = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.ElevationGroupbox = new System.Windows.Forms.GroupBox();
            this.m_fieldDefinitionControlBufferPercent = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlClipDataset = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlZUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlXYUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlElevationField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlSpatialReference = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fieldDefinitionControlDataSourceType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxFeatures = new System.Windows.Forms.GroupBox();
            this.m_fieldDefinitionControlModelProcessInactiveElements = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
            this.m_radioButtonCurrentSelection = new System.Windows.Forms.RadioButton();
            this.m_radioButtonAllFeatures = new System.Windows.Forms.RadioButton();
            this.m_fieldDefinitionControlSelectionSet = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxSelection = new System.Windows.Forms.GroupBox();
            this.groupBoxModel = new System.Windows.Forms.GroupBox();
            this.m_fieldDefinitionControlModelSpatialReference = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxDataSourceType = new System.Windows.Forms.GroupBox();
            this.m_fieldDefinitionControlElevationLayer = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.ElevationGroupbox.SuspendLayout();
            this.groupBoxFeatures.SuspendLayout();
            this.groupBoxModel.SuspendLayout();
            this.groupBoxDataSourceType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_fieldDefinitionControlElevationFilename
            // 
            this.m_fieldDefinitionControlElevationFilename.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlElevationFilename.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlElevationFilename.FieldDefinition = null;
            this.m_fieldDefinitionControlElevationFilename.FieldDefinitionName = null;
            this.m_fieldDefinitionControlElevationFilename.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlElevationFilename, "m_fieldDefinitionControlElevationFilename");
            this.m_fieldDefinitionControlElevationFilename.Name = "m_fieldDefinitionControlElevationFilename";
            this.m_fieldDefinitionControlElevationFilename.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlElevationFilename, ((bool)(resources.GetObject("m_fieldDefinitionControlElevationFilename.ShowHelp"))));
            this.m_fieldDefinitionControlElevationFilename.StandardCheckBox = false;
            this.m_fieldDefinitionControlElevationFilename.SupportsTooltips = false;
            this.m_fieldDefinitionControlElevationFilename.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlElevationFilename.UseDropdownButton = false;
            this.m_fieldDefinitionControlElevationFilename.UseExtraEditButton2 = false;
            // 
            // ElevationGroupbox
            // 
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlBufferPercent);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlClipDataset);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlZUnits);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlXYUnits);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlElevationField);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlSpatialReference);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlElevationFilename);
            this.ElevationGroupbox.Controls.Add(this.m_fieldDefinitionControlElevationLayer);
            this.ElevationGroupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.ElevationGroupbox, "ElevationGroupbox");
            this.ElevationGroupbox.Name = "ElevationGroupbox";
            this.helpProviderSyrofenForm.SetShowHelp(this.ElevationGroupbox, ((bool)(resources.GetObject("ElevationGroupbox.ShowHelp"))));
            this.ElevationGroupbox.TabStop = false;
            // 
            // m_fieldDefinitionControlBufferPercent
            // 
            this.m_fieldDefinitionControlBufferPercent.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlBufferPercent.FieldDefinition = null;
            this.m_fieldDefinitionControlBufferPercent.FieldDefinitionName = null;
            this.m_fieldDefinitionControlBufferPercent.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlBufferPercent, "m_fieldDefinitionControlBufferPercent");
            this.m_fieldDefinitionControlBufferPercent.Name = "m_fieldDefinitionControlBufferPercent";
            this.m_fieldDefinitionControlBufferPercent.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlBufferPercent, ((bool)(resources.GetObject("m_fieldDefinitionControlBufferPercent.ShowHelp"))));
            this.m_fieldDefinitionControlBufferPercent.StandardCheckBox = false;
            this.m_fieldDefinitionControlBufferPercent.SupportsTooltips = false;
            this.m_fieldDefinitionControlBufferPercent.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlBufferPercent.UseDropdownButton = false;
            this.m_fieldDefinitionControlBufferPercent.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlClipDataset
            // 
            this.m_fieldDefinitionControlClipDataset.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlClipDataset.FieldDefinition = null;
            this.m_fieldDefinitionControlClipDataset.FieldDefinitionName = null;
            this.m_fieldDefinitionControlClipDataset.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlClipDataset, "m_fieldDefinitionControlClipDataset");
            this.m_fieldDefinitionControlClipDataset.Name = "m_fieldDefinitionControlClipDataset";
            this.m_fieldDefinitionControlClipDataset.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlClipDataset, ((bool)(resources.GetObject("m_fieldDefinitionControlClipDataset.ShowHelp"))));
            this.m_fieldDefinitionControlClipDataset.StandardCheckBox = false;
            this.m_fieldDefinitionControlClipDataset.SupportsTooltips = false;
            this.m_fieldDefinitionControlClipDataset.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlClipDataset.UseDropdownButton = false;
            this.m_fieldDefinitionControlClipDataset.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlZUnits
            // 
            this.m_fieldDefinitionControlZUnits.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlZUnits.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlZUnits.FieldDefinition = null;
            this.m_fieldDefinitionControlZUnits.FieldDefinitionName = null;
            this.m_fieldDefinitionControlZUnits.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlZUnits, "m_fieldDefinitionControlZUnits");
            this.m_fieldDefinitionControlZUnits.Name = "m_fieldDefinitionControlZUnits";
            this.m_fieldDefinitionControlZUnits.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlZUnits, ((bool)(resources.GetObject("m_fieldDefinitionControlZUnits.ShowHelp"))));
            this.m_fieldDefinitionControlZUnits.StandardCheckBox = false;
            this.m_fieldDefinitionControlZUnits.SupportsTooltips = false;
            this.m_fieldDefinitionControlZUnits.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlZUnits.UseDropdownButton = false;
            this.m_fieldDefinitionControlZUnits.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlXYUnits
            // 
            this.m_fieldDefinitionControlXYUnits.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlXYUnits.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlXYUnits.FieldDefinition = null;
            this.m_fieldDefinitionControlXYUnits.FieldDefinitionName = null;
            this.m_fieldDefinitionControlXYUnits.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlXYUnits, "m_fieldDefinitionControlXYUnits");
            this.m_fieldDefinitionControlXYUnits.Name = "m_fieldDefinitionControlXYUnits";
            this.m_fieldDefinitionControlXYUnits.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlXYUnits, ((bool)(resources.GetObject("m_fieldDefinitionControlXYUnits.ShowHelp"))));
            this.m_fieldDefinitionControlXYUnits.StandardCheckBox = false;
            this.m_fieldDefinitionControlXYUnits.SupportsTooltips = false;
            this.m_fieldDefinitionControlXYUnits.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlXYUnits.UseDropdownButton = false;
            this.m_fieldDefinitionControlXYUnits.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlElevationField
            // 
            this.m_fieldDefinitionControlElevationField.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlElevationField.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlElevationField.FieldDefinition = null;
            this.m_fieldDefinitionControlElevationField.FieldDefinitionName = null;
            this.m_fieldDefinitionControlElevationField.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlElevationField, "m_fieldDefinitionControlElevationField");
            this.m_fieldDefinitionControlElevationField.Name = "m_fieldDefinitionControlElevationField";
            this.m_fieldDefinitionControlElevationField.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlElevationField, ((bool)(resources.GetObject("m_fieldDefinitionControlElevationField.ShowHelp"))));
            this.m_fieldDefinitionControlElevationField.StandardCheckBox = false;
            this.m_fieldDefinitionControlElevationField.SupportsTooltips = false;
            this.m_fieldDefinitionControlElevationField.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlElevationField.UseDropdownButton = false;
            this.m_fieldDefinitionControlElevationField.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlSpatialReference
            // 
            this.m_fieldDefinitionControlSpatialReference.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlSpatialReference.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlSpatialReference.FieldDefinition = null;
            this.m_fieldDefinitionControlSpatialReference.FieldDefinitionName = null;
            this.m_fieldDefinitionControlSpatialReference.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlSpatialReference, "m_fieldDefinitionControlSpatialReference");
            this.m_fieldDefinitionControlSpatialReference.Name = "m_fieldDefinitionControlSpatialReference";
            this.m_fieldDefinitionControlSpatialReference.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlSpatialReference, ((bool)(resources.GetObject("m_fieldDefinitionControlSpatialReference.ShowHelp"))));
            this.m_fieldDefinitionControlSpatialReference.StandardCheckBox = false;
            this.m_fieldDefinitionControlSpatialReference.SupportsTooltips = false;
            this.m_fieldDefinitionControlSpatialReference.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlSpatialReference.UseDropdownButton = false;
            this.m_fieldDefinitionControlSpatialReference.UseExtraEditButton2 = false;
            // 
            // m_fieldDefinitionControlDataSourceType
            // 
            this.m_fieldDefinitionControlDataSourceType.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlDataSourceType.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlDataSourceType.FieldDefinition = null;
            this.m_fieldDefinitionControlDataSourceType.FieldDefinitionName = null;
            this.m_fieldDefinitionControlDataSourceType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlDataSourceType, "m_fieldDefinitionControlDataSourceType");
            this.m_fieldDefinitionControlDataSourceType.Name = "m_fieldDefinitionControlDataSourceType";
            this.m_fieldDefinitionControlDataSourceType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlDataSourceType, ((bool)(resources.GetObject("m_fieldDefinitionControlDataSourceType.ShowHelp"))));
            this.m_fieldDefinitionControlDataSourceType.StandardCheckBox = false;
            this.m_fieldDefinitionControlDataSourceType.SupportsTooltips = false;
            this.m_fieldDefinitionControlDataSourceType.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlDataSourceType.UseDropdownButton = false;
            this.m_fieldDefinitionControlDataSourceType.UseExtraEditButton2 = false;
            this.m_fieldDefinitionControlDataSourceType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.m_fieldDefinitionControlDataSourceType_ComboSelectionCommitted);
            // 
            // groupBoxFeatures
            // 
            this.groupBoxFeatures.Controls.Add(this.m_fieldDefinitionControlModelProcessInactiveElements);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonSelectionSet);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonCurrentSelection);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonAllFeatures);
            this.groupBoxFeatures.Controls.Add(this.m_fieldDefinitionControlSelectionSet);
            this.groupBoxFeatures.Controls.Add(this.groupBoxSelection);
            this.groupBoxFeatures.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxFeatures, "groupBoxFeatures");
            this.groupBoxFeatures.Name = "groupBoxFeatures";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxFeatures, ((bool)(resources.GetObject("groupBoxFeatures.ShowHelp"))));
            this.groupBoxFeatures.TabStop = false;
            // 
            // m_fieldDefinitionControlModelProcessInactiveElements
            // 
            this.m_fieldDefinitionControlModelProcessInactiveElements.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlModelProcessInactiveElements.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlModelProcessInactiveElements.FieldDefinition = null;
            this.m_fieldDefinitionControlModelProcessInactiveElements.FieldDefinitionName = null;
            this.m_fieldDefinitionControlModelProcessInactiveElements.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlModelProcessInactiveElements, "m_fieldDefinitionControlModelProcessInactiveElements");
            this.m_fieldDefinitionControlModelProcessInactiveElements.Name = "m_fieldDefinitionControlModelProcessInactiveElements";
            this.m_fieldDefinitionControlModelProcessInactiveElements.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlModelProcessInactiveElements, ((bool)(resources.GetObject("m_fieldDefinitionControlModelProcessInactiveElements.ShowHelp"))));
            this.m_fieldDefinitionControlModelProcessInactiveElements.StandardCheckBox = false;
            this.m_fieldDefinitionControlModelProcessInactiveElements.SupportsTooltips = false;
            this.m_fieldDefinitionControlModelProcessInactiveElements.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlModelProcessInactiveElements.UseDropdownButton = false;
            this.m_fieldDefinitionControlModelProcessInactiveElements.UseExtraEditButton2 = false;
            // 
            // m_radioButtonSelectionSet
            // 
            resources.ApplyResources(this.m_radioButtonSelectionSet, "m_radioButtonSelectionSet");
            this.m_radioButtonSelectionSet.Name = "m_radioButtonSelectionSet";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonSelectionSet, ((bool)(resources.GetObject("m_radioButtonSelectionSet.ShowHelp"))));
            this.m_radioButtonSelectionSet.Click += new System.EventHandler(this.radioButtonFeatures_Click);
            // 
            // m_radioButtonCurrentSelection
            // 
            resources.ApplyResources(this.m_radioButtonCurrentSelection, "m_radioButtonCurrentSelection");
            this.m_radioButtonCurrentSelection.Name = "m_radioButtonCurrentSelection";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonCurrentSelection, ((bool)(resources.GetObject("m_radioButtonCurrentSelection.ShowHelp"))));
            this.m_radioButtonCurrentSelection.Click += new System.EventHandler(this.radioButtonFeatures_Click);
            // 
            // m_radioButtonAllFeatures
            // 
            this.m_radioButtonAllFeatures.Checked = true;
            resources.ApplyResources(this.m_radioButtonAllFeatures, "m_radioButtonAllFeatures");
            this.m_radioButtonAllFeatures.Name = "m_radioButtonAllFeatures";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonAllFeatures, ((bool)(resources.GetObject("m_radioButtonAllFeatures.ShowHelp"))));
            this.m_radioButtonAllFeatures.TabStop = true;
            this.m_radioButtonAllFeatures.Click += new System.EventHandler(this.radioButtonFeatures_Click);
            // 
            // m_fieldDefinitionControlSelectionSet
            // 
            this.m_fieldDefinitionControlSelectionSet.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlSelectionSet.ControlWidthPercent = 100;
            this.m_fieldDefinitionControlSelectionSet.FieldDefinition = null;
            this.m_fieldDefinitionControlSelectionSet.FieldDefinitionName = null;
            this.m_fieldDefinitionControlSelectionSet.InputBackColor = System.Drawing.Color.Empty;
            this.m_fieldDefinitionControlSelectionSet.LabelWidthPercent = 0;
            resources.ApplyResources(this.m_fieldDefinitionControlSelectionSet, "m_fieldDefinitionControlSelectionSet");
            this.m_fieldDefinitionControlSelectionSet.ManualSizing = true;
            this.m_fieldDefinitionControlSelectionSet.Name = "m_fieldDefinitionControlSelectionSet";
            this.m_fieldDefinitionControlSelectionSet.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlSelectionSet, ((bool)(resources.GetObject("m_fieldDefinitionControlSelectionSet.ShowHelp"))));
            this.m_fieldDefinitionControlSelectionSet.StandardCheckBox = false;
            this.m_fieldDefinitionControlSelectionSet.SupportsTooltips = false;
            this.m_fieldDefinitionControlSelectionSet.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlSelectionSet.UnitWidth = 0;
            this.m_fieldDefinitionControlSelectionSet.UseDropdownButton = false;
            this.m_fieldDefinitionControlSelectionSet.UseExtraEditButton2 = false;
            // 
            // groupBoxSelection
            // 
            resources.ApplyResources(this.groupBoxSelection, "groupBoxSelection");
            this.groupBoxSelection.Name = "groupBoxSelection";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxSelection, ((bool)(resources.GetObject("groupBoxSelection.ShowHelp"))));
            this.groupBoxSelection.TabStop = false;
            // 
            // groupBoxModel
            // 
            this.groupBoxModel.Controls.Add(this.m_fieldDefinitionControlModelSpatialReference);
            this.groupBoxModel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxModel, "groupBoxModel");
            this.groupBoxModel.Name = "groupBoxModel";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxModel, ((bool)(resources.GetObject("groupBoxModel.ShowHelp"))));
            this.groupBoxModel.TabStop = false;
            // 
            // m_fieldDefinitionControlModelSpatialReference
            // 
            this.m_fieldDefinitionControlModelSpatialReference.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlModelSpatialReference.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlModelSpatialReference.FieldDefinition = null;
            this.m_fieldDefinitionControlModelSpatialReference.FieldDefinitionName = null;
            this.m_fieldDefinitionControlModelSpatialReference.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlModelSpatialReference, "m_fieldDefinitionControlModelSpatialReference");
            this.m_fieldDefinitionControlModelSpatialReference.Name = "m_fieldDefinitionControlModelSpatialReference";
            this.m_fieldDefinitionControlModelSpatialReference.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlModelSpatialReference, ((bool)(resources.GetObject("m_fieldDefinitionControlModelSpatialReference.ShowHelp"))));
            this.m_fieldDefinitionControlModelSpatialReference.StandardCheckBox = false;
            this.m_fieldDefinitionControlModelSpatialReference.SupportsTooltips = false;
            this.m_fieldDefinitionControlModelSpatialReference.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlModelSpatialReference.UseDropdownButton = false;
            this.m_fieldDefinitionControlModelSpatialReference.UseExtraEditButton2 = false;
            // 
            // groupBoxDataSourceType
            // 
            this.groupBoxDataSourceType.Controls.Add(this.m_fieldDefinitionControlDataSourceType);
            this.groupBoxDataSourceType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxDataSourceType, "groupBoxDataSourceType");
            this.groupBoxDataSourceType.Name = "groupBoxDataSourceType";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDataSourceType, ((bool)(resources.GetObject("groupBoxDataSourceType.ShowHelp"))));
            this.groupBoxDataSourceType.TabStop = false;
            // 
            // m_fieldDefinitionControlElevationLayer
            // 
            this.m_fieldDefinitionControlElevationLayer.BackColor = System.Drawing.SystemColors.Control;
            this.m_fieldDefinitionControlElevationLayer.ExpandInputControlOverUnitLabel = true;
            this.m_fieldDefinitionControlElevationLayer.FieldDefinition = null;
            this.m_fieldDefinitionControlElevationLayer.FieldDefinitionName = null;
            this.m_fieldDefinitionControlElevationLayer.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fieldDefinitionControlElevationLayer, "m_fieldDefinitionControlElevationLayer");
            this.m_fieldDefinitionControlElevationLayer.Name = "m_fieldDefinitionControlElevationLayer";
            this.m_fieldDefinitionControlElevationLayer.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fieldDefinitionControlElevationLayer, ((bool)(resources.GetObject("m_fieldDefinitionControlElevationLayer.ShowHelp"))));
            this.m_fieldDefinitionControlElevationLayer.StandardCheckBox = false;
            this.m_fieldDefinitionControlElevationLayer.SupportsTooltips = false;
            this.m_fieldDefinitionControlElevationLayer.TooltipAutoPopDelay = 0;
            this.m_fieldDefinitionControlElevationLayer.UseDropdownButton = false;
            this.m_fieldDefinitionControlElevationLayer.UseExtraEditButton2 = false;
            this.m_fieldDefinitionControlElevationLayer.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.HandleElevationLayerSelectionCommitted);
            // 
            // LayerSelectionPage
            // 
            this.Controls.Add(this.groupBoxDataSourceType);
            this.Controls.Add(this.groupBoxModel);
            this.Controls.Add(this.ElevationGroupbox);
            this.Controls.Add(this.groupBoxFeatures);
            this.Name = "LayerSelectionPage";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.ElevationGroupbox.ResumeLayout(false);
            this.groupBoxFeatures.ResumeLayout(false);
            this.groupBoxModel.ResumeLayout(false);
            this.groupBoxDataSourceType.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Constructor, Destructor

        #region Control Event Handlers

        /// <summary>
        /// A commit with no value is ignored, so an empty selection leaves the current DEM and
        /// fields alone.
        /// </summary>
        private void HandleElevationLayerSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }

            // The DEM object is created first because the spatial reference lookup and the field
            // list that follow read from the newly chosen layer.
            TRexClient.CreateDEMObject(this.LayerSelectionEditorModel.LayerSelectionData);
            UpdateSpatialReferenceInformation();
            PopulateElevationFieldComboBox();
        }

        private void HandleFieldDefinitionControlElevationLayer_Leave(object sender, EventArgs e)
        {
        }
        #endregion

        #region IWizardPageControl Implementation

        public void OnPreActivate(bool aboolforward)
        {
        }

        /// <summary>
        /// Turns off choices that cannot be used this time: current selection when nothing is
        /// selected, and selection set when the selection-set combo is empty. Nothing here turns
        /// them back on.
        /// </summary>
        public void OnPostActivate(bool aboolforward)
        {
            if (!this.LayerSelectionControlModel.HasNodesCurrentlySelected())
            {
                this.m_radioButtonCurrentSelection.Enabled = false;
            }

            // The active input control is assumed to be a ComboBox. Any other control type would
            // throw InvalidCastException.
            if (((ComboBox)this.m_fieldDefinitionControlSelectionSet.ActiveInputControl).Items.Count <= 0)
            {
                this.m_radioButtonSelectionSet.Enabled = false;
            }
        }

        public void OnPreDeactivate()
        {
        }


        /// <summary>
        /// Returning false keeps the wizard on this page. Each later check runs only while
        /// errorMessage is still null, so at most one message is shown and one control gets focus.
        /// For example, with DEMType None the source-type combo is focused, the error box appears
        /// and false is returned, and no extraction runs.
        /// </summary>
        public bool QueryDeactivate()
        {
            String errorMessage = null;


            if (this.LayerSelectionEditorModel.LayerSelectionData.DataSourceType.DEMType == DemTypes.None)
            {
                errorMessage = TextManager.Current["ht.SelectDataSourceType"];
                m_fieldDefinitionControlDataSourceType.Focus();
            }

            //only validate when entire control page is active
            if (errorMessage == null && this.LayerSelectionEditorModel.IsElevationFilenameActive)
            {
                // A missing proxy becomes an empty string, so both "no file chosen" and "file with
                // an empty local name" fail the check below.
                string fileEventParameter = (this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy != null) ?
                    this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy.LocalFileName : string.Empty;
                if (fileEventParameter == null || (fileEventParameter != null && fileEventParameter.Length <= 0))
                {
                    errorMessage = TextManager.Current["eewErrorMustChooseDEM"];
                    m_fieldDefinitionControlElevationFilename.Focus();
                }
            }

            if (errorMessage == null && this.LayerSelectionEditorModel.IsElevationFieldActive)
            {
                String value = this.LayerSelectionEditorModel.LayerSelectionData.ElevationFieldName;
                if (value == null || value.Length <= 0)
                {
                    errorMessage = TextManager.Current["ht.SelectElevationField"];
                    m_fieldDefinitionControlElevationField.Focus();
                }
            }

            // A selection set number of 0 counts as "none picked" when the selection-set option is
            // chosen.
            if (errorMessage == null
                && this.LayerSelectionEditorModel.SelectedFeatureGroup == SelectionGroup.SelectionSet
                && this.LayerSelectionEditorModel.LayerSelectionData.SelectionSet == 0)
            {
                errorMessage = TextManager.Current["ht.ChooseSelectionSet"];
                m_fieldDefinitionControlSelectionSet.Focus();
            }

            if (errorMessage == null && this.LayerSelectionEditorModel.DoesDEMSupportSpatialReference)
            {
                string fileEventParameter = this.LayerSelectionEditorModel.LayerSelectionData.SpatialReference;
                // The match is exact and case-sensitive against the placeholder name. Any other
                // string, even an empty one, passes this check.
                if (0 == string.Compare(fileEventParameter, LayerSelectionData.DefaultUnknownSpatialReferenceName, StringComparison.InvariantCulture))
                {
                    if (false == this.LayerSelectionEditorModel.IsUnknownSpatialReferenceOK)
                    {
                        errorMessage = TextManager.Current["ht.ChooseSpatialReference"];
                        m_fieldDefinitionControlSpatialReference.Focus();
                    }
                }
            }

            if (errorMessage == null && this.LayerSelectionEditorModel.DoesDEMSupportModelSpatialReference)
            {
                string fileEventParameter = this.LayerSelectionEditorModel.LayerSelectionData.ModelSpatialReference;
                if (0 == string.Compare(fileEventParameter, LayerSelectionData.DefaultUnknownSpatialReferenceName, StringComparison.InvariantCulture))
                {
                    if (false == this.LayerSelectionEditorModel.IsUnknownSpatialReferenceOK)
                    {
                        errorMessage = TextManager.Current["ht.ChooseModelSpatialReference"];
                        m_fieldDefinitionControlModelSpatialReference.Focus();
                    }
                }
            }

            if (errorMessage != null)
            {
                MessageBox.Show(this,errorMessage,TextManager.Current["ht.TRexInputErrorCaption"],
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;
            }

            // Reached only when all checks pass. The page can then be left only if the extraction
            // produced a result list.
            return this.CalcElevationResults();
        }

        /// <summary>
        /// Always false, so the wizard never enables Back for this page.
        /// </summary>
        public bool QueryBackButtonEnable()
        {
            //This page doesn't have a back button yet
            return false;
        }

        public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
        {
            get
            {
                return this.LayerSelectionControlModel;
            }
        }

        public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }

        // start and stop any animations
        public object StartAnimation(string currentTask)
        {
            // The form is shown modeless and centered. DoEvents lets it paint before the caller's
            // long work blocks the UI thread.
            ProcessAnimationForm waitForm = new ProcessAnimationForm(null, currentTask);
            waitForm.StartPosition = FormStartPosition.CenterScreen;
            waitForm.Show();
            waitForm.Cursor = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

                //get some time
            m_AnimationStartedTime = m_Timer.ElapsedMilliseconds;
            // The form is returned as an opaque handle to pass back to StopAnimation.
            return waitForm;
        }

        /// <summary>
        /// Anything that is not a ProcessAnimationForm, including null, is ignored.
        /// </summary>
        public void StopAnimation(object processAnimationHandle)
        {
            if(null != processAnimationHandle && processAnimationHandle is ProcessAnimationForm)
            {
                ProcessAnimationForm waitForm = (ProcessAnimationForm)processAnimationHandle;

                double endtime = m_Timer.ElapsedMilliseconds;
                // Waits on the UI thread in 25 ms steps until the minimum display time has passed.
                // Example: started at 1000 ms, stopped at 1120 ms, it sleeps about four times
                // until the reading is at least 1200 ms, then closes.
                while ((endtime - m_AnimationStartedTime) < MIN_ANIMATION_DISPLAY_MS)
                {
                    System.Threading.Thread.Sleep(25);
                    endtime = m_Timer.ElapsedMilliseconds;
                }

                waitForm.Close();
                Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        public string HelpKeyword
        {
            get
            {
                return "33111";
            }
        }
        #endregion

        #region SyrofenUserControl Method Implementations

        /// <summary>
        /// Hooks the four editor model events. It must stay symmetric with DisposeEvents.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.LayerSelectionEditorModel.BrowseForDEMFile += new System.EventHandler(this.LayerSelectionEditorModel_BrowseForDEMFile);
            this.LayerSelectionEditorModel.BrowseForSpatialReference += new Syrofen.TerrainExtractor.Adapting.BrowseForSpatialReferenceEventHandler(LayerSelectionEditorModel_BrowseForSpatialReference);
            this.LayerSelectionEditorModel.ValueChanged += new EventHandler(this.LayerSelectionEditorModel_ValueChanged);
            this.LayerSelectionEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.LayerSelectionEditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            // Removing with new delegate instances works because delegates compare equal when
            // their target and method match.
            this.LayerSelectionEditorModel.BrowseForDEMFile -= new System.EventHandler(this.LayerSelectionEditorModel_BrowseForDEMFile);
            this.LayerSelectionEditorModel.BrowseForSpatialReference -= new Syrofen.TerrainExtractor.Adapting.BrowseForSpatialReferenceEventHandler(LayerSelectionEditorModel_BrowseForSpatialReference);
            this.LayerSelectionEditorModel.ValueChanged -= new EventHandler(this.LayerSelectionEditorModel_ValueChanged);
            this.LayerSelectionEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(this.LayerSelectionEditorModel_FormatChanged);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the current XY and Z units from slot 0 of their field definitions and passes them
        /// by ref so the client can replace them. It then writes the spatial reference text and
        /// both units back, and refreshes the controls. The window handle is passed as an int for
        /// the client's dialogs.
        /// </summary>
        private void UpdateSpatialReferenceInformation()
        {
            Unit xyUnit = (Unit)((FieldDefinition)m_fieldDefinitionControlXYUnits.FieldDefinition).GetValueAt(0);
            Unit zUnit = (Unit)((FieldDefinition)m_fieldDefinitionControlZUnits.FieldDefinition).GetValueAt(0);

            String spatialRef = TRexClient.GetSpatialReferenceInformation(this.Handle.ToInt32(), ref xyUnit, ref zUnit);

            ((FieldDefinition)m_fieldDefinitionControlSpatialReference.FieldDefinition).SetValueAt(0, spatialRef);
            ((FieldDefinition)m_fieldDefinitionControlZUnits.FieldDefinition).SetValueAt(0, zUnit);
            ((FieldDefinition)m_fieldDefinitionControlXYUnits.FieldDefinition).SetValueAt(0, xyUnit);

            RefreshBoundControls();
        }

        /// <summary>
        /// Starts feature tracking with a one-entry dictionary naming the DEM type, loads the DEM,
        /// stores any result list on the control model and stops tracking. Any exception from
        /// loading is shown and leaves results null, so tracking still stops and the method returns
        /// false. An empty list still counts as success.
        /// </summary>
        private bool CalcElevationResults()
        {
            IDictionary<string, string> dictionary = DictionaryLibrary.NewDictionary<string, string>(1);
            dictionary.Add("Terrain Model Type", Enum.GetName(typeof(DemTypes), this.LayerSelectionEditorModel.LayerSelectionData.DataSourceType.DEMType));
            this.LayerSelectionControlModel.LicensedFeatureSet.StartFeatureTracking(this.LayerSelectionEditorModel.Project, FeatureTrackingGUIDs.ToolsTrexExtractElevations, dictionary);

            Cursor.Current = Cursors.Default;
            IList results = null;
            try
            {
                HDemProcessor demProcessor = new HDemProcessor(this.LayerSelectionEditorModel.Project, this.TRexClient);
                results = demProcessor.LoadDEM(
                    this.LayerSelectionEditorModel.LayerSelectionData,
                    this.LayerSelectionEditorModel.Project, this.LayerSelectionControlModel.FeatureManager, ParentForm);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, TextManager.Current["ht.TREXWizard"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            if(null != results)
            {
                this.LayerSelectionControlModel.SetElevationFields(results);
            }

            this.LayerSelectionControlModel.LicensedFeatureSet.StopFeatureTracking(this.LayerSelectionEditorModel.Project, FeatureTrackingGUIDs.ToolsTrexExtractElevations);

            return (null != results);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Returns the LayerSelectionControlModel for this control cast to its type.
        /// </summary>
        private LayerSelectionControlModel LayerSelectionControlModel
        {
            get
            {
                // Throws InvalidCastException if the page was loaded with a model of another type.
                return (LayerSelectionControlModel)this.UserControlModel;
            }
        }

        /// <summary>
        /// Returns the LayerSelectionEditorModel for this control.
        /// </summary>
        private LayerSelectionEditorModel LayerSelectionEditorModel
        {
            get
            {
                return this.LayerSelectionControlModel.LayerSelectionEditorModel;
            }
        }

        /// <summary>
        /// Returns the ITRexSpatialClient object associated with this LayerSelectionPage
        /// </summary>
        private ITRexSpatialClient TRexClient
        {
            get
            {
                return this.LayerSelectionControlModel.TRexClient;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Asks the client for a DEM file for the current source type and stores the returned proxy
        /// even when it is null. The follow-up work runs only when a proxy with a non-null local
        /// name came back.
        /// </summary>
        private void LayerSelectionEditorModel_BrowseForDEMFile(object sender, System.EventArgs args)
        {
            String newDemFilename = null;

            try
            {
                this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy = TRexClient.DemFileBrowse(this.LayerSelectionEditorModel.LayerSelectionData.DataSourceType.DEMType, this.Handle.ToInt32());

                IFileProxy file = this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy;
                if(null != file)
                {
                    newDemFilename = this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy.LocalFileName;
                }
            }
            catch (Exception e)
            {
                // Browse failures are traced and shown as a warning, and the page is otherwise
                // left unchanged.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "LayerSelectionEditorModel_BrowseForDEMFile", e);
                MessageBoxLibrary.ShowWarning(this, e.Message, TextManager.Current["ht.TREXWizard"]);
            }

            if (newDemFilename != null)
            {
                // Spatial reference and elevation fields are refreshed before the file is checked,
                // so they reflect the new file even if the check below fails.
                this.UpdateSpatialReferenceInformation();
                this.PopulateElevationFieldComboBox();

                //make sure the file name is up to date
                if (this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy != null)
                {
                    if (!this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy.EnsureFileIsUpToDate())
                    {
                        // This is raised outside the try block, so it goes to whoever raised
                        // BrowseForDEMFile rather than to the warning box.
                        throw new ApplicationException(TextManager.Current["ht.InvalidFileChosen"]);
                    }

                    ((FieldDefinition)m_fieldDefinitionControlElevationFilename.FieldDefinition).SetValueAt(0, this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy.ToString());
                    // The filename control shows the proxy's ToString form, while the model keeps
                    // the local path.
                    this.LayerSelectionEditorModel.LayerSelectionData.ElevationFilename = this.LayerSelectionEditorModel.LayerSelectionData.ElevationFileProxy.LocalFileName;
                }
            }
        }

        /// <summary>
        /// A null result means nothing was chosen, and the previous value stays.
        /// </summary>
        private void LayerSelectionEditorModel_BrowseForSpatialReference(BrowseForSpatialReferenceEventArgs args)
        {
            DemTypes dataSourceType = this.LayerSelectionEditorModel.LayerSelectionData.DataSourceType.DEMType;
            String spatialRef = TRexClient.SpatialReferenceFileBrowse(args.SpatialReferenceFor, dataSourceType, this.Handle.ToInt32(), this);

            if(spatialRef != null)
            {
                FieldDefinition fieldDef;
                // Only the Model target writes to the model spatial reference. Every other
                // SpatialReferenceFor value goes to the source spatial reference field.
                if(SpatialReferenceFor.Model == args.SpatialReferenceFor)
                {
                    fieldDef = (FieldDefinition)m_fieldDefinitionControlModelSpatialReference.FieldDefinition;
                }
                else
                {
                    fieldDef = (FieldDefinition)m_fieldDefinitionControlSpatialReference.FieldDefinition;
                }

                fieldDef.SetValueAt(0, spatialRef);
            }
        }

        private void m_fieldDefinitionControlDataSourceType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            if(e.Value != null)
            {
                // The committed value is assumed to be a DataSourceInfo. The control model reacts
                // to the new type before the controls are redrawn from it.
                DemTypes newDemType = ((DataSourceInfo)e.Value).DEMType;

                LayerSelectionControlModel.DataSourceTypeChanged(newDemType);

                this.RefreshBoundControls();
            }
        }

        private void RefreshControls(object sender, EventArgs args)
        {
            this.RefreshBoundControls();
        }

        /// <summary>
        /// Event handler to update controls when a values change.
        /// </summary>
        private void LayerSelectionEditorModel_ValueChanged(object sender, EventArgs args)
        {
            // This handler and the format handler below refresh every bound control, whichever
            // value or format changed.
            this.RefreshBoundControls();
        }

        /// <summary>
        /// Event handler to update controls if display units change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void LayerSelectionEditorModel_FormatChanged(object sender, Syrofen.Framework.Support.FormatChangeEventArgs args)
        {
            this.RefreshBoundControls();
        }
        #endregion
    }
}
