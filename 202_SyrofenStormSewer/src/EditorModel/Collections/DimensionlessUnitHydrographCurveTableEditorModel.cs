/*
 * Sets up a table editor and a graph over two collection fields,
 * DimensionlessUnitHydrographCurve_TOverTp and DimensionlessUnitHydrographCurve_QOverQp. Field
 * definitions are built first from the collection manager. The columns then look those definitions
 * up by field name. The graph puts the first field on the bottom axis and the second on the left
 * axis.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class DimensionlessUnitHydrographCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public DimensionlessUnitHydrographCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		#region overrides

		/// <summary>
		/// Each definition takes the field's name, its edit default and the numeric formatter named
		/// by its field type. The casts to IEditField and IDomainField assume the manager returns a
		/// field that implements both.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField ifield;
			ifield = CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_TOverTp");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
				, ifield.Name, ((ifield as IEditField).DefaultValue)
				, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

			ifield = CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_QOverQp");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
				, ifield.Name, ((ifield as IEditField).DefaultValue)
				, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));
		}

		/// <summary>
		/// FieldDefinitionNamed finds these by name, so InitializeFieldDefinitions must already
		/// have registered both fields. Each column is 15 wide.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DimensionlessUnitHydrographCurve_TOverTp"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DimensionlessUnitHydrographCurve_QOverQp"), 15));
		}

		/// <summary>
		/// The two graph definitions each get a separate graph model from
		/// NewGenericCollectionGraphModel rather than sharing one instance.
		/// </summary>
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			IUnitizedField unitizedfield = null;
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];

			unitizedfield = CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_TOverTp") as IUnitizedField;
			definitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), unitizedfield
				, NumericPresentationManager[(unitizedfield as IDomainField).FieldType.NumericFormatterName]);

			unitizedfield = CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_QOverQp") as IUnitizedField;
			definitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), unitizedfield
				, NumericPresentationManager[(unitizedfield as IDomainField).FieldType.NumericFormatterName]);

			return definitions;
		}

		#endregion

	}
}
