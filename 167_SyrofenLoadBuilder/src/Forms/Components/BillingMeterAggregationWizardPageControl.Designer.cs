using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.LoadBuilder.Application;

namespace Syrofen.LoadBuilder.Forms.Components
{
    /// <summary>
    /// Summary description for BillingMeterAggregationWizardPageControl.
    /// </summary>
    public partial class BillingMeterAggregationWizardPageControl : LoadBuilderPageControlBase
    {
        #region Windows Form Designer Generated Code

		private Label labelServiceAreaLayer;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManholeField;
		private Label labelBillingMeterLayer;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLoadTypeField;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsageField;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsageFieldUnit;
        private GroupBox groupBoxBillingMeterData;
        private GroupBox groupBoxServiceArea;
        private FeatureClassBrowser featureClassBrowserServiceAreaLayer;
        private FeatureClassBrowser featureClassBrowserBillingMeterLayer;
        private System.ComponentModel.Container components = null;

		public BillingMeterAggregationWizardPageControl()
		{
			InitializeComponent();
		}

        /// <summary> 
        /// Clean up any resources being used.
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

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BillingMeterAggregationWizardPageControl));
            this.featureClassBrowserServiceAreaLayer = new FeatureClassBrowser();
            this.labelServiceAreaLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionControlManholeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxServiceArea = new System.Windows.Forms.GroupBox();
            this.groupBoxBillingMeterData = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserBillingMeterLayer = new FeatureClassBrowser();
            this.fieldDefinitionControlUsageFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUsageField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLoadTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelBillingMeterLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxServiceArea.SuspendLayout();
            this.groupBoxBillingMeterData.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // featureClassBrowserServiceAreaLayer
            // 
            this.featureClassBrowserServiceAreaLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserServiceAreaLayer, "featureClassBrowserServiceAreaLayer");
            this.featureClassBrowserServiceAreaLayer.Name = "featureClassBrowserServiceAreaLayer";
            this.featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserServiceAreaLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserServiceAreaLayer_BrowseCompleted);
            // 
            // labelServiceAreaLayer
            // 
            resources.ApplyResources(this.labelServiceAreaLayer, "labelServiceAreaLayer");
            this.labelServiceAreaLayer.Name = "labelServiceAreaLayer";
            // 
            // fieldDefinitionControlManholeField
            // 
            this.fieldDefinitionControlManholeField.ControlWidthPercent = 56;
            this.fieldDefinitionControlManholeField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlManholeField.FieldDefinition = null;
            this.fieldDefinitionControlManholeField.FieldDefinitionName = null;
            this.fieldDefinitionControlManholeField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlManholeField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlManholeField, "fieldDefinitionControlManholeField");
            this.fieldDefinitionControlManholeField.ManualSizing = true;
            this.fieldDefinitionControlManholeField.Name = "fieldDefinitionControlManholeField";
            this.fieldDefinitionControlManholeField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlManholeField.SupportsTooltips = false;
            this.fieldDefinitionControlManholeField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlManholeField.UnitWidth = 82;
            this.fieldDefinitionControlManholeField.UseDropdownButton = false;
            this.fieldDefinitionControlManholeField.UseExtraEditButton2 = false;
            // 
            // groupBoxServiceArea
            // 
            this.groupBoxServiceArea.Controls.Add(this.featureClassBrowserServiceAreaLayer);
            this.groupBoxServiceArea.Controls.Add(this.fieldDefinitionControlManholeField);
            this.groupBoxServiceArea.Controls.Add(this.labelServiceAreaLayer);
            this.groupBoxServiceArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxServiceArea, "groupBoxServiceArea");
            this.groupBoxServiceArea.Name = "groupBoxServiceArea";
            this.groupBoxServiceArea.TabStop = false;
            // 
            // groupBoxBillingMeterData
            // 
            this.groupBoxBillingMeterData.Controls.Add(this.featureClassBrowserBillingMeterLayer);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageFieldUnit);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageField);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlLoadTypeField);
            this.groupBoxBillingMeterData.Controls.Add(this.labelBillingMeterLayer);
            this.groupBoxBillingMeterData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxBillingMeterData, "groupBoxBillingMeterData");
            this.groupBoxBillingMeterData.Name = "groupBoxBillingMeterData";
            this.groupBoxBillingMeterData.TabStop = false;
            // 
            // featureClassBrowserBillingMeterLayer
            // 
            this.featureClassBrowserBillingMeterLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserBillingMeterLayer, "featureClassBrowserBillingMeterLayer");
            this.featureClassBrowserBillingMeterLayer.Name = "featureClassBrowserBillingMeterLayer";
            this.featureClassBrowserBillingMeterLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserBillingMeterLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserBillingMeterLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlUsageFieldUnit
            // 
            this.fieldDefinitionControlUsageFieldUnit.ControlWidthPercent = 100;
            this.fieldDefinitionControlUsageFieldUnit.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlUsageFieldUnit.FieldDefinition = null;
            this.fieldDefinitionControlUsageFieldUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlUsageFieldUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlUsageFieldUnit.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlUsageFieldUnit, "fieldDefinitionControlUsageFieldUnit");
            this.fieldDefinitionControlUsageFieldUnit.ManualSizing = true;
            this.fieldDefinitionControlUsageFieldUnit.Name = "fieldDefinitionControlUsageFieldUnit";
            this.fieldDefinitionControlUsageFieldUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUsageFieldUnit.SupportsTooltips = false;
            this.fieldDefinitionControlUsageFieldUnit.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUsageFieldUnit.UnitWidth = 18;
            this.fieldDefinitionControlUsageFieldUnit.UseDropdownButton = false;
            this.fieldDefinitionControlUsageFieldUnit.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlUsageField
            // 
            this.fieldDefinitionControlUsageField.ControlWidthPercent = 40;
            this.fieldDefinitionControlUsageField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlUsageField.FieldDefinition = null;
            this.fieldDefinitionControlUsageField.FieldDefinitionName = null;
            this.fieldDefinitionControlUsageField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlUsageField.LabelWidthPercent = 60;
            resources.ApplyResources(this.fieldDefinitionControlUsageField, "fieldDefinitionControlUsageField");
            this.fieldDefinitionControlUsageField.ManualSizing = true;
            this.fieldDefinitionControlUsageField.Name = "fieldDefinitionControlUsageField";
            this.fieldDefinitionControlUsageField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUsageField.SupportsTooltips = false;
            this.fieldDefinitionControlUsageField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUsageField.UnitWidth = 60;
            this.fieldDefinitionControlUsageField.UseDropdownButton = false;
            this.fieldDefinitionControlUsageField.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlLoadTypeField
            // 
            this.fieldDefinitionControlLoadTypeField.ControlWidthPercent = 56;
            this.fieldDefinitionControlLoadTypeField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLoadTypeField.FieldDefinition = null;
            this.fieldDefinitionControlLoadTypeField.FieldDefinitionName = null;
            this.fieldDefinitionControlLoadTypeField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLoadTypeField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlLoadTypeField, "fieldDefinitionControlLoadTypeField");
            this.fieldDefinitionControlLoadTypeField.ManualSizing = true;
            this.fieldDefinitionControlLoadTypeField.Name = "fieldDefinitionControlLoadTypeField";
            this.fieldDefinitionControlLoadTypeField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLoadTypeField.SupportsTooltips = false;
            this.fieldDefinitionControlLoadTypeField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLoadTypeField.UnitWidth = 82;
            this.fieldDefinitionControlLoadTypeField.UseDropdownButton = false;
            this.fieldDefinitionControlLoadTypeField.UseExtraEditButton2 = false;
            // 
            // labelBillingMeterLayer
            // 
            resources.ApplyResources(this.labelBillingMeterLayer, "labelBillingMeterLayer");
            this.labelBillingMeterLayer.Name = "labelBillingMeterLayer";
            // 
            // BillingMeterAggregationWizardPageControl
            // 
            this.Controls.Add(this.groupBoxBillingMeterData);
            this.Controls.Add(this.groupBoxServiceArea);
            this.Name = "BillingMeterAggregationWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.groupBoxServiceArea, 0);
            this.Controls.SetChildIndex(this.groupBoxBillingMeterData, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxServiceArea.ResumeLayout(false);
            this.groupBoxBillingMeterData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
          #endregion
          
        public override string HelpKeyword
        {
            get { return "33103"; }
        } 

        protected override void InitializeBindings()
        {
            featureClassBrowserServiceAreaLayer.InitializeInstance
                (
                    this, 
                    "...",
                    BillingMeterAggregation.BillingMeterAggregationModel.ServiceAreaLayerProxy == null ? String.Empty : BillingMeterAggregation.BillingMeterAggregationModel.ServiceAreaLayerProxy.ToString(), 
                    new[] 
                    {
                        DomainElementShapeType.Polygon
                    },
                    null
                 );

            featureClassBrowserBillingMeterLayer.InitializeInstance
                (
                    this, 
                    "...",
                    BillingMeterAggregation.BillingMeterAggregationModel.BillingMeterLayerProxy == null ? String.Empty : BillingMeterAggregation.BillingMeterAggregationModel.BillingMeterLayerProxy.ToString(), 
                    new DomainElementShapeType[1],
                    null
                 );

            Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDefinition = null;

            fieldDefinition =
                (Framework.Adapting.IBindingFieldDefinition)BillingMeterAggregation.BillingMeterAggregationModel.FieldDefinitionNamed(Support.LoadBuilderFieldNames.ManholeField);
            fieldDefinitionControlManholeField.FieldDefinition = fieldDefinition;

            fieldDefinition =
                (Framework.Adapting.IBindingFieldDefinition)BillingMeterAggregation.BillingMeterAggregationModel.FieldDefinitionNamed(Support.LoadBuilderFieldNames.LoadTypeField);
            fieldDefinitionControlLoadTypeField.FieldDefinition = fieldDefinition;

            fieldDefinition =
                (Framework.Adapting.IBindingFieldDefinition)BillingMeterAggregation.BillingMeterAggregationModel.FieldDefinitionNamed(Support.LoadBuilderFieldNames.UsageField);
            fieldDefinitionControlUsageField.FieldDefinition = fieldDefinition;

            fieldDefinition =
                (Framework.Adapting.IBindingFieldDefinition)BillingMeterAggregation.BillingMeterAggregationModel.FieldDefinitionNamed(Support.LoadBuilderFieldNames.UsageFieldFlowUnit);
            fieldDefinitionControlUsageFieldUnit.FieldDefinition = fieldDefinition;
        }

        protected override void InitializeEvents()
        {
            EventsDisposed = false;

            featureClassBrowserServiceAreaLayer.TextChanged += featureClassBrowserServiceAreaLayer_TextChanged;
            featureClassBrowserBillingMeterLayer.TextChanged += featureClassBrowserBillingMeterLayer_TextChanged;
        }

        protected override void DisposeEvents()
        {
            if (!EventsDisposed)
            {
                featureClassBrowserServiceAreaLayer.TextChanged -= featureClassBrowserServiceAreaLayer_TextChanged;
                featureClassBrowserBillingMeterLayer.TextChanged -= featureClassBrowserBillingMeterLayer_TextChanged;

                EventsDisposed = true;
            }
        }

        protected override void RefreshBoundControls()
        {
            fieldDefinitionControlManholeField.RefreshControls();
            fieldDefinitionControlLoadTypeField.RefreshControls();
            fieldDefinitionControlUsageField.RefreshControls();
            fieldDefinitionControlUsageFieldUnit.RefreshControls();
        }

        #region Private members

        BillingMeterAggregationWizardPageControlModel BillingMeterAggregation
        {
            get
            {
                return (BillingMeterAggregationWizardPageControlModel)LoadBuilderPageControlModel;
            }
        }

        private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, EventArgs e)
        {
            BillingMeterAggregation.BillingMeterAggregationModel.ManholeField = String.Empty;
            BillingMeterAggregation.BillingMeterAggregationModel.ServiceAreaLayer = featureClassBrowserServiceAreaLayer.ActualText;
            BillingMeterAggregation.BillingMeterAggregationModel.ServiceAreaLayerProxy = featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;

            RefreshBoundControls();
        }

        private void featureClassBrowserBillingMeterLayer_TextChanged(object sender, EventArgs e)
        {
            BillingMeterAggregation.BillingMeterAggregationModel.LoadTypeField = String.Empty;
            BillingMeterAggregation.BillingMeterAggregationModel.UsageField = String.Empty;
            BillingMeterAggregation.BillingMeterAggregationModel.BillingMeterLayer = featureClassBrowserBillingMeterLayer.ActualText;
            BillingMeterAggregation.BillingMeterAggregationModel.BillingMeterLayerProxy = featureClassBrowserBillingMeterLayer.ProjectWiseFileProxy;

            RefreshBoundControls();
        }

        private void featureClassBrowserServiceAreaLayer_BrowseCompleted(object sender, EventArgs e)
        {
            if (fieldDefinitionControlManholeField.ActiveInputControl.Text == NoneFlag)
            {
                BillingMeterAggregation.BillingMeterAggregationModel.ManholeField = String.Empty;
            }
        }


        private void featureClassBrowserBillingMeterLayer_BrowseCompleted(object sender, EventArgs e)
        {
            if (fieldDefinitionControlLoadTypeField.ActiveInputControl.Text == NoneFlag)
            {
                BillingMeterAggregation.BillingMeterAggregationModel.LoadTypeField = String.Empty;
            }

            if (fieldDefinitionControlUsageField.ActiveInputControl.Text == NoneFlag)
            {
                BillingMeterAggregation.BillingMeterAggregationModel.UsageField = String.Empty;
            }
        }
        #endregion

    }
}
