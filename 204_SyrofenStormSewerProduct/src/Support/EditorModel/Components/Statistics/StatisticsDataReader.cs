/*
 * Reads the time series, catchment areas and simulation time settings that statistics need from a
 * domain data set's active scenario. Each series request picks a result field from the object
 * category and an integer variable code, then reads that field's values over time for the selected
 * element. Codes outside a category's fixed cases lead to a pollutant collection, whose
 * concentration curve is read point by point instead. Start time, end time, step count, step size
 * and the result connection are each read on first access and then kept for the life of the
 * instance. Catchment areas are kept per id in the same way, so later changes to the active
 * scenario are not picked up by an existing reader.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	public class StatisticsDataReader
	{
		/// <summary>
		/// The data set behind every field, scenario and engine lookup; it is set once in the
		/// constructor.
		/// </summary>
		private IDomainDataSet m_domainDataSet;

		private string _CalcOptionsEngineName;

		/// <summary>
		/// Each cached value below is paired with a flag that records whether it has been read yet,
		/// so a default value such as zero is never mistaken for a cached one.
		/// </summary>
		private double m_timeStep;
		private bool m_timeStepRead = false;

		private int m_numberOfSteps;
		private bool m_numberOfStepsRead = false;

		private DateTime m_startDateTime;
		private bool m_startDateTimeRead = false;

		private DateTime m_stopDateTime;
		private bool m_stopDateTimeRead = false;

		private IResultDataConnection m_resultDataConnection;

		/// <summary>
		/// Created lazily through CatchmentIdAreaMap, and grows by one entry for each distinct
		/// catchment id that is asked for.
		/// </summary>
		private IDictionary<int, double> m_catchmentIdAreaMap;

		
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="domainDataSet"></param>
		public StatisticsDataReader(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			// This name is used only for the calculation options lookups in StartDateTime and
			// EndDateTime. The field and engine lookups elsewhere pass the same name as a literal,
			// so the two must change together.
			_CalcOptionsEngineName = "IxsalioProductEngine";
		}

		/// <summary>
		/// Get the time series of one variable (such as depth, head)
		/// </summary>
		/// <returns></returns>
		public double[] GetVarialbeValues(StatsSelection statsSelect)
		{
			// Must be assigned before it is passed by ref. The pump and system branches never set
			// it, so those categories always take the time-variant path.
			bool isWaterQualityResult = false;

			IResultField resultField;

			ObjectCategoryEnum objectCategory = statsSelect.ObjectType;
			switch (objectCategory)
			{
				case ObjectCategoryEnum.Catchment:
					resultField = GetCatchmentResultField(statsSelect, ref isWaterQualityResult);
					break;
				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					resultField = GetNodeResultField(statsSelect, ref isWaterQualityResult);
					break;
				case ObjectCategoryEnum.Link:
					resultField = GetLinkResultField(statsSelect, ref isWaterQualityResult);
					break;
				case ObjectCategoryEnum.Pump:
					resultField = GetPumpResultField(statsSelect);
					break;
				case ObjectCategoryEnum.System:
					resultField = GetSystemResultField(statsSelect);
					break;
				default:
					resultField = null;
					break;
			}

			if (!isWaterQualityResult)
			{
				try
				{
					// System results belong to the whole scenario, so they are read with element
					// id 0 instead of the selection's id.
					if (statsSelect.ObjectType == ObjectCategoryEnum.System)
					{
						return (double[])((IResultTimeVariantField)resultField).GetValuesOverTime(0,
																		DomainDataSet.ScenarioManager.ActiveScenarioID);
					}
					return (double[])((IResultTimeVariantField)resultField).GetValuesOverTime(statsSelect.ID,
																		DomainDataSet.ScenarioManager.ActiveScenarioID);
					
				}
				catch (NotImplementedException)
				{
					// A field that throws NotImplementedException when its series is read yields
					// an empty array instead of an error.
					return new double[0];
				}
			}
			else
			{
				// On the water quality path, the pollutant field's value for the element is itself
				// a collection, whose curve sub-field is indexed by pollutant.
				ICollectionFieldListManager resultTimeConncCurveCollection =
								(ICollectionFieldListManager)resultField.GetValue(statsSelect.ID);

				IField resultTimeConcentrationCurveField =
								resultTimeConncCurveCollection.Field("ResultTimeConcentrationCurve");

				// Water quality codes are offset by 100, so a selection with VariableType 102
				// reads curve entry 2.
				int varType = (statsSelect.VariableType - 100);
				ICollectionFieldListManager concentrationCurveFieldManager = (ICollectionFieldListManager)
								resultTimeConcentrationCurveField.GetValue(varType);

				IField concentrationField =
								concentrationCurveFieldManager.Field("ResultTimeConcentrationCurve_Concentration");

				// The array length follows the curve's own point count, not NumberOfSteps.
				int valueCount = concentrationCurveFieldManager.Count;

				double[] concentrationValues = new double[valueCount];

				for (int i = 0; i < valueCount; i++)
				{
					concentrationValues[i] = (double)concentrationField.GetValue(i);
				}
				return concentrationValues;
			}
		}

		/// <summary>
		/// Works like GetVarialbeValues but has no water quality branch. Links always read flow and
		/// pumps always read discharge, whatever the VariableType. For catchments, code 3 and any
		/// unlisted code both read the inflow node total outflow field, whereas
		/// GetCatchmentResultField reads the flow-out field for code 3.
		/// </summary>
		public double[] GetVolumeFlowValues(StatsSelection statsSelect)
		{
			IResultField resultField;

			ObjectCategoryEnum objectCategory = statsSelect.ObjectType;
			switch (objectCategory)
			{
				case ObjectCategoryEnum.Catchment:
					switch (statsSelect.VariableType)
					{
						case 0:
							resultField = DomainDataSet.FieldManager.ResultField(
											"SwmmCatchmentResults_RainfallIntensity",
											"IxsalioProductEngine",
											"SwmmCatchmentResults") as IResultField;
							break;

						case 1:
							resultField = DomainDataSet.FieldManager.ResultField(
											"SwmmCatchmentResults_SnowDepth",
											"IxsalioProductEngine",
											"SwmmCatchmentResults") as IResultField;
							break;

						case 2:
							resultField = DomainDataSet.FieldManager.ResultField(
											"SwmmCatchmentResults_LossRate",
											"IxsalioProductEngine",
											"SwmmCatchmentResults") as IResultField;
							break;
						case 3:
							resultField = DomainDataSet.FieldManager.ResultField(
											"InflowNodeResults_TotalOutflowResult",
											"IxsalioProductEngine",
											"InflowNodeResults") as IResultField;
							break;
						case 4:
							resultField = DomainDataSet.FieldManager.ResultField(
											"SwmmCatchmentResults_GroundwaterFlow",
											"IxsalioProductEngine",
											"SwmmCatchmentResults") as IResultField;
							break;
						case 5:
							resultField = DomainDataSet.FieldManager.ResultField(
											"SwmmCatchmentResults_GroundwaterElevation",
											"IxsalioProductEngine",
											"SwmmCatchmentResults") as IResultField;
							break;
						default:
							resultField = (IResultField)DomainDataSet.FieldManager.ResultField(
											"InflowNodeResults_TotalOutflowResult",
											"IxsalioProductEngine",
											"InflowNodeResults");
							break;
					}
					break;

				case ObjectCategoryEnum.Node:
				case ObjectCategoryEnum.AirValve:
					switch (statsSelect.VariableType)
					{
						case 0:
						case 1:
						case 2:
						case 3:
							resultField = null;
							break;
						case 4://Inflow node lateral result
							resultField = DomainDataSet.FieldManager.ResultField(
											"InflowNodeResults_TotalInflowResult",
											"IxsalioProductEngine",
											"InflowNodeResults") as IResultField;
							break;
						case 5:
							resultField = DomainDataSet.FieldManager.ResultField(
										"LostFlowResults_ResultLostFlow",
										"IxsalioProductEngine",
										"LostFlowResults") as IResultField;
							break;
						default:
							// Node codes above 5 return null instead of a series.
							return null;
					}
					break;

				case ObjectCategoryEnum.Link:
					resultField = DomainDataSet.FieldManager.ResultField(
											"BasicFlowResults_Flow",
											"IxsalioProductEngine",
											"BasicFlowResults") as IResultField;
					break;

				case ObjectCategoryEnum.Pump:
					resultField = DomainDataSet.FieldManager.ResultField(
											"PumpResults_PumpDischarge",
											"IxsalioProductEngine",
											"PumpResults") as IResultField;
					break;

				case ObjectCategoryEnum.System:
					resultField = GetSystemResultField(statsSelect);
					break;

				default:
					resultField = null;
					break;
			}

			// System series use element id 0, as in GetVarialbeValues.
			if (statsSelect.ObjectType == ObjectCategoryEnum.System)
			{
				return (double[])((IResultTimeVariantField)resultField).GetValuesOverTime(0,
																DomainDataSet.ScenarioManager.ActiveScenarioID);
			}
			return (double[])((IResultTimeVariantField)resultField).GetValuesOverTime(statsSelect.ID,
															DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Returns the area from the per-instance cache. On a miss it reads the area from the
		/// domain field and stores it, so each id is read from the field only once.
		/// </summary>
		public double GetCatchmentArea(int catchmentId)
		{
			if (CatchmentIdAreaMap.ContainsKey(catchmentId))
			{
				return CatchmentIdAreaMap[catchmentId];
			}

			// The working unit is set on the field before the read, so the cached area is in that
			// unit.
			IField areaField = DomainDataSet.FieldManager.DomainElementField("Hydrologic_Area", 7, 6);

			((IUnitizedField)areaField).WorkingUnitIndex = (UnitConversionManager.UnitIndex)236; //BUG : No enumeration for area
			double catchArea = (double)areaField.GetValue(catchmentId);
			CatchmentIdAreaMap.Add(new KeyValuePair<int, double>(catchmentId, catchArea));
			return catchArea;
		}

		public DateTime StartDateTime
		{
			get
			{
				if (!m_startDateTimeRead)
				{
					int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
					// The options record id is looked up for the active scenario, and that same id
					// is then used as the key for every options field read below.
					int calcOptionsEngineId = ((IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId)).CalculationOptionsID(_CalcOptionsEngineName);

					ICalculationOptions calcOptions = (ICalculationOptions)DomainDataSet.ScenarioManager.CalculationOptionsManager(_CalcOptionsEngineName).Element(calcOptionsEngineId);

					IField baseDateField = calcOptions.CalculationOptionsField("BaseDate");
					IField startDateTimeField = calcOptions.CalculationOptionsField("AnalysisStartTime");

					DateTime baseDateTime = (DateTime)baseDateField.GetValue(calcOptionsEngineId);
					DateTime startTime = (DateTime)startDateTimeField.GetValue(calcOptionsEngineId);

					// Only the date comes from BaseDate, and only the hour, minute and second come
					// from AnalysisStartTime. A start time of 06:30:15 gives 06:30:15 on the base
					// date's day, and any sub-second part is dropped.
					m_startDateTime = new DateTime(baseDateTime.Year, baseDateTime.Month, baseDateTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
					m_startDateTimeRead = true;
				}
				return m_startDateTime;
			}
		}

		public DateTime EndDateTime
		{
			get
			{
				if (!m_stopDateTimeRead)
				{
					int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
					int calcOptionsEngineId = ((IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId)).CalculationOptionsID(_CalcOptionsEngineName);

					ICalculationOptions calcOptions = (ICalculationOptions)DomainDataSet.ScenarioManager.CalculationOptionsManager(_CalcOptionsEngineName).Element(calcOptionsEngineId);
					IField durationTypeField = calcOptions.CalculationOptionsField("DurationType");
					DurationTypeEnum durationType = (DurationTypeEnum)durationTypeField.GetValue(calcOptionsEngineId);

					// A user-defined duration is added in hours to StartDateTime, which reads and
					// caches the start if that has not happened yet. For example, 36 hours from a
					// 06:00 start ends at 18:00 on the next day.
					if (durationType == DurationTypeEnum.UserDefinedDuration)
					{
						IField durationField = calcOptions.CalculationOptionsField("EpsType_Duration");
						((IUnitizedField)durationField).WorkingUnitIndex = (UnitConversionManager.UnitIndex)99; //BUG : no enumeration for hours

						double duration = (double)durationField.GetValue(calcOptionsEngineId);
						m_stopDateTime = StartDateTime.AddHours(duration);
					}
					else
					{
						// Any other duration type combines the end date's day with the end time's
						// hour, minute and second, in the same way StartDateTime builds the start.
						IField endDateField = calcOptions.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndDate");
						IField endTimeField = calcOptions.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndTime");

						DateTime enddate = (DateTime)endDateField.GetValue(calcOptionsEngineId);
						DateTime endTime = (DateTime)endTimeField.GetValue(calcOptionsEngineId);

						m_stopDateTime = new DateTime(enddate.Year, enddate.Month, enddate.Day, endTime.Hour, endTime.Minute, endTime.Second);

					}
					m_stopDateTimeRead = true;
				}
				return m_stopDateTime;
			}
		}

		public int NumberOfSteps
		{
			get
			{
				if (!m_numberOfStepsRead)
				{
					// Every time step offset counts as one step, so the count is the length of the
					// offsets array. This fetch is separate from the one in TimeStep.
					double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(DomainDataSet.ScenarioManager.ActiveScenarioID);
					m_numberOfSteps = timeSteps.Length;

					m_numberOfStepsRead = true;
				}
				return m_numberOfSteps;
			}
		}

		public double TimeStep
		{
			get
			{
				if (!m_timeStepRead)
				{
					double[] metricTimeSteps = ResultDataConnection.TimeStepsInSeconds(DomainDataSet.ScenarioManager.ActiveScenarioID);
					if (metricTimeSteps.Length < 2)
					{
						m_timeStep = 0;
					}
					else
					{
						// Only the first two offsets are compared: offsets 0, 300 and 600 give 300
						// seconds. With fewer than two offsets the step is 0.
						m_timeStep = metricTimeSteps[1] - metricTimeSteps[0];
					}
					m_timeStepRead = true;
				}
				return m_timeStep;
			}
		}

		public IResultDataConnection ResultDataConnection
		{
			get
			{
				// The engine's connection is fetched on first use and reused for every later time
				// step read.
				if (m_resultDataConnection == null)
				{
					m_resultDataConnection = DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection;
				}
				return m_resultDataConnection;
			}
		}

		/// <summary>
		/// Maps catchment codes 0 to 5 to fixed result fields. Every other code goes to the
		/// pollutant collection with the flag set, and the caller then uses VariableType minus 100
		/// as the pollutant index.
		/// </summary>
		private IResultField GetCatchmentResultField(StatsSelection statsSelect, ref bool isWaterQualityResult)
		{
			isWaterQualityResult = false;
			switch (statsSelect.VariableType)
			{
				case 0:
					return DomainDataSet.FieldManager.ResultField("SwmmCatchmentResults_RainfallIntensity",
						"IxsalioProductEngine", "SwmmCatchmentResults") as IResultField;

				case 1:
					return DomainDataSet.FieldManager.ResultField("SwmmCatchmentResults_SnowDepth",
						"IxsalioProductEngine", "SwmmCatchmentResults") as IResultField;

				case 2:
					return DomainDataSet.FieldManager.ResultField("SwmmCatchmentResults_LossRate",
						"IxsalioProductEngine", "SwmmCatchmentResults") as IResultField;

				case 3:
					return DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut",
						"IxsalioProductEngine", "FlowOutResults") as IResultField;
				case 4:
					return DomainDataSet.FieldManager.ResultField("SwmmCatchmentResults_GroundwaterFlow",
						"IxsalioProductEngine", "SwmmCatchmentResults") as IResultField;
				case 5:
					return DomainDataSet.FieldManager.ResultField("SwmmCatchmentResults_GroundwaterElevation",
						"IxsalioProductEngine", "SwmmCatchmentResults") as IResultField;

				default:

					isWaterQualityResult = true;
					return (IResultField)DomainDataSet.FieldManager.ResultField("PollutantsCollection",
						"IxsalioProductEngine", "WaterQualityResults");
			}
		}

		/// <summary>
		/// Maps node codes 0 to 5 to depth, grade, volume and flow fields. Any other code selects
		/// the pollutant collection and sets the flag.
		/// </summary>
		private IResultField GetNodeResultField(StatsSelection statsSelect, ref bool isWaterQualityResult)
		{
			isWaterQualityResult = false;
			switch (statsSelect.VariableType)
			{
				case 0:
					return DomainDataSet.FieldManager.ResultField("BasicDepthResults_Depth",
						"IxsalioProductEngine", "BasicDepthResults") as IResultField;

				case 1:
					return DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade",
						"IxsalioProductEngine", "BasicHydraulicGradeResults") as IResultField;

				case 2:
					return DomainDataSet.FieldManager.ResultField("BasicVolumeResults_Volume",
						"IxsalioProductEngine", "BasicVolumeResults") as IResultField;

				case 3: //use lateral inflow for flow in 5.6.5: TotalLocalInflowResult
					return DomainDataSet.FieldManager.ResultField("InflowNodeResults_TotalLocalInflowResult",
							"IxsalioProductEngine", "InflowNodeResults") as IResultField;

				case 4: // New total flow in result
					return DomainDataSet.FieldManager.ResultField("FlowInResults_TotalFlowIn",
						"IxsalioProductEngine", "FlowInResults") as IResultField;

				case 5: // Flooding results
					return DomainDataSet.FieldManager.ResultField("LostFlowResults_ResultLostFlow",
						"IxsalioProductEngine", "LostFlowResults") as IResultField;

				default:

					isWaterQualityResult = true;
					return (IResultField)DomainDataSet.FieldManager.ResultField("PollutantsCollection",
						"IxsalioProductEngine", "WaterQualityResults");
			}
		}

		/// <summary>
		/// Maps link codes 0 to 4 to fixed fields. Any other code selects the pollutant collection
		/// and sets the flag.
		/// </summary>
		private IResultField GetLinkResultField(StatsSelection statsSelect, ref bool isWaterQualityResult)
		{
			isWaterQualityResult = false;
			int variableType = statsSelect.VariableType;
			switch (variableType)
			{
				case 0: //flow
					return DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow",
						"IxsalioProductEngine", "BasicFlowResults") as IResultField;

				case 1: //depth
					return DomainDataSet.FieldManager.ResultField("BasicDepthResults_Depth",
						"IxsalioProductEngine", "BasicDepthResults") as IResultField;

				case 2:	//velocity
					return DomainDataSet.FieldManager.ResultField("BasicVelocityResults_Velocity",
						"IxsalioProductEngine", "BasicVelocityResults") as IResultField;

				case 3://froud number
					return DomainDataSet.FieldManager.ResultField("FroudeNumberResults_FroudeNumber",
						"IxsalioProductEngine", "FroudeNumberResults") as IResultField;

				case 4://capacity
					// The capacity ratio field gets its working unit set before it is returned, so
					// values read through it arrive in that unit.
					IField resultField = DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FlowToDesignCapacityRatio",
						"IxsalioProductEngine", "GravityDerivedCapacityResults") as IResultField;
					((IUnitizedField)resultField).WorkingUnitIndex = (UnitConversionManager.UnitIndex)251; // BUG: no enumeration for PERCENT
					return (IResultField)resultField;
				default:

					isWaterQualityResult = true;
					return (IResultField)DomainDataSet.FieldManager.ResultField("PollutantsCollection",
						"IxsalioProductEngine", "WaterQualityResults");
			}
		}

		/// <summary>
		/// Only codes 0 and 1 are mapped and any other code returns null. Pumps have no water
		/// quality fallback.
		/// </summary>
		private IResultField GetPumpResultField(StatsSelection statsSelect)
		{
			switch (statsSelect.VariableType)
			{

				case 0:
					return DomainDataSet.FieldManager.ResultField("PumpResults_PumpHead",
						"IxsalioProductEngine", "PumpResults") as IResultField;
				case 1:
					return DomainDataSet.FieldManager.ResultField("PumpResults_PumpDischarge",
						"IxsalioProductEngine", "PumpResults") as IResultField;

				default:
					return null;
			}

		}

		/// <summary>
		/// Maps codes 0 to 12 to a scenario result field name, then searches the engine's scenario
		/// result fields in order for an exact, case-sensitive name match. When no name matches,
		/// the method returns null.
		/// </summary>
		private IResultField GetSystemResultField(StatsSelection statsSelect)
		{
			FieldCollection systemResultFields = DomainDataSet.FieldManager.ScenarioResultFields(
																					"IxsalioProductEngine");
			string fieldName = string.Empty;
			switch (statsSelect.VariableType)
			{
				case 0:
					fieldName = "HmiScenarioResultRecord_Temperature";
					break;
				case 1:
					fieldName = "HmiScenarioResultRecord_PrecipitationIntensity";
					break;

				case 2:
					fieldName = "HmiScenarioResultRecord_SnowDepth";
					break;

				case 3:
					fieldName = "HmiScenarioResultRecord_LossesRate";
					break;

				case 4:
					fieldName = "HmiScenarioResultRecord_Runoff";
					break;
				case 5:
					fieldName = "HmiScenarioResultRecord_DryWeatherInflow";
					break;

				case 6:
					fieldName = "HmiScenarioResultRecord_GroundwaterInflow";
					break;

				case 7:
					fieldName = "HmiScenarioResultRecord_InfiltrationAndInflow";
					break;

				case 8:
					fieldName = "HmiScenarioResultRecord_DirectInflow";
					break;

				case 9:
					fieldName = "HmiScenarioResultRecord_TotalInflow";
					break;

				case 10:
					fieldName = "HmiScenarioResultRecord_Flooding";
					break;

				case 11:
					fieldName = "HmiScenarioResultRecord_Outflow";
					break;

				case 12:
					fieldName = "HmiScenarioResultRecord_Storage";
					break;

				default:
					fieldName = string.Empty;
					break;
			}

			for (int i = 0; i < systemResultFields.Count; i++)
			{
				IResultField resultField = (IResultField)systemResultFields[i];
				if (resultField.Name.Equals(fieldName))
				{
					return resultField;
				}
			}
			return null;

		}

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		/// <summary>
		/// The dictionary is created on first access, so GetCatchmentArea never sees a null map.
		/// </summary>
		private IDictionary<int, double> CatchmentIdAreaMap
		{
			get
			{
				if (m_catchmentIdAreaMap == null)
				{
					m_catchmentIdAreaMap = new Dictionary<int, double>();
				}
				return m_catchmentIdAreaMap;
			}
		}
	}


}
