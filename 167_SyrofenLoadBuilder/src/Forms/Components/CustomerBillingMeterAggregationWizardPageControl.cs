/*
 * Wizard page where the user picks a polygon service-area layer and a customer layer, each with
 * its node-ID field, plus a process-unassigned-customers option, all kept in the page's
 * billing-meter-aggregation model. InitializeBindings seeds both browsers from the model and binds
 * the three field controls to named field definitions. The TextChanged handlers hooked by
 * InitializeEvents clear the matching node-ID field, store the new layer and refresh the bound
 * controls. DisposeEvents unhooks them once, guarded by the inherited EventsDisposed flag.
 */
using System.Data;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;

namespace Syrofen.LoadBuilder.Forms.Components
{
    /// <summary>
    /// Reaches its model through NearestNode, an explicit cast of LoadBuilderPageControlModel that
    /// throws InvalidCastException if another model type is attached.
    /// </summary>
    public class CustomerBillingMeterAggregationWizardPageControl : LoadBuilderPageControlBase
    {
        #region Private Member Variables

        /// <summary>
        /// Not assigned in InitializeComponent, so it stays null and Dispose's null check skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxServiceArea;
        private FeatureClassBrowser featureClassBrowserServiceAreaLayer;
        private FieldDefinitionControl fieldDefinitionControlServiceAreaNodeIDField;
        private Label labelServiceAreaLayer;        
        private FieldDefinitionControl fieldDefinitionProcessUnassignedCustomersField;
        private GroupBox groupBoxCustomerLayer;
        private FeatureClassBrowser featureClassBrowserCustomerNodeLayer;
        private FieldDefinitionControl fieldDefinitionControlCustomerNodeIDField;
        private Label labelCustomerNodeLayer;

        #endregion

        #region CTor

        public CustomerBillingMeterAggregationWizardPageControl()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls, nests a browser, node-ID field and label in each group box, and
        /// takes sizes, positions and captions from the resource file; layout is suspended until
        /// the end so it runs once. Each SetChildIndex call moves a control to z-order index 0, so
        /// labelNotVisible, moved last, ends up frontmost.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerBillingMeterAggregationWizardPageControl));
            this.groupBoxServiceArea = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserServiceAreaLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlServiceAreaNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelServiceAreaLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionProcessUnassignedCustomersField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxCustomerLayer = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserCustomerNodeLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlCustomerNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelCustomerNodeLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxServiceArea.SuspendLayout();
            this.groupBoxCustomerLayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxServiceArea
            // 
            this.groupBoxServiceArea.Controls.Add(this.featureClassBrowserServiceAreaLayer);
            this.groupBoxServiceArea.Controls.Add(this.fieldDefinitionControlServiceAreaNodeIDField);
            this.groupBoxServiceArea.Controls.Add(this.labelServiceAreaLayer);
            this.groupBoxServiceArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxServiceArea, "groupBoxServiceArea");
            this.groupBoxServiceArea.Name = "groupBoxServiceArea";
            this.groupBoxServiceArea.TabStop = false;
            // 
            // featureClassBrowserServiceAreaLayer
            // 
            this.featureClassBrowserServiceAreaLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserServiceAreaLayer, "featureClassBrowserServiceAreaLayer");
            this.featureClassBrowserServiceAreaLayer.Name = "featureClassBrowserServiceAreaLayer";
            this.featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy = null;
            // 
            // fieldDefinitionControlServiceAreaNodeIDField
            // 
            this.fieldDefinitionControlServiceAreaNodeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlServiceAreaNodeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlServiceAreaNodeIDField.FieldDefinition = null;
            this.fieldDefinitionControlServiceAreaNodeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlServiceAreaNodeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlServiceAreaNodeIDField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlServiceAreaNodeIDField, "fieldDefinitionControlServiceAreaNodeIDField");
            this.fieldDefinitionControlServiceAreaNodeIDField.ManualSizing = true;
            this.fieldDefinitionControlServiceAreaNodeIDField.Name = "fieldDefinitionControlServiceAreaNodeIDField";
            this.fieldDefinitionControlServiceAreaNodeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlServiceAreaNodeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlServiceAreaNodeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlServiceAreaNodeIDField.UnitWidth = 82;
            this.fieldDefinitionControlServiceAreaNodeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlServiceAreaNodeIDField.UseExtraEditButton2 = false;
            // 
            // labelServiceAreaLayer
            // 
            resources.ApplyResources(this.labelServiceAreaLayer, "labelServiceAreaLayer");
            this.labelServiceAreaLayer.Name = "labelServiceAreaLayer";
            // 
            // fieldDefinitionProcessUnassignedCustomersField
            // 
            this.fieldDefinitionProcessUnassignedCustomersField.FieldDefinition = null;
            this.fieldDefinitionProcessUnassignedCustomersField.FieldDefinitionName = null;
            this.fieldDefinitionProcessUnassignedCustomersField.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionProcessUnassignedCustomersField, "fieldDefinitionProcessUnassignedCustomersField");
            this.fieldDefinitionProcessUnassignedCustomersField.Name = "fieldDefinitionProcessUnassignedCustomersField";
            this.fieldDefinitionProcessUnassignedCustomersField.ReadOnlyDelegate = null;
            this.fieldDefinitionProcessUnassignedCustomersField.SupportsTooltips = false;
            this.fieldDefinitionProcessUnassignedCustomersField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionProcessUnassignedCustomersField.UseDropdownButton = false;
            this.fieldDefinitionProcessUnassignedCustomersField.UseExtraEditButton2 = false;
            // 
            // groupBoxCustomerLayer
            // 
            this.groupBoxCustomerLayer.Controls.Add(this.featureClassBrowserCustomerNodeLayer);
            this.groupBoxCustomerLayer.Controls.Add(this.fieldDefinitionControlCustomerNodeIDField);
            this.groupBoxCustomerLayer.Controls.Add(this.labelCustomerNodeLayer);
            this.groupBoxCustomerLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxCustomerLayer, "groupBoxCustomerLayer");
            this.groupBoxCustomerLayer.Name = "groupBoxCustomerLayer";
            this.groupBoxCustomerLayer.TabStop = false;
            // 
            // featureClassBrowserCustomerNodeLayer
            // 
            this.featureClassBrowserCustomerNodeLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserCustomerNodeLayer, "featureClassBrowserCustomerNodeLayer");
            this.featureClassBrowserCustomerNodeLayer.Name = "featureClassBrowserCustomerNodeLayer";
            this.featureClassBrowserCustomerNodeLayer.ProjectWiseFileProxy = null;
            // 
            // fieldDefinitionControlCustomerNodeIDField
            // 
            this.fieldDefinitionControlCustomerNodeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlCustomerNodeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlCustomerNodeIDField.FieldDefinition = null;
            this.fieldDefinitionControlCustomerNodeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlCustomerNodeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCustomerNodeIDField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlCustomerNodeIDField, "fieldDefinitionControlCustomerNodeIDField");
            this.fieldDefinitionControlCustomerNodeIDField.ManualSizing = true;
            this.fieldDefinitionControlCustomerNodeIDField.Name = "fieldDefinitionControlCustomerNodeIDField";
            this.fieldDefinitionControlCustomerNodeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCustomerNodeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlCustomerNodeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCustomerNodeIDField.UnitWidth = 82;
            this.fieldDefinitionControlCustomerNodeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlCustomerNodeIDField.UseExtraEditButton2 = false;
            // 
            // labelCustomerNodeLayer
            // 
            resources.ApplyResources(this.labelCustomerNodeLayer, "labelCustomerNodeLayer");
            this.labelCustomerNodeLayer.Name = "labelCustomerNodeLayer";
            // 
            // CustomerBillingMeterAggregationWizardPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fieldDefinitionProcessUnassignedCustomersField);
            this.Controls.Add(this.groupBoxCustomerLayer);
            this.Controls.Add(this.groupBoxServiceArea);
            this.Name = "CustomerBillingMeterAggregationWizardPageControl";
            this.Controls.SetChildIndex(this.groupBoxServiceArea, 0);
            this.Controls.SetChildIndex(this.groupBoxCustomerLayer, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionProcessUnassignedCustomersField, 0);
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxServiceArea.ResumeLayout(false);
            this.groupBoxCustomerLayer.ResumeLayout(false);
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

        #region Bindings and Events

        /// <summary>
        /// Needs the model set first, since every step reads NearestNode. The service-area browser
        /// starts from the file proxy's text, or an empty string when the proxy is null, and gets
        /// only the Polygon shape type; the customer browser starts from the stored
        /// CustomerNodeLayerField. Each cast to IBindingFieldDefinition throws if the definition
        /// has another type.
        /// </summary>
        protected override void InitializeBindings()
        {
            featureClassBrowserServiceAreaLayer.InitializeInstance(
                this, 
                "...",
                NearestNode.BillingMeterAggregationModel.ServiceAreaFileProxy == null ? string.Empty : NearestNode.BillingMeterAggregationModel.ServiceAreaFileProxy.ToString(),
                new[] { DomainElementShapeType.Polygon },
                null);

            featureClassBrowserCustomerNodeLayer.InitializeInstance(
                this,
                "...",
                NearestNode.BillingMeterAggregationModel.CustomerNodeLayerField,
                new DomainElementShapeType[ 1 ],
                NearestNode.Context.CustomerDomainElementManagers() );

            var fieldDefinition = NearestNode.BillingMeterAggregationModel.FieldDefinitionNamed(LoadBuilderFieldNames.ServiceAreaNodeIDField);
            fieldDefinitionControlServiceAreaNodeIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;                              

            fieldDefinition = NearestNode.BillingMeterAggregationModel.FieldDefinitionNamed(LoadBuilderFieldNames.CustomerNodeIDField);
            fieldDefinitionControlCustomerNodeIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;            

            fieldDefinition = NearestNode.BillingMeterAggregationModel.FieldDefinitionNamed(LoadBuilderFieldNames.ProcessUnassignedCustomerOnly);
            fieldDefinitionProcessUnassignedCustomersField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;            
        }

        /// <summary>
        /// Calling this again without DisposeEvents in between attaches each handler a second time.
        /// </summary>
        protected override void InitializeEvents()
        {
            featureClassBrowserServiceAreaLayer.TextChanged += featureClassBrowserServiceAreaLayer_TextChanged;            
            featureClassBrowserCustomerNodeLayer.TextChanged += featureClassBrowserCustomerNodeLayer_TextChanged;

            EventsDisposed = false;
        }

        /// <summary>
        /// Only the first call after InitializeEvents unsubscribes; later calls do nothing.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (!EventsDisposed)
            {
                featureClassBrowserServiceAreaLayer.TextChanged -= featureClassBrowserServiceAreaLayer_TextChanged;                
                featureClassBrowserCustomerNodeLayer.TextChanged -= featureClassBrowserCustomerNodeLayer_TextChanged;

                EventsDisposed = true;
            }
        }
        /// <summary>
        /// Called by both TextChanged handlers after they clear a node-ID field, so the controls
        /// show the cleared value at once.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fieldDefinitionControlServiceAreaNodeIDField.RefreshControls();
            fieldDefinitionControlCustomerNodeIDField.RefreshControls();
            fieldDefinitionProcessUnassignedCustomersField.RefreshControls();
        }

        protected override void InitializeText()
        {
            groupBoxServiceArea.Text = TextManager.Current[ 
                "CNNWPC.groupBoxServiceAreaLayer.Text" ];
            labelServiceAreaLayer.Text = TextManager.Current[ 
                "CNNWPC.labelServiceAreaLayer.Text" ];
            groupBoxCustomerLayer.Text = TextManager.Current[
                "CNNWPC.groupBoxCustomerLayer.Text"];
            labelCustomerNodeLayer.Text = TextManager.Current[
                "CNNWPC.labelCustomerNodeLayer.Text"];
        }

        private CustomerBillingMeterAggregationWizardPageControlModel NearestNode
        {
            get { return ( CustomerBillingMeterAggregationWizardPageControlModel )LoadBuilderPageControlModel; }
        }

        /// <summary>
        /// Runs on every text change of the service-area browser. The node-ID field is cleared
        /// first so a field picked from the previous layer is not kept with the new one. The stored
        /// file proxy is what InitializeBindings reads back to seed this browser next time.
        /// </summary>
        private void featureClassBrowserServiceAreaLayer_TextChanged( object sender, System.EventArgs e )
        {
            // Reset the nodeID field.
            NearestNode.BillingMeterAggregationModel.ServiceAreaNodeIDField = string.Empty;

            // Save dialog results back into data model.
            NearestNode.BillingMeterAggregationModel.ServiceAreaLayerField = 
                featureClassBrowserServiceAreaLayer.ActualText;

            NearestNode.BillingMeterAggregationModel.ServiceAreaFileProxy = 
                featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;

            // Now refresh all controls, so everyone gets O-N-E if they need it.
            RefreshBoundControls();
        }

        /// <summary>
        /// Same sequence for the customer layer, except that the model keeps the browser's Text
        /// rather than ActualText and no file proxy is saved.
        /// </summary>
        private void featureClassBrowserCustomerNodeLayer_TextChanged( object sender, System.EventArgs e )
        {
            NearestNode.BillingMeterAggregationModel.CustomerNodeIDField = string.Empty;

            // Save dialog results back into data model.
            NearestNode.BillingMeterAggregationModel.CustomerNodeLayerField =
                featureClassBrowserCustomerNodeLayer.Text;                                            

            // Now refresh all controls, so everyone gets O-N-E if they need it.
            RefreshBoundControls();
        }

        private void featureClassBrowserNodeLayer_BrowseCompleted( object sender, System.EventArgs e )
        {
            if( fieldDefinitionControlCustomerNodeIDField.ActiveInputControl.Text == NoneFlag )
            {                
                NearestNode.BillingMeterAggregationModel.ServiceAreaNodeIDField = string.Empty;
            }
        }

        /// <summary>
        /// A NoneFlag value in the customer node-ID input is stored in the model as an empty string
        /// rather than as the flag text.
        /// </summary>
        private void featureClassBrowserCustomerNodeLayer_BrowseCompleted( object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlCustomerNodeIDField.ActiveInputControl.Text == NoneFlag)
            {
                NearestNode.BillingMeterAggregationModel.CustomerNodeIDField = string.Empty;
            }
        }
        #endregion        
    }
}
