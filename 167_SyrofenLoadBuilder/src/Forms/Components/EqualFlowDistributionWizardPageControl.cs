/*
 * A wizard page that collects a manhole point layer with its ID field, and a flow boundary polygon
 * layer with its flow field and flow unit. All values are kept on
 * EqualFlowDistribution.EqualFlowDistribution of the page model. InitializeBindings seeds two
 * FeatureClassBrowser controls from the model and binds three field-definition controls.
 * InitializeEvents then subscribes to the browsers' TextChanged events; each handler clears the
 * dependent field, stores the new layer and refreshes the field controls. DisposeEvents removes
 * those subscriptions once, guarded by EventsDisposed. The BrowseCompleted handlers clear a field
 * whose shown text equals NoneFlag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.LoadBuilder;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.LoadBuilder.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class EqualFlowDistributionWizardPageControl : LoadBuilderPageControlBase
	{
		private Label labelServiceAreaLayer;
        private GroupBox groupBoxGISFlowRawData;
		private GroupBox groupBoxModelManholesData;
		private FeatureClassBrowser featureClassBrowserManholesLayer;
        private FieldDefinitionControl fieldDefinitionControlManholeIDField;
        private Label labelFlowBoundaryLayer;
		private FeatureClassBrowser featureClassBrowserFlowBoundaryLayer;
        private FieldDefinitionControl fieldDefinitionControlFlowFieldUnit;
        private FieldDefinitionControl fieldDefinitionControlFlowField;
		private System.ComponentModel.Container components = null;

		public EqualFlowDistributionWizardPageControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container if one was created, then lets the base class dispose its
		/// own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.LoadBuilder.Forms.Components.EqualFlowDistributionWizardPageControl));
            this.groupBoxGISFlowRawData = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlFlowFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.featureClassBrowserFlowBoundaryLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.labelFlowBoundaryLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionControlFlowField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxModelManholesData = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserManholesLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlManholeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelServiceAreaLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxGISFlowRawData.SuspendLayout();
            this.groupBoxModelManholesData.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxGISFlowRawData
            // 
            this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlFlowFieldUnit);
            this.groupBoxGISFlowRawData.Controls.Add(this.featureClassBrowserFlowBoundaryLayer);
            this.groupBoxGISFlowRawData.Controls.Add(this.labelFlowBoundaryLayer);
            this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlFlowField);
            this.groupBoxGISFlowRawData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGISFlowRawData, "groupBoxGISFlowRawData");
            this.groupBoxGISFlowRawData.Name = "groupBoxGISFlowRawData";
            this.groupBoxGISFlowRawData.TabStop = false;
            // 
            // fieldDefinitionControlFlowFieldUnit
            // 
            this.fieldDefinitionControlFlowFieldUnit.ControlWidthPercent = 100;
            this.fieldDefinitionControlFlowFieldUnit.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlFlowFieldUnit.FieldDefinition = null;
            this.fieldDefinitionControlFlowFieldUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlFlowFieldUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFlowFieldUnit.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlFlowFieldUnit, "fieldDefinitionControlFlowFieldUnit");
            this.fieldDefinitionControlFlowFieldUnit.ManualSizing = true;
            this.fieldDefinitionControlFlowFieldUnit.Name = "fieldDefinitionControlFlowFieldUnit";
            this.fieldDefinitionControlFlowFieldUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFlowFieldUnit.SupportsTooltips = false;
            this.fieldDefinitionControlFlowFieldUnit.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFlowFieldUnit.UnitWidth = 18;
            this.fieldDefinitionControlFlowFieldUnit.UseDropdownButton = false;
            this.fieldDefinitionControlFlowFieldUnit.UseExtraEditButton2 = false;
            // 
            // featureClassBrowserFlowBoundaryLayer
            // 
            this.featureClassBrowserFlowBoundaryLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserFlowBoundaryLayer, "featureClassBrowserFlowBoundaryLayer");
            this.featureClassBrowserFlowBoundaryLayer.Name = "featureClassBrowserFlowBoundaryLayer";
            this.featureClassBrowserFlowBoundaryLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserFlowBoundaryLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserFlowBoundaryLayer_BrowseCompleted);
            // 
            // labelFlowBoundaryLayer
            // 
            resources.ApplyResources(this.labelFlowBoundaryLayer, "labelFlowBoundaryLayer");
            this.labelFlowBoundaryLayer.Name = "labelFlowBoundaryLayer";
            // 
            // fieldDefinitionControlFlowField
            // 
            this.fieldDefinitionControlFlowField.ControlWidthPercent = 40;
            this.fieldDefinitionControlFlowField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlFlowField.FieldDefinition = null;
            this.fieldDefinitionControlFlowField.FieldDefinitionName = null;
            this.fieldDefinitionControlFlowField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFlowField.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlFlowField, "fieldDefinitionControlFlowField");
            this.fieldDefinitionControlFlowField.ManualSizing = true;
            this.fieldDefinitionControlFlowField.Name = "fieldDefinitionControlFlowField";
            this.fieldDefinitionControlFlowField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFlowField.SupportsTooltips = false;
            this.fieldDefinitionControlFlowField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFlowField.UnitWidth = 60;
            this.fieldDefinitionControlFlowField.UseDropdownButton = false;
            this.fieldDefinitionControlFlowField.UseExtraEditButton2 = false;
            // 
            // groupBoxModelManholesData
            // 
            this.groupBoxModelManholesData.Controls.Add(this.featureClassBrowserManholesLayer);
            this.groupBoxModelManholesData.Controls.Add(this.fieldDefinitionControlManholeIDField);
            this.groupBoxModelManholesData.Controls.Add(this.labelServiceAreaLayer);
            this.groupBoxModelManholesData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxModelManholesData, "groupBoxModelManholesData");
            this.groupBoxModelManholesData.Name = "groupBoxModelManholesData";
            this.groupBoxModelManholesData.TabStop = false;
            // 
            // featureClassBrowserManholesLayer
            // 
            this.featureClassBrowserManholesLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserManholesLayer, "featureClassBrowserManholesLayer");
            this.featureClassBrowserManholesLayer.Name = "featureClassBrowserManholesLayer";
            this.featureClassBrowserManholesLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserManholesLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserManholesLayer_BrowseCompleted);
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
            // EqualFlowDistributionWizardPageControl
            // 
            this.Controls.Add(this.groupBoxGISFlowRawData);
            this.Controls.Add(this.groupBoxModelManholesData);
            this.Name = "EqualFlowDistributionWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.groupBoxModelManholesData, 0);
            this.Controls.SetChildIndex(this.groupBoxGISFlowRawData, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxGISFlowRawData.ResumeLayout(false);
            this.groupBoxModelManholesData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region LoadBuilderPageControlBase Overrides

        public override string HelpKeyword
        {
            get
            {
                return "33103";
            }
        }

        protected override void InitializeBindings()
        {
            //initialize manholes layer browser.
            featureClassBrowserManholesLayer.InitializeInstance(this, "...", EqualFlowDistribution.EqualFlowDistribution.ManholesLayer, new DomainElementShapeType[] { DomainElementShapeType.Point }, EqualFlowDistribution.Context.NodeDomainElementManagers());

            //initialize flow boundary layer browser.
            featureClassBrowserFlowBoundaryLayer.InitializeInstance(this, "...", EqualFlowDistribution.EqualFlowDistribution.FlowBoundaryLayerProxy == null ? EqualFlowDistribution.EqualFlowDistribution.FlowBoundaryLayer : EqualFlowDistribution.EqualFlowDistribution.FlowBoundaryLayerProxy.ToString(), new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);

            //initialize field definitions.
            IBindingFieldDefinition fd = null;

            // The same local is reused for the three lookups; each cast throws if the definition
            // is not an IBindingFieldDefinition.
            fd = (IBindingFieldDefinition)EqualFlowDistribution.EqualFlowDistribution.FieldDefinitionNamed(LoadBuilderFieldNames.ManholeField);
            fieldDefinitionControlManholeIDField.FieldDefinition = fd;

            fd = (IBindingFieldDefinition)EqualFlowDistribution.EqualFlowDistribution.FieldDefinitionNamed(LoadBuilderFieldNames.FlowField);
            fieldDefinitionControlFlowField.FieldDefinition = fd;
            
            fd = (IBindingFieldDefinition)EqualFlowDistribution.EqualFlowDistribution.FieldDefinitionNamed(LoadBuilderFieldNames.FlowUnit);
            fieldDefinitionControlFlowFieldUnit.FieldDefinition = fd;
        }


        protected override void InitializeEvents()
        {
            // FeatureClassBrowser raises TextChanged on every assignment to its Text property,
            // including a re-selection of the same layer.
            featureClassBrowserManholesLayer.TextChanged += new EventHandler(featureClassBrowserManholesLayer_TextChanged);
            featureClassBrowserFlowBoundaryLayer.TextChanged += new EventHandler(featureClassBrowserFlowBoundaryLayer_TextChanged);
            // Marks the subscriptions live so the next DisposeEvents call will remove them.
            EventsDisposed = false;
        }


        protected override void DisposeEvents()
        {
            if (!EventsDisposed)
            {
                // Removing a freshly created delegate works because delegates compare equal when
                // their target and method match.
                featureClassBrowserManholesLayer.TextChanged -= new EventHandler(featureClassBrowserManholesLayer_TextChanged);
                featureClassBrowserFlowBoundaryLayer.TextChanged -= new EventHandler(featureClassBrowserFlowBoundaryLayer_TextChanged);

                // Later DisposeEvents calls skip removal until InitializeEvents runs again.
                EventsDisposed = true;
            }
        }


        protected override void RefreshBoundControls()
        {
            // Re-reads the bound definitions so the controls show fields the handlers below have
            // just cleared.
            fieldDefinitionControlManholeIDField.RefreshControls();
            fieldDefinitionControlFlowField.RefreshControls();
            fieldDefinitionControlFlowFieldUnit.RefreshControls();
        }

        #endregion LoadBuilderPageControlBase Overrides

        #region Private Properties

        private EqualFlowDistributionWizardPageControlModel EqualFlowDistribution
        {
            get
            {
                return (EqualFlowDistributionWizardPageControlModel)LoadBuilderPageControlModel;
            }
        }

        #endregion Private Properties

        #region Event Handling

        //featureClassBrowserManholesLayer.
        private void featureClassBrowserManholesLayer_TextChanged(object sender, EventArgs e)
        {
            // The chosen ID field is cleared whenever the layer changes, so a field picked for the
            // previous layer is not kept with the new one.
            EqualFlowDistribution.EqualFlowDistribution.ManholeField = string.Empty;
            EqualFlowDistribution.EqualFlowDistribution.ManholesLayer = featureClassBrowserManholesLayer.Text;
            RefreshBoundControls();
        }


        //featureClassBrowserFlowBoundaryLayer.
        private void featureClassBrowserFlowBoundaryLayer_TextChanged(object sender, EventArgs e)
        {
            EqualFlowDistribution.EqualFlowDistribution.FlowField = string.Empty;
            // For the boundary layer the model stores the browser's ActualText, which is the
            // proxy's local file name, not the displayed text.
            EqualFlowDistribution.EqualFlowDistribution.FlowBoundaryLayer = featureClassBrowserFlowBoundaryLayer.ActualText;
            // The proxy is stored as well, so the next InitializeBindings can show its string
            // form.
            EqualFlowDistribution.EqualFlowDistribution.FlowBoundaryLayerProxy = featureClassBrowserFlowBoundaryLayer.ProjectWiseFileProxy;
            RefreshBoundControls();
        }


        private void featureClassBrowserManholesLayer_BrowseCompleted(object sender, EventArgs e)
        {
            // BrowseCompleted fires after every browse, even a cancelled one; a field still
            // showing NoneFlag is written back to the model as empty.
            if (fieldDefinitionControlManholeIDField.ActiveInputControl.Text == NoneFlag)
            {
                EqualFlowDistribution.EqualFlowDistribution.ManholeField = string.Empty;
            }

            RefreshBoundControls();
        }

        private void featureClassBrowserFlowBoundaryLayer_BrowseCompleted(object sender, EventArgs e)
        {
            if (fieldDefinitionControlFlowField.ActiveInputControl.Text == NoneFlag)
            {
                EqualFlowDistribution.EqualFlowDistribution.FlowField = string.Empty;
            }

            RefreshBoundControls();
        }

        #endregion Event Handling
	}
}
