/*
 * Builds the table editor for a storage component level-width curve, where each row holds a level,
 * a width and an outer width. InitializeFieldDefinitions adds three unit-converted definitions,
 * each with its field's default value and the formatter named on its field type.
 * InitializeColumnDefinitions then looks up each definition by name and gives it a width of 20, so
 * the fields must be defined first. The three columns total 60. Row permissions and graph
 * definitions are inherited from the base class.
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
	/// Editor model for level-width curve rows; the constructor only forwards its arguments.
	/// </summary>
	public class StorageComponentLevelWidthTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		public StorageComponentLevelWidthTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
			: base(aicflm, stringName, anpm, args)
		{
		}

		// field definitions
		protected override void InitializeFieldDefinitions()
		{
			// Reused for each of the three lookups.
			Support::IField field = null;

			// level
			field = CollectionFieldListManager.Field(CommonFieldNames.LevelWidthCurve_Level);
			// The level default and formatter both come from the level field itself.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, 
				field, 
				field.Name, 
				(field as Support::IEditField).DefaultValue, 
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

			// width
			field = CollectionFieldListManager.Field(CommonFieldNames.LevelWidthCurve_Width);
			// Width uses its own field default and formatter, independent of level.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				(field as Support::IEditField).DefaultValue,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

			// Outer width is a third, separate column, so each row carries two widths for the same
			// level.
			field = CollectionFieldListManager.Field(CommonFieldNames.LevelWidthCurve_OuterWidth);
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
			// Columns are matched to definitions by field name, so adding a field here also needs
			// a matching definition above.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.LevelWidthCurve_Level), 
				20));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.LevelWidthCurve_Width), 
				20));
			// The outer width column uses the same 20 width as the other two.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.LevelWidthCurve_OuterWidth), 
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
