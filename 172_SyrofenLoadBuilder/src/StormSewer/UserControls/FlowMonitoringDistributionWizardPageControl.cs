/*
 * Lets the user choose a manhole layer and a billing meter layer, plus node ID, usage and usage
 * unit fields, and writes those choices into the flow monitoring model held by the page's control
 * model. InitializeBindings gives each layer browser its starting value from that model and gives
 * each field control its field definition. InitializeEvents subscribes to the browsers'
 * TextChanged events, and DisposeEvents unsubscribes them. Each text change writes the new layer
 * into the model and then refreshes the three field controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.User;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.LoadBuilder.Forms.Components;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.StormSewer.UserControls
{
   public class FlowMonitoringDistributionWizardPageControl : LoadBuilderPageControlBase
   {
      #region Fields

      private IContainer components = null;

      private GroupBox groupBoxBillingMeterData;
      private FeatureClassBrowser featureClassBrowserBillingMeterLayer;
      private FieldDefinitionControl fieldDefinitionControlUsageFieldUnit;
      private FieldDefinitionControl fieldDefinitionControlUsageField;
      private Label labelBillingMeterLayer;
      private GroupBox groupBoxManholeArea;
      private FeatureClassBrowser featureClassBrowserManholeLayer;
      private FieldDefinitionControl fieldDefinitionControlNodeIDField;
      private Label labelManholeLayer;
      #endregion
   
      
      #region Constructors

      public FlowMonitoringDistributionWizardPageControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Disposes the container's components only on an explicit Dispose (disposing true) and when
      /// the container exists, then always hands over to the base class.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowMonitoringDistributionWizardPageControl));
         this.groupBoxBillingMeterData = new System.Windows.Forms.GroupBox();
         this.featureClassBrowserBillingMeterLayer = new Syrofen.LoadBuilder.Forms.Components.FeatureClassBrowser();
         this.fieldDefinitionControlUsageFieldUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlUsageField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
         this.groupBoxBillingMeterData.Controls.Add(this.featureClassBrowserBillingMeterLayer);
         this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageFieldUnit);
         this.groupBoxBillingMeterData.Controls.Add(this.fieldDefinitionControlUsageField);
         this.groupBoxBillingMeterData.Controls.Add(this.labelBillingMeterLayer);
         resources.ApplyResources(this.groupBoxBillingMeterData, "groupBoxBillingMeterData");
         this.groupBoxBillingMeterData.Name = "groupBoxBillingMeterData";
         this.groupBoxBillingMeterData.TabStop = false;
         // 
         // featureClassBrowserBillingMeterLayer
         // 
         resources.ApplyResources(this.featureClassBrowserBillingMeterLayer, "featureClassBrowserBillingMeterLayer");
         this.featureClassBrowserBillingMeterLayer.Name = "featureClassBrowserBillingMeterLayer";
         // 
         // fieldDefinitionControlUsageFieldUnit
         // 
         this.fieldDefinitionControlUsageFieldUnit.FieldDefinition = null;
         this.fieldDefinitionControlUsageFieldUnit.FieldDefinitionName = null;
         this.fieldDefinitionControlUsageFieldUnit.HighReadOnlyColor = false;
         this.fieldDefinitionControlUsageFieldUnit.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlUsageFieldUnit, "fieldDefinitionControlUsageFieldUnit");
         this.fieldDefinitionControlUsageFieldUnit.Name = "fieldDefinitionControlUsageFieldUnit";
         this.fieldDefinitionControlUsageFieldUnit.OverrideExtraEdit2Button = false;
         this.fieldDefinitionControlUsageFieldUnit.OverrideExtraEditButton = false;
         this.fieldDefinitionControlUsageFieldUnit.ReadOnlyDelegate = null;
         this.fieldDefinitionControlUsageFieldUnit.StandardCheckBox = false;
         this.fieldDefinitionControlUsageFieldUnit.UnitsContextMenu = true;
         // 
         // fieldDefinitionControlUsageField
         // 
         this.fieldDefinitionControlUsageField.FieldDefinition = null;
         this.fieldDefinitionControlUsageField.FieldDefinitionName = null;
         this.fieldDefinitionControlUsageField.HighReadOnlyColor = false;
         this.fieldDefinitionControlUsageField.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlUsageField, "fieldDefinitionControlUsageField");
         this.fieldDefinitionControlUsageField.Name = "fieldDefinitionControlUsageField";
         this.fieldDefinitionControlUsageField.OverrideExtraEdit2Button = false;
         this.fieldDefinitionControlUsageField.OverrideExtraEditButton = false;
         this.fieldDefinitionControlUsageField.ReadOnlyDelegate = null;
         this.fieldDefinitionControlUsageField.StandardCheckBox = false;
         this.fieldDefinitionControlUsageField.UnitsContextMenu = true;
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
         resources.ApplyResources(this.groupBoxManholeArea, "groupBoxManholeArea");
         this.groupBoxManholeArea.Name = "groupBoxManholeArea";
         this.groupBoxManholeArea.TabStop = false;
         // 
         // featureClassBrowserManholeLayer
         // 
         resources.ApplyResources(this.featureClassBrowserManholeLayer, "featureClassBrowserManholeLayer");
         this.featureClassBrowserManholeLayer.Name = "featureClassBrowserManholeLayer";
         // 
         // fieldDefinitionControlNodeIDField
         // 
         this.fieldDefinitionControlNodeIDField.FieldDefinition = null;
         this.fieldDefinitionControlNodeIDField.FieldDefinitionName = null;
         this.fieldDefinitionControlNodeIDField.HighReadOnlyColor = false;
         this.fieldDefinitionControlNodeIDField.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlNodeIDField, "fieldDefinitionControlNodeIDField");
         this.fieldDefinitionControlNodeIDField.Name = "fieldDefinitionControlNodeIDField";
         this.fieldDefinitionControlNodeIDField.OverrideExtraEdit2Button = false;
         this.fieldDefinitionControlNodeIDField.OverrideExtraEditButton = false;
         this.fieldDefinitionControlNodeIDField.ReadOnlyDelegate = null;
         this.fieldDefinitionControlNodeIDField.StandardCheckBox = false;
         this.fieldDefinitionControlNodeIDField.UnitsContextMenu = true;
         // 
         // labelManholeLayer
         // 
         resources.ApplyResources(this.labelManholeLayer, "labelManholeLayer");
         this.labelManholeLayer.Name = "labelManholeLayer";
         // 
         // FlowMonitoringDistributionWizardPageControl
         // 
         this.Controls.Add(this.groupBoxBillingMeterData);
         this.Controls.Add(this.groupBoxManholeArea);
         this.Name = "FlowMonitoringDistributionWizardPageControl";
         resources.ApplyResources(this, "$this");
         this.Controls.SetChildIndex(this.groupBoxManholeArea, 0);
         this.Controls.SetChildIndex(this.groupBoxBillingMeterData, 0);
         this.Controls.SetChildIndex(this.labelNotVisible, 0);
         ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
         this.groupBoxBillingMeterData.ResumeLayout(false);
         this.groupBoxBillingMeterData.PerformLayout();
         this.groupBoxManholeArea.ResumeLayout(false);
         this.groupBoxManholeArea.PerformLayout();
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

      /// <summary>
      /// Casts the base page's shared control model on every access, so an InvalidCastException
      /// follows if this page was given any other model type.
      /// </summary>
      private FlowMonitoringDistributionPageControlModel FlowMonitoring
      {
         get
         {
            return (FlowMonitoringDistributionPageControlModel)LoadBuilderPageControlModel;
         }
      }

      #endregion


      #region Overrides

      protected override void InitializeBindings()
      {
         // The manhole browser starts from the model's NodesLayer and gets the node domain element
         // managers; the shape-type argument is a one-element array holding the enum's default
         // value.
         featureClassBrowserManholeLayer.InitializeInstance(this, "...", FlowMonitoring.FlowMonitoringModel.NodesLayer, new Syrofen.Domain.DomainElementShapeType[1], FlowMonitoring.Context.NodeDomainElementManagers());
         // The billing meter browser starts from the layer proxy's string form, or from an empty
         // string when no proxy is set, and it is given no element managers.
         featureClassBrowserBillingMeterLayer.InitializeInstance(this, "...", FlowMonitoring.FlowMonitoringModel.FlowMonitoringLayerProxy == null ? string.Empty : FlowMonitoring.FlowMonitoringModel.FlowMonitoringLayerProxy.ToString(), new Syrofen.Domain.DomainElementShapeType[1], null);

         // One variable is reused for all three lookups; each result is cast to
         // IBindingFieldDefinition, so a definition that does not implement it throws here.
         IBindingFieldDefinition _fieldDefinition = null;

         _fieldDefinition = (IBindingFieldDefinition)FlowMonitoring.FlowMonitoringModel.FieldDefinitionNamed(LoadBuilderFieldNames.NodeIDField);
         fieldDefinitionControlNodeIDField.FieldDefinition = _fieldDefinition;

         _fieldDefinition = (IBindingFieldDefinition)FlowMonitoring.FlowMonitoringModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageField);
         fieldDefinitionControlUsageField.FieldDefinition = _fieldDefinition;

         _fieldDefinition = (IBindingFieldDefinition)FlowMonitoring.FlowMonitoringModel.FieldDefinitionNamed(LoadBuilderFieldNames.UsageFieldFlowUnit);
         fieldDefinitionControlUsageFieldUnit.FieldDefinition = _fieldDefinition;
      }

      protected override void InitializeEvents()
      {
         featureClassBrowserManholeLayer.TextChanged += new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
         featureClassBrowserBillingMeterLayer.TextChanged += new EventHandler(featureClassBrowserBillingMeterLayer_TextChanged);
      }

      /// <summary>
      /// Removing freshly created delegates works because delegates to the same instance method on
      /// the same target compare equal.
      /// </summary>
      protected override void DisposeEvents()
      {
         featureClassBrowserManholeLayer.TextChanged -= new EventHandler(featureClassBrowserServiceAreaLayer_TextChanged);
         featureClassBrowserBillingMeterLayer.TextChanged -= new EventHandler(featureClassBrowserBillingMeterLayer_TextChanged);
      }

      /// <summary>
      /// Only the three field controls are refreshed; the two layer browsers keep the text they
      /// already show.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         fieldDefinitionControlNodeIDField.RefreshControls();
         fieldDefinitionControlUsageField.RefreshControls();
         fieldDefinitionControlUsageFieldUnit.RefreshControls();
      }

      protected override void InitializeVisually()
      {
         // The node ID input is given the manhole browser's text width, and the two usage inputs
         // use the base class's unit and combo box widths.
         fieldDefinitionControlNodeIDField.ActiveInputControl.Width = featureClassBrowserManholeLayer.TextWidth;
         fieldDefinitionControlUsageFieldUnit.ActiveInputControl.Width = UnitWidth;
         fieldDefinitionControlUsageField.ActiveInputControl.Width = ComboBoxWidth;
      }

      protected override void InitializeText()
      {
         groupBoxManholeArea.Text = TextManager.Current["groupBoxManhole"];
         groupBoxBillingMeterData.Text = TextManager.Current["groupBoxBillingMeterData"];
         labelManholeLayer.Text = TextManager.Current["labelManholeLayer"];
         labelBillingMeterLayer.Text = TextManager.Current["labelBillingMeterLayer"];
      }

      #endregion


      #region Event Handlers

      /// <summary>
      /// Attached to the manhole browser in InitializeEvents; each edit writes the browser's Text
      /// straight into NodesLayer, then refreshes the field controls.
      /// </summary>
      private void featureClassBrowserServiceAreaLayer_TextChanged( object sender, EventArgs e )
      {
         FlowMonitoring.FlowMonitoringModel.NodesLayer = featureClassBrowserManholeLayer.Text;

         RefreshBoundControls();
      }

      /// <summary>
      /// Stores ActualText rather than Text as the layer and also stores the browser's file proxy,
      /// which InitializeBindings later turns back into this browser's starting text.
      /// </summary>
      private void featureClassBrowserBillingMeterLayer_TextChanged( object sender, EventArgs e )
      {
         FlowMonitoring.FlowMonitoringModel.FlowMonitoringLayer = featureClassBrowserBillingMeterLayer.ActualText;
         FlowMonitoring.FlowMonitoringModel.FlowMonitoringLayerProxy = featureClassBrowserBillingMeterLayer.ProjectWiseFileProxy;


         RefreshBoundControls();
      }

      #endregion
   }
}
