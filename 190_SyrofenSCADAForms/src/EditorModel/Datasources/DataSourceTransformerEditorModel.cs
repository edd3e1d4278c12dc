/*
 * Builds the editor form for a data source transformer element. It covers three device groups
 * (pipe, pump, valve), each with a transform-type choice followed by status rows. Each status row
 * is a read-only caption, a relational-operator choice, a string value and a numeric threshold,
 * all bound by property name to Element. The operator list offered depends on the group's
 * transform type. A row's value and threshold become read-only when its operator is Default. When
 * one operator is set to Default, the ValueSet handlers switch any same-group sibling that is also
 * Default to Equal, use IsCommitting to block re-entry, and raise ItemsChanged.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
{
	/// <summary>
	/// Editor model for one DataSourceTransformerElement; all field state lives in the inherited
	/// FieldDefinitions list and is read back by name through BindingFieldDefinitionNamed.
	/// </summary>
	public class DataSourceTransformerEditorModel : SingleElementEditorModelBase 
	{
		/// <summary>
		/// The base constructor takes the presentation manager before the element, so the argument
		/// order differs from this constructor's signature.
		/// </summary>
		public DataSourceTransformerEditorModel(string asName, object aoElement, NumericPresentationManager anpm)
			: base(asName, anpm, aoElement)
		{
		}

		/// <summary>
		/// Commits the element's own pending changes first, then runs the base commit and returns
		/// its result. The cast throws InvalidCastException if Element is not a
		/// DataSourceTransformerElement.
		/// </summary>
		public override int Commit()
		{
            ((DataSourceTransformerElement)Element).Commit();

			return base.Commit();
		}

		/// <summary>
		/// Every block below appends one field and then configures it through
		/// FieldDefinitions[Count - 1]. Each configuration must therefore follow its own Add
		/// directly; inserting another Add in between would configure the wrong field. The list
		/// order follows the order of the Add calls.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// Both locals are reused by every block; each block overwrites them before use, so no
			// value carries over between fields.
			IAttributeDefinition iad = null;
			IField oaa = null;

			#region PipeTransform

			// Transform type for the pipe group, stored as int with default 0. GetOperators reads
			// this field to decide whether the pipe operators get the full list or only Equal and
			// Default.
			iad = new DisconnectedAttributeDefinition("PipeTransformType", typeof(int), string.Empty, Unit.None, 
				ChoiceValidaterFactory.Current.None(), "PipeTransformTypeLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PipeTransformType");
			// Choice items are DictionaryEntryEx objects, so Key (the localized text) is shown and
			// Value (the enum as int) is written back. PickOnly restricts input to listed items.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTransformType);

			// Read-only string field without a label terminator, so it acts as the caption of the
			// "open" status row.
			iad = new DisconnectedAttributeDefinition("PipeStatusOpen", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeStatusOpenLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PipeStatusOpen");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Operator for the open status; its ValueSet handler keeps PipeOpenOperator and
			// PipeClosedOperator from both being Default.
			iad = new DisconnectedAttributeDefinition("PipeOpenOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeOpenOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PipeOpenOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PipeStatusOpenOperator_ValueSet);

			// Editable only while PipeOpenOperator is not Default; PipeOpen_ReadOnly is asked each
			// time, so the state follows later operator changes.
			iad = new DisconnectedAttributeDefinition("PipeOpenValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeOpenValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PipeOpenValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PipeOpen_ReadOnly);

			// Numeric threshold, unitless and shown with the standard Number formatter, default
			// 0.0. It shares the open row's read-only rule with the value field above.
			iad = new DisconnectedAttributeDefinition("PipeOpenThresholdValue", typeof(double), 
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "PipeOpenThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "PipeOpenThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PipeOpen_ReadOnly);




			// Caption of the "closed" status row, built the same way as the open caption.
			iad = new DisconnectedAttributeDefinition("PipeStatusClosed", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeStatusClosedLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PipeStatusClosed");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Operator for the closed status; its handler mirrors the open one with the two fields
			// swapped.
			iad = new DisconnectedAttributeDefinition("PipeClosedOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeClosedOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PipeClosedOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PipeStatusClosedOperator_ValueSet);

			// Read-only while PipeClosedOperator is Default.
			iad = new DisconnectedAttributeDefinition("PipeClosedValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PipeClosedValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PipeClosedValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PipeClosed_ReadOnly);

			// Closed threshold, same format and read-only rule as PipeClosedValue.
			iad = new DisconnectedAttributeDefinition("PipeClosedThresholdValue", typeof(double), 
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "PipeClosedThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "PipeClosedThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PipeClosed_ReadOnly);


			#endregion

			#region PumpTransform

			// Pump group: same four-field row pattern as the pipe group, with "on" and "off"
			// statuses and its own transform type.
			iad = new DisconnectedAttributeDefinition("PumpTransformType", typeof(int), string.Empty, Unit.None, 
				ChoiceValidaterFactory.Current.None(), "PumpTransformTypeLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PumpTransformType");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTransformType);

			// Caption of the pump "on" row.
			iad = new DisconnectedAttributeDefinition("PumpStatusOn", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOnLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOn");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Pump "on" operator; its handler pairs it with PumpStatusOffOperator.
			iad = new DisconnectedAttributeDefinition("PumpStatusOnOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOnOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOnOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PumpStatusOnOperator_ValueSet);

			// Read-only while PumpStatusOnOperator is Default.
			iad = new DisconnectedAttributeDefinition("PumpStatusOnValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOnValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOnValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PumpStatusOn_ReadOnly);

			// Threshold for the pump "on" row, read-only under the same rule.
			iad = new DisconnectedAttributeDefinition("PumpStatusOnThresholdValue", typeof(double), 
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOnThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOnThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PumpStatusOn_ReadOnly);


			// Caption of the pump "off" row.
			iad = new DisconnectedAttributeDefinition("PumpStatusOff", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOffLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOff");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Pump "off" operator; its handler pairs it with PumpStatusOnOperator.
			iad = new DisconnectedAttributeDefinition("PumpStatusOffOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOffOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOffOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(PumpStatusOffOperator_ValueSet);

			// Read-only while PumpStatusOffOperator is Default.
			iad = new DisconnectedAttributeDefinition("PumpStatusOffValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOffValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOffValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PumpStatusOff_ReadOnly);

			// Threshold for the pump "off" row, read-only under the same rule.
			iad = new DisconnectedAttributeDefinition("PumpStatusOffThresholdValue", typeof(double), 
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "PumpStatusOffThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "PumpStatusOffThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(PumpStatusOff_ReadOnly);




			#endregion

			#region ValveTransform

			// Valve group: unlike pipe and pump it has three status rows (active, closed,
			// inactive), so each valve handler checks two siblings.
			iad = new DisconnectedAttributeDefinition("ValveTransformType", typeof(int), string.Empty, Unit.None, 
				ChoiceValidaterFactory.Current.None(), "ValveTransformTypeLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveTransformType");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTransformType);

			// Caption of the valve "active" row.
			iad = new DisconnectedAttributeDefinition("ValveStatusActive", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusActiveLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusActive");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Valve "active" operator; its handler resets both the closed and inactive operators
			// when needed.
			iad = new DisconnectedAttributeDefinition("ValveStatusActiveOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusActiveOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusActiveOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ValveStatusActiveOperator_ValueSet);

			// Read-only while ValveStatusActiveOperator is Default.
			iad = new DisconnectedAttributeDefinition("ValveStatusActiveValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusActiveValue",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusActiveValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusActive_ReadOnly);

			// Threshold for the valve "active" row, read-only under the same rule.
			iad = new DisconnectedAttributeDefinition("ValveStatusActiveThresholdValue", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "ValveStatusActiveThresholdValue",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusActiveThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusActive_ReadOnly);


			// Caption of the valve "closed" row.
			iad = new DisconnectedAttributeDefinition("ValveStatusClosed", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusClosedLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusClosed");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Valve "closed" operator; its handler checks the active and inactive operators.
			iad = new DisconnectedAttributeDefinition("ValveStatusClosedOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusClosedOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusClosedOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ValveStatusClosedOperator_ValueSet);

			// Read-only while ValveStatusClosedOperator is Default.
			iad = new DisconnectedAttributeDefinition("ValveStatusClosedValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusClosedValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusClosedValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusClosed_ReadOnly);

			// Threshold for the valve "closed" row, read-only under the same rule.
			iad = new DisconnectedAttributeDefinition("ValveStatusClosedThresholdValue", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "ValveStatusClosedThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusClosedThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusClosed_ReadOnly);



			// Caption of the valve "inactive" row.
			iad = new DisconnectedAttributeDefinition("ValveStatusInactive", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusInactiveLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusInactive");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((BindingFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			// Valve "inactive" operator; its handler checks the active and closed operators.
			iad = new DisconnectedAttributeDefinition("ValveStatusInactiveOperator", typeof(int), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusInactiveOperatorLabel",
				string.Empty, string.Empty, 0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusInactiveOperator");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, oaa, oaa.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperators);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ValveStatusInactiveOperator_ValueSet);

			// Read-only while ValveStatusInactiveOperator is Default.
			iad = new DisconnectedAttributeDefinition("ValveStatusInactiveValue", typeof(string), string.Empty, Unit.None,
				ChoiceValidaterFactory.Current.None(), "ValveStatusInactiveValueLabel",
				string.Empty, string.Empty, "");
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusInactiveValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusInactive_ReadOnly);

			// Threshold for the valve "inactive" row, read-only under the same rule.
			iad = new DisconnectedAttributeDefinition("ValveStatusInactiveThresholdValue", typeof(double),
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number),
				Unit.UnitlessUnit,
				ChoiceValidaterFactory.Current.None(), "ValveStatusInactiveThresholdValueLabel",
				string.Empty, string.Empty, (double)0);
			oaa = new ObjectAttributeModel(iad, Element, "ValveStatusInactiveThresholdValue");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, oaa));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(ValveStatusInactive_ReadOnly);


			#endregion
		}
	
		/// <summary>
		/// Lists the three transform-type property names of the element; a new array is returned on
		/// each read.
		/// </summary>
		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "PipeTransformType", "PumpTransformType", "ValveTransformType" };
			}
		}
	
		/// <summary>
		/// Re-entrancy flag shared by GetOperators and all seven operator handlers. While it is
		/// true, the handlers skip their bodies, so Value writes made from inside a handler or from
		/// GetOperators do not trigger another round of adjustments.
		/// </summary>
		private bool IsCommitting { get; set; }
	
		/// <summary>
		/// Returns the same three entries regardless of fd and id: no transform, threshold and
		/// substitute, with localized text as Key and the enum value as int.
		/// </summary>
		private IList GetTransformType(IFieldDefinition fd, int id)
		{
			IList ol = new ArrayList();
			ol.Add(new DictionaryEntryEx(TextManager.Current["TransformType_NoTransformType"], (int)TransformType.NoTransform, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["TransformType_ThresholdTransformType"], (int)TransformType.ThresholdTransform, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["TransformType_SubstituteTransformType"], (int)TransformType.SubstituteTransform, DictionaryEntryExStringType.Key));

			return ol;
		}

		/// <summary>
		/// Chooses the operator list for an operator field from the transform type of its group.
		/// The group is found by substring match on fd.Name, tested in the order Pipe, Pump, Valve.
		/// Threshold transforms get all seven operators; any other transform type gets only Equal
		/// and Default.
		/// </summary>
		private IList GetOperators(IFieldDefinition fd, int id)
		{
			IList ol = new ArrayList();
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_EqualType"], (int)RelationalOperator.Equal, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_NotEqualType"], (int)RelationalOperator.NotEqual, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_LessType"], (int)RelationalOperator.Less, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_LessOrEqualType"], (int)RelationalOperator.LessOrEqual, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_GreaterType"], (int)RelationalOperator.Greater, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_GreaterOrEqualType"], (int)RelationalOperator.GreaterOrEqual, DictionaryEntryExStringType.Key));
			ol.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_DefaultType"], (int)RelationalOperator.Default, DictionaryEntryExStringType.Key));

			// Reduced list for non-threshold transforms; it keeps only Equal and Default.
			IList ol2 = new ArrayList();
			ol2.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_EqualType"], (int)RelationalOperator.Equal, DictionaryEntryExStringType.Key));
			ol2.Add(new DictionaryEntryEx(TextManager.Current["RelationalOperator_DefaultType"], (int)RelationalOperator.Default, DictionaryEntryExStringType.Key));

			IList ol3 = null;

			// Because of the substring test, any field name containing "Pipe" is handled here even
			// if it also contains "Pump" or "Valve".
			if (fd.Name.Contains("Pipe"))
			{
				IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PipeTransformType");

				// Example: with PipeTransformType set to ThresholdTransform, a pipe operator field
				// gets the seven-entry list; with NoTransform or SubstituteTransform it gets the
				// two-entry list.
				if ((int)ibfd.Value == (int)TransformType.ThresholdTransform)
				{
					ol3 = ol;
				}
				else
				{
					ol3 = ol2;
				}
			}
			else if (fd.Name.Contains("Pump"))
			{
				IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PumpTransformType");

				if ((int)ibfd.Value == (int)TransformType.ThresholdTransform)
				{
					ol3 = ol;
				}
				else
				{
					ol3 = ol2;
				}
			}
			else if (fd.Name.Contains("Valve"))
			{
				IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveTransformType");

				if ((int)ibfd.Value == (int)TransformType.ThresholdTransform)
				{
					ol3 = ol;
				}
				else
				{
					ol3 = ol2;
				}
			}
			else
			{
				// A name that matches no group gets the full list.
				ol3 = ol;
			}

			// A count of 2 identifies the reduced list, since the full list has 7 entries. If the
			// field still holds an operator the reduced list does not offer, it is forced to
			// Equal. For example, PipeOpenOperator set to Less followed by a switch to
			// SubstituteTransform becomes Equal.
			if(ol3.Count == 2 && (int)((IBindingFieldDefinition)fd).Value != (int)RelationalOperator.Equal && (int)((IBindingFieldDefinition)fd).Value != (int)RelationalOperator.Default)
			{
				// The flag stops the operator's ValueSet handler from acting on this programmatic
				// write; the finally clears it even if the assignment throws.
				IsCommitting = true;
				try
				{
					((IBindingFieldDefinition)fd).Value = (int)RelationalOperator.Equal;
				}
				finally
				{
					IsCommitting = false;
				}
			}

			// The chosen list is returned even when the field's value was just changed above.
			return ol3;
		}

		/// <summary>
		/// When the pipe open operator becomes Default and the closed operator is Default too, the
		/// closed one is switched to Equal. This stops both pipe rows from using Default at once.
		/// Does nothing while IsCommitting is set.
		/// </summary>
		private void PipeStatusOpenOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					// Reads the field by name rather than using sender, so the check sees the
					// value already stored on the field.
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PipeOpenOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("PipeClosedOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Always raised, even if nothing was changed, so the form re-queries read-only
					// states and choice lists. It runs before the flag is cleared, so ValueSet
					// events fired during the refresh are ignored.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Mirror of the open handler: a Default on the closed operator switches a Default open
		/// operator to Equal.
		/// </summary>
		private void PipeStatusClosedOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PipeClosedOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("PipeOpenOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Same unconditional refresh as in the open handler, raised before
					// IsCommitting is reset.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Read-only rule for PipeOpenValue and PipeOpenThresholdValue; fd and id are ignored and
		/// only the open operator decides.
		/// </summary>
		private bool PipeOpen_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PipeOpenOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}

		/// <summary>
		/// Read-only rule for the pipe closed value and threshold fields, driven by
		/// PipeClosedOperator.
		/// </summary>
		private bool PipeClosed_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PipeClosedOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}


		/// <summary>
		/// Pump counterpart of the pipe open handler: a Default on the "on" operator switches a
		/// Default "off" operator to Equal.
		/// </summary>
		private void PumpStatusOnOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PumpStatusOnOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("PumpStatusOffOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Refreshes the form before clearing the guard, as in the pipe handlers.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// A Default on the "off" operator switches a Default "on" operator to Equal.
		/// </summary>
		private void PumpStatusOffOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PumpStatusOffOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("PumpStatusOnOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Refreshes the form before clearing the guard, as in the other handlers.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Read-only rule for the pump "on" value and threshold fields.
		/// </summary>
		private bool PumpStatusOn_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PumpStatusOnOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}

		/// <summary>
		/// Read-only rule for the pump "off" value and threshold fields.
		/// </summary>
		private bool PumpStatusOff_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("PumpStatusOffOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}


		/// <summary>
		/// With three valve rows, a Default on the active operator checks both siblings and
		/// switches each one that is Default to Equal. Example: active set to Default while closed
		/// and inactive are both Default leaves closed and inactive at Equal.
		/// </summary>
		private void ValveStatusActiveOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusActiveOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("ValveStatusClosedOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}

						// Checked independently of the closed operator, so both siblings can be
						// changed in one call.
						ibfd = BindingFieldDefinitionNamed("ValveStatusInactiveOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Refreshes the form before clearing the guard, as in the other handlers.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// A Default on the closed operator switches Default active and inactive operators to
		/// Equal.
		/// </summary>
		private void ValveStatusClosedOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusClosedOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("ValveStatusActiveOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}

						ibfd = BindingFieldDefinitionNamed("ValveStatusInactiveOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Refreshes the form before clearing the guard, as in the other handlers.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// A Default on the inactive operator switches Default active and closed operators to
		/// Equal.
		/// </summary>
		private void ValveStatusInactiveOperator_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusInactiveOperator");

					if ((int)ibfd.Value == (int)RelationalOperator.Default)
					{
						ibfd = BindingFieldDefinitionNamed("ValveStatusActiveOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}

						ibfd = BindingFieldDefinitionNamed("ValveStatusClosedOperator");

						if ((int)ibfd.Value == (int)RelationalOperator.Default)
						{
							ibfd.Value = (int)RelationalOperator.Equal;
						}
					}
				}
				finally
				{
					// Refreshes the form before clearing the guard, as in the other handlers.
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Read-only rule for the valve active value and threshold fields.
		/// </summary>
		private bool ValveStatusActive_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusActiveOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}

		/// <summary>
		/// Read-only rule for the valve closed value and threshold fields.
		/// </summary>
		private bool ValveStatusClosed_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusClosedOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}

		/// <summary>
		/// Read-only rule for the valve inactive value and threshold fields.
		/// </summary>
		private bool ValveStatusInactive_ReadOnly(IFieldDefinition fd, int id)
		{
			IBindingFieldDefinition ibfd = BindingFieldDefinitionNamed("ValveStatusInactiveOperator");

			return (RelationalOperator)ibfd.Value == RelationalOperator.Default;
		}
	}
}
