/*
 * Builds the column layout of a tabular view of a graph: one column for each dependent field of
 * each scenario series, plus a shared time column placed first. Time values from each scenario's
 * time field are shifted onto the active scenario's clock unless elapsed time is shown. They are
 * merged without duplicates into one sorted list and recorded per scenario as a time-to-index map
 * that the column definitions of that scenario share. Pump and pump-station energy-cost fields get
 * their own time-to-index map built from the energy-cost engine's time steps. When a scenario has
 * no time results, a two-point series from zero to the largest simulation duration stands in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
	public class StormSewerProductGraphTableEditorModel : GraphTableEditorModelBase
	{
		/// <summary>
		/// Duration in seconds used as the end point of the two-point time series; it is set at the
		/// start of each InitializeFieldDefinitions run.
		/// </summary>
		double m_LargestTimeStep = 0.0;

		public StormSewerProductGraphTableEditorModel
			(string astringName, 
			NumericPresentationManager anpm,
			IGraphModel graphModel,
			IDomainDataSet domainDataSet
			) 
			: 
			base(astringName, anpm, graphModel, domainDataSet)
		{
		}

		/// <summary>
		/// The shown label comes from the graph model's element, not from the name passed to the
		/// constructor.
		/// </summary>
		public override string Label
		{
			get
			{
				return ((DomainGraphModel)GraphModel).GraphElement.Label;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			// Clear out field definitions...
			FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			TimeMap.Clear();
			CachedTimeValues.Clear();

			// The key points to the series value.
			GraphSeriesModelCollection originalGraphSeriesModels = GraphModel.GraphSeriesModels;
			// Keyed by scenario ID; each value is a Hashtable from a time in seconds (double) to
			// the index of that time in the scenario's results.
			IDictionary scenarioDic = new Hashtable();
			IGraphFieldDefinition firstTimeField = null;
			IGraphFieldDefinition secondFirstTimeField = null;

			HmIDCollection scenarioIds = new HmIDCollection(originalGraphSeriesModels.Count);
			for (int i = 0; i < originalGraphSeriesModels.Count; i++)
			{
				if (originalGraphSeriesModels[i] is ScenarioGraphSeriesModelBase)
				{
					int scenarioId = ((ScenarioGraphSeriesModelBase)originalGraphSeriesModels[i]).ScenarioID;

					scenarioIds.Add(scenarioId);
				}
			}

			// Must run before the series loop, since GetValuesOfFakedTime reads this field.
			m_LargestTimeStep = GetLargestTimeStep(scenarioIds);

			// Get thesimulation start date time to adjust the time of the time values of the time spans.
			DateTime simulationStartDateTime = ((DomainGraphModel)GraphModel).GetSimulationStartDateTime(DomainDataSet.ScenarioManager.ActiveScenarioID);

			// Determine whether or not we should show the simulation time in elapsed format or in actual time format.
			bool shouldShowSimulationTimeInElapsedFormat = ShouldShowSimulationTimeInElapsedFormat();

			for (int originalGraphSeriesModelsIndex = 0; originalGraphSeriesModelsIndex < originalGraphSeriesModels.Count; originalGraphSeriesModelsIndex++)
			{
				if (originalGraphSeriesModels[originalGraphSeriesModelsIndex] is ScenarioGraphSeriesModelBase)
				{
					int currentGraphSeriesID = originalGraphSeriesModels[originalGraphSeriesModelsIndex].Id;
					int currentGraphSeriesScenarioId = ((ScenarioGraphSeriesModelBase)originalGraphSeriesModels[originalGraphSeriesModelsIndex]).ScenarioID;

					Pair cacheKey = new Pair(currentGraphSeriesID, currentGraphSeriesScenarioId);
					int cacheLabel = -cacheKey.GetHashCode();

					IGraphFieldDefinition[] currentFieldDefinitions = originalGraphSeriesModels[originalGraphSeriesModelsIndex].FieldDefinitions;

					// One map per scenario, created the first time that scenario appears, so
					// several series of the same scenario fill and read the same map.
					if (scenarioDic[currentGraphSeriesScenarioId] == null)
						scenarioDic[currentGraphSeriesScenarioId] = new Hashtable();

					for (int fieldIndex = 0; fieldIndex < currentFieldDefinitions.Length; fieldIndex++)
					{
						// Just include dependent variables...
						if (currentFieldDefinitions[fieldIndex].AxisType != AxisType.IndependentHorizontal)
						{
							// Workaround for IHM-1865
							IGraphFieldDefinition graphFieldDefinition = OverrideFieldDefinitionIfNeeded(currentFieldDefinitions[fieldIndex], currentGraphSeriesID);
							
							IFieldDefinition tgfd = null;
							// Energy-cost fields are indexed by the energy-cost engine's own time
							// steps; other unitized result fields use the scenario map that the
							// time branch below fills.
							if (IsTimeVariantEnergyCostField(graphFieldDefinition))
							{
								tgfd = new GraphTableEditorFieldDefinition(graphFieldDefinition, originalGraphSeriesModels[originalGraphSeriesModelsIndex], this, GetEnergyCostTimeStepMapForScenario(currentGraphSeriesScenarioId), CachedTimeValues, currentGraphSeriesScenarioId, currentGraphSeriesID);
							}
							else if (graphFieldDefinition is UnitizedGraphFieldDefinitionBase)
							{
								tgfd = new GraphTableEditorFieldDefinition(graphFieldDefinition, originalGraphSeriesModels[originalGraphSeriesModelsIndex], this, 
									(IDictionary)scenarioDic[currentGraphSeriesScenarioId], CachedTimeValues, currentGraphSeriesScenarioId, currentGraphSeriesID);
							}
 
							FieldDefinitions.Add(tgfd);
							// Data columns are 15 wide; the time column added at the end is 10
							// wide.
							ColumnDefinitions.Add(new ColumnDefinition(tgfd, 15));
						}
						else if (currentFieldDefinitions[fieldIndex] is ResultUnitizedTimeVariantGraphFieldDefinitionBase)
						{
							//FIX S-1986, Retrieve scenario time series using respective simulation start values
							IResultTimeVariantField resultTimeField;
							IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(currentGraphSeriesScenarioId);

							// NewTimeField is virtual, so a subclass can supply another time
							// field.
							resultTimeField = NewTimeField(scenario);

							//Used to automatically create new GraphFieldDefinitions for the time labels...
							firstTimeField = currentFieldDefinitions[fieldIndex];

							// The time field is switched to seconds for the read so that its
							// values match the second-based keys used elsewhere, and it is
							// switched back at the end of this branch.
							IUnitizedField unitIntField = (IUnitizedField)resultTimeField;
							UnitConversionManager.UnitIndex oldWUI = unitIntField.WorkingUnitIndex;
							unitIntField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

							Array timeValues = null;

							if (resultTimeField.HasResults(currentGraphSeriesScenarioId))
							{
								timeValues = resultTimeField.GetValuesOverTime(currentGraphSeriesScenarioId, currentGraphSeriesScenarioId);
							}
							else
							{
								//Workaround for WW results not being available, we're supposed to have per timestep time data - not just two entries - with or swithout results.
								timeValues = GetValuesOfFakedTime();
							}

							IDictionary timeSeriesMap = (IDictionary)scenarioDic[currentGraphSeriesScenarioId];
							//FIX S-1986 Normalize time series resutlts based on scenario-specific simulation start
							DateTime scenarioSimulationStartDateTime = ((DomainGraphModel)GraphModel).GetSimulationStartDateTime(currentGraphSeriesScenarioId);

							// Offset of this scenario's start from the active scenario's start.
							// For example, an active scenario starting at 00:00 and this one at
							// 01:00 give 3600 s, so a time of 600 s becomes 4200 s on the shared
							// axis.
							TimeSpan simulationStartDateTimeOffsetAgainstSimulationStartForScenario = scenarioSimulationStartDateTime - simulationStartDateTime;
							double simulationStartOffsetAgainstSimulationStartForScenarioInSeconds = simulationStartDateTimeOffsetAgainstSimulationStartForScenario.TotalSeconds;

							// Clean up the time results to make sure that all of the times are consistently measured by seconds (e.g. 85.0000234).
							for (int index = 0; index < timeValues.Length; index++)
							{
								object timeValueObject = timeValues.GetValue(index);

								double timeValue = (double)timeValueObject;

								// Adjust the time, if needed, from natural time to elapsed time, as needed.
								if (!shouldShowSimulationTimeInElapsedFormat)
								{
									timeValue = timeValue + simulationStartOffsetAgainstSimulationStartForScenarioInSeconds;
								}

								// A repeated time within one scenario overwrites its index with
								// the later one.
								timeSeriesMap[timeValue] = index;

								// TimeMap is used as a set: the first scenario to produce a given
								// time adds it to CachedTimeValues, so the time column holds the
								// union of all scenarios' times.
								if (!TimeMap.Contains(timeValue))
								{
									TimeMap[timeValue] = null;
									CachedTimeValues.Add(timeValue);
								}
							}

							unitIntField.WorkingUnitIndex = oldWUI;
						}
					}
				}
			}

			// Sorted once after all scenarios are merged, which gives the row order of the table.
			CachedTimeValues.Sort();

			//See if we didn't find any valid time values from the GraphModel.
			if (firstTimeField == null)
			{
				firstTimeField = secondFirstTimeField;
			}

			//We need to handle the case where we didn't get a Time IGraphFieldDefinition
			if (firstTimeField != null)
			{
				// Created only when a time field definition was seen, reusing the last one found;
				// times are formatted with the basic integer formatter.
				IFieldDefinition nfd = new GraphTimeFieldDefinition(firstTimeField, this, CachedTimeValues,
					NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.BasicInt)]);
				FieldDefinitions.Add(nfd);
				// Inserted at index 0 so time is the first column, although its field definition
				// is appended last.
				ColumnDefinitions.Insert(0, new ColumnDefinition(nfd, 10));
			}
		}

		/// <summary>
		/// Matches by exact field name; the listed pump and pump-station energy-cost results are
		/// the only ones routed to the energy-cost time map.
		/// </summary>
		private bool IsTimeVariantEnergyCostField(IGraphFieldDefinition gfd)
		{
			String fieldName = gfd.Name;
			switch (fieldName)
			{
				case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
				case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
				case "IdahoPumpEnergyCostResults_WaterPower":
				case "IdahoPumpEnergyCostResults_PumpEfficiency":
				case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
				case "IdahoPumpEnergyCostResults_WirePower":
				case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
				case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
				case "IdahoPumpEnergyCostResults_EnergyPrice":
				case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
				case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
				case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
				case "IdahoPumpEnergyCostResults_PumpSpeed":
				case "IdahoPumpEnergyCostResults_MotorEfficiency":

				case "IdahoPumpStationEnergyCostResults_TotalFlow":
				case "IdahoPumpStationEnergyCostResults_IncrementalVolumePumped":
				case "IdahoPumpStationEnergyCostResults_CumulativeVolumePumped":
				case "IdahoPumpStationEnergyCostResults_WaterPower":
				case "IdahoPumpStationEnergyCostResults_EfficiencyPumpStation":
				case "IdahoPumpStationEnergyCostResults_WireToWaterEfficiency":
				case "IdahoPumpStationEnergyCostResults_WirePower":
				case "IdahoPumpStationEnergyCostResults_IncrementalEnergyUsed":
				case "IdahoPumpStationEnergyCostResults_CumulativeEnergyUsed":
				case "IdahoPumpStationEnergyCostResults_EnergyPrice":
				case "IdahoPumpStationEnergyCostResults_IncrementalEnergyCost":
				case "IdahoPumpStationEnergyCostResults_CumulativeEnergyCost":
				case "IdahoPumpStationEnergyCostResults_CostPerUnitVolume":
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Maps each energy-cost time step in seconds to its index. For example, steps {0, 3600,
		/// 7200} give 0→0, 3600→1 and 7200→2; without results the map is empty. Hashtable.Add
		/// throws on a repeated time step.
		/// </summary>
		private IDictionary GetEnergyCostTimeStepMapForScenario(int scenarioID)
		{
			INumericalEngine engine = DomainDataSet.NumericalEngine("EnergyCostEngine");
			if (engine.ResultDataConnection.HasResults(scenarioID))
			{
				double[] timeStepsInSeconds = engine.ResultDataConnection.TimeStepsInSeconds(scenarioID);

				Hashtable timeStepsInSecondsTimeStepIndex = new Hashtable(timeStepsInSeconds.Length);

				for (int i = 0; i < timeStepsInSeconds.Length; i++)
				{
					timeStepsInSecondsTimeStepIndex.Add(timeStepsInSeconds[i], i);
				}

				return timeStepsInSecondsTimeStepIndex;
			}
			else
			{
				return new Hashtable(0);
			}
		}

		private IGraphFieldDefinition OverrideFieldDefinitionIfNeeded(IGraphFieldDefinition gfd, int seriesId)
		{
			return gfd;
		}

		/// <summary>
		///  This private method simpy returns an array faking time values until results are fixed across the board.
		/// </summary>
		/// <returns></returns>
		private Array GetValuesOfFakedTime()
		{
			// For example, a largest duration of 86400 s gives the times {0, 86400}.
			return new double[] { 0.0, m_LargestTimeStep };
		}


		/// <summary>
		/// Takes each scenario's simulation duration in seconds, read through that scenario's
		/// IxsalioProductEngine calculation options, and keeps the largest one whose time analysis
		/// type is EPS. If none qualifies, the duration of the last scenario in the list is used.
		/// Durations 3600 (EPS) and 7200 (not EPS) give 3600, while 3600 and 1800, neither of them
		/// EPS, give 1800. An empty list gives 0.
		/// </summary>
		private double GetLargestTimeStep(HmIDCollection scenarioIds)
		{
			IScenario scenarioToUse = null;

			double largestTimeStep = 0.0;
									
			ICalculationOptionsManager zendadexCalcOptions = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

			// get the biggest simulation time and its seconds
			int calculationOptionsId = 0;
			double totalSimulationTime = 0.0;

			foreach (int currentScenarioId in scenarioIds)
			{
				calculationOptionsId =
					((IScenario)DomainDataSet.ScenarioManager.Element(currentScenarioId)).CalculationOptionsID("IxsalioProductEngine");

				IUnitizedField durationField = ActiveEngineLibrary.GetSimulationDurationField(DomainDataSet, currentScenarioId);
				if (durationField != null)
				{
					durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
					totalSimulationTime = durationField.GetDoubleValue(calculationOptionsId);
				}
				else
				{
					// A scenario without a duration field counts as 0 s, which also becomes the
					// fallback if it is last.
					totalSimulationTime = 0.0;
				}

				if (largestTimeStep < totalSimulationTime)
				{
					scenarioToUse = (IScenario)DomainDataSet.ScenarioManager.Element(currentScenarioId);

					IField timeAnalysisTypeField = ActiveEngineLibrary.GetTimeAnalysisTypeField(DomainDataSet, currentScenarioId);
					if (timeAnalysisTypeField != null && (Syrofen.Calculations.Pressure.TimeAnalysisType)timeAnalysisTypeField.GetValue(calculationOptionsId) == Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
					{
						largestTimeStep = totalSimulationTime;
					}
				}
			}

			if (largestTimeStep == 0.0)
			{
				largestTimeStep = totalSimulationTime;
			}

			return largestTimeStep;
		}

		/// <summary>
		/// Resolves the Time result field of the HMIStandardResultRecord for the numerical engine
		/// active in the given scenario.
		/// </summary>
		protected virtual IResultTimeVariantField NewTimeField(IScenario scenario)
		{
			return (IResultTimeVariantField)DomainDataSet.FieldManager.ResultField(
				"Time", scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"),
				"HMIStandardResultRecord");
		}
	}
}
