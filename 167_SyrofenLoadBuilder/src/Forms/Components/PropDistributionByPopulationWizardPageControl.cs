/*
 * Backs a wizard page where the user picks three polygon layers (service area, flow boundary,
 * population) and the fields inside them, storing every choice on the page's model.
 * InitializeBindings seeds each browser with the text of the model's stored proxy and binds six
 * field controls to definitions the model looks up by name. TextChanged handlers, hooked in
 * InitializeEvents, write a browser's text and proxy back to the model, clear fields that belonged
 * to the old layer, and refresh all bound controls. BrowseCompleted handlers, wired in
 * InitializeComponent, empty a model field whose control shows NoneFlag.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class PropDistributionByPopulationWizardPageControl : LoadBuilderPageControlBase
	{
		private GroupBox groupBoxGISFlowRawData;

		private FeatureClassBrowser featureClassBrowserFlowBoundaryLayer;

		private FieldDefinitionControl fieldDefinitionControlFlowFieldUnit;

		private Label labelFlowBoundaryLayer;

		private FeatureClassBrowser featureClassBrowserServiceAreaLayer;

		private Label labelServiceAreaLayer;

		private GroupBox groupPopulationData;

		private Label labelPopulationLayer;

		private FieldDefinitionControl fieldDefinitionControlLandTypeField;

		private FieldDefinitionControl fieldDefinitionControlPopulationField;

		private FeatureClassBrowser featureClassBrowserPopulationLayer;

		private FieldDefinitionControl fieldDefinitionControlBoundaryField;

		private FieldDefinitionControl fieldDefinitionControlFlowIDField;

		private GroupBox groupBoxModelNodeServiceArea;

		private FieldDefinitionControl fieldDefinitionControlManholeIDField;

		private Container components = null;

		public override string HelpKeyword => "33103";

		/// <summary>
		/// Casts the base model on each access, so it throws InvalidCastException if the base holds
		/// a model of another type; its nested PropDistributionByPopulation object holds the
		/// settings read and written below.
		/// </summary>
		private Syrofen.LoadBuilder.Application.PropDistributionByPopulationWizardPageControlModel PropDistributionByPopulation => (Syrofen.LoadBuilder.Application.PropDistributionByPopulationWizardPageControlModel)base.LoadBuilderPageControlModel;

		public PropDistributionByPopulationWizardPageControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out three group boxes from resources between paired Suspend/ResumeLayout calls. The
		/// BrowseCompleted handlers are attached here rather than in InitializeEvents, so
		/// DisposeEvents leaves them attached. Each SetChildIndex(…, 0) moves its control to the
		/// front, so groupPopulationData ends frontmost and labelNotVisible furthest back.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.LoadBuilder.Forms.Components.PropDistributionByPopulationWizardPageControl));
			this.groupBoxGISFlowRawData = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlFlowFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.featureClassBrowserFlowBoundaryLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
			this.fieldDefinitionControlBoundaryField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelFlowBoundaryLayer = new System.Windows.Forms.Label();
			this.fieldDefinitionControlFlowIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxModelNodeServiceArea = new System.Windows.Forms.GroupBox();
			this.featureClassBrowserServiceAreaLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
			this.fieldDefinitionControlManholeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelServiceAreaLayer = new System.Windows.Forms.Label();
			this.groupPopulationData = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlLandTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.featureClassBrowserPopulationLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
			this.fieldDefinitionControlPopulationField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelPopulationLayer = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.errorProviderValidation).BeginInit();
			this.groupBoxGISFlowRawData.SuspendLayout();
			this.groupBoxModelNodeServiceArea.SuspendLayout();
			this.groupPopulationData.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.labelNotVisible, "labelNotVisible");
			this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlFlowFieldUnit);
			this.groupBoxGISFlowRawData.Controls.Add(this.featureClassBrowserFlowBoundaryLayer);
			this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlBoundaryField);
			this.groupBoxGISFlowRawData.Controls.Add(this.labelFlowBoundaryLayer);
			this.groupBoxGISFlowRawData.Controls.Add(this.fieldDefinitionControlFlowIDField);
			this.groupBoxGISFlowRawData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			componentResourceManager.ApplyResources(this.groupBoxGISFlowRawData, "groupBoxGISFlowRawData");
			this.groupBoxGISFlowRawData.Name = "groupBoxGISFlowRawData";
			this.groupBoxGISFlowRawData.TabStop = false;
			this.fieldDefinitionControlFlowFieldUnit.ControlWidthPercent = 100;
			this.fieldDefinitionControlFlowFieldUnit.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlFlowFieldUnit.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlFlowFieldUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowFieldUnit.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowFieldUnit.LabelWidthPercent = 0;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlFlowFieldUnit, "fieldDefinitionControlFlowFieldUnit");
			this.fieldDefinitionControlFlowFieldUnit.ManualSizing = true;
			this.fieldDefinitionControlFlowFieldUnit.Name = "fieldDefinitionControlFlowFieldUnit";
			this.fieldDefinitionControlFlowFieldUnit.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFlowFieldUnit.SupportsTooltips = false;
			this.fieldDefinitionControlFlowFieldUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlowFieldUnit.UnitWidth = 18;
			this.fieldDefinitionControlFlowFieldUnit.UseDropdownButton = false;
			this.fieldDefinitionControlFlowFieldUnit.UseExtraEditButton2 = false;
			this.featureClassBrowserFlowBoundaryLayer.ActualText = null;
			componentResourceManager.ApplyResources(this.featureClassBrowserFlowBoundaryLayer, "featureClassBrowserFlowBoundaryLayer");
			this.featureClassBrowserFlowBoundaryLayer.Name = "featureClassBrowserFlowBoundaryLayer";
			this.featureClassBrowserFlowBoundaryLayer.ProjectWiseFileProxy = null;
			this.featureClassBrowserFlowBoundaryLayer.BrowseCompleted += new System.EventHandler(featureClassBrowserFlowBoundaryLayer_BrowseCompleted);
			this.fieldDefinitionControlBoundaryField.ControlWidthPercent = 56;
			this.fieldDefinitionControlBoundaryField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlBoundaryField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlBoundaryField.FieldDefinitionName = null;
			this.fieldDefinitionControlBoundaryField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlBoundaryField.LabelWidthPercent = 44;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlBoundaryField, "fieldDefinitionControlBoundaryField");
			this.fieldDefinitionControlBoundaryField.ManualSizing = true;
			this.fieldDefinitionControlBoundaryField.Name = "fieldDefinitionControlBoundaryField";
			this.fieldDefinitionControlBoundaryField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlBoundaryField.SupportsTooltips = false;
			this.fieldDefinitionControlBoundaryField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlBoundaryField.UnitWidth = 82;
			this.fieldDefinitionControlBoundaryField.UseDropdownButton = false;
			this.fieldDefinitionControlBoundaryField.UseExtraEditButton2 = false;
			componentResourceManager.ApplyResources(this.labelFlowBoundaryLayer, "labelFlowBoundaryLayer");
			this.labelFlowBoundaryLayer.Name = "labelFlowBoundaryLayer";
			this.fieldDefinitionControlFlowIDField.ControlWidthPercent = 40;
			this.fieldDefinitionControlFlowIDField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlFlowIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlFlowIDField.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowIDField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowIDField.LabelWidthPercent = 60;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlFlowIDField, "fieldDefinitionControlFlowIDField");
			this.fieldDefinitionControlFlowIDField.ManualSizing = true;
			this.fieldDefinitionControlFlowIDField.Name = "fieldDefinitionControlFlowIDField";
			this.fieldDefinitionControlFlowIDField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFlowIDField.SupportsTooltips = false;
			this.fieldDefinitionControlFlowIDField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlowIDField.UnitWidth = 60;
			this.fieldDefinitionControlFlowIDField.UseDropdownButton = false;
			this.fieldDefinitionControlFlowIDField.UseExtraEditButton2 = false;
			this.groupBoxModelNodeServiceArea.Controls.Add(this.featureClassBrowserServiceAreaLayer);
			this.groupBoxModelNodeServiceArea.Controls.Add(this.fieldDefinitionControlManholeIDField);
			this.groupBoxModelNodeServiceArea.Controls.Add(this.labelServiceAreaLayer);
			this.groupBoxModelNodeServiceArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
			componentResourceManager.ApplyResources(this.groupBoxModelNodeServiceArea, "groupBoxModelNodeServiceArea");
			this.groupBoxModelNodeServiceArea.Name = "groupBoxModelNodeServiceArea";
			this.groupBoxModelNodeServiceArea.TabStop = false;
			this.featureClassBrowserServiceAreaLayer.ActualText = null;
			componentResourceManager.ApplyResources(this.featureClassBrowserServiceAreaLayer, "featureClassBrowserServiceAreaLayer");
			this.featureClassBrowserServiceAreaLayer.Name = "featureClassBrowserServiceAreaLayer";
			this.featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy = null;
			this.featureClassBrowserServiceAreaLayer.BrowseCompleted += new System.EventHandler(featureClassBrowserServiceAreaLayer_BrowseCompleted);
			this.fieldDefinitionControlManholeIDField.ControlWidthPercent = 56;
			this.fieldDefinitionControlManholeIDField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlManholeIDField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlManholeIDField.FieldDefinitionName = null;
			this.fieldDefinitionControlManholeIDField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlManholeIDField.LabelWidthPercent = 44;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlManholeIDField, "fieldDefinitionControlManholeIDField");
			this.fieldDefinitionControlManholeIDField.ManualSizing = true;
			this.fieldDefinitionControlManholeIDField.Name = "fieldDefinitionControlManholeIDField";
			this.fieldDefinitionControlManholeIDField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlManholeIDField.SupportsTooltips = false;
			this.fieldDefinitionControlManholeIDField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlManholeIDField.UnitWidth = 82;
			this.fieldDefinitionControlManholeIDField.UseDropdownButton = false;
			this.fieldDefinitionControlManholeIDField.UseExtraEditButton2 = false;
			componentResourceManager.ApplyResources(this.labelServiceAreaLayer, "labelServiceAreaLayer");
			this.labelServiceAreaLayer.Name = "labelServiceAreaLayer";
			this.groupPopulationData.Controls.Add(this.fieldDefinitionControlLandTypeField);
			this.groupPopulationData.Controls.Add(this.featureClassBrowserPopulationLayer);
			this.groupPopulationData.Controls.Add(this.fieldDefinitionControlPopulationField);
			this.groupPopulationData.Controls.Add(this.labelPopulationLayer);
			this.groupPopulationData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			componentResourceManager.ApplyResources(this.groupPopulationData, "groupPopulationData");
			this.groupPopulationData.Name = "groupPopulationData";
			this.groupPopulationData.TabStop = false;
			this.fieldDefinitionControlLandTypeField.ControlWidthPercent = 56;
			this.fieldDefinitionControlLandTypeField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlLandTypeField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlLandTypeField.FieldDefinitionName = null;
			this.fieldDefinitionControlLandTypeField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlLandTypeField.LabelWidthPercent = 44;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlLandTypeField, "fieldDefinitionControlLandTypeField");
			this.fieldDefinitionControlLandTypeField.ManualSizing = true;
			this.fieldDefinitionControlLandTypeField.Name = "fieldDefinitionControlLandTypeField";
			this.fieldDefinitionControlLandTypeField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlLandTypeField.SupportsTooltips = false;
			this.fieldDefinitionControlLandTypeField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlLandTypeField.UnitWidth = 82;
			this.fieldDefinitionControlLandTypeField.UseDropdownButton = false;
			this.fieldDefinitionControlLandTypeField.UseExtraEditButton2 = false;
			this.featureClassBrowserPopulationLayer.ActualText = null;
			componentResourceManager.ApplyResources(this.featureClassBrowserPopulationLayer, "featureClassBrowserPopulationLayer");
			this.featureClassBrowserPopulationLayer.Name = "featureClassBrowserPopulationLayer";
			this.featureClassBrowserPopulationLayer.ProjectWiseFileProxy = null;
			this.featureClassBrowserPopulationLayer.BrowseCompleted += new System.EventHandler(featureClassBrowserPopulationLayer_BrowseCompleted);
			this.fieldDefinitionControlPopulationField.ControlWidthPercent = 56;
			this.fieldDefinitionControlPopulationField.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlPopulationField.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)null;
			this.fieldDefinitionControlPopulationField.FieldDefinitionName = null;
			this.fieldDefinitionControlPopulationField.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPopulationField.LabelWidthPercent = 44;
			componentResourceManager.ApplyResources(this.fieldDefinitionControlPopulationField, "fieldDefinitionControlPopulationField");
			this.fieldDefinitionControlPopulationField.ManualSizing = true;
			this.fieldDefinitionControlPopulationField.Name = "fieldDefinitionControlPopulationField";
			this.fieldDefinitionControlPopulationField.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPopulationField.SupportsTooltips = false;
			this.fieldDefinitionControlPopulationField.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPopulationField.UnitWidth = 82;
			this.fieldDefinitionControlPopulationField.UseDropdownButton = false;
			this.fieldDefinitionControlPopulationField.UseExtraEditButton2 = false;
			componentResourceManager.ApplyResources(this.labelPopulationLayer, "labelPopulationLayer");
			this.labelPopulationLayer.Name = "labelPopulationLayer";
			base.Controls.Add(this.groupPopulationData);
			base.Controls.Add(this.groupBoxGISFlowRawData);
			base.Controls.Add(this.groupBoxModelNodeServiceArea);
			base.Name = "PropDistributionByPopulationWizardPageControl";
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.SetChildIndex(this.labelNotVisible, 0);
			base.Controls.SetChildIndex(this.groupBoxModelNodeServiceArea, 0);
			base.Controls.SetChildIndex(this.groupBoxGISFlowRawData, 0);
			base.Controls.SetChildIndex(this.groupPopulationData, 0);
			((System.ComponentModel.ISupportInitialize)this.errorProviderValidation).EndInit();
			this.groupBoxGISFlowRawData.ResumeLayout(false);
			this.groupBoxModelNodeServiceArea.ResumeLayout(false);
			this.groupPopulationData.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		protected override void InitializeText()
		{
			labelNotVisible.Text = "";
		}

		protected override void InitializeBindings()
		{
			// A null proxy starts the browser with empty text; the shape array limits each browser
			// to polygon layers.
			featureClassBrowserServiceAreaLayer.InitializeInstance(this, "...", (PropDistributionByPopulation.PropDistributionByPopulation.ServiceAreaLayerProxy != null) ? PropDistributionByPopulation.PropDistributionByPopulation.ServiceAreaLayerProxy.ToString() : string.Empty, new DomainElementShapeType[1]
			{
				DomainElementShapeType.Polygon
			}, null);
			featureClassBrowserFlowBoundaryLayer.InitializeInstance(this, "...", (PropDistributionByPopulation.PropDistributionByPopulation.FlowBoundaryLayerProxy != null) ? PropDistributionByPopulation.PropDistributionByPopulation.FlowBoundaryLayerProxy.ToString() : string.Empty, new DomainElementShapeType[1]
			{
				DomainElementShapeType.Polygon
			}, null);
			featureClassBrowserPopulationLayer.InitializeInstance(this, "...", (PropDistributionByPopulation.PropDistributionByPopulation.PopulationLayerProxy != null) ? PropDistributionByPopulation.PropDistributionByPopulation.PopulationLayerProxy.ToString() : string.Empty, new DomainElementShapeType[1]
			{
				DomainElementShapeType.Polygon
			}, null);
			// Each definition is fetched by its LoadBuilderFieldNames key; the cast throws if the
			// returned object does not implement IBindingFieldDefinition, while a null result
			// passes through to the control.
			IBindingFieldDefinition bindingFieldDefinition = null;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.ManholeField);
			fieldDefinitionControlManholeIDField.FieldDefinition = bindingFieldDefinition;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.BoundaryField);
			fieldDefinitionControlBoundaryField.FieldDefinition = bindingFieldDefinition;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.FlowField);
			fieldDefinitionControlFlowIDField.FieldDefinition = bindingFieldDefinition;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.FlowUnit);
			fieldDefinitionControlFlowFieldUnit.FieldDefinition = bindingFieldDefinition;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.PopulationIDField);
			fieldDefinitionControlPopulationField.FieldDefinition = bindingFieldDefinition;
			bindingFieldDefinition = (IBindingFieldDefinition)PropDistributionByPopulation.PropDistributionByPopulation.FieldDefinitionNamed(LoadBuilderFieldNames.LandTypeField);
			fieldDefinitionControlLandTypeField.FieldDefinition = bindingFieldDefinition;
		}

		protected override void InitializeEvents()
		{
			featureClassBrowserServiceAreaLayer.TextChanged += featureClassBrowserServiceAreaLayer_TextChanged;
			// The flow boundary browser is served by
			// featureClassBrowserBillingMeterLayer_TextChanged, which writes the flow boundary
			// values.
			featureClassBrowserFlowBoundaryLayer.TextChanged += featureClassBrowserBillingMeterLayer_TextChanged;
			featureClassBrowserPopulationLayer.TextChanged += featureClassBrowserPopulationLayer_TextChanged;
			// Resetting the flag lets the next DisposeEvents call unhook these three handlers.
			EventsDisposed = false;
		}

		protected override void DisposeEvents()
		{
			// The flag makes repeated calls do nothing until InitializeEvents hooks the handlers
			// again.
			if (!EventsDisposed)
			{
				featureClassBrowserServiceAreaLayer.TextChanged -= featureClassBrowserServiceAreaLayer_TextChanged;
				featureClassBrowserFlowBoundaryLayer.TextChanged -= featureClassBrowserBillingMeterLayer_TextChanged;
				featureClassBrowserPopulationLayer.TextChanged -= featureClassBrowserPopulationLayer_TextChanged;
				EventsDisposed = true;
			}
		}

		/// <summary>
		/// Called after every layer change so controls whose model field was just emptied show the
		/// new state.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			fieldDefinitionControlManholeIDField.RefreshControls();
			fieldDefinitionControlBoundaryField.RefreshControls();
			fieldDefinitionControlFlowIDField.RefreshControls();
			fieldDefinitionControlFlowFieldUnit.RefreshControls();
			fieldDefinitionControlPopulationField.RefreshControls();
			fieldDefinitionControlLandTypeField.RefreshControls();
		}

		private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, EventArgs e)
		{
			// The manhole field is emptied before the new layer is stored, so a field name chosen
			// from the previous layer is not kept.
			PropDistributionByPopulation.PropDistributionByPopulation.ManholeField = string.Empty;
			PropDistributionByPopulation.PropDistributionByPopulation.ServiceAreaLayer = featureClassBrowserServiceAreaLayer.ActualText;
			PropDistributionByPopulation.PropDistributionByPopulation.ServiceAreaLayerProxy = featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;
			RefreshBoundControls();
		}

		private void featureClassBrowserBillingMeterLayer_TextChanged(object sender, EventArgs e)
		{
			// A new flow boundary layer invalidates both fields chosen from it, so both are
			// emptied before the layer and proxy are stored.
			PropDistributionByPopulation.PropDistributionByPopulation.BoundaryField = string.Empty;
			PropDistributionByPopulation.PropDistributionByPopulation.FlowField = string.Empty;
			PropDistributionByPopulation.PropDistributionByPopulation.FlowBoundaryLayer = featureClassBrowserFlowBoundaryLayer.ActualText;
			PropDistributionByPopulation.PropDistributionByPopulation.FlowBoundaryLayerProxy = featureClassBrowserFlowBoundaryLayer.ProjectWiseFileProxy;
			RefreshBoundControls();
		}

		private void featureClassBrowserPopulationLayer_TextChanged(object sender, EventArgs e)
		{
			// Unlike the other two handlers, this one leaves PopulationIDField and LandTypeField
			// as they are; the service area BrowseCompleted handler empties them instead.
			PropDistributionByPopulation.PropDistributionByPopulation.PopulationLayer = featureClassBrowserPopulationLayer.ActualText;
			PropDistributionByPopulation.PropDistributionByPopulation.PopulationLayerProxy = featureClassBrowserPopulationLayer.ProjectWiseFileProxy;
			RefreshBoundControls();
		}

		/// <summary>
		/// Empties the population ID and land type fields unconditionally, but the manhole field
		/// only when its control reads NoneFlag; for example, if that control's text equals
		/// NoneFlag, ManholeField becomes empty and the population fields are emptied too.
		/// </summary>
		private void featureClassBrowserServiceAreaLayer_BrowseCompleted(object sender, EventArgs e)
		{
			PropDistributionByPopulation.PropDistributionByPopulation.PopulationIDField = string.Empty;
			PropDistributionByPopulation.PropDistributionByPopulation.LandTypeField = string.Empty;
			if (fieldDefinitionControlManholeIDField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByPopulation.PropDistributionByPopulation.ManholeField = string.Empty;
			}
		}

		/// <summary>
		/// Each field is checked separately, so with only the flow ID control showing NoneFlag,
		/// FlowField is emptied and BoundaryField keeps its value.
		/// </summary>
		private void featureClassBrowserFlowBoundaryLayer_BrowseCompleted(object sender, EventArgs e)
		{
			if (fieldDefinitionControlBoundaryField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByPopulation.PropDistributionByPopulation.BoundaryField = string.Empty;
			}
			if (fieldDefinitionControlFlowIDField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByPopulation.PropDistributionByPopulation.FlowField = string.Empty;
			}
		}

		/// <summary>
		/// Same per-field check as for the flow boundary layer, applied to the population ID and
		/// land type controls.
		/// </summary>
		private void featureClassBrowserPopulationLayer_BrowseCompleted(object sender, EventArgs e)
		{
			if (fieldDefinitionControlPopulationField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByPopulation.PropDistributionByPopulation.PopulationIDField = string.Empty;
			}
			if (fieldDefinitionControlLandTypeField.ActiveInputControl.Text == NoneFlag)
			{
				PropDistributionByPopulation.PropDistributionByPopulation.LandTypeField = string.Empty;
			}
		}
	}
}
