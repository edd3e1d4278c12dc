namespace Syrofen.LoadBuilder.Forms.Components
{
	partial class NearestNodeWizardPageControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NearestNodeWizardPageControl));
            this.groupBoxBillingMeterData = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlUsePrevious = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.featureClassBrowserBillingMeterLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlUsageFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUsageField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLoadTypeField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelBillingMeterLayer = new System.Windows.Forms.Label();
            this.groupBoxManholeArea = new System.Windows.Forms.GroupBox();
            this.featureClassBrowserManholeLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
            this.fieldDefinitionControlNodeIDField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.labelManholeLayer = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
            this.groupBoxBillingMeterData.SuspendLayout();
            this.groupBoxManholeArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNotVisible
            // 
            resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
            // 
            // groupBoxBillingMeterData
            // 
            this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsePrevious);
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
            this.fieldDefinitionControlUsePrevious.UseDropdownButton = false;
            this.fieldDefinitionControlUsePrevious.UseExtraEditButton2 = false;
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
            // groupBoxManholeArea
            // 
            this.groupBoxManholeArea.Controls.Add(this.featureClassBrowserManholeLayer);
            this.groupBoxManholeArea.Controls.Add(this.fieldDefinitionControlNodeIDField);
            this.groupBoxManholeArea.Controls.Add(this.labelManholeLayer);
            this.groupBoxManholeArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
            // NearestNodeWizardPageControl
            // 
            this.Controls.Add(this.groupBoxBillingMeterData);
            this.Controls.Add(this.groupBoxManholeArea);
            this.Name = "NearestNodeWizardPageControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelNotVisible, 0);
            this.Controls.SetChildIndex(this.groupBoxManholeArea, 0);
            this.Controls.SetChildIndex(this.groupBoxBillingMeterData, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
            this.groupBoxBillingMeterData.ResumeLayout(false);
            this.groupBoxManholeArea.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.GroupBox groupBoxBillingMeterData;
        private Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser featureClassBrowserBillingMeterLayer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsageFieldUnit;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsageField;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLoadTypeField;
        private System.Windows.Forms.Label labelBillingMeterLayer;
        private System.Windows.Forms.GroupBox groupBoxManholeArea;
        private Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser featureClassBrowserManholeLayer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeIDField;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUsePrevious;
        private System.Windows.Forms.Label labelManholeLayer;
    }
}
