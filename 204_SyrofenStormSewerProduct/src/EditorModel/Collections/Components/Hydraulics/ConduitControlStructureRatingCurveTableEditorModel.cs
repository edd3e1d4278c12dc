/*
 * Builds the table editor for a conduit control structure rating curve as depth and discharge
 * pairs. InitializeFieldDefinitions adds one unit-converted definition per column, each defaulting
 * to its field's own default value and formatted by its field type. InitializeColumnDefinitions
 * finds those definitions by name and gives each a width of 20, so the fields must be built first.
 * Add, edit and remove permissions, and the graph definitions, come from the base class.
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

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics
{
	/// <summary>
	/// Editor model for rating-curve rows; it does not override the base permissions, unlike the
	/// read-only calculator tables.
	/// </summary>
	public class ConduitControlStructureRatingCurveTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		public ConduitControlStructureRatingCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
			: base(aicflm, stringName, anpm, args)
		{
		}

		// field definitions
		protected override void InitializeFieldDefinitions()
		{
			// Reused for both lookups below.
			Support::IField field = null;

			// depth
			field = CollectionFieldListManager.Field(CommonFieldNames.OutletRatingCurve_CsDepth);
			// Depth formatting comes from the formatter named by the depth field's type.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, 
				field, 
				field.Name, 
				(field as Support::IEditField).DefaultValue, 
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

			// discharge
			field = CollectionFieldListManager.Field(CommonFieldNames.OutletRatingCurve_CsDischarge);
			// Discharge uses its own field default and formatter, so its units can differ from
			// depth.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				(field as Support::IEditField).DefaultValue,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
		}
		

		/// column definitions
		protected override void InitializeColumnDefinitions()
		{
			// Columns are found by field name, so their order here sets the display order
			// independently of the definition list.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.OutletRatingCurve_CsDepth), 
				20));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.OutletRatingCurve_CsDischarge), 
				20));

		}

		//
		// Graph
		//
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Returns the base graph definitions unchanged.
			return base.GraphFieldDefinitions();
		}


	}
}
