/*
 * Defines the table and graph layout for a pump curve that pairs a flow value with a volume value.
 * InitializeFieldDefinitions builds one unitized definition per field from the collection's field
 * list manager, each bound to a numeric formatter. InitializeColumnDefinitions then looks those
 * definitions up by name, so the field definitions must exist before the columns are built.
 * GraphFieldDefinitions plots flow on the bottom axis and volume on the left axis, using the same
 * formatters as the table.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid;


namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
	public class PumpFlowVolumeCurveTableEditorModel : WaterCollectionElementTableEditorModelBase 
	{
		#region Constructors

		public PumpFlowVolumeCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) 
			: base(aicflm, stringName, anpm)
		{
		}

		#endregion Constructors

		#region ElementEditorModel

		#region Abstract Methods

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			// The field is cast to IEditField only to read its default value, so the named field
			// must implement IEditField or the cast throws.
			field = CollectionFieldListManager.Field("PumpFlowVolumeCurve_Flow");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				field, 
				field.Name,
				((IEditField)field).DefaultValue, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EngineeringF4)]));

			field = CollectionFieldListManager.Field("PumpFlowVolumeCurve_Volume");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				field, 
				field.Name,
				((IEditField)field).DefaultValue, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)]));
		}
		protected override void InitializeColumnDefinitions()
		{
			// The grid shows volume first and flow second, the reverse of the definition order
			// above, because column order is taken from this list.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpFlowVolumeCurve_Volume"), FixedColumnWidths.HugeDouble));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpFlowVolumeCurve_Flow"), FixedColumnWidths.HugeDouble));
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions() 
		{
			IGraphFieldDefinition[] arygfd = new IGraphFieldDefinition[2];
			// Flow becomes the bottom (x) axis and volume the left (y) axis. Each axis gets its
			// own graph model from NewGenericCollectionGraphModel.
			IUnitizedField unitizedField = CollectionFieldListManager.Field("PumpFlowVolumeCurve_Flow") as IUnitizedField;
			arygfd[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
				unitizedField, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.EngineeringF4)]);
			IUnitizedField unitizedField2 = CollectionFieldListManager.Field("PumpFlowVolumeCurve_Volume") as IUnitizedField;
			arygfd[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(),
				unitizedField2, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeUnit)]);
			return arygfd;
		}

		#endregion Methods

		#endregion Methods
	}
}
