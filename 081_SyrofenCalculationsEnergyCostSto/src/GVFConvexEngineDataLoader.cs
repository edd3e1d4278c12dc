/*
 * Loads pump and battery results for one sub-engine. Speed, status and lag pump counts are read
 * from that engine's own result records. Every series is trimmed to the given report indices. All
 * reads go through the overridden GetResultValues, including the discharge read inherited from the
 * base loader. As a result, each series has one entry per report index, in the order given.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class GVFConvexEngineDataLoader : StormSewerEngineDataLoader
	{
		private string _ReportingIncrementFieldName;
		private IList<int> _TimeIndices;
		private double _ReportIncrement;
		private double _CalcIncrement;
		public GVFConvexEngineDataLoader(IDomainElementManager elementManager, int scenarioID, IList<int> reportIndices, string reportIncrementFieldName = "EpsType_HydrologicTimeStep")
			:base(elementManager, scenarioID)
		{
			_ReportingIncrementFieldName = reportIncrementFieldName;
			// Relies on the base constructor having already set ElementManager and ScenarioID.
			InitializeTimeIncrements();
			_TimeIndices = reportIndices;
			
		}

		private void InitializeTimeIncrements()
		{
			IDomainDataSet dataSet = this.ElementManager.DomainDataSet;
			var calcOptionsID = StormSewerHelperLibrary.GetCalcOptionIDForScenario(dataSet, ScenarioID);
			_ReportIncrement = (double)StormSewerHelperLibrary.GetCalcOptionsValue(dataSet, calcOptionsID, _ReportingIncrementFieldName);
			_CalcIncrement = (double)StormSewerHelperLibrary.GetCalcOptionsValue(dataSet, calcOptionsID, "EpsType_HydrologicTimeStep");
		}

		public override double[] GetRelativeSpeedsOverTime(int elementID)
		{
			return GetResultValues<double>(elementID, "IdahoPumpResults_ResultRelativeSpeed", "IdahoPumpResults");
		}


		public override int[] GetStatusOverTime(int elementID)
		{
			return GetResultValues<int>(elementID, "PumpResultControlStatus", "IdahoPumpResults");
		}

		public override double[] GetPumpDischargeOverTime(int elementID)
		{
			// The base method calls GetResultValues virtually, so the discharge series is trimmed
			// like the others.
			return base.GetPumpDischargeOverTime(elementID);
		}

		/// <summary>
		/// This series is trimmed to the report indices like the flows, so each count pairs with
		/// the flow of its time step. A NaN count is kept in place and leaves that step unsplit.
		/// </summary>
		public override double[] GetNumberOfLagPumps(int elementID)
		{
			return GetResultValues<double>(elementID, "IdahoBatteryResults_NumberOfRunningLagPumps", "IdahoBatteryResults");
		}

		private int GetReportIndexSkip()
		{
			return (int)(_ReportIncrement / _CalcIncrement);
		}

		public override T[] GetResultValues<T>(int elementID, string fieldName, string resultRecordName)
		{
			var allValues = base.GetResultValues<T>(elementID, fieldName, resultRecordName);
			// Picks values by position; indices 0 and 2 of a four-step series give its first and
			// third values. An index past the series end throws IndexOutOfRangeException.
			return (from index in _TimeIndices select allValues[index]).ToArray();
		}
	}
}
