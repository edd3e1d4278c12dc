using System;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.DemandCalculator
{
	/// <summary>
	/// The day's demand of a water network in a scenario (DemandCalculatorElement runs it). The
	/// demands (DemandCollection) and unit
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
		/// divide by). The adjustments (and their selection sets) are read once, before the rows.
		/// </summary>
		private double SumAdjusted(ICrossElementFieldListManager rows, string flowFieldName, string keyFieldName, ICollectionFieldListManager adjustments,
			string scopeFieldName, string adjustmentKeyFieldName, string operationFieldName, string valueFieldName, string orderFieldName, string enabledFieldName)
		{
			IField elementIDs = rows.Field("ElementID");
			IUnitizedField flows = (IUnitizedField)rows.Field(flowFieldName);
			IField keys = rows.Field(keyFieldName);
			flows.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

			List<Adjustment> enabled = new List<Adjustment>();
			foreach (int adjustment in AdjustmentOrder(adjustments, orderFieldName))
			{
				object isEnabled = adjustments.Field(enabledFieldName).GetValue(adjustment);
				if (isEnabled is bool && !(bool)isEnabled)
					continue;
				int scopeID = ToInt(adjustments.Field(scopeFieldName).GetValue(adjustment));
				enabled.Add(new Adjustment
				{
					Scope = scopeID == 0 ? null : SelectionSet(scopeID),
					Key = ToInt(adjustments.Field(adjustmentKeyFieldName).GetValue(adjustment)),
					Operation = (AdjustmentOperation)ToInt(adjustments.Field(operationFieldName).GetValue(adjustment)),
					Value = Convert.ToDouble(adjustments.Field(valueFieldName).GetValue(adjustment))
				});
			}

			double total = 0.0;
			for (int row = 0; row < rows.Count; row++)
			{
				double flow = flows.GetDoubleValue(row);
				int elementID = ToInt(elementIDs.GetValue(row));
				int key = ToInt(keys.GetValue(row));
				foreach (Adjustment adjustment in enabled)
				{
					if (adjustment.Scope != null && !adjustment.Scope.Contains(elementID))
						continue;
					if (adjustment.Key != 0 && !(adjustment.Key == -1 ? key <= 0 : adjustment.Key == key))
						continue;
					flow = Apply(adjustment.Operation, flow, adjustment.Value);
				}
				total += flow;
			}
			return total;
		}

		private class Adjustment
		{
			public HmIDCollection Scope;
			public int Key;
			public AdjustmentOperation Operation;
			public double Value;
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

		/// <summary>A selection set's elements; an empty set where it has none.</summary>
		private HmIDCollection SelectionSet(int selectionSetID)
		{
			HmIDCollection ids = (HmIDCollection)m_domainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSetID);
			return ids ?? new HmIDCollection();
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
