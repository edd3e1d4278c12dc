/*
 * Builds a display-only table of calculation time ranges, with one row per return event and a
 * from/to pair for each of the lower, linear, curvilinear, upper and total ranges.
 * InitializeFieldDefinitions looks up each collection field through CollectionFieldListManager and
 * appends a definition in a fixed order. InitializeColumnDefinitions then walks FieldDefinitions
 * by index and pairs each entry with a width from a parallel array. Field definitions must
 * therefore exist before the columns are built, and the two lists must stay in the same order and
 * have the same length.
 */
using System;
using Syrofen.Framework.Adapting;
using Support=Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
{
	/// <summary>
	/// Table editor model for the time-range collection; it defines columns only and does not
	/// override the constructor's behaviour beyond passing its arguments to the base.
	/// </summary>
	public class CalculationTimeRangesCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		public CalculationTimeRangesCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs e)
			: base(aicflm, stringName, anpm, e)
		{}

		/// <summary>
		/// Returning false tells the table framework that rows cannot be added here.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returning false marks the existing cells as not editable, so every field below is shown
		/// read-only.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returning false prevents rows from being deleted through this table.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		// field definitions
		protected override void InitializeFieldDefinitions()
		{
			// A single variable is reused for each lookup; every block below overwrites it before
			// use.
			Support::IField field = null;

			// Calculation Time Range Return Event ID
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_ReturnEvent);
			// The return event identifier is a plain domain field with an empty-string default, so
			// it is not unit-converted like the range values.
			FieldDefinitions.Add(new DomainFieldDefinition(
				this,
				field,
				field.Name,
				string.Empty));

			// Lower From
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_LowerFrom);
			// Each range bound defaults to 0.0 and takes its display formatter from the field
			// type's NumericFormatterName; if the field is not an IDomainField, the cast yields
			// null and the formatter lookup throws.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Lower To
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_LowerTo);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Linear From
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_LinearFrom);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Linear To
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_LinearTo);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Curvilinear From
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_CurvilinearFrom);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Curvilinear To
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_CurvilinearTo);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Upper From
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_UpperFrom);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Upper To
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_UpperTo);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Total From
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_TotalFrom);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Total To
			field = CollectionFieldListManager.Field(CommonFieldNames.CalculationTimeRangesCollection_TotalTo);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
		}//protected override void InitializeFieldDefinitions()

		/// column definitions
		protected override void InitializeColumnDefinitions()
		{
			// Widths are matched to FieldDefinitions by position: eleven entries for the eleven
			// definitions above, nine at 8 and two curvilinear columns at 12, which totals 96.
			int[] widthPercent = new int[] {	8,	// Event #
											8,  // Lower from
											8,	// to
											8,	// Linear from
											8,	// to
											12,	// Curv from
											12,	// to
											8,	// Upper from
											8,	// to
											8,	// Total from
											8};	// to 
			// The loop is bounded by FieldDefinitions.Count, so adding a field without extending
			// widthPercent makes widthPercent[i] throw IndexOutOfRangeException.
			for(int i=0; i<FieldDefinitions.Count; i++)
			{
				// Each field definition is wrapped in a column with the width at the same index,
				// for example index 5 (curvilinear from) gets 12.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitions[i] as IFieldDefinition, widthPercent[i]));
			}
		}//protected override void InitializeColumnDefinitions()

	}//public class CalculationTimeRangesCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
}//namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
