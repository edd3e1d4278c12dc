using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
	/// <summary>
	/// Table editor for the time and value pairs of one time series; its data column takes the
	/// units of the associated result field when that field can be resolved.
	/// </summary>
	public class TimeSeriesCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{

		#region Constructors

		public TimeSeriesCollectionTableEditorModel(string associatedAttributeName, string associatedResultRecord, DataUnitEncoder dataUnitEncoder,
			IDomainDataSet dataSet, int domainElementTypeId, ICollectionFieldListManager collectionFieldListManager, string name,
			NumericPresentationManager npm)
			: base(collectionFieldListManager, name, npm)
		{
			m_DomainElementTypeId = domainElementTypeId;
			m_DataSet = dataSet;
			m_AssociatedAttributeName = associatedAttributeName;
			m_AssociatedResultRecord = associatedResultRecord;
			m_dataUnitEncoder = dataUnitEncoder;
			// Columns look fields up by name, so field definitions must be built first.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		#endregion

		#region Public Members

		public override IGraphModel GraphModel()
		{
			// Two graph fields: index 0 is time from start on the horizontal axis, index 1 the
			// data on the primary vertical axis; the series model refers to both by this array.
			GenericCollectionGraphModel gcgm = new GenericCollectionGraphModel(NumericPresentationManager, false);
			gcgm.GraphFieldDefinitions = new IGraphFieldDefinition[2];
			IDomainField timeFieldFromStart = (IDomainField)GetTimeFromStartField();
			IDomainField dataField = (IDomainField)GetTimeSeriesDataField();
			NumericFormatter timeFromStartNumericFormatter = NumericPresentationManager[timeFieldFromStart.FieldType.NumericFormatterName];
			NumericFormatter dataNumericFormatter = NumericPresentationManager[dataField.FieldType.NumericFormatterName];
			gcgm.GraphFieldDefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.IndependentHorizontal, gcgm, (IUnitizedField)timeFieldFromStart, timeFromStartNumericFormatter);
			gcgm.GraphFieldDefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.YAxis, gcgm, (IUnitizedField)dataField, dataNumericFormatter);
			gcgm.GraphSeriesModels.Add(new GraphSeriesModel(0, string.Empty, ChartType.XYPoint, gcgm.GraphFieldDefinitions));
			return gcgm;
		}

		#endregion

		#region Initialization

		protected override void InitializeFieldDefinitions()
		{
			// Without a data set no fields are defined, and the column setup below also returns
			// early.
			if (DataSet == null)
				return;

			IEditField iefTimeFromStart = null;
			iefTimeFromStart = GetTimeFromStartField();
			// Time from start is formatted with the classification number formatter rather than
			// its own field type formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTimeFromStart, iefTimeFromStart.Name, iefTimeFromStart.DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ClassificationNumber)]));

			// Data
			iefTimeFromStart = GetTimeSeriesDataField();
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iefTimeFromStart, iefTimeFromStart.Name,
				iefTimeFromStart.DefaultValue, NumericPresentationManager[((IDomainField)iefTimeFromStart).FieldType.NumericFormatterName]));
		}

		protected override void InitializeColumnDefinitions()
		{
			if (DataSet == null)
				return;

			// These names must match the field names used when the definitions were added, or the
			// lookup finds nothing.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DataTimeSeries_TimeFromStart"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DataTimeSeries_Data"), 20));
		}

		#endregion

		#region Properties

		public override bool AllowInsert
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public override bool SupportsColumnReordering
		{
			get { return false; }
		}

		public override bool SupportsRowReordering
		{
			get { return false; }
		}

		#endregion

		#region private

		private IEditField GetTimeFromStartField()
		{
			return (IEditField)CollectionFieldListManager.Field("DataTimeSeries_TimeFromStart");
		}

		private IEditField GetTimeSeriesDataField()
		{
			IEditField iefData = null;

			// get the unitized data data field if available
			if (m_DomainElementTypeId > 0 && m_AssociatedAttributeName != null && m_AssociatedAttributeName.Length > 0)
			{
				try
				{
					// make the data field unitized if possible
					IDomainElementManager dem = DataSet.DomainElementManager(m_DomainElementTypeId);

					IUnitizedField iufUnitizedField = (IUnitizedField)dem.ResultField(m_AssociatedAttributeName, m_AssociatedResultRecord);
					// When the encoder holds a valid unit, the working unit becomes that unit
					// within the storage unit's dimension, so values show and edit in the chosen
					// data unit.
					if (m_dataUnitEncoder.IsValid) iufUnitizedField.WorkingUnitIndex = TimeSeriesEditorModel.GetDataUnitIndex(iufUnitizedField.StorageUnitIndex, m_dataUnitEncoder.Value);

					iefData = new UnitizedTimeSeriesDataField(CollectionFieldListManager.Field("DataTimeSeries_Data"),
						iufUnitizedField);
				}
				catch (Exception X)
				{
					// unable to use the unitized data field so fall through to the default case below
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, "GetTimeSeriesDataField", X);
				}
			}

			// if we don't get a unitized data field use the default "unitless" one
			if (iefData == null)
				iefData = (IEditField)CollectionFieldListManager.Field("DataTimeSeries_Data");

			// Never null unless the collection has no "DataTimeSeries_Data" field; any failure
			// above falls back to the plain field.
			return iefData;
		}

		private IDomainDataSet DataSet
		{
			get
			{
				return m_DataSet;
			}
		}

		#endregion

		#region Private Members

		// Fields are a dependent property
		private int m_DomainElementTypeId;
		private IDomainDataSet m_DataSet;
		private string m_AssociatedAttributeName;
		private string m_AssociatedResultRecord;
		private DataUnitEncoder m_dataUnitEncoder;

		#endregion

	}

}
