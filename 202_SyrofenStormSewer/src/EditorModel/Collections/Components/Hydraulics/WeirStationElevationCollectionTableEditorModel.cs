/*
 * Sets up a two-column table of weir X and Y points for an irregular weir and also supplies a
 * graph of them. GraphFieldDefinitions puts X on the bottom axis and Y on the left axis, and each
 * axis uses the formatter of its field's type.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public class WeirStationElevationCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public WeirStationElevationCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			IField	f = null;

			f = this.CollectionFieldListManager.Field("IrregularWeirList_WeirX");
			// Both definitions take their defaults from the field and their formatters from the
			// field's own type, in X then Y order.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				f,
				f.Name,
				(f as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

			f = this.CollectionFieldListManager.Field("IrregularWeirList_WeirY");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				f,
				f.Name,
				(f as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularWeirList_WeirX"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularWeirList_WeirY"), 20));
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// The fields are fetched again from the field list manager and cast to IUnitizedField;
			// a field lacking that interface gives null, and the formatter lookup below then
			// throws.
			IUnitizedField xField = this.CollectionFieldListManager.Field("IrregularWeirList_WeirX") as IUnitizedField;
			IUnitizedField yField = this.CollectionFieldListManager.Field("IrregularWeirList_WeirY") as IUnitizedField;

			// Index 0 holds the bottom-axis X definition and index 1 holds the left-axis Y
			// definition.
			IGraphFieldDefinition[] igfd = new IGraphFieldDefinition[2];

			// Each axis gets its own call to NewGenericCollectionGraphModel.
			igfd[0] = new UnitizedGraphFieldDefinition(
				AxisType.BottomAxis,
				NewGenericCollectionGraphModel(),
				xField,
				NumericPresentationManager[(xField as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]);

			igfd[1] = new UnitizedGraphFieldDefinition(
				AxisType.LeftAxis,
				NewGenericCollectionGraphModel(),
				yField,
				NumericPresentationManager[(yField as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]);

			return igfd;
		}
	}
}
