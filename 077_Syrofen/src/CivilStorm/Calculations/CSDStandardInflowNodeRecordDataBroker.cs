/*
 * Serves inflow node results, giving catchment elements special handling and passing every other
 * field or element type to the base broker. For a catchment, total outflow is read from stored
 * results first. If that gives NaN for a single step, or null for a series, it is computed through
 * DrainageMasterLibrary from the scenario's hydrograph reader, the time-step list and a factor
 * chosen by the catchment's runoff method. HasLocalInflow is read from a cached InflowListCount
 * field registered in the constructor. That field is re-targeted to the scenario's hydrology
 * alternative and the element's domain type before each read. Catchment total-outflow statistics
 * over all time steps come from min and max of over-time values.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.CivilStorm.Calculations
{
	public class CSDStandardInflowNodeRecordDataBroker : CSDResultRecordDataBrokerBase
	{
		/// <summary>
		/// A field cache handle is registered once in the constructor. GetHasLocalInflow changes
		/// its domain type on each call, so the cached field reflects the last element type read.
		/// </summary>
		private readonly int INFLOW_LIST_COUNT_FLD;

		#region Overrides
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			switch (fieldTypeName)
			{
				case "InflowNodeResults_TotalOutflowResult":
					{
						CSDResultDataConnectionBase resdc = (CSDResultDataConnectionBase)ResultRecordDataBroker(scenarioID).ResultDataConnection;
						DomainElementType elementType = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
						if (elementType == DomainElementType.CatchmentElementManager)
						{
							// The stored result is tried first. NaN signals that it must be
							// computed from the hydrograph output instead.
							double result = (double)base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
							if (double.IsNaN(result))
							{
								double time = 0;
								double[] times = this.ResultDataConnection.TimeStepsInSeconds(scenarioID);
								// A time step outside the list, such as -1, leaves the lookup time
								// at 0.
								if (timeStep > -1 && timeStep < times.Length)
								{
									time = times[timeStep];
								}

								return DrainageMasterLibrary.GetTotalOutflow(elementID, time, resdc.DMWHydrographOutputReader(scenarioID), base.ResultDataConnection.DomainDataSet,
										times, this.GetFuzzyTimeStepUnificationFactor(elementID, scenarioID), scenarioID);
							}
							else
							{
								return result;
							}
						}
						else
						{
							return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
						}
					}
					
				case "InflowNodeResults_HasLocalInflow":
					// The bool result is returned boxed, and unsupported element types throw from
					// GetHasLocalInflow.
					return this.GetHasLocalInflow(elementID, scenarioID);
				default:
					return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
			}
		}

		public override System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string resultFieldTypeName, int timeStep)
		{
			switch (resultFieldTypeName)
			{
				case "InflowNodeResults_TotalOutflowResult":
				case "InflowNodeResults_HasLocalInflow":
					return base.GetValuesBase(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
				default:
					{
						return base.GetValues(domainElementTypeIDs, scenarioID, resultFieldTypeName, timeStep);
					}
			}
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			switch (fieldTypeName)
			{
				case "InflowNodeResults_TotalOutflowResult":
					{
						DomainElementType elementType = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
						if (elementType == DomainElementType.CatchmentElementManager)
						{
							CSDResultDataConnectionBase resdc = (CSDResultDataConnectionBase)ResultRecordDataBroker(scenarioID).ResultDataConnection;
							object result = base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
							// A null series means nothing is stored, so the whole series is
							// computed from the hydrograph for every scenario time step.
							if (result == null)
							{
								double[] times = this.ResultDataConnection.TimeStepsInSeconds(scenarioID);
								return DrainageMasterLibrary.GetTotalOutflowOverTime(elementID, times, resdc.DMWHydrographOutputReader(scenarioID), this.GetFuzzyTimeStepUnificationFactor(elementID, scenarioID), scenarioID);
							}
							else
							{
								return (Array)result;
							}
						}
						
						// Non-catchment elements break out and take the generic path below.
						break;
					}
			}

			Array returnArray = base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
			// Callers receive the array from NaNDoubleArray instead of null when the base has no
			// series.
			if (returnArray == null)
			{
				returnArray = base.NaNDoubleArray(scenarioID);
			}
			return returnArray;
		}

		public override System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			switch (fieldTypeName)
			{
				case "InflowNodeResults_TotalOutflowResult" :
				case "InflowNodeResults_HasLocalInflow" :
					// The catchment check looks only at the first id, so a mixed collection is
					// routed by its first element.
					if(this.IsCatchmentType(elementIDs))
					{
						return base.GetValuesForElementIDsBase(elementIDs, scenarioID, fieldTypeName, timeStep);
					}
					else
					{
						return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
					}
				default:
					{
						return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
					}
			}
		}

		public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
		{
			// Only the first entry of the type-id collection is examined. Non-catchment types, and
			// catchment fields other than these two, go to the base statistics.
			if (domainElementTypeIDs[0] == Convert.ToInt64(DomainElementType.CatchmentElementManager))
			{
				switch (fieldTypeName)
				{
					case "InflowNodeResults_TotalOutflowResult":
						return this.GetTotalOutflowStatisticsForCatchments(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
					case "InflowNodeResults_HasLocalInflow":
						return base.GetStatisticValuesBase(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
				}
			}
			return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
		}
		#endregion

		#region Constructors
		public CSDStandardInflowNodeRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker)
			: base(resultDataConnection, fldResultRecordDataBroker)
		{
			// The field is registered with DMWBasic as its starting domain type, and
			// GetHasLocalInflow replaces that type before each read.
			INFLOW_LIST_COUNT_FLD = base.FieldCache.AddField("InflowListCount", AlternativeType.HydrologyLibrary, DomainElementType.DMWBasic);
		}

		/// <summary>
		/// For the listed node types, selects the scenario's HydrologyLibrary alternative and the
		/// element's type in the cache. It reports true when the inflow list count is above zero.
		/// Any other element type throws IndexOutOfRangeException.
		/// </summary>
		private bool GetHasLocalInflow(int elementID, int scenarioID)
		{
			DomainElementType type = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

			switch (type)
			{
				case DomainElementType.CatchmentElementManager:
				case DomainElementType.DMWInlet:
				case DomainElementType.DMWDualInlet:
				case DomainElementType.DMWJunction:
				case DomainElementType.DMWBasic:
				case DomainElementType.DMWDetentionBasin:
				case DomainElementType.DMWReservoir:
				case DomainElementType.DMWDischargePoint:
				case DomainElementType.DMWSubModel:
					{
						this.FieldCache.SetCurrentAlternativeID(AlternativeType.HydrologyLibrary, scenario.AlternativeID((int)AlternativeType.HydrologyLibrary));
						this.FieldCache.ChangeFieldDomainType(this.INFLOW_LIST_COUNT_FLD, type);
						return (int)(this.FieldCache[this.INFLOW_LIST_COUNT_FLD].GetValue(elementID)) > 0;
					}	
			}
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// SCS unit hydrograph methods, by Tc or by lag, get the time span divided by twice the
		/// number of steps. For times from 0 to 3600 seconds in 7 entries, that is 3600 / 14 ≈
		/// 257.14. Other integer methods give NaN, and a non-integer field value gives 100.
		/// </summary>
		private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID)
		{
			IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			IField method = this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType",
				(int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager,
				scenario.AlternativeID((int)AlternativeType.HydrologicAlternative));
			
			object result = method.GetValue(elementID);

			if (result is int)
			{
				if ((Syrofen.Domain.StormSewer.RunoffMethodTypeEnum)result == Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ScsUnitHydrographTc
					|| (Syrofen.Domain.StormSewer.RunoffMethodTypeEnum)result == Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ScsUnitHydrographLag)
				{
					double[] times = this.ResultDataConnection.TimeStepsInSeconds(scenarioID);
					double duration = times[times.Length - 1] - times[0];
					return duration / (2d * times.Length);
				}
				else
				{
					return double.NaN;
				}
			}
			else
			{
				return 100;
			}
		}

		private double[] GetTotalOutflowStatisticsForCatchments(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
		{
			// Only the all-time-steps request, index -1, uses the over-time min and max, and only
			// when both preprocessing and that scan succeed. Every other case uses the base
			// statistics.
			if (timeStepIndex == -1)
			{
				HmIDCollection ids;
				double max = 0;
				double min = 0;
				if (this.PreProcessStatistics(domainElementTypeIDs, statTypes, scenarioID, out ids)
					&& this.GetMinMaxFromOverTimeMethods(scenarioID, ids, fieldTypeName, out max, out min))
				{
					return BuildMinMaxValues(statTypes, max, min);
				}
			}
			return base.GetStatisticValuesBase(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
		}

		/// <summary>
		/// Decides from the first id alone. An empty collection is never treated as catchments.
		/// </summary>
		private bool IsCatchmentType(HmIDCollection ids)
		{
			if (ids.Count > 0)
			{
				DomainElementType elementType = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(ids[0]);
				if (elementType == DomainElementType.CatchmentElementManager)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
