/*
 * Sets up a one-column table editor for HW spot elevations: it registers one field definition,
 * then one column found by that definition's name.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public class SpotElevationsHWCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public SpotElevationsHWCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			IField f = this.CollectionFieldListManager.Field("SpotElevationsHW_SpotElevation");
			// The default comes from the field as an edit field and the formatter from the field's
			// own type; if the field lacks either interface, the `as` cast gives null and the
			// member access throws.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				f,
				f.Name,
				(f as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SpotElevationsHW_SpotElevation"), 15));
		}
	}
}
