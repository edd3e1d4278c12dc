/*
 * Previews the real-time state of one signal: its label, timestamp, value and raw value. A quality
 * field is also shown when the model reports it available. Each field is shown through a field
 * definition control bound by name to the model. The model's PositionChanged event and every
 * refresh go through RefreshBoundControls(bool), which sets the quality field's visibility, runs
 * the base refresh and then refreshes each field control. A forced refresh turns the model's
 * auto-refresh on for the length of that refresh and then restores the earlier setting, and the
 * auto-refresh checkbox passes its state to the model through SetAutoRefresh.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Adapting;

using Syrofen.SCADA.Forms.Application.Signals;

using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.UserControls.Signals
{
   public class RealTimeSignalPreviewUserControl : PreviewUserControlBase
   {
      #region Constructors

      public RealTimeSignalPreviewUserControl()
      {
         InitializeComponent();
      }

      #endregion

      #region Method overrides/implements from SyrofenUserControl or BindableSyrofenUserControl

      public override void ResetUI()
      {
         fieldDefinitionControlQuality.Visible = RealTimeSignalPreviewUserControlModel.IsQualityFieldAvailable();
      }

      /// <summary>
      /// With overrideRefresh true, the current AutoRefresh value is saved and auto-refresh is
      /// forced on through both the property and SetAutoRefresh. The controls are then refreshed
      /// and the saved value is written back the same two ways. For example, if auto-refresh was
      /// off, it is on only during this refresh and off again afterwards. With false, the flag is
      /// left untouched.
      /// </summary>
      public override void RefreshDataView(bool overrideRefresh)
      {
         bool liAutoRefresh = RealTimeSignalPreviewUserControlModel.AutoRefresh;
         if(overrideRefresh)
         {
            RealTimeSignalPreviewUserControlModel.AutoRefresh = true;
            RealTimeSignalPreviewUserControlModel.SetAutoRefresh(true);
         }

         RefreshBoundControls(overrideRefresh);

         if(overrideRefresh)
         {
            RealTimeSignalPreviewUserControlModel.AutoRefresh = liAutoRefresh;
            RealTimeSignalPreviewUserControlModel.SetAutoRefresh(liAutoRefresh);
         }
      }

      protected override void InitializeBindings()
      {
         base.InitializeBindings();

         // Field definitions are looked up by these exact names, and the quality control is hidden
         // at once when the model reports no quality field.
         fieldDefinitionControlSignalLabel.FieldDefinition = RealTimeSignalPreviewUserControlModel.FieldDefinitionNamed("ScadaSignal_SignalLabel");
         fieldDefinitionControlDateTime.FieldDefinition = RealTimeSignalPreviewUserControlModel.FieldDefinitionNamed("SignalRealTimeDateTimeField");
         fieldDefinitionControlRealTimeValue.FieldDefinition = RealTimeSignalPreviewUserControlModel.FieldDefinitionNamed("SignalRealTimeValueField");
         fieldDefinitionControlRealTimeRawValue.FieldDefinition = RealTimeSignalPreviewUserControlModel.FieldDefinitionNamed("SignalRealTimeRawValueField");
         fieldDefinitionControlQuality.FieldDefinition = RealTimeSignalPreviewUserControlModel.FieldDefinitionNamed("SignalRealTimeQualityField");
         fieldDefinitionControlQuality.Visible = RealTimeSignalPreviewUserControlModel.IsQualityFieldAvailable();
      }

      protected override void InitializeEvents()
      {
         // Every position change in the model redraws the bound controls. DisposeEvents removes
         // the same handler, which works with a new delegate because delegates for the same target
         // and method compare equal.
         RealTimeSignalPreviewUserControlModel.PositionChanged += new PositionChangeHandler(RealTimeSignalPreviewUserControlModel_PositionChanged);
      }

      protected override void DisposeEvents()
      {
         RealTimeSignalPreviewUserControlModel.PositionChanged -= new PositionChangeHandler(RealTimeSignalPreviewUserControlModel_PositionChanged);
      }

      /// <summary>
      /// Quality visibility is set before refreshing, so for a signal without quality the control
      /// is neither shown nor refreshed.
      /// </summary>
      protected void RefreshBoundControls(bool overrideRefresh)
      {
         fieldDefinitionControlQuality.Visible = RealTimeSignalPreviewUserControlModel.IsQualityFieldAvailable();
         base.RefreshBoundControls();
         fieldDefinitionControlSignalLabel.RefreshControls();
         fieldDefinitionControlRealTimeValue.RefreshControls();
         fieldDefinitionControlRealTimeRawValue.RefreshControls();
         fieldDefinitionControlDateTime.RefreshControls();

         if(RealTimeSignalPreviewUserControlModel.IsQualityFieldAvailable())
         {
            fieldDefinitionControlQuality.RefreshControls();
         }
      }

      protected override void InitializeText()
      {
         this.groupBoxPreview.Text = Syrofen.Support.Support.TextManager.Current["RealTimeSignalPreview"];
      }

      /// <summary>
      /// Passes false, so framework-driven refreshes and position changes take the same path as a
      /// refresh that is not forced.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         RefreshBoundControls(false);
      }

      #endregion

      #region Properties

      private RealTimeSignalPreviewUserControlModel RealTimeSignalPreviewUserControlModel
      {
         get
         {
            return UserControlModel as RealTimeSignalPreviewUserControlModel;
         }
      }

      #endregion

      #region Event Handlers
      void RealTimeSignalPreviewUserControlModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
      {
         RefreshBoundControls();
      }

      /// <summary>
      /// After the base handler runs, the model's current AutoRefresh value is applied through
      /// SetAutoRefresh.
      /// </summary>
      protected override void checkBoxAutoRefresh_CheckedChanged(object sender, EventArgs e)
      {
         base.checkBoxAutoRefresh_CheckedChanged(sender, e);

         RealTimeSignalPreviewUserControlModel.SetAutoRefresh(RealTimeSignalPreviewUserControlModel.AutoRefresh);
      }

      #endregion

      #region Windows Form Designer generated code

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if(disposing)
         {
            if(components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// Each field control is moved to child index 0 in turn, so the one set last, the raw value
      /// control, ends up front-most in the group box. All five controls split their width 45 to 55
      /// between label and input.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealTimeSignalPreviewUserControl));
         this.fieldDefinitionControlSignalLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlDateTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlRealTimeValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlQuality = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlRealTimeRawValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxPreview.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBoxPreview
         // 
         this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlRealTimeRawValue);
         this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlQuality);
         this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlRealTimeValue);
         this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlDateTime);
         this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlSignalLabel);
         resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
         this.groupBoxPreview.Controls.SetChildIndex(this.checkBoxAutoRefresh, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.buttonPreview, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlSignalLabel, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlDateTime, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlRealTimeValue, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlQuality, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlRealTimeRawValue, 0);
         // 
         // fieldDefinitionControlSignalLabel
         // 
         this.fieldDefinitionControlSignalLabel.ControlWidthPercent = 55;
         this.fieldDefinitionControlSignalLabel.FieldDefinition = null;
         this.fieldDefinitionControlSignalLabel.FieldDefinitionName = null;
         this.fieldDefinitionControlSignalLabel.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlSignalLabel.LabelWidthPercent = 45;
         resources.ApplyResources(this.fieldDefinitionControlSignalLabel, "fieldDefinitionControlSignalLabel");
         this.fieldDefinitionControlSignalLabel.ManualSizing = true;
         this.fieldDefinitionControlSignalLabel.Name = "fieldDefinitionControlSignalLabel";
         this.fieldDefinitionControlSignalLabel.ReadOnlyDelegate = null;
         this.fieldDefinitionControlSignalLabel.SupportsTooltips = false;
         this.fieldDefinitionControlSignalLabel.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlSignalLabel.UnitWidth = 0;
         this.fieldDefinitionControlSignalLabel.UseDropdownButton = false;
         this.fieldDefinitionControlSignalLabel.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlDateTime
         // 
         this.fieldDefinitionControlDateTime.ControlWidthPercent = 55;
         this.fieldDefinitionControlDateTime.FieldDefinition = null;
         this.fieldDefinitionControlDateTime.FieldDefinitionName = null;
         this.fieldDefinitionControlDateTime.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlDateTime.LabelWidthPercent = 45;
         resources.ApplyResources(this.fieldDefinitionControlDateTime, "fieldDefinitionControlDateTime");
         this.fieldDefinitionControlDateTime.ManualSizing = true;
         this.fieldDefinitionControlDateTime.Name = "fieldDefinitionControlDateTime";
         this.fieldDefinitionControlDateTime.ReadOnlyDelegate = null;
         this.fieldDefinitionControlDateTime.SupportsTooltips = false;
         this.fieldDefinitionControlDateTime.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlDateTime.UnitWidth = 0;
         this.fieldDefinitionControlDateTime.UseDropdownButton = false;
         this.fieldDefinitionControlDateTime.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlRealTimeValue
         // 
         this.fieldDefinitionControlRealTimeValue.ControlWidthPercent = 55;
         this.fieldDefinitionControlRealTimeValue.FieldDefinition = null;
         this.fieldDefinitionControlRealTimeValue.FieldDefinitionName = null;
         this.fieldDefinitionControlRealTimeValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlRealTimeValue.LabelWidthPercent = 45;
         resources.ApplyResources(this.fieldDefinitionControlRealTimeValue, "fieldDefinitionControlRealTimeValue");
         this.fieldDefinitionControlRealTimeValue.ManualSizing = true;
         this.fieldDefinitionControlRealTimeValue.Name = "fieldDefinitionControlRealTimeValue";
         this.fieldDefinitionControlRealTimeValue.ReadOnlyDelegate = null;
         this.fieldDefinitionControlRealTimeValue.SupportsTooltips = false;
         this.fieldDefinitionControlRealTimeValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlRealTimeValue.UnitWidth = 0;
         this.fieldDefinitionControlRealTimeValue.UseDropdownButton = false;
         this.fieldDefinitionControlRealTimeValue.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlQuality
         // 
         this.fieldDefinitionControlQuality.ControlWidthPercent = 55;
         this.fieldDefinitionControlQuality.FieldDefinition = null;
         this.fieldDefinitionControlQuality.FieldDefinitionName = null;
         this.fieldDefinitionControlQuality.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlQuality.LabelWidthPercent = 45;
         resources.ApplyResources(this.fieldDefinitionControlQuality, "fieldDefinitionControlQuality");
         this.fieldDefinitionControlQuality.ManualSizing = true;
         this.fieldDefinitionControlQuality.Name = "fieldDefinitionControlQuality";
         this.fieldDefinitionControlQuality.ReadOnlyDelegate = null;
         this.fieldDefinitionControlQuality.SupportsTooltips = false;
         this.fieldDefinitionControlQuality.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlQuality.UnitWidth = 0;
         this.fieldDefinitionControlQuality.UseDropdownButton = false;
         this.fieldDefinitionControlQuality.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlRealTimeRawValue
         // 
         this.fieldDefinitionControlRealTimeRawValue.ControlWidthPercent = 55;
         this.fieldDefinitionControlRealTimeRawValue.FieldDefinition = null;
         this.fieldDefinitionControlRealTimeRawValue.FieldDefinitionName = null;
         this.fieldDefinitionControlRealTimeRawValue.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlRealTimeRawValue.LabelWidthPercent = 45;
         resources.ApplyResources(this.fieldDefinitionControlRealTimeRawValue, "fieldDefinitionControlRealTimeRawValue");
         this.fieldDefinitionControlRealTimeRawValue.ManualSizing = true;
         this.fieldDefinitionControlRealTimeRawValue.Name = "fieldDefinitionControlRealTimeRawValue";
         this.fieldDefinitionControlRealTimeRawValue.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRealTimeRawValue, ((bool)(resources.GetObject("fieldDefinitionControlRealTimeRawValue.ShowHelp"))));
         this.fieldDefinitionControlRealTimeRawValue.SupportsTooltips = false;
         this.fieldDefinitionControlRealTimeRawValue.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlRealTimeRawValue.UnitWidth = 0;
         this.fieldDefinitionControlRealTimeRawValue.UseDropdownButton = false;
         this.fieldDefinitionControlRealTimeRawValue.UseExtraEditButton2 = false;
         // 
         // RealTimeSignalPreviewUserControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "RealTimeSignalPreviewUserControl";
         this.groupBoxPreview.ResumeLayout(false);
         this.groupBoxPreview.PerformLayout();
         this.ResumeLayout(false);
      }

      private System.ComponentModel.IContainer components;

      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRealTimeValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRealTimeRawValue;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDateTime;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSignalLabel;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlQuality;
      #endregion
   }
}
