/*
 * Loads patterns by id, caches them, and answers multiplier queries against them. Values come from
 * an INumericalEngineInput when one was given, and otherwise from the domain data set's support
 * element manager and the active scenario's calculation options. Each public query first calls
 * LoadPattern, which fills the Patterns cache once per id, and then delegates to the cached
 * IdahoPattern. Derived classes supply the field names, engine name, support element type and
 * manager number that steer these reads.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
	public abstract partial class PatternCalculatorBase
	{
		/// <summary>
		/// LoadAnalysisStartTimeAndBaseDate calls the derived class's abstract name properties
		/// before the derived constructor body runs, so those properties must not depend on derived
		/// instance state.
		/// </summary>
		public PatternCalculatorBase(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			LoadAnalysisStartTimeAndBaseDate();
		}

		/// <summary>
		/// The start time and base date are given as boxed DateTime values, and no calculation
		/// options are read; the unboxing casts throw if another type is passed.
		/// </summary>
		public PatternCalculatorBase(INumericalEngineInput numericalEngineInput, ValueType baseDate, ValueType startTime)
		{
			m_numericalEngineInput = numericalEngineInput;
			m_baseDate = (DateTime)baseDate;
			m_startTime = (DateTime)startTime;
		}

		public PatternCalculatorBase(INumericalEngineInput numericalEngineInput)
		{
			m_numericalEngineInput = numericalEngineInput;

			LoadAnalysisStartTimeAndBaseDate();
		}

		public PatternCalculatorBase(INumericalEngineInput numericalEngineInput, IDictionary<int, DateTime> baseDatesForAssociatedIds)
		{
			m_numericalEngineInput = numericalEngineInput;

			m_baseDatesForAssociatedIds = baseDatesForAssociatedIds;

			LoadAnalysisStartTimeAndBaseDate();
		}

		public double GetPatternMultiplier(int patternId, int timeInSeconds)
		{
			LoadPattern(patternId);
			return Patterns[patternId].GetMultiplierForTime(timeInSeconds);
		}

		public double GetPatternMultiplier(int patternId, int timeInSeconds, int associatedId)
		{
			LoadPattern(patternId);
			// Moves the element's time onto the calculator's clock before the lookup.
			return Patterns[patternId].GetMultiplierForTime(GetTimeFromStartTimeInSecondsFor(timeInSeconds, associatedId));
		}

		public double GetAveragePatternMultiplierBetweenTimes(int patternId, int timeInSecondsStart, int timeInSecondsEnd)
		{
			LoadPattern(patternId);

			return Patterns[patternId].GetAverageMultiplierBetweenTimes(timeInSecondsStart, timeInSecondsEnd);
		}

		public IdahoPattern GetIdahoPattern(int patternId)
		{
			LoadPattern(patternId);

			return Patterns[patternId];
		}

		public IdahoPatternValidationFailureType GetIsPatternValid(int patternId)
		{
			LoadPattern(patternId);
			return Patterns[patternId].GetIsValid();
		}

		public IdahoPatternValidationFailureType GetIsPatternValid(int patternId, int associatedId)
		{
			return GetIsPatternValid(patternId);
		}

		protected int GetAnalysisStartTimeInSeconds()
		{
			// Gives the seconds after midnight of the start time, ignoring its date. For example,
			// 06:30:15 gives 60 * (30 + 360) + 15 = 23415, which is always below 86400, as the
			// IdahoPattern constructor requires.
			return 60 * (StartTime.Minute + StartTime.Hour * 60) + StartTime.Second;
		}

		protected IDictionary<int, IdahoPattern> Patterns
		{
			get
			{
				if (m_patterns == null)
					m_patterns = new Dictionary<int, IdahoPattern>();

				return m_patterns;
			}
		}

		/// <summary>
		/// Builds the pattern from its support element (start time, format, starting multiplier,
		/// curve, day and month multipliers) and caches it; a loaded pattern is not read again.
		/// </summary>
		protected virtual void LoadPattern(int patternId)
		{
			if (Patterns.ContainsKey(patternId))
				return;

			DateTime patternStartTime = (DateTime)GetSupportElementValue(SupportElementTypeName, "IdahoPattern_PatternStartTime", patternId);
			// Only the time of day counts, in seconds after midnight, matching the clock that
			// AddPoint offsets are added to.
			int patternStartTimeInSeconds = patternStartTime.Hour * SECONDS_PER_HOUR + patternStartTime.Minute * SECONDS_PER_MINUTE + patternStartTime.Second;
			bool isStepWise = Convert.ToInt32(GetSupportElementValue(SupportElementTypeName, "PatternFormat", patternId)) == (int)PatternFormat.Stepwise;

			IdahoPattern idahoPattern = new IdahoPattern(isStepWise, GetAnalysisStartTimeInSeconds(), patternStartTimeInSeconds, BaseDate);
			Patterns[patternId] = idahoPattern;

			// The field arrays follow the index order of DailyMultipliers and MonthlyMultipliers,
			// with Sunday and January first.
			for (int i = 0; i < DAY_MULTIPLIER_FIELDS.Length; ++i)
				idahoPattern.DailyMultipliers[i] = (double)GetSupportElementValue(SupportElementTypeName, "IdahoPattern_" + DAY_MULTIPLIER_FIELDS[i] + "Multiplier", patternId);

			for (int i = 0; i < MONTH_MULTIPLIER_FIELDS.Length; ++i)
				idahoPattern.MonthlyMultipliers[i] = (double)GetSupportElementValue(SupportElementTypeName, "IdahoPattern_" + MONTH_MULTIPLIER_FIELDS[i] + "Multiplier", patternId);

			// The starting multiplier becomes the point at offset 0, and curve rows follow in row
			// order, unsorted.
			idahoPattern.AddPoint(0, (double)GetSupportElementValue(SupportElementTypeName, "IdahoPattern_PatternStartingMultiplier", patternId));

			ICollectionFieldListManager curve = (ICollectionFieldListManager)GetSupportElementValue(SupportElementTypeName, "PatternCurve", patternId);
			IUnitizedField timeFromStartField = (IUnitizedField)curve.Field("PatternCurve_TimeFromStart");
			timeFromStartField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Seconds;
			Syrofen.Support.Support.IField multiplierField = curve.Field("PatternCurve_Multiplier");

			// Convert.ToInt32 rounds each time to the nearest whole second.
			for (int row = 0; row < curve.Count; ++row)
				idahoPattern.AddPoint(Convert.ToInt32((double)timeFromStartField.GetValue(row)), (double)multiplierField.GetValue(row));
		}

		/// <summary>
		/// Reads the analysis start time and base date from the engine's calculation options.
		/// </summary>
		void LoadAnalysisStartTimeAndBaseDate()
		{
			m_startTime = (DateTime)GetCalculationOptionsValue(StartTimeFieldName);
			m_baseDate = (DateTime)GetCalculationOptionsValue(BaseDateFieldName);
		}

		/// <summary>
		/// A time from the start of an element with its own base date, on the calculator's clock:
		/// shifted by the whole days between the two base dates. Elements with no base date of
		/// their own keep the time as given.
		/// </summary>
		int GetTimeFromStartTimeInSecondsFor(int timeInSeconds, int associatedId)
		{
			DateTime baseDate;
			// Ids missing from the dictionary keep their time unchanged, and so does every id when
			// no dictionary was given.
			if (!BaseDatesForAssociatedIds.TryGetValue(associatedId, out baseDate))
				return timeInSeconds;

			// Only whole days count; for example, an element base date one day after the
			// calculator's adds 86400.
			return timeInSeconds + (int)(baseDate.Date - BaseDate.Date).TotalSeconds;
		}

		protected abstract string StartTimeFieldName { get;}

		protected abstract string BaseDateFieldName { get;}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		protected DateTime BaseDate
		{
			get { return m_baseDate; }
		}

		protected ISupportElementManager PatternManager
		{
			get
			{
				if (m_patternManager == null)
					m_patternManager = m_domainDataSet.SupportElementManager(SupportElementManagerType);

				return m_patternManager;
			}
		}

		protected object GetSupportElementValue(string supportElementTypeName, string fieldName, int supportElementId)
		{
			// Engine input, when present, takes precedence over the domain data set.
			if (EngineInput != null)
				return EngineInput.GetSupportElementValue(supportElementTypeName, fieldName, supportElementId);
			return PatternManager.SupportElementField(fieldName).GetValue(supportElementId);
		}

		private object GetCalculationOptionsValue(string calculationOptionFieldName)
		{
			if (EngineInput != null)
				return EngineInput.GetCalculationOptionsValue(EngineName, calculationOptionFieldName);

			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			// The options come from the active scenario's calculation options for this engine.
			IScenario scenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
			return CalculationOptionsManager.CalculationOptionsField(calculationOptionFieldName).GetValue(scenario.CalculationOptionsID(EngineName));
		}

		protected abstract string EngineName { get;}

		private INumericalEngineInput EngineInput
		{
			get { return m_numericalEngineInput; }
		}

		protected abstract string SupportElementTypeName { get;}

		protected abstract int SupportElementManagerType { get;}

		private ICalculationOptionsManager CalculationOptionsManager
		{
			get
			{
				if (m_calculationOptionsManager == null)
					m_calculationOptionsManager = m_domainDataSet.ScenarioManager.CalculationOptionsManager(EngineName);

				return m_calculationOptionsManager;
			}
		}

		DateTime StartTime
		{
			get { return m_startTime; }
		}

		IDictionary<int, DateTime> BaseDatesForAssociatedIds
		{
			get
			{
				if (m_baseDatesForAssociatedIds == null)
					m_baseDatesForAssociatedIds = new Dictionary<int, DateTime>();

				return m_baseDatesForAssociatedIds;
			}
		}

		INumericalEngineInput m_numericalEngineInput;
		IDomainDataSet m_domainDataSet;
		ISupportElementManager m_patternManager;
		ICalculationOptionsManager m_calculationOptionsManager;
		IDictionary<int, IdahoPattern> m_patterns;
		DateTime m_startTime;
		DateTime m_baseDate;
		IDictionary<int, DateTime> m_baseDatesForAssociatedIds;
		static int SECONDS_PER_HOUR = 3600;
		static int SECONDS_PER_MINUTE = 60;
		/// <summary>
		/// Each name becomes a field name of the form "IdahoPattern_" + name + "Multiplier", in
		/// index order from Sunday and January.
		/// </summary>
		static readonly string[] DAY_MULTIPLIER_FIELDS = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
		static readonly string[] MONTH_MULTIPLIER_FIELDS = { "January", "Feburary", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
	}
}
