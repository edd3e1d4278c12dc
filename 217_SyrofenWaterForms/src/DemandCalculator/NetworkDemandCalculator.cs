using System;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.DemandCalculator
{
	/// <summary>
	/// Written for this build (DemandCalculatorElement runs it, the first commit declares it nowhere):
	/// the day's demand of a water network in a scenario. The demands (DemandCollection) and unit
	/// demand loads (UnitDemandLoadCollection) of every demand node in the scenario's demand
	/// alternative are read, as the EPANET engine's adapter reads them, with the SCADA simulator's
	/// daily demand and unit demand adjustments applied in their order (Add, Subtract, Multiply,
	/// Divide, Set on the demands of the adjustment's selection set, 0 the entire network, and of
	/// its pattern or unit demand, 0 all, -1 the fixed-pattern demands), and summed over one day
	/// in gallons. Pattern multipliers are not applied (each demand counts at its base flow all day).
	/// </summary>
	public class NetworkDemandCalculator
	{
		private const string DemandNodeType = "IdahoDemandNode";
		private readonly IDomainDataSet m_domainDataSet;

		public NetworkDemandCalculator(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
		}

		public ICollectionFieldListManager SCADADemandAdjustmentsCollection { get; set; }

		public ICollectionFieldListManager SCADAUnitDemandAdjustmentsCollection { get; set; }

		/// <summary>
		/// The network's demand over the day of baseDate in the scenario, in gallons. The multiplier
		/// from the start of the simulation is that of the patterns at the start, 1 since patterns are
		/// not applied.
		/// </summary>
		public double CalculateDailyNetworkDemandWithSCADAAdjustments(int scenarioID, DateTime baseDate, ref double demandMultiplierFromStartOfSimulation)
		{
			IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(scenarioID);
			IAlternativeManager alternativeManager = m_domainDataSet.AlternativeManager("Demand");
			int demandAlternativeID = scenario.AlternativeID(alternativeManager.AlternativeType().Id);
			IDomainElementManager nodes = m_domainDataSet.DomainElementManager(DemandNodeType);

			double total = 0.0;
			ICrossElementFieldListManager demands = nodes.CrossElementFieldListManager("DemandCollection", "Demand", demandAlternativeID, null, new FilterContextCollection());
			total += SumAdjusted(demands, "DemandCollection_BaseFlow", "DemandCollection_DemandPattern", SCADADemandAdjustmentsCollection,
				"SCADANormalDemandAdjustmentsCollection_NormalDemandScopeID", "SCADANormalDemandAdjustmentsCollection_DemandPatternID",
				"SCADANormalDemandOperation", "SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue",
				"SCADANormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex", "SCADANormalDemandAdjustmentsCollection_Enabled");

			ICrossElementFieldListManager unitDemands = nodes.CrossElementFieldListManager("UnitDemandLoadCollection", "Demand", demandAlternativeID, null, new FilterContextCollection());
			total += SumAdjusted(unitDemands, "UnitDemandLoadCollection_UnitDemandBaseFlow", "UnitDemandLoadCollection_UnitDemandLoadID", SCADAUnitDemandAdjustmentsCollection,
				"SCADAUnitDemandAdjustmentsCollection_UnitDemandScopeID", "SCADAUnitDemandAdjustmentsCollection_UnitDemandID",
				"SCADAUnitDemandOperation", "SCADAUnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue",
				"SCADAUnitDemandAdjustmentsCollection_UnitDemandOrderIndex", "SCADAUnitDemandAdjustmentsCollection_Enabled");

			demandMultiplierFromStartOfSimulation = 1.0;
			// The day's volume: the flow in gallons per day over one day.
			return Unit.GallonsPerDay.ConvertFrom(total, Unit.CubicMetersPerSecond);
		}

		/// <summary>
		/// The rows' flows as stored (cubic metres per second), each adjusted by the enabled adjustments
		/// whose scope and key (pattern or unit demand) it falls in, in the adjustments' order; an
		/// adjustment's value is as stored too (a flow to add, subtract or set, a factor to multiply or
		/// divide by).
		/// </summary>
		private double SumAdjusted(ICrossElementFieldListManager rows, string flowFieldName, string keyFieldName, ICollectionFieldListManager adjustments,
			string scopeFieldName, string adjustmentKeyFieldName, string operationFieldName, string valueFieldName, string orderFieldName, string enabledFieldName)
		{
			IField elementIDs = rows.Field("ElementID");
			IUnitizedField flows = (IUnitizedField)rows.Field(flowFieldName);
			IField keys = rows.Field(keyFieldName);
			flows.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

			int[] order = AdjustmentOrder(adjustments, orderFieldName);
			double total = 0.0;
			for (int row = 0; row < rows.Count; row++)
			{
				double flow = flows.GetDoubleValue(row);
				int elementID = ToInt(elementIDs.GetValue(row));
				int key = ToInt(keys.GetValue(row));
				foreach (int adjustment in order)
				{
					object enabled = adjustments.Field(enabledFieldName).GetValue(adjustment);
					if (enabled is bool && !(bool)enabled)
						continue;
					int scopeID = ToInt(adjustments.Field(scopeFieldName).GetValue(adjustment));
					if (scopeID != 0 && !InSelectionSet(scopeID, elementID))
						continue;
					int adjustmentKey = ToInt(adjustments.Field(adjustmentKeyFieldName).GetValue(adjustment));
					if (adjustmentKey != 0 && !(adjustmentKey == -1 ? key <= 0 : adjustmentKey == key))
						continue;
					double value = Convert.ToDouble(adjustments.Field(valueFieldName).GetValue(adjustment));
					flow = Apply((AdjustmentOperation)ToInt(adjustments.Field(operationFieldName).GetValue(adjustment)), flow, value);
				}
				total += flow;
			}
			return total;
		}

		private static int[] AdjustmentOrder(ICollectionFieldListManager adjustments, string orderFieldName)
		{
			if (adjustments == null)
				return new int[0];
			int[] order = new int[adjustments.Count];
			int[] keys = new int[adjustments.Count];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
				keys[i] = ToInt(adjustments.Field(orderFieldName).GetValue(i));
			}
			Array.Sort(keys, order);
			return order;
		}

		private bool InSelectionSet(int selectionSetID, int elementID)
		{
			HmIDCollection ids = (HmIDCollection)m_domainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSetID);
			return ids != null && ids.Contains(elementID);
		}

		private static double Apply(AdjustmentOperation operation, double flow, double value)
		{
			switch (operation)
			{
				case AdjustmentOperation.Add: return flow + value;
				case AdjustmentOperation.Subtract: return flow - value;
				case AdjustmentOperation.Multiply: return flow * value;
				case AdjustmentOperation.Divide: return value == 0.0 ? flow : flow / value;
				default: return value;
			}
		}

		private static int ToInt(object value)
		{
			return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
		}
	}
}
