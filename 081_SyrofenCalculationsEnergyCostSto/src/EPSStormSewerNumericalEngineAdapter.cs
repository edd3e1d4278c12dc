/*
 * Adapts a scenario's storm sewer calculation to the EPS engine adapter base. Construction reads
 * the scenario's calculation options once, to find the active sub-engine and the analysis start
 * hour. For one sub-engine the base time steps are filtered down to multiples of a reporting
 * increment. GetReportTimeIndicies returns the positions of the kept steps, so data loaders can
 * trim result series to the same steps.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class EPSStormSewerNumericalEngineAdapter : EPSNumericalEngineAdapterBase
	{
		private string _ReportIncrementFieldName;
		private string _SubEngine;
		private int _CalcOptionsID;
		private double[] _TimeStepInSeconds;
		private double _StartTime;

		public EPSStormSewerNumericalEngineAdapter(int scenarioID, IDomainDataSet dataSet, string reportIncrementFieldName = "EpsType_HydrologicTimeStep")
			: base(scenarioID, "IxsalioProductEngine", dataSet)
		{
			_ReportIncrementFieldName = reportIncrementFieldName;
			// Order matters: every GetCalcOptionsValue call needs the options ID, and
			// InitializeStartTime branches on _SubEngine, so both must be set first.
			InitializeCalcOptionsID();
			InitializeSubEngineName();
			InitializeStartTime();
		}

		private void InitializeCalcOptionsID()
		{
			_CalcOptionsID = Scenario.CalculationOptionsID(CalcEngineName);
		}

		private void InitializeStartTime()
		{
			DateTime startTime;
			if (_SubEngine == "SwmmEngine")
			{
				startTime = GetSwmmStartTime();
			}
			else 
			{
				startTime = (DateTime)GetCalcOptionsValue("AnalysisStartTime");
			}
			// Only the time of day is kept and the date is dropped, so a start of 2:30:00 PM gives
			// 14.5 hours.
			TimeSpan startTimespam = new TimeSpan(startTime.Hour, startTime.Minute, startTime.Second);
			_StartTime = startTimespam.TotalHours;
		}

		private DateTime GetSwmmStartTime()
		{
			var baseDate = (DateTime)GetCalcOptionsValue("BaseDate");
			var baseStartTime = (DateTime)GetCalcOptionsValue("AnalysisStartTime");
			var combinedBaseDateTime = GetCombinedDateTime(baseDate, baseStartTime);

			var reportStartDate = (DateTime)GetCalcOptionsValue("SwmmCalcOptionsType_ReportStartDate");
			var reportStartTime = (DateTime)GetCalcOptionsValue("SwmmCalcOptionsType_ReportStartTime");
			var combinedReportDateTime = GetCombinedDateTime(reportStartDate, reportStartTime);

			// The later of the combined base and report start moments wins, but only its time part
			// is used afterwards; equal moments fall back to the base start time.
			if (combinedReportDateTime > combinedBaseDateTime)
			{
				return reportStartTime;
			}
			
				return baseStartTime;
			
		}

		private DateTime GetCombinedDateTime(DateTime date, DateTime time)
		{
			return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
		}

		private void InitializeSubEngineName()
		{
			_SubEngine = StormSewerHelperLibrary.GetActiveCalcEngineForScenario(DataSet, ScenarioId);
		}

		private object GetCalcOptionsValue(string fieldName)
		{
			return StormSewerHelperLibrary.GetCalcOptionsValue(DataSet, _CalcOptionsID, fieldName);
		}

		public override string CalcEngineName
		{
			get
			{
				return "IxsalioProductEngine";
			}
		}

		public string SubEngine
		{
			get
			{
				return _SubEngine;
			}
		}

		public override double[] TimeStepsInSeconds
		{
			get
			{
				// Computed on first read and cached; for the GVF sub-engine the filter works on
				// UberTimeSteps, which reads the unfiltered base series.
				if (_TimeStepInSeconds == null)
				{
					if (SubEngine == "GVFPressureEngine")
					{
						InitializeGVFPressureReportingTimeSteps(UberTimeSteps);
					}
					else
					{
						_TimeStepInSeconds = base.TimeStepsInSeconds;
					}
				}
				return _TimeStepInSeconds;
			}
		}

		private void InitializeGVFPressureReportingTimeSteps(double[] uberTimeStepsInSeconds)
		{
			var reportStepInSeconds = (double)GetCalcOptionsValue(_ReportIncrementFieldName);
			// Keeps steps that are exact multiples of the report increment, e.g. steps 0, 60, 120,
			// 180 with an increment of 120 keep 0 and 120.
			_TimeStepInSeconds = uberTimeStepsInSeconds.Where((timeStep) => timeStep % reportStepInSeconds == 0).ToArray();
		}

		/// <summary>
		/// Applies the same modulus test as the GVF filter but returns positions in the unfiltered
		/// base steps; for 0, 60, 120, 180 with increment 120 it returns 0 and 2. The increment is
		/// re-read from the options on each call.
		/// </summary>
		public IList<int> GetReportTimeIndicies()
		{
			var reportStepInSeconds = (double)GetCalcOptionsValue(_ReportIncrementFieldName);
			var uberTimeSteps = UberTimeSteps;
			var outTimeIndicies = new List<int>(uberTimeSteps.Length);
			for (int timeStep = 0; timeStep < uberTimeSteps.Length; timeStep++)
			{
				if (uberTimeSteps[timeStep] % reportStepInSeconds == 0)
				{
					outTimeIndicies.Add(timeStep);
				}
			}
			return outTimeIndicies;
		}

		/// <summary>
		/// The base series before any report filtering.
		/// </summary>
		private double[] UberTimeSteps
		{
			get
			{
				return base.TimeStepsInSeconds;
			}
		}

		public override double StartTime
		{
			get
			{
				return _StartTime;
			}
		}
	}
}
