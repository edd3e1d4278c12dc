namespace Syrofen.SCADA.Forms.UserControls.Datasources
{
   partial class DataSourceTransformUserControl
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceTransformUserControl));
         this.groupHeaderControlPipe = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
         this.fieldDefinitionControlPipeTransformType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusOpen = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelPipeModelValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlPipeStatusClosed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusOpenOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusClosedOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusOpenValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelPipeValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlPipeStatusClosedValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOffValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelPumpValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlPumpStatusOnValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOffOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOnOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOff = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelPumpModelValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlPumpStatusOn = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupHeaderControlPump = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
         this.fieldDefinitionControlPumpTransformType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusClosedValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelValveValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlValveStatusOpenValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusClosedOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusOpenOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusClosed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelValveModelValue = new System.Windows.Forms.Label();
         this.fieldDefinitionControlValveStatusOpen = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupHeaderControlValve = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
         this.fieldDefinitionControlValveTransformType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusInactiveValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusInactiveOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusInactive = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusClosedThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPipeStatusOpenThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOffThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlPumpStatusOnThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusInactiveThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusClosedThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlValveStatusOpenThresholdValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.labelAnyOtherValuePipeStatusOpen = new System.Windows.Forms.Label();
         this.labelAnyOtherValuePipeStatusClosed = new System.Windows.Forms.Label();
         this.labelAnyOtherValuePumpStatusOn = new System.Windows.Forms.Label();
         this.labelAnyOtherValuePumpStatusOff = new System.Windows.Forms.Label();
         this.labelAnyOtherValueValveStatusActive = new System.Windows.Forms.Label();
         this.labelAnyOtherValueValveStatusClosed = new System.Windows.Forms.Label();
         this.labelAnyOtherValueValveStatusInactive = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // groupHeaderControlPipe
         // 
         resources.ApplyResources(this.groupHeaderControlPipe, "groupHeaderControlPipe");
         this.groupHeaderControlPipe.GroupLabel = "Pipe Status";
         this.groupHeaderControlPipe.Name = "groupHeaderControlPipe";
         this.groupHeaderControlPipe.TabStop = false;
         // 
         // fieldDefinitionControlPipeTransformType
         // 
         this.fieldDefinitionControlPipeTransformType.ControlWidthPercent = 70;
         this.fieldDefinitionControlPipeTransformType.FieldDefinition = null;
         this.fieldDefinitionControlPipeTransformType.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeTransformType.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeTransformType.LabelWidthPercent = 30;
         resources.ApplyResources(this.fieldDefinitionControlPipeTransformType, "fieldDefinitionControlPipeTransformType");
         this.fieldDefinitionControlPipeTransformType.ManualSizing = true;
         this.fieldDefinitionControlPipeTransformType.Name = "fieldDefinitionControlPipeTransformType";
         this.fieldDefinitionControlPipeTransformType.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeTransformType.SupportsTooltips = false;
         this.fieldDefinitionControlPipeTransformType.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeTransformType.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeTransformType.UnitWidth = 4;
         this.fieldDefinitionControlPipeTransformType.UseDropdownButton = false;
         this.fieldDefinitionControlPipeTransformType.UseExtraEditButton2 = false;
         this.fieldDefinitionControlPipeTransformType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPipeTransformType_ComboSelectionCommitted);
         // 
         // fieldDefinitionControlPipeStatusOpen
         // 
         this.fieldDefinitionControlPipeStatusOpen.ControlWidthPercent = 0;
         this.fieldDefinitionControlPipeStatusOpen.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusOpen.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusOpen.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusOpen.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusOpen, "fieldDefinitionControlPipeStatusOpen");
         this.fieldDefinitionControlPipeStatusOpen.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusOpen.Name = "fieldDefinitionControlPipeStatusOpen";
         this.fieldDefinitionControlPipeStatusOpen.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusOpen.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusOpen.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusOpen.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusOpen.UnitWidth = 0;
         this.fieldDefinitionControlPipeStatusOpen.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusOpen.UseExtraEditButton2 = false;
         // 
         // labelPipeModelValue
         // 
         resources.ApplyResources(this.labelPipeModelValue, "labelPipeModelValue");
         this.labelPipeModelValue.Name = "labelPipeModelValue";
         // 
         // fieldDefinitionControlPipeStatusClosed
         // 
         this.fieldDefinitionControlPipeStatusClosed.ControlWidthPercent = 0;
         this.fieldDefinitionControlPipeStatusClosed.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusClosed.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusClosed.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusClosed.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusClosed, "fieldDefinitionControlPipeStatusClosed");
         this.fieldDefinitionControlPipeStatusClosed.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusClosed.Name = "fieldDefinitionControlPipeStatusClosed";
         this.fieldDefinitionControlPipeStatusClosed.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusClosed.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusClosed.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusClosed.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusClosed.UnitWidth = 0;
         this.fieldDefinitionControlPipeStatusClosed.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusClosed.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPipeStatusOpenOperator
         // 
         this.fieldDefinitionControlPipeStatusOpenOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusOpenOperator.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusOpenOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusOpenOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusOpenOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusOpenOperator, "fieldDefinitionControlPipeStatusOpenOperator");
         this.fieldDefinitionControlPipeStatusOpenOperator.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusOpenOperator.Name = "fieldDefinitionControlPipeStatusOpenOperator";
         this.fieldDefinitionControlPipeStatusOpenOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusOpenOperator.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusOpenOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusOpenOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusOpenOperator.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusOpenOperator.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusOpenOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPipeStatusClosedOperator
         // 
         this.fieldDefinitionControlPipeStatusClosedOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusClosedOperator.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusClosedOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusClosedOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusClosedOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusClosedOperator, "fieldDefinitionControlPipeStatusClosedOperator");
         this.fieldDefinitionControlPipeStatusClosedOperator.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusClosedOperator.Name = "fieldDefinitionControlPipeStatusClosedOperator";
         this.fieldDefinitionControlPipeStatusClosedOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusClosedOperator.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusClosedOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusClosedOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusClosedOperator.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusClosedOperator.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusClosedOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPipeStatusOpenValue
         // 
         this.fieldDefinitionControlPipeStatusOpenValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusOpenValue.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusOpenValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusOpenValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusOpenValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusOpenValue, "fieldDefinitionControlPipeStatusOpenValue");
         this.fieldDefinitionControlPipeStatusOpenValue.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusOpenValue.Name = "fieldDefinitionControlPipeStatusOpenValue";
         this.fieldDefinitionControlPipeStatusOpenValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusOpenValue.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusOpenValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusOpenValue.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusOpenValue.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusOpenValue.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusOpenValue.UseExtraEditButton2 = false;
         // 
         // labelPipeValue
         // 
         resources.ApplyResources(this.labelPipeValue, "labelPipeValue");
         this.labelPipeValue.Name = "labelPipeValue";
         // 
         // fieldDefinitionControlPipeStatusClosedValue
         // 
         this.fieldDefinitionControlPipeStatusClosedValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusClosedValue.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusClosedValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusClosedValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusClosedValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusClosedValue, "fieldDefinitionControlPipeStatusClosedValue");
         this.fieldDefinitionControlPipeStatusClosedValue.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusClosedValue.Name = "fieldDefinitionControlPipeStatusClosedValue";
         this.fieldDefinitionControlPipeStatusClosedValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusClosedValue.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusClosedValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusClosedValue.UnitsContextMenu = false;
         this.fieldDefinitionControlPipeStatusClosedValue.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusClosedValue.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusClosedValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOffValue
         // 
         this.fieldDefinitionControlPumpStatusOffValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOffValue.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOffValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOffValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOffValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOffValue, "fieldDefinitionControlPumpStatusOffValue");
         this.fieldDefinitionControlPumpStatusOffValue.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOffValue.Name = "fieldDefinitionControlPumpStatusOffValue";
         this.fieldDefinitionControlPumpStatusOffValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOffValue.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOffValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOffValue.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOffValue.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOffValue.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOffValue.UseExtraEditButton2 = false;
         // 
         // labelPumpValue
         // 
         resources.ApplyResources(this.labelPumpValue, "labelPumpValue");
         this.labelPumpValue.Name = "labelPumpValue";
         // 
         // fieldDefinitionControlPumpStatusOnValue
         // 
         this.fieldDefinitionControlPumpStatusOnValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOnValue.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOnValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOnValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOnValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOnValue, "fieldDefinitionControlPumpStatusOnValue");
         this.fieldDefinitionControlPumpStatusOnValue.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOnValue.Name = "fieldDefinitionControlPumpStatusOnValue";
         this.fieldDefinitionControlPumpStatusOnValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOnValue.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOnValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOnValue.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOnValue.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOnValue.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOnValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOffOperator
         // 
         this.fieldDefinitionControlPumpStatusOffOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOffOperator.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOffOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOffOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOffOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOffOperator, "fieldDefinitionControlPumpStatusOffOperator");
         this.fieldDefinitionControlPumpStatusOffOperator.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOffOperator.Name = "fieldDefinitionControlPumpStatusOffOperator";
         this.fieldDefinitionControlPumpStatusOffOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOffOperator.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOffOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOffOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOffOperator.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOffOperator.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOffOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOnOperator
         // 
         this.fieldDefinitionControlPumpStatusOnOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOnOperator.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOnOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOnOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOnOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOnOperator, "fieldDefinitionControlPumpStatusOnOperator");
         this.fieldDefinitionControlPumpStatusOnOperator.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOnOperator.Name = "fieldDefinitionControlPumpStatusOnOperator";
         this.fieldDefinitionControlPumpStatusOnOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOnOperator.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOnOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOnOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOnOperator.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOnOperator.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOnOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOff
         // 
         this.fieldDefinitionControlPumpStatusOff.ControlWidthPercent = 0;
         this.fieldDefinitionControlPumpStatusOff.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOff.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOff.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOff.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOff, "fieldDefinitionControlPumpStatusOff");
         this.fieldDefinitionControlPumpStatusOff.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOff.Name = "fieldDefinitionControlPumpStatusOff";
         this.fieldDefinitionControlPumpStatusOff.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOff.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOff.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOff.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOff.UnitWidth = 0;
         this.fieldDefinitionControlPumpStatusOff.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOff.UseExtraEditButton2 = false;
         // 
         // labelPumpModelValue
         // 
         resources.ApplyResources(this.labelPumpModelValue, "labelPumpModelValue");
         this.labelPumpModelValue.Name = "labelPumpModelValue";
         // 
         // fieldDefinitionControlPumpStatusOn
         // 
         this.fieldDefinitionControlPumpStatusOn.ControlWidthPercent = 0;
         this.fieldDefinitionControlPumpStatusOn.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOn.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOn.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOn.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOn, "fieldDefinitionControlPumpStatusOn");
         this.fieldDefinitionControlPumpStatusOn.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOn.Name = "fieldDefinitionControlPumpStatusOn";
         this.fieldDefinitionControlPumpStatusOn.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOn.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOn.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOn.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpStatusOn.UnitWidth = 0;
         this.fieldDefinitionControlPumpStatusOn.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOn.UseExtraEditButton2 = false;
         // 
         // groupHeaderControlPump
         // 
         resources.ApplyResources(this.groupHeaderControlPump, "groupHeaderControlPump");
         this.groupHeaderControlPump.GroupLabel = "Pump Status";
         this.groupHeaderControlPump.Name = "groupHeaderControlPump";
         this.groupHeaderControlPump.TabStop = false;
         // 
         // fieldDefinitionControlPumpTransformType
         // 
         this.fieldDefinitionControlPumpTransformType.ControlWidthPercent = 70;
         this.fieldDefinitionControlPumpTransformType.FieldDefinition = null;
         this.fieldDefinitionControlPumpTransformType.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpTransformType.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpTransformType.LabelWidthPercent = 30;
         resources.ApplyResources(this.fieldDefinitionControlPumpTransformType, "fieldDefinitionControlPumpTransformType");
         this.fieldDefinitionControlPumpTransformType.ManualSizing = true;
         this.fieldDefinitionControlPumpTransformType.Name = "fieldDefinitionControlPumpTransformType";
         this.fieldDefinitionControlPumpTransformType.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpTransformType.SupportsTooltips = false;
         this.fieldDefinitionControlPumpTransformType.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpTransformType.UnitsContextMenu = false;
         this.fieldDefinitionControlPumpTransformType.UnitWidth = 4;
         this.fieldDefinitionControlPumpTransformType.UseDropdownButton = false;
         this.fieldDefinitionControlPumpTransformType.UseExtraEditButton2 = false;
         this.fieldDefinitionControlPumpTransformType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPumpTransformType_ComboSelectionCommitted);
         // 
         // fieldDefinitionControlValveStatusClosedValue
         // 
         this.fieldDefinitionControlValveStatusClosedValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusClosedValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusClosedValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusClosedValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusClosedValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusClosedValue, "fieldDefinitionControlValveStatusClosedValue");
         this.fieldDefinitionControlValveStatusClosedValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusClosedValue.Name = "fieldDefinitionControlValveStatusClosedValue";
         this.fieldDefinitionControlValveStatusClosedValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusClosedValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusClosedValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusClosedValue.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusClosedValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusClosedValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusClosedValue.UseExtraEditButton2 = false;
         // 
         // labelValveValue
         // 
         resources.ApplyResources(this.labelValveValue, "labelValveValue");
         this.labelValveValue.Name = "labelValveValue";
         // 
         // fieldDefinitionControlValveStatusOpenValue
         // 
         this.fieldDefinitionControlValveStatusOpenValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusOpenValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusOpenValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusOpenValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusOpenValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusOpenValue, "fieldDefinitionControlValveStatusOpenValue");
         this.fieldDefinitionControlValveStatusOpenValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusOpenValue.Name = "fieldDefinitionControlValveStatusOpenValue";
         this.fieldDefinitionControlValveStatusOpenValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusOpenValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusOpenValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusOpenValue.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusOpenValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusOpenValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusOpenValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusClosedOperator
         // 
         this.fieldDefinitionControlValveStatusClosedOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusClosedOperator.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusClosedOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusClosedOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusClosedOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusClosedOperator, "fieldDefinitionControlValveStatusClosedOperator");
         this.fieldDefinitionControlValveStatusClosedOperator.ManualSizing = true;
         this.fieldDefinitionControlValveStatusClosedOperator.Name = "fieldDefinitionControlValveStatusClosedOperator";
         this.fieldDefinitionControlValveStatusClosedOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusClosedOperator.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusClosedOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusClosedOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusClosedOperator.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusClosedOperator.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusClosedOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusOpenOperator
         // 
         this.fieldDefinitionControlValveStatusOpenOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusOpenOperator.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusOpenOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusOpenOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusOpenOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusOpenOperator, "fieldDefinitionControlValveStatusOpenOperator");
         this.fieldDefinitionControlValveStatusOpenOperator.ManualSizing = true;
         this.fieldDefinitionControlValveStatusOpenOperator.Name = "fieldDefinitionControlValveStatusOpenOperator";
         this.fieldDefinitionControlValveStatusOpenOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusOpenOperator.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusOpenOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusOpenOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusOpenOperator.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusOpenOperator.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusOpenOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusClosed
         // 
         this.fieldDefinitionControlValveStatusClosed.ControlWidthPercent = 0;
         this.fieldDefinitionControlValveStatusClosed.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusClosed.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusClosed.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusClosed.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusClosed, "fieldDefinitionControlValveStatusClosed");
         this.fieldDefinitionControlValveStatusClosed.ManualSizing = true;
         this.fieldDefinitionControlValveStatusClosed.Name = "fieldDefinitionControlValveStatusClosed";
         this.fieldDefinitionControlValveStatusClosed.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusClosed.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusClosed.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusClosed.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusClosed.UnitWidth = 0;
         this.fieldDefinitionControlValveStatusClosed.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusClosed.UseExtraEditButton2 = false;
         // 
         // labelValveModelValue
         // 
         resources.ApplyResources(this.labelValveModelValue, "labelValveModelValue");
         this.labelValveModelValue.Name = "labelValveModelValue";
         // 
         // fieldDefinitionControlValveStatusOpen
         // 
         this.fieldDefinitionControlValveStatusOpen.ControlWidthPercent = 0;
         this.fieldDefinitionControlValveStatusOpen.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusOpen.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusOpen.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusOpen.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusOpen, "fieldDefinitionControlValveStatusOpen");
         this.fieldDefinitionControlValveStatusOpen.ManualSizing = true;
         this.fieldDefinitionControlValveStatusOpen.Name = "fieldDefinitionControlValveStatusOpen";
         this.fieldDefinitionControlValveStatusOpen.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusOpen.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusOpen.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusOpen.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusOpen.UnitWidth = 0;
         this.fieldDefinitionControlValveStatusOpen.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusOpen.UseExtraEditButton2 = false;
         // 
         // groupHeaderControlValve
         // 
         resources.ApplyResources(this.groupHeaderControlValve, "groupHeaderControlValve");
         this.groupHeaderControlValve.GroupLabel = "Valve Status";
         this.groupHeaderControlValve.Name = "groupHeaderControlValve";
         this.groupHeaderControlValve.TabStop = false;
         // 
         // fieldDefinitionControlValveTransformType
         // 
         this.fieldDefinitionControlValveTransformType.ControlWidthPercent = 70;
         this.fieldDefinitionControlValveTransformType.FieldDefinition = null;
         this.fieldDefinitionControlValveTransformType.FieldDefinitionName = null;
         this.fieldDefinitionControlValveTransformType.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveTransformType.LabelWidthPercent = 30;
         resources.ApplyResources(this.fieldDefinitionControlValveTransformType, "fieldDefinitionControlValveTransformType");
         this.fieldDefinitionControlValveTransformType.ManualSizing = true;
         this.fieldDefinitionControlValveTransformType.Name = "fieldDefinitionControlValveTransformType";
         this.fieldDefinitionControlValveTransformType.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveTransformType.SupportsTooltips = false;
         this.fieldDefinitionControlValveTransformType.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveTransformType.UnitsContextMenu = false;
         this.fieldDefinitionControlValveTransformType.UnitWidth = 4;
         this.fieldDefinitionControlValveTransformType.UseDropdownButton = false;
         this.fieldDefinitionControlValveTransformType.UseExtraEditButton2 = false;
         this.fieldDefinitionControlValveTransformType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlValveTransformType_ComboSelectionCommitted);
         // 
         // fieldDefinitionControlValveStatusInactiveValue
         // 
         this.fieldDefinitionControlValveStatusInactiveValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusInactiveValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusInactiveValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusInactiveValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusInactiveValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusInactiveValue, "fieldDefinitionControlValveStatusInactiveValue");
         this.fieldDefinitionControlValveStatusInactiveValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusInactiveValue.Name = "fieldDefinitionControlValveStatusInactiveValue";
         this.fieldDefinitionControlValveStatusInactiveValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusInactiveValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusInactiveValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusInactiveValue.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusInactiveValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusInactiveValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusInactiveValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusInactiveOperator
         // 
         this.fieldDefinitionControlValveStatusInactiveOperator.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusInactiveOperator.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusInactiveOperator.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusInactiveOperator.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusInactiveOperator.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusInactiveOperator, "fieldDefinitionControlValveStatusInactiveOperator");
         this.fieldDefinitionControlValveStatusInactiveOperator.ManualSizing = true;
         this.fieldDefinitionControlValveStatusInactiveOperator.Name = "fieldDefinitionControlValveStatusInactiveOperator";
         this.fieldDefinitionControlValveStatusInactiveOperator.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusInactiveOperator.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusInactiveOperator.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusInactiveOperator.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusInactiveOperator.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusInactiveOperator.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusInactiveOperator.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusInactive
         // 
         this.fieldDefinitionControlValveStatusInactive.ControlWidthPercent = 0;
         this.fieldDefinitionControlValveStatusInactive.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusInactive.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusInactive.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusInactive.LabelWidthPercent = 100;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusInactive, "fieldDefinitionControlValveStatusInactive");
         this.fieldDefinitionControlValveStatusInactive.ManualSizing = true;
         this.fieldDefinitionControlValveStatusInactive.Name = "fieldDefinitionControlValveStatusInactive";
         this.fieldDefinitionControlValveStatusInactive.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusInactive.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusInactive.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusInactive.UnitsContextMenu = false;
         this.fieldDefinitionControlValveStatusInactive.UnitWidth = 0;
         this.fieldDefinitionControlValveStatusInactive.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusInactive.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPipeStatusClosedThresholdValue
         // 
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusClosedThresholdValue, "fieldDefinitionControlPipeStatusClosedThresholdValue");
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.Name = "fieldDefinitionControlPipeStatusClosedThresholdValue";
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusClosedThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPipeStatusOpenThresholdValue
         // 
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPipeStatusOpenThresholdValue, "fieldDefinitionControlPipeStatusOpenThresholdValue");
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.Name = "fieldDefinitionControlPipeStatusOpenThresholdValue";
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlPipeStatusOpenThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOffThresholdValue
         // 
         this.fieldDefinitionControlPumpStatusOffThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOffThresholdValue, "fieldDefinitionControlPumpStatusOffThresholdValue");
         this.fieldDefinitionControlPumpStatusOffThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.Name = "fieldDefinitionControlPumpStatusOffThresholdValue";
         this.fieldDefinitionControlPumpStatusOffThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOffThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlPumpStatusOnThresholdValue
         // 
         this.fieldDefinitionControlPumpStatusOnThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlPumpStatusOnThresholdValue, "fieldDefinitionControlPumpStatusOnThresholdValue");
         this.fieldDefinitionControlPumpStatusOnThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.Name = "fieldDefinitionControlPumpStatusOnThresholdValue";
         this.fieldDefinitionControlPumpStatusOnThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlPumpStatusOnThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusInactiveThresholdValue
         // 
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusInactiveThresholdValue, "fieldDefinitionControlValveStatusInactiveThresholdValue");
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.Name = "fieldDefinitionControlValveStatusInactiveThresholdValue";
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusInactiveThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusClosedThresholdValue
         // 
         this.fieldDefinitionControlValveStatusClosedThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusClosedThresholdValue, "fieldDefinitionControlValveStatusClosedThresholdValue");
         this.fieldDefinitionControlValveStatusClosedThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.Name = "fieldDefinitionControlValveStatusClosedThresholdValue";
         this.fieldDefinitionControlValveStatusClosedThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusClosedThresholdValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlValveStatusOpenThresholdValue
         // 
         this.fieldDefinitionControlValveStatusOpenThresholdValue.ControlWidthPercent = 100;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.FieldDefinition = null;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.FieldDefinitionName = null;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.LabelWidthPercent = 0;
         resources.ApplyResources(this.fieldDefinitionControlValveStatusOpenThresholdValue, "fieldDefinitionControlValveStatusOpenThresholdValue");
         this.fieldDefinitionControlValveStatusOpenThresholdValue.ManualSizing = true;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.Name = "fieldDefinitionControlValveStatusOpenThresholdValue";
         this.fieldDefinitionControlValveStatusOpenThresholdValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.SupportsTooltips = false;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.UnitWidth = 4;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.UseDropdownButton = false;
         this.fieldDefinitionControlValveStatusOpenThresholdValue.UseExtraEditButton2 = false;
         // 
         // labelAnyOtherValuePipeStatusOpen
         // 
         resources.ApplyResources(this.labelAnyOtherValuePipeStatusOpen, "labelAnyOtherValuePipeStatusOpen");
         this.labelAnyOtherValuePipeStatusOpen.Name = "labelAnyOtherValuePipeStatusOpen";
         // 
         // labelAnyOtherValuePipeStatusClosed
         // 
         resources.ApplyResources(this.labelAnyOtherValuePipeStatusClosed, "labelAnyOtherValuePipeStatusClosed");
         this.labelAnyOtherValuePipeStatusClosed.Name = "labelAnyOtherValuePipeStatusClosed";
         // 
         // labelAnyOtherValuePumpStatusOn
         // 
         resources.ApplyResources(this.labelAnyOtherValuePumpStatusOn, "labelAnyOtherValuePumpStatusOn");
         this.labelAnyOtherValuePumpStatusOn.Name = "labelAnyOtherValuePumpStatusOn";
         // 
         // labelAnyOtherValuePumpStatusOff
         // 
         resources.ApplyResources(this.labelAnyOtherValuePumpStatusOff, "labelAnyOtherValuePumpStatusOff");
         this.labelAnyOtherValuePumpStatusOff.Name = "labelAnyOtherValuePumpStatusOff";
         // 
         // labelAnyOtherValueValveStatusActive
         // 
         resources.ApplyResources(this.labelAnyOtherValueValveStatusActive, "labelAnyOtherValueValveStatusActive");
         this.labelAnyOtherValueValveStatusActive.Name = "labelAnyOtherValueValveStatusActive";
         // 
         // labelAnyOtherValueValveStatusClosed
         // 
         resources.ApplyResources(this.labelAnyOtherValueValveStatusClosed, "labelAnyOtherValueValveStatusClosed");
         this.labelAnyOtherValueValveStatusClosed.Name = "labelAnyOtherValueValveStatusClosed";
         // 
         // labelAnyOtherValueValveStatusInactive
         // 
         resources.ApplyResources(this.labelAnyOtherValueValveStatusInactive, "labelAnyOtherValueValveStatusInactive");
         this.labelAnyOtherValueValveStatusInactive.Name = "labelAnyOtherValueValveStatusInactive";
         // 
         // DataSourceTransformUserControl
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.Controls.Add(this.labelAnyOtherValueValveStatusInactive);
         this.Controls.Add(this.labelAnyOtherValueValveStatusClosed);
         this.Controls.Add(this.labelAnyOtherValueValveStatusActive);
         this.Controls.Add(this.labelAnyOtherValuePumpStatusOff);
         this.Controls.Add(this.labelAnyOtherValuePumpStatusOn);
         this.Controls.Add(this.labelAnyOtherValuePipeStatusClosed);
         this.Controls.Add(this.labelAnyOtherValuePipeStatusOpen);
         this.Controls.Add(this.fieldDefinitionControlPipeTransformType);
         this.Controls.Add(this.fieldDefinitionControlValveTransformType);
         this.Controls.Add(this.fieldDefinitionControlValveStatusInactiveOperator);
         this.Controls.Add(this.fieldDefinitionControlValveStatusInactive);
         this.Controls.Add(this.labelValveValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusClosedOperator);
         this.Controls.Add(this.fieldDefinitionControlValveStatusOpenOperator);
         this.Controls.Add(this.fieldDefinitionControlValveStatusClosed);
         this.Controls.Add(this.labelValveModelValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusOpen);
         this.Controls.Add(this.groupHeaderControlValve);
         this.Controls.Add(this.labelPumpValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOffOperator);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOnOperator);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOff);
         this.Controls.Add(this.labelPumpModelValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOn);
         this.Controls.Add(this.fieldDefinitionControlPumpTransformType);
         this.Controls.Add(this.labelPipeValue);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusClosedOperator);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusOpenOperator);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusClosed);
         this.Controls.Add(this.labelPipeModelValue);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusOpen);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusClosedThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusOpenThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOnThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusInactiveThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusClosedThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusOpenThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusClosedValue);
         this.Controls.Add(this.fieldDefinitionControlPipeStatusOpenValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOnValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOffThresholdValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusOpenValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusClosedValue);
         this.Controls.Add(this.fieldDefinitionControlValveStatusInactiveValue);
         this.Controls.Add(this.fieldDefinitionControlPumpStatusOffValue);
         this.Controls.Add(this.groupHeaderControlPipe);
         this.Controls.Add(this.groupHeaderControlPump);
         this.Name = "DataSourceTransformUserControl";
         resources.ApplyResources(this, "$this");
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderControlPipe;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeTransformType;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusOpen;
      private System.Windows.Forms.Label labelPipeModelValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusClosed;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusOpenOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusClosedOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusOpenValue;
      private System.Windows.Forms.Label labelPipeValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusClosedValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOffValue;
      private System.Windows.Forms.Label labelPumpValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOnValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOffOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOnOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOff;
      private System.Windows.Forms.Label labelPumpModelValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOn;
      private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderControlPump;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpTransformType;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusClosedValue;
      private System.Windows.Forms.Label labelValveValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusOpenValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusClosedOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusOpenOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusClosed;
      private System.Windows.Forms.Label labelValveModelValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusOpen;
      private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderControlValve;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveTransformType;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusInactiveValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusInactiveOperator;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusInactive;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusClosedThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeStatusOpenThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOffThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpStatusOnThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusInactiveThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusClosedThresholdValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlValveStatusOpenThresholdValue;
      private System.Windows.Forms.Label labelAnyOtherValuePipeStatusOpen;
      private System.Windows.Forms.Label labelAnyOtherValuePipeStatusClosed;
      private System.Windows.Forms.Label labelAnyOtherValuePumpStatusOn;
      private System.Windows.Forms.Label labelAnyOtherValuePumpStatusOff;
      private System.Windows.Forms.Label labelAnyOtherValueValveStatusActive;
      private System.Windows.Forms.Label labelAnyOtherValueValveStatusClosed;
      private System.Windows.Forms.Label labelAnyOtherValueValveStatusInactive;
   }
}
