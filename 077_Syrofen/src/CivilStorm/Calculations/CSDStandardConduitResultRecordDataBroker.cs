/*
 * Computes conduit capacity results on request: full capacity, design capacity, discharge minus
 * capacity, and discharge as a percentage of capacity. Every other field goes to the base broker.
 * Single-element paths first set the shared capacity calculator's LinkSlope from the derived link
 * slope, then ask it for a capacity and combine that with the standard link discharge at one time
 * step or across all time steps. Multi-element and statistics paths first build a capacity array
 * aligned with the id collection, then apply it to a dictionary of discharges for each time step.
 * LinkSlope is one shared value that is reassigned for each element, so every capacity call must
 * come right after the slope assignment for that same element.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;


namespace Syrofen.CivilStorm.Calculations
{
	public class CSDStandardConduitResultRecordDataBroker : CSDResultRecordDataBrokerBase
	{
		/// <summary>
		/// One calculator is shared by all calls, and its LinkSlope holds the slope of whichever
		/// element was set last. It must be reassigned before each FullCapacity or DesignCapacity
		/// call.
		/// </summary>
		private CalculatedConduitCapacityResult m_CapacityResult;
		#region Constructors
		public CSDStandardConduitResultRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker)
			: base(resultDataConnection, fldResultRecordDataBroker)
		{
			// Built once against the connection's domain data set and reused for the lifetime of
			// this broker.
			m_CapacityResult = new CalculatedConduitCapacityResult(ResultDataConnection.DomainDataSet);
		}
		#endregion

		#region Overrides
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The slope is read at the requested time step and set before the switch, so any
			// capacity computed below uses this element's slope. It is also set for fields that
			// fall through to the base.
			m_CapacityResult.LinkSlope = (double)ResultDataConnection.ResultRecordDataBroker("DerivedLinkResults").GetValue(elementID, scenarioID, "DerivedLinkResults_Slope", timeStep);
			switch (fieldTypeName)
			{
				case "StandardConduitResults_FullCapacity":
					return m_CapacityResult.FullCapacity(elementID, scenarioID);
				case "StandardConduitResults_CalculatedDesignCapacity":
					return m_CapacityResult.DesignCapacity(elementID, scenarioID);
				case "StandardConduitResults_ExcessDesignCapacity":
					{
						// Excess is discharge minus capacity, so a positive value means flow is
						// above capacity. For example, a discharge of 12 against a design capacity
						// of 10 returns 2.
						double capacity = m_CapacityResult.DesignCapacity(elementID, scenarioID);
						double discharge = GetDischarge(elementID, scenarioID, timeStep);
						return discharge - capacity;
					}
				case "StandardConduitResults_ExcessFullCapacity":
					{
						double fullCapacity = m_CapacityResult.FullCapacity(elementID, scenarioID);
						double discharge = GetDischarge(elementID, scenarioID, timeStep);
						return discharge - fullCapacity;
					}
				case "StandardConduitResults_FlowFullCapacityRatio":
					{
						double fullCapacity = m_CapacityResult.FullCapacity(elementID, scenarioID);
						double discharge = GetDischarge(elementID, scenarioID, timeStep);

						// Only the case where both values are zero is mapped to 0. A zero capacity
						// with a nonzero discharge follows double division, so 5 / 0 gives
						// +Infinity. A discharge of 3 against a capacity of 4 returns 75.
						if (fullCapacity == 0 && discharge == 0)
						{
							return 0.0;
						}
						else
						{
							return (discharge / fullCapacity) * 100;
						}
					}
				case "StandardConduitResults_FlowDesignCapacityRatio":
					{
						double designCapacity = m_CapacityResult.DesignCapacity(elementID, scenarioID);
						double discharge = GetDischarge(elementID, scenarioID, timeStep);

						if (designCapacity == 0 && discharge == 0)
						{
							return 0.0;
						}
						else
						{
							return (discharge / designCapacity) * 100;
						}
					}
				default:
					return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
			}
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// The output holds one slot per scenario time step, in the same order as the discharge
			// series.
			int count = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
			double[] resultsArray = new double[count];
			// The slope is read once, at time step 0, and that single capacity is used for every
			// time step of the series.
			m_CapacityResult.LinkSlope = (double)ResultDataConnection.ResultRecordDataBroker("DerivedLinkResults").GetValue(elementID, scenarioID, "DerivedLinkResults_Slope", 0);
			switch (fieldTypeName)
			{
				case "StandardConduitResults_FullCapacity":
					{
						double capacity = m_CapacityResult.FullCapacity(elementID, scenarioID);
						for (int i = 0; i < count; ++i)
						{
							// Capacity does not change with time here, so the same value fills
							// every slot.
							resultsArray[i] = capacity;
						}
					}
					break;
				case "StandardConduitResults_CalculatedDesignCapacity":
					{
						double capacity = m_CapacityResult.DesignCapacity(elementID, scenarioID);
						for (int i = 0; i < count; ++i)
						{
							resultsArray[i] = capacity;
						}
					}
					break;
				case "StandardConduitResults_ExcessDesignCapacity":
					{
						double capacity = m_CapacityResult.DesignCapacity(elementID, scenarioID);
						// The discharge series is indexed by the same time-step positions as
						// resultsArray, so entry i of one pairs with entry i of the other.
						double[] discharges = GetDischargesOverTime(elementID, scenarioID);
						for (int i = 0; i < count; ++i)
						{
							resultsArray[i] = discharges[i] - capacity;
						}
					}
					break;
				case "StandardConduitResults_ExcessFullCapacity":
					{
						double fullCapacity = m_CapacityResult.FullCapacity(elementID, scenarioID);
						double[] discharges = GetDischargesOverTime(elementID, scenarioID);
						for (int i = 0; i < count; ++i)
						{
							resultsArray[i] = discharges[i] - fullCapacity;
						}
					}
					break;
				case "StandardConduitResults_FlowFullCapacityRatio":
					{
						double fullCapacity = m_CapacityResult.FullCapacity(elementID, scenarioID);
						double[] discharges = GetDischargesOverTime(elementID, scenarioID);

						for (int i = 0; i < count; ++i)
						{
							// Same zero-over-zero rule as GetValue, applied at each step. Steps
							// with zero capacity and nonzero discharge become infinite.
							if (discharges[i] == 0 && fullCapacity == 0)
							{
								resultsArray[i] = 0;
							}
							else
							{
								resultsArray[i] = (discharges[i] / fullCapacity) * 100;
							}
						}
					}
					break;
				case "StandardConduitResults_FlowDesignCapacityRatio":
					{
						double designCapacity = m_CapacityResult.DesignCapacity(elementID, scenarioID);
						double[] discharges = GetDischargesOverTime(elementID, scenarioID);

						for (int i = 0; i < count; ++i)
						{
							if (discharges[i] == 0 && designCapacity == 0)
							{
								resultsArray[i] = 0;
							}
							else
							{
								resultsArray[i] = (discharges[i] / designCapacity) * 100;
							}
						}
					}
					break;
				default:
					// Fields not handled here return the base array directly instead of
					// resultsArray.
					return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
			}
			return resultsArray;
		}

		public override System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string resultFieldTypeName, int timeStep)
		{
			// The six capacity fields are sent through GetValuesBase instead of the base override,
			// which handles all other fields.
			if (HandleFieldInCSDBroker(resultFieldTypeName))
			{
				return base.GetValuesBase(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
			}
			else
			{
				return base.GetValues(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
			}
		}

		public override System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			switch (fieldTypeName)
			{
				case "StandardConduitResults_FullCapacity":
				case "StandardConduitResults_CalculatedDesignCapacity":
					// The plain capacities need no discharge, so they use the generic per-element
					// path, which calls back into GetValue for each id.
					return GetValuesForElementIDsBase(elementIDs, scenarioID, fieldTypeName, timeStep);
				case "StandardConduitResults_ExcessDesignCapacity":
				case "StandardConduitResults_ExcessFullCapacity":
				case "StandardConduitResults_FlowFullCapacityRatio":
				case "StandardConduitResults_FlowDesignCapacityRatio":
					{
						// The capacities array is positionally aligned with elementIDs, and
						// GetConduitValues relies on that alignment.
						double[] capacities = GetConduitCapacities(elementIDs, scenarioID, fieldTypeName);
						return GetConduitValues(elementIDs, scenarioID, fieldTypeName, capacities, timeStep);
					}
				default:
					return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			}
		}

		public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
		{
			switch (fieldTypeName)
			{
				case "StandardConduitResults_FullCapacity":
				case "StandardConduitResults_CalculatedDesignCapacity":
					return this.GetStatisticValuesBase(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
				case "StandardConduitResults_ExcessDesignCapacity":
				case "StandardConduitResults_ExcessFullCapacity":
				case "StandardConduitResults_FlowFullCapacityRatio":
				case "StandardConduitResults_FlowDesignCapacityRatio":
					HmIDCollection ids;
					// The time-step scan runs only when PreProcessStatistics succeeds. Otherwise
					// the break leads to GetStatisticValuesBase below.
					if (PreProcessStatistics(domainElementTypeIDs, statTypes, scenarioID, out ids))
					{
						return GetConduitCapacityMaxMin(ids, scenarioID, fieldTypeName, statTypes);
					}
					break;
				default:
					return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
			}
			return this.GetStatisticValuesBase(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
		}
		#endregion

		#region Private and Protected Methods
		/// <summary>
		/// True for exactly the six fields this broker computes itself.
		/// </summary>
		private bool HandleFieldInCSDBroker(string fieldTypeName)
		{
			switch (fieldTypeName)
			{
				case "StandardConduitResults_FullCapacity":
				case "StandardConduitResults_CalculatedDesignCapacity":
				case "StandardConduitResults_ExcessDesignCapacity":
				case "StandardConduitResults_ExcessFullCapacity":
				case "StandardConduitResults_FlowFullCapacityRatio":
				case "StandardConduitResults_FlowDesignCapacityRatio":
					return true;
			}
			return false;
		}

		private double GetDischarge(int elementID, int scenarioID, int timeStep)
		{
			return (double)base.ResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValue(
								elementID, scenarioID, "StandardLinkResults_StandardLinkDischarge", timeStep);
		}

		/// <summary>
		/// Returns a dictionary of discharges keyed by element id. GetConduitValues then overwrites
		/// its entries in place.
		/// </summary>
		private System.Collections.IDictionary GetDischarges(HmIDCollection ids, int scenarioID, Int32 timeStep)
		{
			return base.ResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValuesForElementIDs(
								ids, scenarioID, "StandardLinkResults_StandardLinkDischarge", timeStep);
		}

		private double[] GetDischargesOverTime(int elementID, int scenarioID)
		{
			return (double[])base.ResultDataConnection.ResultRecordDataBroker("StandardLinkResults").GetValuesOverTime(
								elementID, scenarioID, "StandardLinkResults_StandardLinkDischarge");
		}

		/// <summary>
		/// Finds the minimum and maximum of a derived field over every time step and every id.
		/// Infinite and NaN values are skipped, such as ratios with zero capacity. max starts at
		/// the most negative double and min at the largest double, so the first finite value
		/// replaces both.
		/// </summary>
		private double[] GetConduitCapacityMaxMin(HmIDCollection ids, int scenarioID, string fieldTypeName, StatisticType[] statTypes)
		{
			double max = Double.MinValue;
			double min = Double.MaxValue;
			// Capacities do not depend on the time step, so they are computed once outside the
			// loop.
			double[] capacities = GetConduitCapacities(ids, scenarioID, fieldTypeName);
			int timeStepCount = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
			for (int i = 0; i < timeStepCount; ++i)
			{
				System.Collections.IDictionary vafs = GetConduitValues(ids, scenarioID, fieldTypeName, capacities, i);

				foreach (int index in ids)
				{
					double val = (double)(vafs[index]);
					if (!double.IsInfinity(val) && !double.IsNaN(val))
					{
						max = Math.Max(val, max);
						min = Math.Min(val, min);
					}
				}
			}
			// max still equals Double.MinValue when no finite value was seen, for example when
			// every ratio was infinite. In that case both are reported as 0.
			if (max == Double.MinValue)
			{
				max = min = 0;
			}

			return BuildMinMaxValues(statTypes, max, min);
		}

		/// <summary>
		/// Starts from the discharges dictionary and rewrites each id's entry using capacities[i],
		/// which must match ids[i]. Field names other than the four derived ones return the
		/// discharges unchanged.
		/// </summary>
		private System.Collections.IDictionary GetConduitValues(HmIDCollection ids, int scenarioID, string fieldTypeName, double[] capacities, int timeStep)
		{
			System.Collections.IDictionary returnDict = this.GetDischarges(ids, scenarioID, timeStep);
			switch (fieldTypeName)
			{
				case "StandardConduitResults_ExcessDesignCapacity":
				case "StandardConduitResults_ExcessFullCapacity":
					for (int i = 0; i < ids.Count; ++i)
					{
						returnDict[ids[i]] = (double)returnDict[ids[i]] - capacities[i];
					}
					break;
				case "StandardConduitResults_FlowDesignCapacityRatio":
				case "StandardConduitResults_FlowFullCapacityRatio":
					for (int i = 0; i < ids.Count; ++i)
					{
						if (returnDict.Contains(ids[i]))
						{
							double dischargeValue = (double)returnDict[ids[i]];
							// A discharge of 0 with a capacity of 0 gives 0. A discharge of 6 with
							// a capacity of 8 gives 75.
							if (capacities[i] == 0 && dischargeValue == 0)
							{
								returnDict[ids[i]] = 0.0;
							}
							else
							{
								returnDict[ids[i]] = dischargeValue / capacities[i] * 100;
							}
						}
						else
						{
							// Ids with no discharge entry get a ratio of 0.
							returnDict[ids[i]] = 0.0;
						}
						
					}
					break;
			}
			return returnDict;
		}

		/// <summary>
		/// The design fields use DesignCapacity and the full fields use FullCapacity. Any other
		/// field name returns null, not an empty array.
		/// </summary>
		private double[] GetConduitCapacities(HmIDCollection ids, int scenarioID, string fieldTypeName)
		{
			double[] capacities = new double[ids.Count];
			switch (fieldTypeName)
			{
				case "StandardConduitResults_ExcessDesignCapacity":
				case "StandardConduitResults_FlowDesignCapacityRatio":
					for (int i = 0; i < ids.Count; ++i)
					{
						// The slope must be reset for each id before the capacity call, because
						// the calculator is shared and would otherwise keep the previous element's
						// slope. As elsewhere, time step 0 supplies the slope.
						m_CapacityResult.LinkSlope = (double)ResultDataConnection.ResultRecordDataBroker("DerivedLinkResults").GetValue(ids[i], scenarioID, "DerivedLinkResults_Slope", 0);
						capacities[i] = m_CapacityResult.DesignCapacity(ids[i], scenarioID);
					}
					break;
				case "StandardConduitResults_ExcessFullCapacity":
				case "StandardConduitResults_FlowFullCapacityRatio":
					for (int i = 0; i < ids.Count; ++i)
					{
						m_CapacityResult.LinkSlope = (double)ResultDataConnection.ResultRecordDataBroker("DerivedLinkResults").GetValue(ids[i], scenarioID, "DerivedLinkResults_Slope", 0);
						capacities[i] = m_CapacityResult.FullCapacity(ids[i], scenarioID);
					}
					break;
				default:
					return null;
			}
			return capacities;
		}
		#endregion
	}
}
