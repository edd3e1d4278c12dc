/*
 * Sets up a one-column table editor for TW spot elevations; the layout matches the HW editor but
 * uses its own field.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public class SpotElevationsTWCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public SpotElevationsTWCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			// The single definition takes its default value from the field and its formatter from
			// the field's own type.
			IField f = this.CollectionFieldListManager.Field("SpotElevationsTW_SpotElevation");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				f,
				f.Name,
				(f as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			// One column, 15 wide, looked up by the same field name used above.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SpotElevationsTW_SpotElevation"), 15));
		}
	}
}
