/*
 * A wizard page where the user picks two polygon layers (a service area layer and a land use
 * layer), chooses a field from each, and edits a table of load densities per area, all stored in a
 * page model taken from the base class. InitializeBindings fills the browsers from the model's
 * stored proxies and attaches the two field definitions and the density table. InitializeEvents
 * then hooks the browsers' text changes, so each new layer choice is written back to the model and
 * the bound controls refresh. DisposeEvents unhooks those handlers, and the EventsDisposed flag
 * keeps it from running twice in a row.
 */
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
    public class ProjectionLandUseWizardPageControl : LoadBuilderPageControlBase
    {
        #region Fields

        private FeatureClassBrowser featureClassBrowserServiceAreaLayer;
        private System.Windows.Forms.Label labelServiceAreaLayer;
        private System.Windows.Forms.GroupBox groupBoxModelNodeServiceArea;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManholeIDField;
        private System.Windows.Forms.GroupBox groupPopulationData;
        /// <summary>
        /// Bound to the model's density table in InitializeBindings and redrawn with FullRefresh
        /// whenever the bound controls refresh.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlDemandDensities;
        private FeatureClassBrowser featureClassBrowserLandUseLayer;
        private System.Windows.Forms.Label labelLandUseLayer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLandTypeField;
        private System.ComponentModel.Container components = null;
        
        #endregion

        #region Constructors

        public ProjectionLandUseWizardPageControl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        #endregion
        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit Dispose path. The null check
            // matters because InitializeComponent never assigns components.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectionLandUseWizardPageControl));
            this.groupBoxModelNodeServiceArea = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserServiceAreaLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlManholeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelServiceAreaLayer = new System.Windows.Forms.Label();
            this.groupPopulationData = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserLandUseLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlLandTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelLandUseLayer = new System.Windows.Forms.Label();
            this.flexGridControlDemandDensities = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxModelNodeServiceArea.SuspendLayout();
            this.groupPopulationData.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxModelNodeServiceArea
            // 
            this.groupBoxModelNodeServiceArea.Controls.Add(this.featureClassBrowserServiceAreaLayer);
            this.groupBoxModelNodeServiceArea.Controls.Add(this.fieldDefinitionControlManholeIDField);
            this.groupBoxModelNodeServiceArea.Controls.Add(this.labelServiceAreaLayer);
            this.groupBoxModelNodeServiceArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxModelNodeServiceArea, "groupBoxModelNodeServiceArea");
            this.groupBoxModelNodeServiceArea.Name = "groupBoxModelNodeServiceArea";
            this.groupBoxModelNodeServiceArea.TabStop = false;
            // 
            // featureClassBrowserServiceAreaLayer
            // 
            this.featureClassBrowserServiceAreaLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserServiceAreaLayer, "featureClassBrowserServiceAreaLayer");
            this.featureClassBrowserServiceAreaLayer.Name = "featureClassBrowserServiceAreaLayer";
            this.featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserServiceAreaLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserServiceAreaLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlManholeIDField
            // 
            this.fieldDefinitionControlManholeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlManholeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlManholeIDField.FieldDefinition = null;
            this.fieldDefinitionControlManholeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlManholeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlManholeIDField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlManholeIDField, "fieldDefinitionControlManholeIDField");
            this.fieldDefinitionControlManholeIDField.ManualSizing = true;
            this.fieldDefinitionControlManholeIDField.Name = "fieldDefinitionControlManholeIDField";
            this.fieldDefinitionControlManholeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlManholeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlManholeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlManholeIDField.UnitWidth = 82;
            this.fieldDefinitionControlManholeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlManholeIDField.UseExtraEditButton2 = false;
            // 
            // labelServiceAreaLayer
            // 
            resources.ApplyResources(this.labelServiceAreaLayer, "labelServiceAreaLayer");
            this.labelServiceAreaLayer.Name = "labelServiceAreaLayer";
            // 
            // groupPopulationData
            // 
            this.groupPopulationData.Controls.Add(this.featureClassBrowserLandUseLayer);
            this.groupPopulationData.Controls.Add(this.fieldDefinitionControlLandTypeField);
            this.groupPopulationData.Controls.Add(this.labelLandUseLayer);
            this.groupPopulationData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupPopulationData, "groupPopulationData");
            this.groupPopulationData.Name = "groupPopulationData";
            this.groupPopulationData.TabStop = false;
            // 
            // featureClassBrowserLandUseLayer
            // 
            this.featureClassBrowserLandUseLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserLandUseLayer, "featureClassBrowserLandUseLayer");
            this.featureClassBrowserLandUseLayer.Name = "featureClassBrowserLandUseLayer";
            this.featureClassBrowserLandUseLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserLandUseLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserLandUseLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlLandTypeField
            // 
            this.fieldDefinitionControlLandTypeField.ControlWidthPercent = 56;
            this.fieldDefinitionControlLandTypeField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLandTypeField.FieldDefinition = null;
            this.fieldDefinitionControlLandTypeField.FieldDefinitionName = null;
            this.fieldDefinitionControlLandTypeField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLandTypeField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlLandTypeField, "fieldDefinitionControlLandTypeField");
            this.fieldDefinitionControlLandTypeField.ManualSizing = true;
            this.fieldDefinitionControlLandTypeField.Name = "fieldDefinitionControlLandTypeField";
            this.fieldDefinitionControlLandTypeField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLandTypeField.SupportsTooltips = false;
            this.fieldDefinitionControlLandTypeField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLandTypeField.UnitWidth = 82;
            this.fieldDefinitionControlLandTypeField.UseDropdownButton = false;
            this.fieldDefinitionControlLandTypeField.UseExtraEditButton2 = false;
            // 
            // labelLandUseLayer
            // 
            resources.ApplyResources(this.labelLandUseLayer, "labelLandUseLayer");
            this.labelLandUseLayer.Name = "labelLandUseLayer";
            // 
            // flexGridControlDemandDensities
            // 
            this.flexGridControlDemandDensities.AllowGlobalEdit = true;
            this.flexGridControlDemandDensities.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControlDemandDensities, "flexGridControlDemandDensities");
            this.flexGridControlDemandDensities.ApplicationModel = null;
            this.flexGridControlDemandDensities.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlDemandDensities.CausesValidation = false;
            this.flexGridControlDemandDensities.IsDockingWindow = false;
            this.flexGridControlDemandDensities.Name = "flexGridControlDemandDensities";
            this.flexGridControlDemandDensities.QueryModelingElementType = Syrofen.Domain.ModelingElementType.SupportElement;
            this.flexGridControlDemandDensities.RefreshAfterGlobalEdit = false;
            this.flexGridControlDemandDensities.SupportsColumnTooltips = false;
            this.flexGridControlDemandDensities.TableModel = null;
            // 
            // ProjectionLandUseWizardPageControl
            // 
            this.Controls.Add(this.flexGridControlDemandDensities);
            this.Controls.Add(this.groupPopulationData);
            this.Controls.Add(this.groupBoxModelNodeServiceArea);
            this.Name = "ProjectionLandUseWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.groupBoxModelNodeServiceArea, 0);
            this.Controls.SetChildIndex(this.groupPopulationData, 0);
            this.Controls.SetChildIndex(this.flexGridControlDemandDensities, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxModelNodeServiceArea.ResumeLayout(false);
            this.groupPopulationData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Properties

        public override string HelpKeyword
        {

            get { return "33103"; }
        }

        #endregion

        #region Methods

        protected override void InitializeText()
        {
            labelNotVisible.Text = " ";
        }

        protected override void InitializeBindings()
        {
            // Each browser starts from the model's stored proxy text, or an empty string when none
            // is stored, and is limited to polygon shapes.
            this.featureClassBrowserServiceAreaLayer.InitializeInstance(
                this,
                "...",
                ProjectionLandUse.ProjectionLandUse.ServiceAreaLayerProxy == null ? string.Empty : ProjectionLandUse.ProjectionLandUse.ServiceAreaLayerProxy.ToString(),
                new Syrofen.Domain.DomainElementShapeType[] { Syrofen.Domain.DomainElementShapeType.Polygon },
                null);

            this.featureClassBrowserLandUseLayer.InitializeInstance(
                this,
                "...",
                ProjectionLandUse.ProjectionLandUse.LandUseLayerProxy == null ? string.Empty : ProjectionLandUse.ProjectionLandUse.LandUseLayerProxy.ToString(),
                new Syrofen.Domain.DomainElementShapeType[] { Syrofen.Domain.DomainElementShapeType.Polygon },
                null);

            // One local is reused for both lookups. Each result is cast to
            // IBindingFieldDefinition, so a lookup returning another type fails here with
            // InvalidCastException.
            Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDef = null;
            fieldDef = (Syrofen.Framework.Adapting.IBindingFieldDefinition)ProjectionLandUse.ProjectionLandUse.FieldDefinitionNamed(LoadBuilderFieldNames.ManholeField);
            this.fieldDefinitionControlManholeIDField.FieldDefinition = fieldDef;

            fieldDef = (Syrofen.Framework.Adapting.IBindingFieldDefinition)ProjectionLandUse.ProjectionLandUse.FieldDefinitionNamed(LoadBuilderFieldNames.LandTypeField);
            this.fieldDefinitionControlLandTypeField.FieldDefinition = fieldDef;

            this.flexGridControlDemandDensities.TableModel = ProjectionLandUse.ProjectionLandUse.LoadDensitiesPerAreaTable;
        }
        protected override void InitializeEvents()
        {
            // These handlers are attached here, apart from the BrowseCompleted handlers wired in
            // InitializeComponent, so DisposeEvents can detach them. Clearing EventsDisposed lets
            // the next DisposeEvents remove them again.
            this.featureClassBrowserServiceAreaLayer.TextChanged += new System.EventHandler(this.featureClassBrowserServiceAreaLayer_TextChanged);
            this.featureClassBrowserLandUseLayer.TextChanged += new System.EventHandler(this.featureClassBrowserLandUseLayer_TextChanged);
            this.EventsDisposed = false;
        }

        protected override void DisposeEvents()
        {
            if (!this.EventsDisposed)
            {
                // Removing with a fresh delegate still works, because delegate equality compares
                // the target and the method. Setting the flag turns a repeated call into a no-op.
                this.featureClassBrowserServiceAreaLayer.TextChanged -= new System.EventHandler(this.featureClassBrowserServiceAreaLayer_TextChanged);
                this.featureClassBrowserLandUseLayer.TextChanged -= new System.EventHandler(this.featureClassBrowserLandUseLayer_TextChanged);
                this.EventsDisposed = true;
            }
        }

        /// <summary>
        /// Makes both field controls and the grid re-read the model, for example after a handler
        /// clears ManholeField or stores a new layer.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            this.fieldDefinitionControlManholeIDField.RefreshControls();
            this.fieldDefinitionControlLandTypeField.RefreshControls();
            this.flexGridControlDemandDensities.FullRefresh();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the base class's model on every access. A model of any other type makes this
        /// getter throw InvalidCastException.
        /// </summary>
        private Syrofen.LoadBuilder.Application.ProjectionLandUseWizardPageControlModel ProjectionLandUse
        {
            get { return (Syrofen.LoadBuilder.Application.ProjectionLandUseWizardPageControlModel)this.LoadBuilderPageControlModel; }
        }

        #endregion
        #region Event Handlers

        private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, System.EventArgs e)
        {
            // The manhole field is cleared before the new layer name and proxy are stored, so the
            // field picked for the old layer is not carried over. The refresh that follows shows
            // the cleared value.
            ProjectionLandUse.ProjectionLandUse.ManholeField = string.Empty;

            ProjectionLandUse.ProjectionLandUse.ServiceAreaLayer = featureClassBrowserServiceAreaLayer.ActualText;
            ProjectionLandUse.ProjectionLandUse.ServiceAreaLayerProxy = featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;
            this.RefreshBoundControls();
        }

        private void featureClassBrowserLandUseLayer_TextChanged(object sender, System.EventArgs e)
        {
            // The land type field is left as it is here. It is only set in the land use
            // BrowseCompleted handler.
            ProjectionLandUse.ProjectionLandUse.LandUseLayer = featureClassBrowserLandUseLayer.ActualText;
            ProjectionLandUse.ProjectionLandUse.LandUseLayerProxy = featureClassBrowserLandUseLayer.ProjectWiseFileProxy;
            this.RefreshBoundControls();
        }

        private void featureClassBrowserServiceAreaLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            // The model's manhole field is cleared only when the input shows NoneFlag. Any other
            // text leaves the model's value untouched.
            if (this.fieldDefinitionControlManholeIDField.ActiveInputControl.Text == this.NoneFlag)
                ProjectionLandUse.ProjectionLandUse.ManholeField = string.Empty;
        }

        private void featureClassBrowserLandUseLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            // Both branches write the model: it gets an empty string on NoneFlag, and otherwise it
            // takes the input's current text.
            if (this.fieldDefinitionControlLandTypeField.ActiveInputControl.Text == this.NoneFlag)
                ProjectionLandUse.ProjectionLandUse.LandTypeField = string.Empty;
            else
                ProjectionLandUse.ProjectionLandUse.LandTypeField = this.fieldDefinitionControlLandTypeField.ActiveInputControl.Text;
        }

        #endregion
    }
}
