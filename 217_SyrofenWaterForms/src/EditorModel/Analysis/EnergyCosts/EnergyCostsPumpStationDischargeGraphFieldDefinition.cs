/*
 * Supplies left-axis values for a pump station discharge graph by reading one element's values
 * over time from the EnergyCostEngine results and converting them to the axis display unit.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Support;
using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
    public class EnergyCostsPumpStationDischargeGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
    {
		#region Fields
		IDomainDataSet m_domainDataSet;
		int m_domainElementID;
		#endregion // Fields

		public EnergyCostsPumpStationDischargeGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter, IDomainDataSet domainDataSet, int domainElementID) : base(axisType, graphModel, unitizedField, formatter)
		{
			m_domainDataSet = domainDataSet;
			m_domainElementID = domainElementID;
		}

		#region IGraphFieldDefinition
		public override System.Array GetValues(IGraphSeriesModel graphSeriesModel)
		{
			// The scenario comes from the series, while the element Id is fixed at construction.
			int scenarioID = GetScenarioID(graphSeriesModel);
			int domainElementID = m_domainElementID;
			IResultDataConnection resultDataConnection = m_domainDataSet.NumericalEngine("EnergyCostEngine").ResultDataConnection;
			IResultRecordDataBroker resultRecordDataBroker = resultDataConnection.ResultRecordDataBroker("IdahoPumpEnergyCostResults");
			Array arr = resultRecordDataBroker.GetValuesOverTime(domainElementID, scenarioID, UnitizedField.Name);

			// Convert the Units.
			double[] aDblArr = (double[])arr;
			// Each stored value is treated as GPM and converted in place. aDblArr and arr are the
			// same array, so returning arr returns the converted values. The cast throws if the
			// broker returns anything but a double array.
			for (int x = 0; x < aDblArr.Length; x++)
			{
				aDblArr[x] = DisplayUnit.ConvertFrom(aDblArr[x], Syrofen.Support.Units.Unit.GPM);
			}

			return arr;
		}
		#endregion // IGraphFieldDefinition

		protected override int GetScenarioID(IGraphSeriesModel graphSeriesModel)
		{
			return base.GetScenarioID(graphSeriesModel);
		}

    }
}
