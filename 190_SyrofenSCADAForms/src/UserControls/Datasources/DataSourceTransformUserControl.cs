/*
 * Lets a user edit how raw signal values are turned into pipe, pump and valve status values, with
 * one group of editors per equipment kind. InitializeBindings connects each designer-built
 * FieldDefinitionControl to a named field of the editor model reached through
 * DataSourceTransformUserControlModel, and only binds the valve fields when that model reports
 * valve support. Each group has a transform type combo whose value decides, in
 * RefreshPipeTransformType, RefreshPumpTransformType and RefreshValveTransformType, which inputs
 * are shown, enabled and raised to the front. Combo commits and the editor model's ItemsChanged
 * and FormatChanged events all end in RefreshBoundControls, which re-reads every bound field and
 * then reapplies those three layout rules.
 */
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Application.Datasources;

namespace Syrofen.SCADA.Forms.UserControls.Datasources
{
   public partial class DataSourceTransformUserControl : SyrofenUserControl
   {
      /// <summary>
      /// Builds the designer layout only; the controls have no FieldDefinition yet, and any method
      /// that reads FieldDefinition.Value or ReadOnly needs InitializeBindings to have run first.
      /// </summary>
      public DataSourceTransformUserControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Public entry point for a full refresh; it does the same work as a model event, so the same
      /// visibility gate in RefreshBoundControls applies.
      /// </summary>
      public override void RefreshUserControl()
      {
         RefreshBoundControls();
      }

      /// <summary>
      /// Binds each editor to the model field with the given name, then applies the type-dependent
      /// layout once so the initial state matches the stored transform types. The pipe and pump
      /// fields are always bound, so DataSourceTransformerEditorModel must be non-null here even
      /// though InitializeEvents checks it for null.
      /// </summary>
      protected override void InitializeBindings()
      {
         // Pipe group: the transform type, then for the open and closed states the status field,
         // its operator, its substitute value and its threshold value, in that order.
         fieldDefinitionControlPipeTransformType.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeTransformType");
         fieldDefinitionControlPipeStatusOpen.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeStatusOpen");
         fieldDefinitionControlPipeStatusOpenOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeOpenOperator");
         fieldDefinitionControlPipeStatusOpenValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeOpenValue");
         fieldDefinitionControlPipeStatusOpenThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeOpenThresholdValue");
         // The closed-state names follow the pattern PipeClosedOperator and PipeClosedValue,
         // without the word Status that the pump names carry; the strings must match the model's
         // field names exactly.
         fieldDefinitionControlPipeStatusClosed.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeStatusClosed");
         fieldDefinitionControlPipeStatusClosedOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeClosedOperator");
         fieldDefinitionControlPipeStatusClosedValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeClosedValue");
         fieldDefinitionControlPipeStatusClosedThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PipeClosedThresholdValue");

         // Pump group, bound the same way as the pipe group but with field names that keep the
         // Status prefix, such as PumpStatusOnOperator.
         fieldDefinitionControlPumpTransformType.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpTransformType");
         fieldDefinitionControlPumpStatusOn.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOn");
         fieldDefinitionControlPumpStatusOnOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOnOperator");
         fieldDefinitionControlPumpStatusOnValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOnValue");
         fieldDefinitionControlPumpStatusOnThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOnThresholdValue");
         fieldDefinitionControlPumpStatusOff.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOff");
         fieldDefinitionControlPumpStatusOffOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOffOperator");
         fieldDefinitionControlPumpStatusOffValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOffValue");
         fieldDefinitionControlPumpStatusOffThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("PumpStatusOffThresholdValue");

         // Valve fields stay unbound when the model lacks valve support; RefreshValveTransformType
         // tests the same flag first, so it never reads the FieldDefinition of these unbound valve
         // controls.
         if (DataSourceTransformUserControlModel.SupportsValveStatus)
         {
            fieldDefinitionControlValveTransformType.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveTransformType");
            // The controls named Open are bound to the model's Active fields, and
            // labelAnyOtherValueValveStatusActive belongs to this same row, so renaming either
            // side must keep this pairing.
            fieldDefinitionControlValveStatusOpen.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusActive");
            fieldDefinitionControlValveStatusOpenOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusActiveOperator");
            fieldDefinitionControlValveStatusOpenValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusActiveValue");
            fieldDefinitionControlValveStatusOpenThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusActiveThresholdValue");
            fieldDefinitionControlValveStatusClosed.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusClosed");
            fieldDefinitionControlValveStatusClosedOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusClosedOperator");
            fieldDefinitionControlValveStatusClosedValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusClosedValue");
            fieldDefinitionControlValveStatusClosedThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusClosedThresholdValue");
            // The valve group has a third, inactive state with its own operator, value and
            // threshold, which the pipe and pump groups do not have.
            fieldDefinitionControlValveStatusInactive.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusInactive");
            fieldDefinitionControlValveStatusInactiveOperator.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusInactiveOperator");
            fieldDefinitionControlValveStatusInactiveValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusInactiveValue");
            fieldDefinitionControlValveStatusInactiveThresholdValue.FieldDefinition = DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.BindingFieldDefinitionNamed("ValveStatusInactiveThresholdValue");
         }
         // Run after every binding above, because each of these methods reads
         // FieldDefinition.Value and FieldDefinition.ReadOnly from the bound fields.
         RefreshPipeTransformType();
         RefreshPumpTransformType();
         RefreshValveTransformType();
      }

      /// <summary>
      /// Subscribes to the editor model so that changes made elsewhere in the model are shown here;
      /// the null check lets a model without a transformer editor be attached without throwing.
      /// </summary>
      protected override void InitializeEvents()
      {
         if (DataSourceTransformUserControlModel.DataSourceTransformerEditorModel != null)
         {
            // Both events only trigger RefreshBoundControls, so a change in the list of items or
            // in the number format redraws every field in all three groups.
            DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.ItemsChanged += new ItemsChangedEventHandler(DataSourceTransformerEditorModel_ItemsChanged);
            DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(DataSourceTransformerEditorModel_FormatChanged);
         }
      }

      /// <summary>
      /// Mirrors InitializeEvents so the model, which can outlive this control, keeps no reference
      /// to it. Removal with a new delegate instance works because delegates compare equal when
      /// target and method match.
      /// </summary>
      protected override void DisposeEvents()
      {
         if (DataSourceTransformUserControlModel.DataSourceTransformerEditorModel != null)
         {
            // The same null check as in InitializeEvents; if the editor model is replaced between
            // the two calls, the handlers on the old model are not removed here.
            DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.ItemsChanged -= new ItemsChangedEventHandler(DataSourceTransformerEditorModel_ItemsChanged);
            DataSourceTransformUserControlModel.DataSourceTransformerEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(DataSourceTransformerEditorModel_FormatChanged);
         }
      }

      /// <summary>
      /// Replaces the designer's fixed texts with localized ones from TextManager.Current,
      /// including the header labels set in InitializeComponent.
      /// </summary>
      protected override void InitializeText()
      {
         // Group headers are looked up by their control Name, so renaming a header control also
         // changes the text key it needs.
         groupHeaderControlPipe.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderControlPipe.Name];
         groupHeaderControlPump.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderControlPump.Name];
         groupHeaderControlValve.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderControlValve.Name];
         // Each of the three groups reuses the same two keys for its model value and raw signal
         // value column captions.
         labelPipeModelValue.Text = Syrofen.Support.Support.TextManager.Current["ModelValueLabel"];
         labelPipeValue.Text = Syrofen.Support.Support.TextManager.Current["RawSignalValueLabel"];
         labelPumpModelValue.Text = Syrofen.Support.Support.TextManager.Current["ModelValueLabel"];
         labelPumpValue.Text = Syrofen.Support.Support.TextManager.Current["RawSignalValueLabel"];
         labelValveModelValue.Text = Syrofen.Support.Support.TextManager.Current["ModelValueLabel"];
         labelValveValue.Text = Syrofen.Support.Support.TextManager.Current["RawSignalValueLabel"];
         // All seven "any other value" labels share one text key; which of them are shown is
         // decided by the transform type methods, not here.
         labelAnyOtherValuePipeStatusClosed.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValuePipeStatusOpen.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValuePumpStatusOff.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValuePumpStatusOn.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValueValveStatusActive.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValueValveStatusClosed.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
         labelAnyOtherValueValveStatusInactive.Text = Syrofen.Support.Support.TextManager.Current["AnyOtherValueLabel"];
      }

      /// <summary>
      /// No visual setup beyond what the designer resources already apply.
      /// </summary>
      protected override void InitializeVisually()
      {
      }
      /// <summary>
      /// Pushes the current model values into every editor, then reapplies the type rules, because
      /// a changed transform type or read-only flag can change which inputs should be visible.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         // Control.Visible in Windows Forms is only true when this control and all its parents are
         // shown, so while the user control is hidden the whole refresh is skipped and happens on
         // a later call instead.
         if (fieldDefinitionControlPipeTransformType.Visible)
         {
            fieldDefinitionControlPipeTransformType.RefreshControls();
            fieldDefinitionControlPipeStatusOpen.RefreshControls();
            fieldDefinitionControlPipeStatusOpenOperator.RefreshControls();
            fieldDefinitionControlPipeStatusOpenValue.RefreshControls();
            fieldDefinitionControlPipeStatusOpenThresholdValue.RefreshControls();
            fieldDefinitionControlPipeStatusClosed.RefreshControls();
            fieldDefinitionControlPipeStatusClosedOperator.RefreshControls();
            fieldDefinitionControlPipeStatusClosedValue.RefreshControls();
            fieldDefinitionControlPipeStatusClosedThresholdValue.RefreshControls();
            // Called after the field refreshes so the layout rules see the values just loaded; the
            // pump and valve groups below repeat the same pattern.
            RefreshPipeTransformType();

            fieldDefinitionControlPumpTransformType.RefreshControls();
            fieldDefinitionControlPumpStatusOn.RefreshControls();
            fieldDefinitionControlPumpStatusOnOperator.RefreshControls();
            fieldDefinitionControlPumpStatusOnValue.RefreshControls();
            fieldDefinitionControlPumpStatusOnThresholdValue.RefreshControls();
            fieldDefinitionControlPumpStatusOff.RefreshControls();
            fieldDefinitionControlPumpStatusOffOperator.RefreshControls();
            fieldDefinitionControlPumpStatusOffValue.RefreshControls();
            fieldDefinitionControlPumpStatusOffThresholdValue.RefreshControls();
            RefreshPumpTransformType();

            // These valve controls are refreshed whether or not SupportsValveStatus bound them;
            // RefreshValveTransformType after them is what hides the group when valves are not
            // supported.
            fieldDefinitionControlValveTransformType.RefreshControls();
            fieldDefinitionControlValveStatusOpen.RefreshControls();
            fieldDefinitionControlValveStatusOpenOperator.RefreshControls();
            fieldDefinitionControlValveStatusOpenValue.RefreshControls();
            fieldDefinitionControlValveStatusOpenThresholdValue.RefreshControls();
            fieldDefinitionControlValveStatusClosed.RefreshControls();
            fieldDefinitionControlValveStatusClosedOperator.RefreshControls();
            fieldDefinitionControlValveStatusClosedValue.RefreshControls();
            fieldDefinitionControlValveStatusClosedThresholdValue.RefreshControls();
            fieldDefinitionControlValveStatusInactive.RefreshControls();
            fieldDefinitionControlValveStatusInactiveOperator.RefreshControls();
            fieldDefinitionControlValveStatusInactiveValue.RefreshControls();
            fieldDefinitionControlValveStatusInactiveThresholdValue.RefreshControls();
            RefreshValveTransformType();
         }
      }

      /// <summary>
      /// Chooses which pipe inputs apply: threshold inputs for ThresholdTransform, substitute value
      /// inputs for SubstituteTransform, and none for any other type. The threshold and value
      /// inputs for a state are alternatives, so exactly one of the pair is shown in the first two
      /// cases.
      /// </summary>
      private void RefreshPipeTransformType()
      {
         // Unboxes the field's stored value as TransformType; a value of any other boxed type
         // throws InvalidCastException, and an unlisted enum value falls to the default branch.
         switch ((TransformType)fieldDefinitionControlPipeTransformType.FieldDefinition.Value)
         {
            // Digital Discrete Threshold
            case TransformType.ThresholdTransform:
               // Operators stay editable in both transform modes; only the default case disables
               // them.
               fieldDefinitionControlPipeStatusOpenOperator.Enabled = true;
               fieldDefinitionControlPipeStatusClosedOperator.Enabled = true;
               // An input is enabled and shown only when its field is writable. Example: if
               // PipeOpenThresholdValue is read-only, its editor is hidden and disabled and the
               // any-other-value label below takes its place.
               fieldDefinitionControlPipeStatusOpenThresholdValue.Enabled = !fieldDefinitionControlPipeStatusOpenThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusClosedThresholdValue.Enabled = !fieldDefinitionControlPipeStatusClosedThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusOpenThresholdValue.Visible = !fieldDefinitionControlPipeStatusOpenThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusClosedThresholdValue.Visible = !fieldDefinitionControlPipeStatusClosedThresholdValue.FieldDefinition.ReadOnly;
               // Hides the other alternative of each pair so that only the threshold editors
               // remain in this mode.
               fieldDefinitionControlPipeStatusOpenValue.Visible = false;
               fieldDefinitionControlPipeStatusClosedValue.Visible = false;
               // Raises the shown editors in the z-order so they are drawn above any sibling
               // controls that overlap them.
               fieldDefinitionControlPipeStatusOpenThresholdValue.BringToFront();
               fieldDefinitionControlPipeStatusClosedThresholdValue.BringToFront();
               // The label's state is read from the editor's Visible after it was set above, so
               // these lines must stay after the Visible assignments. Because Visible also depends
               // on the parents, an editor on a hidden user control reads as not visible and its
               // label is then shown as well.
               labelAnyOtherValuePipeStatusOpen.Visible = !fieldDefinitionControlPipeStatusOpenThresholdValue.Visible;
               labelAnyOtherValuePipeStatusOpen.Enabled = !fieldDefinitionControlPipeStatusOpenThresholdValue.Visible;
               labelAnyOtherValuePipeStatusOpen.BringToFront();
               labelAnyOtherValuePipeStatusClosed.Visible = !fieldDefinitionControlPipeStatusClosedThresholdValue.Visible;
               labelAnyOtherValuePipeStatusClosed.Enabled = !fieldDefinitionControlPipeStatusClosedThresholdValue.Visible;
               labelAnyOtherValuePipeStatusClosed.BringToFront();
               break;

            // Digital Discrete Value
            case TransformType.SubstituteTransform:
               // Same pattern as the threshold case with the roles swapped: the substitute value
               // editors are used and the threshold editors are hidden.
               fieldDefinitionControlPipeStatusOpenOperator.Enabled = true;
               fieldDefinitionControlPipeStatusClosedOperator.Enabled = true;
               fieldDefinitionControlPipeStatusOpenValue.Enabled = !fieldDefinitionControlPipeStatusOpenValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusClosedValue.Enabled = !fieldDefinitionControlPipeStatusClosedValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusOpenValue.Visible = !fieldDefinitionControlPipeStatusOpenValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPipeStatusClosedValue.Visible = !fieldDefinitionControlPipeStatusClosedValue.FieldDefinition.ReadOnly;
               // Threshold editors are hidden without changing Enabled, so they keep whatever
               // Enabled state the previous mode left them in.
               fieldDefinitionControlPipeStatusOpenThresholdValue.Visible = false;
               fieldDefinitionControlPipeStatusClosedThresholdValue.Visible = false;
               fieldDefinitionControlPipeStatusOpenValue.BringToFront();
               fieldDefinitionControlPipeStatusClosedValue.BringToFront();
               // As in the threshold case, the label stands in for a hidden editor and is drawn
               // above the others.
               labelAnyOtherValuePipeStatusOpen.Visible = !fieldDefinitionControlPipeStatusOpenValue.Visible;
               labelAnyOtherValuePipeStatusOpen.Enabled = !fieldDefinitionControlPipeStatusOpenValue.Visible;
               labelAnyOtherValuePipeStatusOpen.BringToFront();
               labelAnyOtherValuePipeStatusClosed.Visible = !fieldDefinitionControlPipeStatusClosedValue.Visible;
               labelAnyOtherValuePipeStatusClosed.Enabled = !fieldDefinitionControlPipeStatusClosedValue.Visible;
               labelAnyOtherValuePipeStatusClosed.BringToFront();
               break;

            // No Status
            default:
               // No transform: everything is disabled but no Visible property is changed, so
               // whichever editors or labels the last mode showed stay on screen, greyed out.
               fieldDefinitionControlPipeStatusOpenOperator.Enabled = false;
               fieldDefinitionControlPipeStatusClosedOperator.Enabled = false;
               fieldDefinitionControlPipeStatusOpenValue.Enabled = false;
               fieldDefinitionControlPipeStatusClosedValue.Enabled = false;
               fieldDefinitionControlPipeStatusOpenThresholdValue.Enabled = false;
               fieldDefinitionControlPipeStatusClosedThresholdValue.Enabled = false;
               labelAnyOtherValuePipeStatusOpen.Enabled = false;
               labelAnyOtherValuePipeStatusClosed.Enabled = false;
               break;
         }
      }

      /// <summary>
      /// Same rules as RefreshPipeTransformType applied to the pump's on and off states; any change
      /// to one method is normally needed in the other.
      /// </summary>
      private void RefreshPumpTransformType()
      {
         // Reads the pump type control's bound field, which InitializeBindings always binds.
         switch ((TransformType)fieldDefinitionControlPumpTransformType.FieldDefinition.Value)
         {
            // Digital Discrete Threshold
            case TransformType.ThresholdTransform:
               // The on and off editors follow the threshold and substitute pattern described for
               // the pipe group.
               fieldDefinitionControlPumpStatusOnOperator.Enabled = true;
               fieldDefinitionControlPumpStatusOffOperator.Enabled = true;
               fieldDefinitionControlPumpStatusOnThresholdValue.Enabled = !fieldDefinitionControlPumpStatusOnThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOffThresholdValue.Enabled = !fieldDefinitionControlPumpStatusOffThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOnThresholdValue.Visible = !fieldDefinitionControlPumpStatusOnThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOffThresholdValue.Visible = !fieldDefinitionControlPumpStatusOffThresholdValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOnValue.Visible = false;
               fieldDefinitionControlPumpStatusOffValue.Visible = false;
               fieldDefinitionControlPumpStatusOnThresholdValue.BringToFront();
               fieldDefinitionControlPumpStatusOffThresholdValue.BringToFront();
               labelAnyOtherValuePumpStatusOn.Visible = !fieldDefinitionControlPumpStatusOnThresholdValue.Visible;
               labelAnyOtherValuePumpStatusOn.Enabled = !fieldDefinitionControlPumpStatusOnThresholdValue.Visible;
               labelAnyOtherValuePumpStatusOn.BringToFront();
               labelAnyOtherValuePumpStatusOff.Visible = !fieldDefinitionControlPumpStatusOffThresholdValue.Visible;
               labelAnyOtherValuePumpStatusOff.Enabled = !fieldDefinitionControlPumpStatusOffThresholdValue.Visible;
               labelAnyOtherValuePumpStatusOff.BringToFront();
               break;

            // Digital Discrete Value
            case TransformType.SubstituteTransform:
               fieldDefinitionControlPumpStatusOnOperator.Enabled = true;
               fieldDefinitionControlPumpStatusOffOperator.Enabled = true;
               fieldDefinitionControlPumpStatusOnValue.Enabled = !fieldDefinitionControlPumpStatusOnValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOffValue.Enabled = !fieldDefinitionControlPumpStatusOffValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOnValue.Visible = !fieldDefinitionControlPumpStatusOnValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOffValue.Visible = !fieldDefinitionControlPumpStatusOffValue.FieldDefinition.ReadOnly;
               fieldDefinitionControlPumpStatusOnThresholdValue.Visible = false;
               fieldDefinitionControlPumpStatusOffThresholdValue.Visible = false;
               fieldDefinitionControlPumpStatusOnValue.BringToFront();
               fieldDefinitionControlPumpStatusOffValue.BringToFront();
               labelAnyOtherValuePumpStatusOn.Visible = !fieldDefinitionControlPumpStatusOnValue.Visible;
               labelAnyOtherValuePumpStatusOn.Enabled = !fieldDefinitionControlPumpStatusOnValue.Visible;
               labelAnyOtherValuePumpStatusOn.BringToFront();
               labelAnyOtherValuePumpStatusOff.Visible = !fieldDefinitionControlPumpStatusOffValue.Visible;
               labelAnyOtherValuePumpStatusOff.Enabled = !fieldDefinitionControlPumpStatusOffValue.Visible;
               labelAnyOtherValuePumpStatusOff.BringToFront();
               break;

            // No Status
            default:
               // No transform for the pump: everything is disabled and Visible is left unchanged,
               // as in the pipe default case.
               fieldDefinitionControlPumpStatusOnOperator.Enabled = false;
               fieldDefinitionControlPumpStatusOffOperator.Enabled = false;
               fieldDefinitionControlPumpStatusOnValue.Enabled = false;
               fieldDefinitionControlPumpStatusOffValue.Enabled = false;
               fieldDefinitionControlPumpStatusOnThresholdValue.Enabled = false;
               fieldDefinitionControlPumpStatusOffThresholdValue.Enabled = false;
               labelAnyOtherValuePumpStatusOn.Enabled = false;
               labelAnyOtherValuePumpStatusOff.Enabled = false;
               break;
         }
      }

      /// <summary>
      /// Hides the whole valve group when the model has no valve support; otherwise it applies the
      /// pipe rules to three states: active (the controls named Open), closed and inactive.
      /// </summary>
      private void RefreshValveTransformType()
      {
         // Must stay before any FieldDefinition access, since valve controls are unbound when this
         // flag is false.
         if (!DataSourceTransformUserControlModel.SupportsValveStatus)
         {
            fieldDefinitionControlValveStatusOpen.Visible = false;
            fieldDefinitionControlValveStatusOpenOperator.Visible = false;
            fieldDefinitionControlValveStatusOpenThresholdValue.Visible = false;
            fieldDefinitionControlValveStatusOpenValue.Visible = false;
            fieldDefinitionControlValveStatusClosed.Visible = false;
            fieldDefinitionControlValveStatusClosedOperator.Visible = false;
            fieldDefinitionControlValveStatusClosedThresholdValue.Visible = false;
            fieldDefinitionControlValveStatusClosedValue.Visible = false;
            fieldDefinitionControlValveStatusInactive.Visible = false;
            fieldDefinitionControlValveStatusInactiveOperator.Visible = false;
            fieldDefinitionControlValveStatusInactiveThresholdValue.Visible = false;
            fieldDefinitionControlValveStatusInactiveValue.Visible = false;
            // The type combo, the header and both caption labels are hidden too; the three
            // any-other-value labels for valves are not touched here.
            fieldDefinitionControlValveTransformType.Visible = false;
            groupHeaderControlValve.Visible = false;
            labelValveModelValue.Visible = false;
            labelValveValue.Visible = false;
         }
         else
         {
            // Reached only when valve support is on, so the type control's FieldDefinition was
            // bound in InitializeBindings.
            switch ((TransformType)fieldDefinitionControlValveTransformType.FieldDefinition.Value)
            {
               // Digital Discrete Threshold
               case TransformType.ThresholdTransform:
                  // All three valve operators are enabled in threshold mode; threshold editors are
                  // shown only for writable fields.
                  fieldDefinitionControlValveStatusOpenOperator.Enabled = true;
                  fieldDefinitionControlValveStatusClosedOperator.Enabled = true;
                  fieldDefinitionControlValveStatusInactiveOperator.Enabled = true;
                  fieldDefinitionControlValveStatusOpenThresholdValue.Enabled = !fieldDefinitionControlValveStatusOpenThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusClosedThresholdValue.Enabled = !fieldDefinitionControlValveStatusClosedThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusInactiveThresholdValue.Enabled = !fieldDefinitionControlValveStatusInactiveThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusOpenThresholdValue.Visible = !fieldDefinitionControlValveStatusOpenThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusClosedThresholdValue.Visible = !fieldDefinitionControlValveStatusClosedThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusInactiveThresholdValue.Visible = !fieldDefinitionControlValveStatusInactiveThresholdValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusOpenValue.Visible = false;
                  fieldDefinitionControlValveStatusClosedValue.Visible = false;
                  fieldDefinitionControlValveStatusInactiveValue.Visible = false;
                  fieldDefinitionControlValveStatusOpenThresholdValue.BringToFront();
                  fieldDefinitionControlValveStatusClosedThresholdValue.BringToFront();
                  fieldDefinitionControlValveStatusInactiveThresholdValue.BringToFront();
                  // Each any-other-value label mirrors its own state's threshold editor, so its
                  // Visible assignment must come after that editor's Visible.
                  labelAnyOtherValueValveStatusActive.Visible = !fieldDefinitionControlValveStatusOpenThresholdValue.Visible;
                  labelAnyOtherValueValveStatusActive.Enabled = !fieldDefinitionControlValveStatusOpenThresholdValue.Visible;
                  labelAnyOtherValueValveStatusActive.BringToFront();
                  labelAnyOtherValueValveStatusClosed.Visible = !fieldDefinitionControlValveStatusClosedThresholdValue.Visible;
                  labelAnyOtherValueValveStatusClosed.Enabled = !fieldDefinitionControlValveStatusClosedThresholdValue.Visible;
                  labelAnyOtherValueValveStatusClosed.BringToFront();
                  labelAnyOtherValueValveStatusInactive.Visible = !fieldDefinitionControlValveStatusInactiveThresholdValue.Visible;
                  labelAnyOtherValueValveStatusInactive.Enabled = !fieldDefinitionControlValveStatusInactiveThresholdValue.Visible;
                  labelAnyOtherValueValveStatusInactive.BringToFront();
                  break;
               // Digital Discrete Value
               case TransformType.SubstituteTransform:
                  // Substitute mode for the valve: value editors shown for writable fields,
                  // threshold editors hidden, labels mirroring the value editors.
                  fieldDefinitionControlValveStatusOpenOperator.Enabled = true;
                  fieldDefinitionControlValveStatusClosedOperator.Enabled = true;
                  fieldDefinitionControlValveStatusInactiveOperator.Enabled = true;
                  fieldDefinitionControlValveStatusOpenValue.Enabled = !fieldDefinitionControlValveStatusOpenValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusClosedValue.Enabled = !fieldDefinitionControlValveStatusClosedValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusInactiveValue.Enabled = !fieldDefinitionControlValveStatusInactiveValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusOpenValue.Visible = !fieldDefinitionControlValveStatusOpenValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusClosedValue.Visible = !fieldDefinitionControlValveStatusClosedValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusInactiveValue.Visible = !fieldDefinitionControlValveStatusInactiveValue.FieldDefinition.ReadOnly;
                  fieldDefinitionControlValveStatusOpenThresholdValue.Visible = false;
                  fieldDefinitionControlValveStatusClosedThresholdValue.Visible = false;
                  fieldDefinitionControlValveStatusInactiveThresholdValue.Visible = false;
                  fieldDefinitionControlValveStatusOpenValue.BringToFront();
                  fieldDefinitionControlValveStatusClosedValue.BringToFront();
                  fieldDefinitionControlValveStatusInactiveValue.BringToFront();
                  labelAnyOtherValueValveStatusActive.Visible = !fieldDefinitionControlValveStatusOpenValue.Visible;
                  labelAnyOtherValueValveStatusActive.Enabled = !fieldDefinitionControlValveStatusOpenValue.Visible;
                  labelAnyOtherValueValveStatusActive.BringToFront();
                  labelAnyOtherValueValveStatusClosed.Visible = !fieldDefinitionControlValveStatusClosedValue.Visible;
                  labelAnyOtherValueValveStatusClosed.Enabled = !fieldDefinitionControlValveStatusClosedValue.Visible;
                  labelAnyOtherValueValveStatusClosed.BringToFront();
                  labelAnyOtherValueValveStatusInactive.Visible = !fieldDefinitionControlValveStatusInactiveValue.Visible;
                  labelAnyOtherValueValveStatusInactive.Enabled = !fieldDefinitionControlValveStatusInactiveValue.Visible;
                  labelAnyOtherValueValveStatusInactive.BringToFront();
                  break;
               // No Status
               default:
                  // No transform for the valve: the nine inputs and three labels are only
                  // disabled, and their Visible state is left unchanged.
                  fieldDefinitionControlValveStatusOpenOperator.Enabled = false;
                  fieldDefinitionControlValveStatusClosedOperator.Enabled = false;
                  fieldDefinitionControlValveStatusInactiveOperator.Enabled = false;
                  fieldDefinitionControlValveStatusOpenValue.Enabled = false;
                  fieldDefinitionControlValveStatusClosedValue.Enabled = false;
                  fieldDefinitionControlValveStatusInactiveValue.Enabled = false;
                  fieldDefinitionControlValveStatusOpenThresholdValue.Enabled = false;
                  fieldDefinitionControlValveStatusClosedThresholdValue.Enabled = false;
                  fieldDefinitionControlValveStatusInactiveThresholdValue.Enabled = false;
                  labelAnyOtherValueValveStatusActive.Enabled = false;
                  labelAnyOtherValueValveStatusClosed.Enabled = false;
                  labelAnyOtherValueValveStatusInactive.Enabled = false;
                  break;
            }
         }
      }

      /// <summary>
      /// Typed view of the base class's UserControlModel; the as cast yields null for any other
      /// model type, and every member access on it below would then throw NullReferenceException.
      /// </summary>
      private DataSourceTransformUserControlModel DataSourceTransformUserControlModel
      {
         get { return UserControlModel as DataSourceTransformUserControlModel; }
      }

      /// <summary>
      /// Applies the new pipe type at once, then runs the full refresh, which applies all three
      /// type rules again but only while the control is visible.
      /// </summary>
      private void fieldDefinitionControlPipeTransformType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         // This direct call also updates the pipe group when RefreshBoundControls skips its work
         // because the control reads as not visible.
         RefreshPipeTransformType();
         RefreshBoundControls();
      }

      /// <summary>
      /// Same order as the pipe handler: the pump layout first, then the full refresh.
      /// </summary>
      private void fieldDefinitionControlPumpTransformType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         RefreshPumpTransformType();
         RefreshBoundControls();
      }

      /// <summary>
      /// Same order as the pipe handler; RefreshValveTransformType also covers the case where valve
      /// support is off.
      /// </summary>
      private void fieldDefinitionControlValveTransformType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         RefreshValveTransformType();
         RefreshBoundControls();
      }

      /// <summary>
      /// A format change in the editor model can alter how values are displayed, so every bound
      /// editor is redrawn.
      /// </summary>
      private void DataSourceTransformerEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
      {
         RefreshBoundControls();
      }

      /// <summary>
      /// Any change to the model's items redraws all editors and reapplies the transform type
      /// rules, since the stored types may have changed.
      /// </summary>
      private void DataSourceTransformerEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         RefreshBoundControls();
      }
   }
}
