/*
 * Builds a one-series line graph of pump station discharge for one scenario. The bottom axis plots
 * the given horizontal field, and the left axis plots the discharge field supplied by the time
 * details element list manager. Left-axis values come from
 * EnergyCostsPumpStationDischargeGraphFieldDefinition, which is given the domain data set and
 * element Id it needs to read them. The constructor stores everything before
 * InitializeGraphFieldDefinitions reads it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Support;

using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsPumpStationDischargeFieldGraphModel : GraphModelBase
	{
		#region Fields
		string m_verticalAxisFieldName;
		IField m_horizantalAxisField;
		EnergyCostsPumpStationTimeDetailsElementListManager m_timePumpStationDetailsElementListManager;
		int m_scenarioId;
		IDomainDataSet m_domainDataSet;
		int m_domainElementID;
		#endregion

		public EnergyCostsPumpStationDischargeFieldGraphModel(IDomainDataSet domainDataSet, NumericPresentationManager numericPresentationManager, IField horizantalAxisField, string verticalAxisFieldName, EnergyCostsPumpStationTimeDetailsElementListManager pumpStationTimeDetailsElementListManager, int scenarioId, int domainElementID) : base(numericPresentationManager)
		{
			m_horizantalAxisField = horizantalAxisField;
			m_verticalAxisFieldName = verticalAxisFieldName;
			m_timePumpStationDetailsElementListManager = pumpStationTimeDetailsElementListManager;
			m_scenarioId = scenarioId;
			m_domainDataSet = domainDataSet;
			m_domainElementID = domainElementID;

			InitializeGraphFieldDefinitions();
		}


		#region Members
		protected void InitializeGraphFieldDefinitions()
		{
			// The vertical field is taken from the list manager here, not from the stored field
			// name.
			IField verticalAxisField = m_timePumpStationDetailsElementListManager.DischargeField;

			// Index 0 is the bottom axis and index 1 the left axis. The left definition carries
			// the element Id because the series below does not.
			IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[]
			{
				new EnergyCostUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, (IUnitizedField) m_horizantalAxisField, GetFieldNumericFormatter(m_horizantalAxisField)),
				new EnergyCostsPumpStationDischargeGraphFieldDefinition(AxisType.LeftAxis, this, (IUnitizedField) verticalAxisField, GetFieldNumericFormatter(verticalAxisField), m_domainDataSet, m_domainElementID)
			};
			((FieldDefinitionBase)graphFieldDefinitions[0]).Label = m_horizantalAxisField.Label;
			((FieldDefinitionBase)graphFieldDefinitions[1]).Label = verticalAxisField.Label;

			// Add the X and Y axis fields to the field list
			SetFieldDefinitions( graphFieldDefinitions );

			// The series element Id is -1; the left-axis definition reads values for its own
			// stored element Id instead.
			GraphSeriesModels.Add(new ScenarioGraphSeriesModel(-1, verticalAxisField.Label, ChartType.Line, graphFieldDefinitions, m_scenarioId));
		}

		/// <summary>
		/// Same three-way choice as in EnergyCostsGraphModel: TimeField first, then result fields,
		/// then domain fields. The final cast throws for anything else.
		/// </summary>
		NumericFormatter GetFieldNumericFormatter(IField afield)
		{
			if (afield.Name == "TimeField")
				return NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElapsedSimulationTime)];
			else if (afield is IResultField)
				return NumericPresentationManager[((IResultField) afield).ResultRecordType.FieldType(afield.Name).NumericFormatterName];
			else
				return NumericPresentationManager[((IDomainField) afield).FieldType.NumericFormatterName];
		}


		#endregion
	}
}
