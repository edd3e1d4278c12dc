/*
 * Wizard page where the user picks a node layer and a customer layer, each with its ID field, plus
 * a process-unassigned-customers option, all stored in the page's customer-nearest-node model.
 * InitializeBindings seeds both browsers from layer names already saved in the model and binds the
 * three field controls. TextChanged handlers hooked by InitializeEvents clear the matching ID
 * field, save the browser text as the new layer and refresh the bound controls. BrowseCompleted
 * handlers, attached in InitializeComponent, turn a NoneFlag ID selection into an empty string.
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
    public class CustomerNearestNodeWizardPageControl : LoadBuilderPageControlBase
    {
        #region Private Member Variables

        /// <summary>
        /// Not assigned in InitializeComponent, so it stays null and Dispose's null check skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxNodeLayer;
        private FeatureClassBrowser featureClassBrowserNodeLayer;
        private FieldDefinitionControl fieldDefinitionControlNodeIDField;
        private Label labelNodeLayer;
        private GroupBox groupBoxCustomerLayer;
        private FeatureClassBrowser featureClassBrowserCustomerNodeLayer;
        private FieldDefinitionControl fieldDefinitionControlCustomerNodeIDField;
        private Label labelCustomerNodeLayer;        
        private FieldDefinitionControl fieldDefinitionProcessUnassignedCustomersField;

        #endregion

        #region CTor

        public CustomerNearestNodeWizardPageControl()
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
        /// Unlike the TextChanged handlers, the BrowseCompleted handlers are attached here and
        /// DisposeEvents does not detach them. Each SetChildIndex call moves a control to z-order
        /// index 0, so the process-unassigned field, moved last, ends up frontmost.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerNearestNodeWizardPageControl));
            this.groupBoxNodeLayer = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserNodeLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelNodeLayer = new System.Windows.Forms.Label();
            this.groupBoxCustomerLayer = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserCustomerNodeLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlCustomerNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelCustomerNodeLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionProcessUnassignedCustomersField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxNodeLayer.SuspendLayout();
            this.groupBoxCustomerLayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxNodeLayer
            // 
            this.groupBoxNodeLayer.Controls.Add(this.featureClassBrowserNodeLayer);
            this.groupBoxNodeLayer.Controls.Add(this.fieldDefinitionControlNodeIDField);
            this.groupBoxNodeLayer.Controls.Add(this.labelNodeLayer);
            this.groupBoxNodeLayer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxNodeLayer, "groupBoxNodeLayer");
            this.groupBoxNodeLayer.Name = "groupBoxNodeLayer";
            this.groupBoxNodeLayer.TabStop = false;
            // 
            // featureClassBrowserNodeLayer
            // 
            this.featureClassBrowserNodeLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserNodeLayer, "featureClassBrowserNodeLayer");
            this.featureClassBrowserNodeLayer.Name = "featureClassBrowserNodeLayer";
            this.featureClassBrowserNodeLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserNodeLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserNodeLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlNodeIDField
            // 
            this.fieldDefinitionControlNodeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlNodeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlNodeIDField.FieldDefinition = null;
            this.fieldDefinitionControlNodeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlNodeIDField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlNodeIDField, "fieldDefinitionControlNodeIDField");
            this.fieldDefinitionControlNodeIDField.ManualSizing = true;
            this.fieldDefinitionControlNodeIDField.Name = "fieldDefinitionControlNodeIDField";
            this.fieldDefinitionControlNodeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlNodeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlNodeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeIDField.UnitWidth = 82;
            this.fieldDefinitionControlNodeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlNodeIDField.UseExtraEditButton2 = false;
            // 
            // labelNodeLayer
            // 
            resources.ApplyResources(this.labelNodeLayer, "labelNodeLayer");
            this.labelNodeLayer.Name = "labelNodeLayer";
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
            this.featureClassBrowserCustomerNodeLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserCustomerNodeLayer_BrowseCompleted);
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
            // CustomerNearestNodeWizardPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fieldDefinitionProcessUnassignedCustomersField);
            this.Controls.Add(this.groupBoxCustomerLayer);
            this.Controls.Add(this.groupBoxNodeLayer);
            this.Name = "CustomerNearestNodeWizardPageControl";
            this.Controls.SetChildIndex(this.groupBoxNodeLayer, 0);
            this.Controls.SetChildIndex(this.groupBoxCustomerLayer, 0);
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.fieldDefinitionProcessUnassignedCustomersField, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxNodeLayer.ResumeLayout(false);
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
        /// Needs the model set first. Both browsers start from the layer name stored in the model
        /// and a one-element shape-type array; the node browser gets the context's customer-node
        /// managers and the customer browser the customer managers. Each cast to
        /// IBindingFieldDefinition throws if the looked-up definition has another type.
        /// </summary>
        protected override void InitializeBindings()
        {
            featureClassBrowserNodeLayer.InitializeInstance(
                this,
                "...",
                NearestNode.CustomerNearestNodeModel.NodesLayerField,
                new DomainElementShapeType[ 1 ],
                NearestNode.Context.CustomerNodeDomainElementManagers() );

            featureClassBrowserCustomerNodeLayer.InitializeInstance(
                this,
                "...",
                NearestNode.CustomerNearestNodeModel.CustomerNodeLayerField,
                new DomainElementShapeType[ 1 ],
                NearestNode.Context.CustomerDomainElementManagers() );

            var fieldDefinition = NearestNode.CustomerNearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.NodesIDField);
            fieldDefinitionControlNodeIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;                              

            fieldDefinition = NearestNode.CustomerNearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.CustomerNodeIDField);
            fieldDefinitionControlCustomerNodeIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;

            fieldDefinition = NearestNode.CustomerNearestNodeModel.FieldDefinitionNamed(LoadBuilderFieldNames.ProcessUnassignedCustomerOnly);
            fieldDefinitionProcessUnassignedCustomersField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)fieldDefinition;                        
        }

        /// <summary>
        /// Calling this again without DisposeEvents in between attaches each handler a second time.
        /// </summary>
        protected override void InitializeEvents()
        {
            featureClassBrowserNodeLayer.TextChanged += featureClassBrowserNodeLayer_TextChanged;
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
                featureClassBrowserNodeLayer.TextChanged -= featureClassBrowserNodeLayer_TextChanged;
                featureClassBrowserCustomerNodeLayer.TextChanged -= featureClassBrowserCustomerNodeLayer_TextChanged;

                EventsDisposed = true;
            }
        }

        /// <summary>
        /// Called by both TextChanged handlers after they clear an ID field, so the controls show
        /// the cleared value at once.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fieldDefinitionControlNodeIDField.RefreshControls();
            fieldDefinitionControlCustomerNodeIDField.RefreshControls();
            fieldDefinitionProcessUnassignedCustomersField.RefreshControls();
        }

        protected override void InitializeText()
        {
            groupBoxNodeLayer.Text = TextManager.Current[ 
                "CNNWPC.groupBoxNodeLayer.Text" ];
            labelNodeLayer.Text = TextManager.Current[ 
                "CNNWPC.labelNodeLayer.Text" ];
            groupBoxCustomerLayer.Text = TextManager.Current[
                "CNNWPC.groupBoxCustomerLayer.Text"];
            labelCustomerNodeLayer.Text = TextManager.Current[
                "CNNWPC.labelCustomerNodeLayer.Text"];
        }

        private CustomerNearestNodeWizardPageControlModel NearestNode
        {
            get { return ( CustomerNearestNodeWizardPageControlModel )LoadBuilderPageControlModel; }
        }

        /// <summary>
        /// NodesIDField is cleared before the new layer is saved so an ID field picked from the
        /// previous layer is not carried over. The stored Text is what InitializeBindings passes
        /// back to this browser next time.
        /// </summary>
        private void featureClassBrowserNodeLayer_TextChanged( object sender, System.EventArgs e )
        {
            // Reset the nodeID field.
            NearestNode.CustomerNearestNodeModel.NodesIDField = string.Empty;

            // Save dialog results back into data model.
            NearestNode.CustomerNearestNodeModel.NodesLayerField = 
                featureClassBrowserNodeLayer.Text;                                            

            // Now refresh all controls, so everyone gets O-N-E if they need it.
            RefreshBoundControls();
        }

        /// <summary>
        /// Same clear, save and refresh sequence for the customer layer and its
        /// CustomerNodeIDField.
        /// </summary>
        private void featureClassBrowserCustomerNodeLayer_TextChanged( object sender, System.EventArgs e )
        {
            NearestNode.CustomerNearestNodeModel.CustomerNodeIDField = string.Empty;

            // Save dialog results back into data model.
            NearestNode.CustomerNearestNodeModel.CustomerNodeLayerField =
                featureClassBrowserCustomerNodeLayer.Text;                                            

            // Now refresh all controls, so everyone gets O-N-E if they need it.
            RefreshBoundControls();
        }

        /// <summary>
        /// After a browse, a NoneFlag value in the node-ID input is stored in the model as an empty
        /// string rather than as the flag text.
        /// </summary>
        private void featureClassBrowserNodeLayer_BrowseCompleted( object sender, System.EventArgs e )
        {
            if( fieldDefinitionControlNodeIDField.ActiveInputControl.Text == NoneFlag )
            {
                NearestNode.CustomerNearestNodeModel.NodesIDField = string.Empty;
            }
        }

        /// <summary>
        /// Customer-layer counterpart of the node-layer check, clearing CustomerNodeIDField
        /// instead.
        /// </summary>
        private void featureClassBrowserCustomerNodeLayer_BrowseCompleted( object sender, System.EventArgs e )
        {
            if( fieldDefinitionControlCustomerNodeIDField.ActiveInputControl.Text == NoneFlag )
            {                
                NearestNode.CustomerNearestNodeModel.CustomerNodeIDField = string.Empty;
            }
        }

        #endregion        
    }
}
