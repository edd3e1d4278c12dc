/*
 * A wizard page where the user picks a polygon service area layer and a polygon flow boundary
 * layer, plus fields from them, and stores each choice on a PropDistributionByAreaModel taken from
 * the page's model. InitializeBindings seeds both browsers from the stored proxies and attaches
 * field definitions to the four field controls. InitializeEvents then subscribes the text-change
 * handlers. When a layer changes, its dependent field names are cleared, the new layer text and
 * proxy are stored, and the field controls refresh. BrowseCompleted handlers blank any field whose
 * control shows NoneFlag.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;

#endregion

#pragma warning disable 1591

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class PropDistributionByAreaWizardPageControl : LoadBuilderPageControlBase
	{
		#region Designer Variables

		private System.Windows.Forms.GroupBox groupBoxServiceArea;
		private FeatureClassBrowser featureClassBrowserServiceAreaLayer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManholeField;
		private System.Windows.Forms.Label labelServiceAreaLayer;
		private System.Windows.Forms.GroupBox groupBoxGISFlowRawData;
		private System.Windows.Forms.Label labelFlowBoundaryLayer;
		private FeatureClassBrowser featureClassBrowserFlowBoundaryLayer;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowFieldUnit;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowField;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBoundaryField;
		private System.ComponentModel.Container components;

		#endregion

		#region Constructor

		public PropDistributionByAreaWizardPageControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#endregion

		#region Private Variables

		/// <summary>
		/// Casts the base page model on every read, so a model of any other type throws
		/// InvalidCastException here.
		/// </summary>
		private Syrofen.LoadBuilder.Adapting.PropDistributionByAreaModel PropDistributionByArea
		{
            get { return ((PropDistributionByAreaWizardPageControlModel)LoadBuilderPageControlModel).PropDistributionByArea; }
		}


		#endregion

		#region Control Event Handlers

		/// <summary>
		/// The manhole field is cleared before the new layer is stored, so a field name picked from
		/// the previous layer is not kept. The refresh afterwards lets the field controls show the
		/// blank value.
		/// </summary>
		private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, EventArgs e)
		{
			PropDistributionByArea.ManholeField = String.Empty;
			PropDistributionByArea.ServiceAreaLayer = featureClassBrowserServiceAreaLayer.ActualText;
			PropDistributionByArea.ServiceAreaLayerProxy = featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;
			RefreshBoundControls();
		}

		/// <summary>
		/// Wired to the flow boundary browser. It clears both the boundary and flow fields because
		/// both are picked from that layer. The flow unit is left unchanged.
		/// </summary>
		private void featureClassBrowserBillingMeterLayer_TextChanged(object sender, EventArgs e)
		{
			PropDistributionByArea.BoundaryField = String.Empty;
			PropDistributionByArea.FlowField = String.Empty;
			PropDistributionByArea.FlowBoundaryLayer = featureClassBrowserFlowBoundaryLayer.ActualText;
			PropDistributionByArea.FlowBoundaryLayerProxy = featureClassBrowserFlowBoundaryLayer.ProjectWiseFileProxy;
			RefreshBoundControls();
		}

		private void featureClassBrowserServiceAreaLayer_BrowseCompleted(object sender, EventArgs e)
		{
			// If the control shows the NoneFlag marker, the model gets an empty string rather than
			// the marker text.
			if (fieldDefinitionControlManholeField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByArea.ManholeField = String.Empty;
			}
		}

		private void featureClassBrowserFlowBoundaryLayer_BrowseCompleted(object sender, EventArgs e)
		{
			// The two checks are independent, so either field, both or neither may be blanked.
			if (fieldDefinitionControlBoundaryField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByArea.BoundaryField = String.Empty;
			}
			if (fieldDefinitionControlFlowField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByArea.FlowField = String.Empty;
			}
		}

		#endregion

		#region Abstract Base Class Implementation

		public override string HelpKeyword
		{
			get { return "33103"; }
		}

		#region Initialization

		protected override void InitializeBindings()
		{
			// An unset proxy gives an empty starting text instead of a null dereference. Both
			// browsers accept only polygon layers.
			featureClassBrowserServiceAreaLayer.InitializeInstance(
				this, "...", PropDistributionByArea.ServiceAreaLayerProxy == null ? String.Empty : PropDistributionByArea.ServiceAreaLayerProxy.ToString(),
				new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);

			featureClassBrowserFlowBoundaryLayer.InitializeInstance(
				this, "...", PropDistributionByArea.FlowBoundaryLayerProxy == null ? String.Empty : PropDistributionByArea.FlowBoundaryLayerProxy.ToString(),
				new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);

			Framework.Adapting.IBindingFieldDefinition fieldDefinition = null;
			// Each control gets the definition found by its field name. The explicit cast throws
			// if a non-null definition does not implement IBindingFieldDefinition.
			fieldDefinition = (Framework.Adapting.IBindingFieldDefinition)PropDistributionByArea.FieldDefinitionNamed(LoadBuilderFieldNames.ManholeField);
			fieldDefinitionControlManholeField.FieldDefinition = fieldDefinition;
			fieldDefinition = (Framework.Adapting.IBindingFieldDefinition)PropDistributionByArea.FieldDefinitionNamed(LoadBuilderFieldNames.BoundaryField);
			fieldDefinitionControlBoundaryField.FieldDefinition = fieldDefinition;
			fieldDefinition = (Framework.Adapting.IBindingFieldDefinition)PropDistributionByArea.FieldDefinitionNamed(LoadBuilderFieldNames.FlowField);
			fieldDefinitionControlFlowField.FieldDefinition = fieldDefinition;
			fieldDefinition = (Framework.Adapting.IBindingFieldDefinition)PropDistributionByArea.FieldDefinitionNamed(LoadBuilderFieldNames.FlowUnit);
			fieldDefinitionControlFlowFieldUnit.FieldDefinition = fieldDefinition;
		}

		protected override void InitializeEvents()
		{
			featureClassBrowserServiceAreaLayer.TextChanged += new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
            featureClassBrowserFlowBoundaryLayer.TextChanged += new EventHandler(featureClassBrowserBillingMeterLayer_TextChanged);
			// Resetting the flag lets the next DisposeEvents detach these handlers again.
			EventsDisposed = false;
		}

		protected override void DisposeEvents()
		{
			// The flag makes repeated calls harmless. Removing a newly built delegate works
			// because delegates with the same target and method compare equal.
			if (!EventsDisposed)
			{
				featureClassBrowserServiceAreaLayer.TextChanged -= new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
				featureClassBrowserFlowBoundaryLayer.TextChanged -= new EventHandler(featureClassBrowserBillingMeterLayer_TextChanged);
				EventsDisposed = true;
			}
		}

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// All four field controls re-read their bound values, including the unit control that no
		/// handler clears.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			fieldDefinitionControlManholeField.RefreshControls();
			fieldDefinitionControlBoundaryField.RefreshControls();
			fieldDefinitionControlFlowField.RefreshControls();
			fieldDefinitionControlFlowFieldUnit.RefreshControls();
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer-created components are disposed here. Everything else is left to the
			// base class.
			if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropDistributionByAreaWizardPageControl));
            this.groupBoxGISFlowRawData = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlFlowFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.featureClassBrowserFlowBoundaryLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlFlowField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlBoundaryField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelFlowBoundaryLayer = new System.Windows.Forms.Label();
            this.groupBoxServiceArea = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserServiceAreaLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlManholeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelServiceAreaLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxGISFlowRawData.SuspendLayout();
            this.groupBoxServiceArea.SuspendLayout();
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
            this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlFlowField);
            this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlBoundaryField);
            this.groupBoxGISFlowRawData.Controls.Add(this.labelFlowBoundaryLayer);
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
            // fieldDefinitionControlBoundaryField
            // 
            this.fieldDefinitionControlBoundaryField.ControlWidthPercent = 56;
            this.fieldDefinitionControlBoundaryField.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlBoundaryField.FieldDefinition = null;
            this.fieldDefinitionControlBoundaryField.FieldDefinitionName = null;
            this.fieldDefinitionControlBoundaryField.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBoundaryField.LabelWidthPercent = 44;
            resources.ApplyResources(this.fieldDefinitionControlBoundaryField, "fieldDefinitionControlBoundaryField");
            this.fieldDefinitionControlBoundaryField.ManualSizing = true;
            this.fieldDefinitionControlBoundaryField.Name = "fieldDefinitionControlBoundaryField";
            this.fieldDefinitionControlBoundaryField.ReadOnlyDelegate = null;
            this.fieldDefinitionControlBoundaryField.SupportsTooltips = false;
            this.fieldDefinitionControlBoundaryField.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBoundaryField.UnitWidth = 82;
            this.fieldDefinitionControlBoundaryField.UseDropdownButton = false;
            this.fieldDefinitionControlBoundaryField.UseExtraEditButton2 = false;
            // 
            // labelFlowBoundaryLayer
            // 
            resources.ApplyResources(this.labelFlowBoundaryLayer, "labelFlowBoundaryLayer");
            this.labelFlowBoundaryLayer.Name = "labelFlowBoundaryLayer";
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
            // featureClassBrowserServiceAreaLayer
            // 
            this.featureClassBrowserServiceAreaLayer.ActualText = null;
            resources.ApplyResources(this.featureClassBrowserServiceAreaLayer, "featureClassBrowserServiceAreaLayer");
            this.featureClassBrowserServiceAreaLayer.Name = "featureClassBrowserServiceAreaLayer";
            this.featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy = null;
            this.featureClassBrowserServiceAreaLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserServiceAreaLayer_BrowseCompleted);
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
            // labelServiceAreaLayer
            // 
            resources.ApplyResources(this.labelServiceAreaLayer, "labelServiceAreaLayer");
            this.labelServiceAreaLayer.Name = "labelServiceAreaLayer";
            // 
            // PropDistributionByAreaWizardPageControl
            // 
            this.Controls.Add(this.groupBoxGISFlowRawData);
            this.Controls.Add(this.groupBoxServiceArea);
            this.Name = "PropDistributionByAreaWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.groupBoxServiceArea, 0);
            this.Controls.SetChildIndex(this.groupBoxGISFlowRawData, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxGISFlowRawData.ResumeLayout(false);
            this.groupBoxServiceArea.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
