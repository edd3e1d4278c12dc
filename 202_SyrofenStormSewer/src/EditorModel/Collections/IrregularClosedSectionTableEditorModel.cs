/*
 * Sets up a two-column table for an irregular closed section's elevation-width curve. Each of its
 * two fields gets a unitized definition formatted by its own field type, and then a column 15
 * wide.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class IrregularClosedSectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		public IrregularClosedSectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		/// <summary>
		/// The casts assume each field returned by name implements IEditField and IDomainField. The
		/// default comes from the edit field, and the formatter is named by the field type.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField ifield;
			ifield = CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
				, ifield.Name, (ifield as IEditField).DefaultValue
				, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

			ifield = CollectionFieldListManager.Field("ElevationWidthCurve_IrregClosedWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
				, ifield.Name, (ifield as IEditField).DefaultValue
				, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));
		}

		/// <summary>
		/// Both names must match those registered in InitializeFieldDefinitions for
		/// FieldDefinitionNamed to find them.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationWidthCurve_IrregClosedElevation"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationWidthCurve_IrregClosedWidth"), 15));
		}
	}
}
