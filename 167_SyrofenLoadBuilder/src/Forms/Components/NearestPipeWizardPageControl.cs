/*
 * A wizard page where the user picks pipe, manhole and billing meter layers and sets the field
 * definitions that go with them, all stored on the NearestPipe model. InitializeBindings gives
 * each layer browser the model's current layer and the shape types it accepts, then hands each
 * field control its definition, looked up by name on the model. The TextChanged handlers wired by
 * InitializeEvents do three things when a layer changes: clear the model's dependent field names,
 * store the new layer, and refresh the bound controls. BrowseCompleted handlers clear a model
 * field whose control shows NoneFlag, and DisposeEvents unhooks the TextChanged handlers once,
 * guarded by EventsDisposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Forms.Components
{
    /// <summary>
    /// Inherits the shared model, EventsDisposed flag, NoneFlag, labelNotVisible and
    /// errorProviderValidation from LoadBuilderPageControlBase.
    /// </summary>
    public class NearestPipeWizardPageControl : LoadBuilderPageControlBase
    {
        #region Windows Designer Generated Fields
        private System.Windows.Forms.GroupBox groupBoxBillingMeterData;
        private FeatureClassBrowser featureClassBrowserBillingMeterLayer;
        private FieldDefinitionControl fieldDefinitionControlUsageField;
        private FieldDefinitionControl fieldDefinitionControlLoadTypeField;
        private System.Windows.Forms.Label labelBillingMeterLayer;
        private FieldDefinitionControl fieldDefinitionControlUsePrevious;
        private System.Windows.Forms.GroupBox groupBoxManholeArea;
        private FeatureClassBrowser featureClassBrowserManholeLayer;
        private FieldDefinitionControl fieldDefinitionControlNodeIDField;
        private System.Windows.Forms.Label labelManholeLayer;
        private System.Windows.Forms.GroupBox groupBoxNearestPipe;
        private FeatureClassBrowser featureClassBrowserPipeLayer;
        private FieldDefinitionControl fieldDefinitionControlPipeIDField;
        private System.Windows.Forms.Label labelPipeLayer;
        private FieldDefinitionControl fieldDefinitionControlDemandAssignment;
        private FieldDefinitionControl fieldDefinitionControlUsageFieldUnit;
        private FieldDefinitionControl fieldDefinitionControlPolylineDistributionMethod;
        /// <summary>
        /// Released by Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        public NearestPipeWizardPageControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        /// <summary>
        /// Managed components are released only when disposing is true; the base class is disposed
        /// in both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Designer generated code
        /// <summary>
        /// Designer supporting method. This method cannot be changed with the source code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NearestPipeWizardPageControl));
            this.groupBoxBillingMeterData = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlPolylineDistributionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.featureClassBrowserBillingMeterLayer = new FeatureClassBrowser();
            this.fieldDefinitionControlUsageFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUsageField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLoadTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelBillingMeterLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionControlUsePrevious = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxManholeArea = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserManholeLayer = new FeatureClassBrowser();
            this.fieldDefinitionControlNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelManholeLayer = new System.Windows.Forms.Label();
            this.groupBoxNearestPipe = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserPipeLayer = new FeatureClassBrowser();
            this.fieldDefinitionControlPipeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelPipeLayer = new System.Windows.Forms.Label();
            this.fieldDefinitionControlDemandAssignment = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxBillingMeterData.SuspendLayout();
            this.groupBoxManholeArea.SuspendLayout();
            this.groupBoxNearestPipe.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxBillingMeterData
            // 
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlPolylineDistributionMethod);
            this.groupBoxBillingMeterData.Controls.Add(this.featureClassBrowserBillingMeterLayer);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageFieldUnit);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageField);
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlLoadTypeField);
            this.groupBoxBillingMeterData.Controls.Add(this.labelBillingMeterLayer);
            this.groupBoxBillingMeterData.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.groupBoxBillingMeterData, "groupBoxBillingMeterData");
            this.groupBoxBillingMeterData.Name = "groupBoxBillingMeterData";
            this.groupBoxBillingMeterData.TabStop = false;
            // 
            // fieldDefinitionControlPolylineDistributionMethod
            // 
            this.fieldDefinitionControlPolylineDistributionMethod.ControlWidthPercent = 56;
            this.fieldDefinitionControlPolylineDistributionMethod.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPolylineDistributionMethod.FieldDefinition = null;
            this.fieldDefinitionControlPolylineDistributionMethod.FieldDefinitionName = null;
            this.fieldDefinitionControlPolylineDistributionMethod.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPolylineDistributionMethod.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlPolylineDistributionMethod, "fieldDefinitionControlPolylineDistributionMethod");
            this.fieldDefinitionControlPolylineDistributionMethod.ManualSizing = true;
            this.fieldDefinitionControlPolylineDistributionMethod.Name = "fieldDefinitionControlPolylineDistributionMethod";
            this.fieldDefinitionControlPolylineDistributionMethod.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPolylineDistributionMethod.SupportsTooltips = false;
            this.fieldDefinitionControlPolylineDistributionMethod.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPolylineDistributionMethod.UnitWidth = 82;
            this.fieldDefinitionControlPolylineDistributionMethod.UseDropdownButton = false;
            this.fieldDefinitionControlPolylineDistributionMethod.UseExtraEditButton2 = false;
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
            // fieldDefinitionControlUsePrevious
            // 
            this.fieldDefinitionControlUsePrevious.FieldDefinition = null;
            this.fieldDefinitionControlUsePrevious.FieldDefinitionName = null;
            this.fieldDefinitionControlUsePrevious.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlUsePrevious, "fieldDefinitionControlUsePrevious");
            this.fieldDefinitionControlUsePrevious.Name = "fieldDefinitionControlUsePrevious";
            this.fieldDefinitionControlUsePrevious.ReadOnlyDelegate = null;
            this.fieldDefinitionControlUsePrevious.SupportsTooltips = false;
            this.fieldDefinitionControlUsePrevious.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUsePrevious.UnitWidth = 82;
            this.fieldDefinitionControlUsePrevious.UseDropdownButton = false;
            this.fieldDefinitionControlUsePrevious.UseExtraEditButton2 = false;
            // 
            // groupBoxManholeArea
            // 
            this.groupBoxManholeArea.Controls.Add(this.featureClassBrowserManholeLayer);
            this.groupBoxManholeArea.Controls.Add(this.fieldDefinitionControlNodeIDField);
            this.groupBoxManholeArea.Controls.Add(this.labelManholeLayer);
            this.groupBoxManholeArea.Controls.Add(this.fieldDefinitionControlUsePrevious);
            this.groupBoxManholeArea.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.groupBoxManholeArea, "groupBoxManholeArea");
            this.groupBoxManholeArea.Name = "groupBoxManholeArea";
            this.groupBoxManholeArea.TabStop = false;
            // 
            // featureClassBrowserManholeLayer
            // 
            this.featureClassBrowserManholeLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserManholeLayer, "featureClassBrowserManholeLayer");
            this.featureClassBrowserManholeLayer.Name = "featureClassBrowserManholeLayer";
            this.featureClassBrowserManholeLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserManholeLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserManholeLayer_BrowseCompleted);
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
            // labelManholeLayer
            // 
            resources.ApplyResources(this.labelManholeLayer, "labelManholeLayer");
            this.labelManholeLayer.Name = "labelManholeLayer";
            // 
            // groupBoxNearestPipe
            // 
            this.groupBoxNearestPipe.Controls.Add(this.featureClassBrowserPipeLayer);
            this.groupBoxNearestPipe.Controls.Add(this.fieldDefinitionControlPipeIDField);
            this.groupBoxNearestPipe.Controls.Add(this.labelPipeLayer);
            this.groupBoxNearestPipe.Controls.Add(this.fieldDefinitionControlDemandAssignment);
            this.groupBoxNearestPipe.FlatStyle = FlatStyle.System;
            resources.ApplyResources(this.groupBoxNearestPipe, "groupBoxNearestPipe");
            this.groupBoxNearestPipe.Name = "groupBoxNearestPipe";
            this.groupBoxNearestPipe.TabStop = false;
            // 
            // featureClassBrowserPipeLayer
            // 
            this.featureClassBrowserPipeLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserPipeLayer, "featureClassBrowserPipeLayer");
            this.featureClassBrowserPipeLayer.Name = "featureClassBrowserPipeLayer";
            this.featureClassBrowserPipeLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserPipeLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserPipeLayer_BrowseCompleted);
            // 
            // fieldDefinitionControlPipeIDField
            // 
            this.fieldDefinitionControlPipeIDField.ControlWidthPercent = 56;
            this.fieldDefinitionControlPipeIDField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlPipeIDField.FieldDefinition = null;
            this.fieldDefinitionControlPipeIDField.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeIDField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPipeIDField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlPipeIDField, "fieldDefinitionControlPipeIDField");
            this.fieldDefinitionControlPipeIDField.ManualSizing = true;
            this.fieldDefinitionControlPipeIDField.Name = "fieldDefinitionControlPipeIDField";
            this.fieldDefinitionControlPipeIDField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPipeIDField.SupportsTooltips = false;
            this.fieldDefinitionControlPipeIDField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeIDField.UnitWidth = 82;
            this.fieldDefinitionControlPipeIDField.UseDropdownButton = false;
            this.fieldDefinitionControlPipeIDField.UseExtraEditButton2 = false;
            // 
            // labelPipeLayer
            // 
            resources.ApplyResources(this.labelPipeLayer, "labelPipeLayer");
            this.labelPipeLayer.Name = "labelPipeLayer";
            // 
            // fieldDefinitionControlDemandAssignment
            // 
            this.fieldDefinitionControlDemandAssignment.ControlWidthPercent = 56;
            this.fieldDefinitionControlDemandAssignment.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDemandAssignment.FieldDefinition = null;
            this.fieldDefinitionControlDemandAssignment.FieldDefinitionName = null;
            this.fieldDefinitionControlDemandAssignment.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDemandAssignment.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlDemandAssignment, "fieldDefinitionControlDemandAssignment");
            this.fieldDefinitionControlDemandAssignment.ManualSizing = true;
            this.fieldDefinitionControlDemandAssignment.Name = "fieldDefinitionControlDemandAssignment";
            this.fieldDefinitionControlDemandAssignment.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDemandAssignment.SupportsTooltips = false;
            this.fieldDefinitionControlDemandAssignment.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDemandAssignment.UnitWidth = 82;
            this.fieldDefinitionControlDemandAssignment.UseDropdownButton = false;
            this.fieldDefinitionControlDemandAssignment.UseExtraEditButton2 = false;
            // 
            // NearestPipeWizardPageControl
            // 
            this.Controls.Add(this.groupBoxNearestPipe);
            this.Controls.Add(this.groupBoxBillingMeterData);
            this.Controls.Add(this.groupBoxManholeArea);
            this.Name = "NearestPipeWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.groupBoxManholeArea, 0);
            this.Controls.SetChildIndex(this.groupBoxBillingMeterData, 0);
            this.Controls.SetChildIndex(this.groupBoxNearestPipe, 0);
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxBillingMeterData.ResumeLayout(false);
            this.groupBoxManholeArea.ResumeLayout(false);
            this.groupBoxNearestPipe.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        } 
        #endregion

        /// <summary>
        /// Fixed help keyword string returned for this page.
        /// </summary>
        public override string HelpKeyword { get { return "33103"; } }

        protected override void InitializeBindings()
        {
            // The pipe browser accepts only polyline layers and the manhole browser only point
            // layers; each starts with the layer name already stored on the model.
            featureClassBrowserPipeLayer.InitializeInstance(this, "...", NearestPipe.NearestPipeModel.PipesLayer,
                new DomainElementShapeType[] { DomainElementShapeType.Polyline }, NearestPipe.Context.LinkDomainElementManagers());

            featureClassBrowserManholeLayer.InitializeInstance(this, "...", NearestPipe.NearestPipeModel.NodesLayer,
                new DomainElementShapeType[] { DomainElementShapeType.Point }, NearestPipe.Context.NodeDomainElementManagers());

            // Billing meter layers may be point, polyline or polygon. The initial text comes from
            // the proxy's ToString, or is empty when no proxy is set. Unlike the other two
            // browsers, no domain element managers are passed here.
            featureClassBrowserBillingMeterLayer.InitializeInstance(this, "...", 
                NearestPipe.NearestPipeModel.BillingMeterLayerProxy == null ? string.Empty : NearestPipe.NearestPipeModel.BillingMeterLayerProxy.ToString(),                
                new DomainElementShapeType[] { DomainElementShapeType.Point, DomainElementShapeType.Polyline, DomainElementShapeType.Polygon }, null);
            
            Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDefinition;

            // Each definition is cast to IBindingFieldDefinition, so a definition that does not
            // implement it throws InvalidCastException here.
            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.PipeIDField);
            fieldDefinitionControlPipeIDField.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.DemandAssignmentStrategy);
            // The model's current strategy is copied into the definition before the definition is
            // handed to the control, so the control receives a definition already holding the
            // model value.
            fieldDefinition.Value = NearestPipe.NearestPipeModel.DemandAssignmentStrategy;
            fieldDefinitionControlDemandAssignment.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.NodeIDField);
            fieldDefinitionControlNodeIDField.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.LoadTypeField);
            fieldDefinitionControlLoadTypeField.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageField);
            fieldDefinitionControlUsageField.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageFieldFlowUnit);
            fieldDefinitionControlUsageFieldUnit.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsePreviousRun);
            fieldDefinitionControlUsePrevious.FieldDefinition = fieldDefinition;

            fieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)NearestPipe.NearestPipeModel.FieldDefinitionNamed(LoadBuilderFieldNames.PolylineDistributionMethod);
            // As with the demand assignment, the value is copied from the model before the
            // definition is handed to the control.
            fieldDefinition.Value = NearestPipe.NearestPipeModel.PolylineDistributionMethod;
            fieldDefinitionControlPolylineDistributionMethod.FieldDefinition = fieldDefinition;
        }                

        /// <summary>
        /// Clearing EventsDisposed lets the next DisposeEvents call remove these handlers.
        /// </summary>
        protected override void InitializeEvents()
        {
            featureClassBrowserPipeLayer.TextChanged += new System.EventHandler(this.featureClassBrowserPipeLayer_TextChanged);
            // The manhole browser is wired to featureClassBrowserServiceAreaLayer_TextChanged,
            // which updates NodesLayer and NodeIDField.
            featureClassBrowserManholeLayer.TextChanged += new System.EventHandler(this.featureClassBrowserServiceAreaLayer_TextChanged);
            featureClassBrowserBillingMeterLayer.TextChanged += new System.EventHandler(this.featureClassBrowserBillingMeterLayer_TextChanged);

            EventsDisposed = false;
        }
        /// <summary>
        /// The EventsDisposed guard makes repeated calls harmless. Removing a freshly created
        /// delegate still detaches the handler, because delegates compare equal by target and
        /// method.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (!EventsDisposed)
            {
                featureClassBrowserPipeLayer.TextChanged -= new System.EventHandler(this.featureClassBrowserPipeLayer_TextChanged);
                featureClassBrowserManholeLayer.TextChanged -= new System.EventHandler(this.featureClassBrowserServiceAreaLayer_TextChanged);
                featureClassBrowserBillingMeterLayer.TextChanged -= new System.EventHandler(this.featureClassBrowserBillingMeterLayer_TextChanged);

                EventsDisposed = true;
            }
        }

        /// <summary>
        /// The TextChanged handlers call this after writing to the model, so the field controls
        /// re-read the updated definitions.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fieldDefinitionControlNodeIDField.RefreshControls();
            fieldDefinitionControlLoadTypeField.RefreshControls();
            fieldDefinitionControlUsageField.RefreshControls();
            fieldDefinitionControlUsageFieldUnit.RefreshControls();
            fieldDefinitionControlUsePrevious.RefreshControls();
            fieldDefinitionControlPipeIDField.RefreshControls();
            fieldDefinitionControlPolylineDistributionMethod.RefreshControls();
        }

        /// <summary>
        /// The base text is applied first, then the pipe layer label is overwritten with the text
        /// manager entry keyed by PipeLayer.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();

            this.labelPipeLayer.Text = Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.PipeLayer];
        }
        #region Properties

        /// <summary>
        /// Casts the base page's model. If that model is of another type, every access here throws
        /// InvalidCastException.
        /// </summary>
        private NearestPipeWizardPageControlModel NearestPipe
        {
            get { return (NearestPipeWizardPageControlModel)LoadBuilderPageControlModel; }
        } 

        #endregion

        #region event handlers

        /// <summary>
        /// The pipe ID field is cleared before the new layer is stored, so a field name chosen for
        /// the old layer is not carried over to the new one.
        /// </summary>
        private void featureClassBrowserPipeLayer_TextChanged(object sender, System.EventArgs e)
        {
            NearestPipe.NearestPipeModel.PipeIDField = string.Empty;
            NearestPipe.NearestPipeModel.PipesLayer = featureClassBrowserPipeLayer.Text;
            RefreshBoundControls();
        }
        /// <summary>
        /// Same order as the pipe handler: the field name is cleared first, then the layer is
        /// stored, then the controls are refreshed.
        /// </summary>
        private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, System.EventArgs e)
        {
            NearestPipe.NearestPipeModel.NodeIDField = string.Empty;
            NearestPipe.NearestPipeModel.NodesLayer = featureClassBrowserManholeLayer.Text;
            RefreshBoundControls();
        }

        /// <summary>
        /// Load type, billing meter ID and usage fields are all reset because they belong to the
        /// previous layer. The layer name is taken from ActualText, not Text, and the browser's
        /// ProjectWiseFileProxy is stored with it.
        /// </summary>
        private void featureClassBrowserBillingMeterLayer_TextChanged(object sender, System.EventArgs e)
        {
            NearestPipe.NearestPipeModel.LoadTypeField = string.Empty;
            NearestPipe.NearestPipeModel.BillingMeterIDField = string.Empty;
            NearestPipe.NearestPipeModel.UsageField = string.Empty;
            NearestPipe.NearestPipeModel.BillingMeterLayer = featureClassBrowserBillingMeterLayer.ActualText;
            NearestPipe.NearestPipeModel.BillingMeterLayerProxy = featureClassBrowserBillingMeterLayer.ProjectWiseFileProxy;
            RefreshBoundControls();
        }

        /// <summary>
        /// A pipe ID control showing NoneFlag after browsing means no field is selected, so the
        /// model stores an empty string instead of the NoneFlag text.
        /// </summary>
        private void featureClassBrowserPipeLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlPipeIDField.ActiveInputControl.Text == NoneFlag )
            {
                NearestPipe.NearestPipeModel.PipeIDField = string.Empty;
            }
        }

        private void featureClassBrowserManholeLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlNodeIDField.ActiveInputControl.Text == NoneFlag)
            {
                NearestPipe.NearestPipeModel.NodeIDField = string.Empty;
            }
        }

        /// <summary>
        /// The two checks are independent, so either field, both, or neither may be cleared.
        /// </summary>
        private void featureClassBrowserBillingMeterLayer_BrowseCompleted(object sender, System.EventArgs e)
        {
            if (fieldDefinitionControlLoadTypeField.ActiveInputControl.Text == NoneFlag)
            {
                NearestPipe.NearestPipeModel.LoadTypeField = string.Empty;
            }
            if (fieldDefinitionControlUsageField.ActiveInputControl.Text == NoneFlag )
            {
                NearestPipe.NearestPipeModel.UsageField = string.Empty;
            }
        }

        #endregion

    }
}
