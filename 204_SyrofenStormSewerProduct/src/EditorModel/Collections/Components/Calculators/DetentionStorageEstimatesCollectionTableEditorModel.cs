/*
 * Builds a display-only table of detention storage estimates, with one row per return event
 * showing peak inflow, target, the lower, linear, curvilinear and upper estimates, and a total.
 * InitializeFieldDefinitions appends one definition per collection field in a fixed order.
 * InitializeColumnDefinitions then gives each of those definitions an equal-width column. The
 * three Allow properties all return false, so the table can be viewed but not changed.
 */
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
	/// Table editor model for the detention storage estimate collection; the constructor only
	/// forwards its arguments to the base class.
	/// </summary>
	public class DetentionStorageEstimatesCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		public DetentionStorageEstimatesCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs e)
			: base(aicflm, stringName, anpm, e)
		{}

		/// <summary>
		/// No rows can be added to this table.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Cells cannot be edited; the values are shown as they are stored.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// No rows can be removed from this table.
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
			// Reused for every field lookup below.
			Support::IField field = null;

			// Return Event ID
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_ReturnEvent);
			// The return event identifier is a plain domain field defaulting to an empty string;
			// every other column is a unit-converted number.
			FieldDefinitions.Add(new DomainFieldDefinition(
				this,
				field,
				field.Name,
				string.Empty));

			// PeakIn
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_PeakIn);
			// Numeric columns default to 0.0 and are formatted with the formatter named by the
			// field type; a field that is not an IDomainField makes the cast null and the lookup
			// throw.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Target
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Target);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Lower 
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Lower);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Linear 
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Linear);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Curvilinear 
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Curvilinear);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Upper 
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Upper);
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				0.0,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			// Total
			field = CollectionFieldListManager.Field(CommonFieldNames.DetentionStorageEstimatesCollection_Total);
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
			// Unlike a per-column width table, every column gets 12, so the eight definitions
			// above total 96; the loop adapts to however many definitions exist.
			for(int i=0; i<FieldDefinitions.Count; i++)
			{
				// The cast to IFieldDefinition yields null for an entry that does not implement
				// it, and that null is then passed to the column.
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitions[i] as IFieldDefinition, 12));
			}
		}//protected override void InitializeColumnDefinitions()

	}//public class DetentionStorageEstimatesCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
}//namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
