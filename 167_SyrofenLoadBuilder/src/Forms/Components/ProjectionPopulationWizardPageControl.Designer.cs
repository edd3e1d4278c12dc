using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public class ProjectionPopulationWizardPageControl : LoadBuilderPageControlBase
	{
    private GroupBox groupBoxModelNodeServiceArea;
    private FeatureClassBrowser featureClassBrowserServiceAreaLayer;
    private FieldDefinitionControl fieldDefinitionControlManholeIDField;
    private Label labelServiceAreaLayer;
    private GroupBox groupPopulationData;
    private FeatureClassBrowser featureClassBrowserPopulationLayer;
    private Label labelPopulationLayer;
    private FieldDefinitionControl fieldDefinitionControlPopulationDensityTypeField;
    private FieldDefinitionControl fieldDefinitionControlPopulationDensityUnit;
    private FieldDefinitionControl fieldDefinitionControlPopulationDensityField;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlDemandDensities;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    #region Construction

    public ProjectionPopulationWizardPageControl() :
      base()
		{
      InitializeComponent();
		}

		#endregion

		#region Disposal

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectionPopulationWizardPageControl));
      this.groupBoxModelNodeServiceArea = new System.Windows.Forms.GroupBox();
      this.featureClassBrowserServiceAreaLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
      this.fieldDefinitionControlManholeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.labelServiceAreaLayer = new System.Windows.Forms.Label();
      this.groupPopulationData = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlPopulationDensityUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlPopulationDensityField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.featureClassBrowserPopulationLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
      this.fieldDefinitionControlPopulationDensityTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.labelPopulationLayer = new System.Windows.Forms.Label();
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
      this.groupPopulationData.Controls.Add(this.fieldDefinitionControlPopulationDensityUnit);
      this.groupPopulationData.Controls.Add(this.fieldDefinitionControlPopulationDensityField);
      this.groupPopulationData.Controls.Add(this.featureClassBrowserPopulationLayer);
      this.groupPopulationData.Controls.Add(this.fieldDefinitionControlPopulationDensityTypeField);
      this.groupPopulationData.Controls.Add(this.labelPopulationLayer);
      this.groupPopulationData.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.groupPopulationData, "groupPopulationData");
      this.groupPopulationData.Name = "groupPopulationData";
      this.groupPopulationData.TabStop = false;
      // 
      // fieldDefinitionControlPopulationDensityUnit
      // 
      this.fieldDefinitionControlPopulationDensityUnit.ControlWidthPercent = 100;
      this.fieldDefinitionControlPopulationDensityUnit.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlPopulationDensityUnit.FieldDefinition = null;
      this.fieldDefinitionControlPopulationDensityUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlPopulationDensityUnit.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlPopulationDensityUnit.LabelWidthPercent = 0;
      resources.ApplyResources(this.fieldDefinitionControlPopulationDensityUnit, "fieldDefinitionControlPopulationDensityUnit");
      this.fieldDefinitionControlPopulationDensityUnit.ManualSizing = true;
      this.fieldDefinitionControlPopulationDensityUnit.Name = "fieldDefinitionControlPopulationDensityUnit";
      this.fieldDefinitionControlPopulationDensityUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlPopulationDensityUnit.SupportsTooltips = false;
      this.fieldDefinitionControlPopulationDensityUnit.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlPopulationDensityUnit.UnitWidth = 18;
      this.fieldDefinitionControlPopulationDensityUnit.UseDropdownButton = false;
      this.fieldDefinitionControlPopulationDensityUnit.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlPopulationDensityField
      // 
      this.fieldDefinitionControlPopulationDensityField.ControlWidthPercent = 40;
      this.fieldDefinitionControlPopulationDensityField.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlPopulationDensityField.FieldDefinition = null;
      this.fieldDefinitionControlPopulationDensityField.FieldDefinitionName = null;
      this.fieldDefinitionControlPopulationDensityField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlPopulationDensityField.LabelWidthPercent = 60;
      resources.ApplyResources(this.fieldDefinitionControlPopulationDensityField, "fieldDefinitionControlPopulationDensityField");
      this.fieldDefinitionControlPopulationDensityField.ManualSizing = true;
      this.fieldDefinitionControlPopulationDensityField.Name = "fieldDefinitionControlPopulationDensityField";
      this.fieldDefinitionControlPopulationDensityField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlPopulationDensityField.SupportsTooltips = false;
      this.fieldDefinitionControlPopulationDensityField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlPopulationDensityField.UnitWidth = 60;
      this.fieldDefinitionControlPopulationDensityField.UseDropdownButton = false;
      this.fieldDefinitionControlPopulationDensityField.UseExtraEditButton2 = false;
      // 
      // featureClassBrowserPopulationLayer
      // 
      this.featureClassBrowserPopulationLayer.ActualText = null;
      resources.ApplyResources(this.featureClassBrowserPopulationLayer, "featureClassBrowserPopulationLayer");
      this.featureClassBrowserPopulationLayer.Name = "featureClassBrowserPopulationLayer";
      this.featureClassBrowserPopulationLayer.ProjectWiseFileProxy = null;
      this.featureClassBrowserPopulationLayer.BrowseCompleted += new System.EventHandler(this.featureClassBrowserPopulationLayer_BrowseCompleted);
      // 
      // fieldDefinitionControlPopulationDensityTypeField
      // 
      this.fieldDefinitionControlPopulationDensityTypeField.ControlWidthPercent = 56;
      this.fieldDefinitionControlPopulationDensityTypeField.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlPopulationDensityTypeField.FieldDefinition = null;
      this.fieldDefinitionControlPopulationDensityTypeField.FieldDefinitionName = null;
      this.fieldDefinitionControlPopulationDensityTypeField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlPopulationDensityTypeField.LabelWidthPercent = 44;
      resources.ApplyResources(this.fieldDefinitionControlPopulationDensityTypeField, "fieldDefinitionControlPopulationDensityTypeField");
      this.fieldDefinitionControlPopulationDensityTypeField.ManualSizing = true;
      this.fieldDefinitionControlPopulationDensityTypeField.Name = "fieldDefinitionControlPopulationDensityTypeField";
      this.fieldDefinitionControlPopulationDensityTypeField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlPopulationDensityTypeField.SupportsTooltips = false;
      this.fieldDefinitionControlPopulationDensityTypeField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlPopulationDensityTypeField.UnitWidth = 82;
      this.fieldDefinitionControlPopulationDensityTypeField.UseDropdownButton = false;
      this.fieldDefinitionControlPopulationDensityTypeField.UseExtraEditButton2 = false;
      // 
      // labelPopulationLayer
      // 
      resources.ApplyResources(this.labelPopulationLayer, "labelPopulationLayer");
      this.labelPopulationLayer.Name = "labelPopulationLayer";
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
      // ProjectionPopulationWizardPageControl
      // 
      this.Controls.Add(this.flexGridControlDemandDensities);
      this.Controls.Add(this.groupPopulationData);
      this.Controls.Add(this.groupBoxModelNodeServiceArea);
      this.Name = "ProjectionPopulationWizardPageControl";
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
			get
			{
				return "33103";
			}
		}

		#endregion

		#region Initialization

		protected override void InitializeText()
		{
      labelNotVisible.Text = @"";
		}

    protected override void InitializeBindings()
    {
      featureClassBrowserServiceAreaLayer.InitializeInstance(this, "...", (ProjectionPopulation.ProjectionPopulation.ServiceAreaLayerProxy == null) ? String.Empty : ProjectionPopulation.ProjectionPopulation.ServiceAreaLayerProxy.ToString(), new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);
      featureClassBrowserPopulationLayer.InitializeInstance(this, "...", (ProjectionPopulation.ProjectionPopulation.PopulationLayerProxy == null) ? String.Empty : ProjectionPopulation.ProjectionPopulation.PopulationLayerProxy.ToString(), new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);

      IBindingFieldDefinition fd = null;

      fd = (IBindingFieldDefinition)((ElementEditorModelBase)ProjectionPopulation.ProjectionPopulation).FieldDefinitionNamed(LoadBuilderFieldNames.ManholeField);
      fieldDefinitionControlManholeIDField.FieldDefinition = fd;

      fd = (IBindingFieldDefinition)((ElementEditorModelBase)ProjectionPopulation.ProjectionPopulation).FieldDefinitionNamed(LoadBuilderFieldNames.PopulationDensityTypeField);
      fieldDefinitionControlPopulationDensityTypeField.FieldDefinition = fd;

      fd = (IBindingFieldDefinition)((ElementEditorModelBase)ProjectionPopulation.ProjectionPopulation).FieldDefinitionNamed(LoadBuilderFieldNames.PopulationDensityField);
      fieldDefinitionControlPopulationDensityField.FieldDefinition = fd;

      fd = (IBindingFieldDefinition)((ElementEditorModelBase)ProjectionPopulation.ProjectionPopulation).FieldDefinitionNamed(LoadBuilderFieldNames.PopulationDensityUnit);
      fieldDefinitionControlPopulationDensityUnit.FieldDefinition = fd;

      flexGridControlDemandDensities.TableModel = ProjectionPopulation.ProjectionPopulation.LoadDensitiesPerCapitaTable;
    }

    protected override void InitializeEvents()
    {
      featureClassBrowserServiceAreaLayer.TextChanged += new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
      featureClassBrowserPopulationLayer.TextChanged += new EventHandler(featureClassBrowserLandUseLayer_TextChanged);

      EventsDisposed = false;
    }

    protected override void DisposeEvents()
    {
      if (EventsDisposed == false)
      {
        featureClassBrowserServiceAreaLayer.TextChanged -= new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
        featureClassBrowserPopulationLayer.TextChanged -= new EventHandler(featureClassBrowserLandUseLayer_TextChanged);

        EventsDisposed = true;
      }
    }
		#endregion

    #region Data Binding

    protected override void RefreshBoundControls()
    {
      fieldDefinitionControlManholeIDField.RefreshControls();
      fieldDefinitionControlPopulationDensityTypeField.RefreshControls();
      fieldDefinitionControlPopulationDensityField.RefreshControls();
      fieldDefinitionControlPopulationDensityUnit.RefreshControls();

      flexGridControlDemandDensities.FullRefresh();
    }

		private Syrofen.LoadBuilder.Application.ProjectionPopulationWizardPageControlModel ProjectionPopulation
		{
			get
			{
				return (Syrofen.LoadBuilder.Application.ProjectionPopulationWizardPageControlModel)LoadBuilderPageControlModel;
			}
		}

    #endregion

    #region Events

    private void featureClassBrowserServiceAreaLayer_TextChanged(object sender, EventArgs e)
    {
      ProjectionPopulation.ProjectionPopulation.ManholeField = String.Empty;

      ProjectionPopulation.ProjectionPopulation.ServiceAreaLayer = featureClassBrowserServiceAreaLayer.ActualText;
      ProjectionPopulation.ProjectionPopulation.ServiceAreaLayerProxy = featureClassBrowserServiceAreaLayer.ProjectWiseFileProxy;

      RefreshBoundControls();
    }

    private void featureClassBrowserLandUseLayer_TextChanged(object sender, EventArgs e)
    {
      ProjectionPopulation.ProjectionPopulation.PopulationDensityTypeField = String.Empty;
      ProjectionPopulation.ProjectionPopulation.PopulationDensityField = String.Empty;

      ProjectionPopulation.ProjectionPopulation.PopulationLayer = featureClassBrowserPopulationLayer.ActualText;
      ProjectionPopulation.ProjectionPopulation.PopulationLayerProxy = featureClassBrowserPopulationLayer.ProjectWiseFileProxy;

      RefreshBoundControls();
    }

    private void featureClassBrowserServiceAreaLayer_BrowseCompleted(object sender, System.EventArgs e)
    {
      if (fieldDefinitionControlManholeIDField.ActiveInputControl.Text == NoneFlag)
      {
        ProjectionPopulation.ProjectionPopulation.ManholeField = String.Empty;
      }
    }

    private void  featureClassBrowserPopulationLayer_BrowseCompleted(object sender, System.EventArgs e)
    {
      if (fieldDefinitionControlPopulationDensityTypeField.ActiveInputControl.Text == NoneFlag)
      {
        ProjectionPopulation.ProjectionPopulation.PopulationDensityTypeField = String.Empty;
      }
      if (fieldDefinitionControlPopulationDensityField.ActiveInputControl.Text == NoneFlag)
      {
        ProjectionPopulation.ProjectionPopulation.PopulationDensityField = String.Empty;
      }
    }

		#endregion
	}
}
