/*
 * Reads the sewer engine's calculation options from the domain data set into a GVFCalOptions
 * object and reports problems through the standard validation notifications. Load is the entry
 * point: after the base load it checks the pressure friction method, then branches on the time
 * analysis type. The steady branch loads only extreme flow settings, while the EPS branch also
 * reads and cross-checks time steps, then fills unit load settings, patterns and reporting times.
 * Both branches then load the base date, bend losses and tractive stress. Private helpers gather
 * unit load and pattern ids from element managers and turn support elements into
 * GVFExtremFlowSetting entries. The options' UnitLoad and Pattern lists and the LoadedPatterns
 * dictionary are shared state that several helpers append to, so the order of calls in Load
 * matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer.Library;
using System.Linq;

namespace Syrofen.Calculations.Zendadex
{
	/// <summary>
	/// Extends the base calculation options reader with sewer-specific loading; helpers read option
	/// fields through CalculationOptionsManager keyed by CalculationOptionsID and write results
	/// onto the options object they are handed.
	/// </summary>
	public class SewerCalculationOptionsDataReader : CalculationOptionsDataReaderBase
	{
		#region Constructors

		/// <summary>
		/// Passes every argument straight to the base reader. Load casts engineDataReader to
		/// SewerEngineDataLoader and, in the EPS branch, to ISewerEngineDataLoader, so a loader of
		/// another type fails there with an invalid cast.
		/// </summary>
		public SewerCalculationOptionsDataReader(int id, IEngineDataLoader engineDataReader, 
			INumericalEngineInput engineInput, string engineTypeName, bool hasHydrology)
			: base(id, engineDataReader, engineInput, engineTypeName, hasHydrology)
		{
		}

		#endregion

		#region HMDataReader members

		/// <summary>
		/// Returns the base reader's dictionary with the filled options object stored under
		/// CalculationOptionsID. isValidating is passed through to every notification raised on the
		/// way.
		/// </summary>
		public override IHmIDToObjectDictionary Load(bool isValidating)
		{
			// Reports this step to the loader's status before any reading, using the localized
			// text for it.
			string _description = TextManager.Current["SWRLoadingCalcOptions"];
			EngineLoadStepStartedEventArgs _eventArgs = new EngineLoadStepStartedEventArgs();
			_eventArgs.Description = _description;
			((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(_eventArgs);

			// The base load runs first; everything after it reads and writes CalculationOptions.
			IHmIDToObjectDictionary _returnValue = base.Load(isValidating);

			// Guarantees a pattern list even in steady mode, so later appends never meet a null
			// list.
			if (CalculationOptions.Pattern == null)
			{
				CalculationOptions.Pattern = new ArrayList();
			}

			// Load Time Analysis Setup and settings
			IField _fieldTimeAnalysisType = CalculationOptionsManager.CalculationOptionsField("TimeAnalysisType");

			// Read through EngineInput rather than CalculationOptionsManager; the stored value
			// must be a bool or the cast throws.
			bool _hasDetailHeadLossReportForEps = (bool)EngineInput.GetCalculationOptionsValue(EngineTypeName, "GVFPressureEngine_HasDetailHeadlossReportForEps");
			CalculationOptions.HasDetailHeadLossEPSReport = _hasDetailHeadLossReportForEps;

			IField _fieldPressureFrictionMethod = CalculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");
			int _pressureFrictionMethod = (int)_fieldPressureFrictionMethod.GetValue(CalculationOptionsID);
			// Hazen-Williams pressure friction is refused outright: the notification is recorded,
			// then every notification gathered so far is thrown in one EngineFatalErrorException.
			// This is the only check in this reader that stops loading at once; the others record
			// a notification and carry on.
			if (_pressureFrictionMethod == (int)Syrofen.Domain.StormSewer.HmFrictionMethodEnum.HazenWilliams)
			{
				EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
				 CalculationOptionsID, MessageKeys.HazenWillamsPressureFrictionNotAvailable.ToString(), String.Empty, new object[0], isValidating);

				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)EngineDataReader.StandardValidation.UserNotifications).ToArray(typeof (IUserNotification)));
			}
			// Value 0 selects steady and 1 selects EPS. Any other value matches neither case, so
			// SewerRunMode keeps its prior value and no extreme flow, pattern or time step loading
			// happens before the common tail below.
			int _timeAnalysisTypeValue = (int)_fieldTimeAnalysisType.GetValue(CalculationOptionsID);
			switch (_timeAnalysisTypeValue)
			{
				case 0:
					CalculationOptions.SewerRunMode = SewerRunMode.Steady;

					// Passing false still loads the setup, because the mode was set to Steady just
					// above and LoadExtremeFlowSetup accepts Steady whatever the flag.
					LoadExtremeFlowSetup(CalculationOptions, isValidating, false);

					break;
				case 1:
					CalculationOptions.SewerRunMode = SewerRunMode.EPS;

					// Passing true lets LoadExtremeFlowSetup do its work in EPS mode and sends
					// GetUniqueUnitLoadIDs down its pressure-only branch.
					LoadExtremeFlowSetup(CalculationOptions, isValidating, true);

					// Make sure patterns are loaded
					((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.Load(isValidating);

					// Load PSWMM Times Steps
					IUnitizedField _durationField = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("EpsType_Duration");
					// Each unitized field gets its working unit before it is read, so the duration
					// and both time steps arrive in hours and the peak flow ratio in the percent
					// unit.
					_durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IUnitizedField _hydraulicTimeStep = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("EpsType_HydraulicTimeStep");
					_hydraulicTimeStep.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IUnitizedField _hydrologicTimeStep = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("EpsType_HydrologicTimeStep");
					_hydrologicTimeStep.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IUnitizedField _peakFlowRatio = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_PeakFlowRatio");
					_peakFlowRatio.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
					IUnitizedField _minConvexC = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_MinConvexC");
					IField _useExplicitDepthSlopeEquations = CalculationOptionsManager.CalculationOptionsField("GVFEngine_UseExplicitDepthSlopeEquations");

					// Non-positive values only raise fatal notifications; the values are still
					// copied onto the options below, so later checks see them too.
					if (_hydrologicTimeStep.GetDoubleValue(CalculationOptionsID) <= 0)
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							"SWRHydrologicTimeStepNegative", isValidating);
					}
					if (_hydraulicTimeStep.GetDoubleValue(CalculationOptionsID) <= 0)
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							"SWRHydraulicTimeStepNegative", isValidating);
					}
					if (_durationField.GetDoubleValue(CalculationOptionsID) <= 0)
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							"SWRDurationNegative", isValidating);
					}

					CalculationOptions.CalDurationTime = _durationField.GetDoubleValue(CalculationOptionsID);
					CalculationOptions.HydraulicTimeStep = _hydraulicTimeStep.GetDoubleValue(CalculationOptionsID);
					CalculationOptions.HydrologyTimeStep = _hydrologicTimeStep.GetDoubleValue(CalculationOptionsID);
					CalculationOptions.ConvexPeakFlowRatio = _peakFlowRatio.GetDoubleValue(CalculationOptionsID);
					CalculationOptions.minConvexC = _minConvexC.GetDoubleValue(CalculationOptionsID);
					// The coefficient must lie in the closed range 0 to 1; 0 and 1 themselves
					// pass.
					if (CalculationOptions.minConvexC < 0 || CalculationOptions.minConvexC > 1)
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
						CalculationOptionsID, MessageKeys.ExtendTimeSeriesMinConvexOutOfRange.ToString(), String.Empty, new object[0], isValidating);
					}

					CalculationOptions.UseExplicitEquations = (bool)_useExplicitDepthSlopeEquations.GetValue(CalculationOptionsID);

					// Validate time steps
					double _hydraulicTimeStepInHours = Unit.Seconds.ConvertFrom(CalculationOptions.HydraulicTimeStep, Unit.Hours);
					// All three values go through the same Unit.Seconds.ConvertFrom call from
					// hours, so the remainder checks below compare them in one common unit.
					double _hydrologyTimeStepInHours = Unit.Seconds.ConvertFrom(CalculationOptions.HydrologyTimeStep, Unit.Hours);
					double _durationInHours = Unit.Seconds.ConvertFrom(CalculationOptions.CalDurationTime, Unit.Hours);

					//base.SmallValue is used to get correct result
					double _modRemainderHydrologyTimeStep_HydraulicTimeStep = (_hydraulicTimeStepInHours + this.SmallValue) % _hydrologyTimeStepInHours;

					//base.SmallValue is used to get correct result
					double _modRemainderHydraulicTimeStep_Duration = (_durationInHours + this.SmallValue) % _hydraulicTimeStepInHours;

					// Two rules, reported one at a time. The hydrology step may not exceed the
					// hydraulic step and must divide it evenly; only when that holds is the
					// duration checked to divide evenly by the hydraulic step. SmallValue pushes a
					// quotient that falls a hair short of a whole number past it, and a remainder
					// within 0.1 of zero counts as even. Example in the converted unit: hydraulic
					// 3600 with hydrology 900 gives (3600 + 0.000001) % 900 = 0.000001, accepted;
					// hydrology 700 leaves 100, rejected.
					if (_hydrologyTimeStepInHours > _hydraulicTimeStepInHours
						|| !MathLibrary.EqualsWithinAbsoluteTolerance(_modRemainderHydrologyTimeStep_HydraulicTimeStep, 0, 0.1))
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							MessageKeys.TimeSeriesInvalidHydraulicHydrologicTimeSteps.ToString(), String.Empty, new object[0], isValidating);
					}
					else if (!MathLibrary.EqualsWithinAbsoluteTolerance(_modRemainderHydraulicTimeStep_Duration, 0, 0.1))
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							MessageKeys.ExtendedTimeSeriesInvalidHydraulicDurationDates.ToString(), String.Empty, new object[0], isValidating);
					}

					// LoadBaseDate, which sets CurrentStartingTime from the analysis start time,
					// runs only after this switch, so this test sees the value the options held
					// before that call.
					if (CalculationOptions.CurrentStartingTime > 0) // if start time is greater than 0, then we need a pattern load
					{
						((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.Load(isValidating);
					}
					bool useHydrologyTimeStepForReportingTime = (bool)EngineInput.GetCalculationOptionsValue(EngineTypeName, "GVFPressureEngine_ReportHydrologicTimeStep");
					CalculationOptions.UseHydrologyTimeStepForHydrograph = useHydrologyTimeStepForReportingTime;

					// Order matters here. LoadPatternSetup may replace the UnitLoad list that
					// LoadExtremeFlowSetup filled, and it records its patterns in LoadedPatterns,
					// which LoadPatterns consults before loading a pattern id.
					// LoadVariableTimeSteps relies on HydrologyTimeStep and HydraulicTimeStep set
					// above.
					LoadPatternSetup(CalculationOptions, isValidating);
					LoadPatterns(CalculationOptions, isValidating);
					LoadVariableTimeSteps(CalculationOptions, isValidating);

					break;
			}

			// Runs for steady and EPS alike, and for any other time analysis value, after the mode
			// switch.
			LoadBaseDate(CalculationOptions);
			LoadBendLossData(CalculationOptions);

			// Tractive stress is read in newtons per square metre; a negative value is fatal,
			// while zero is accepted.
			IUnitizedField _globalMinimumTractiveStress = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_GlobalMinimumTractiveStress") as IUnitizedField;
			_globalMinimumTractiveStress.WorkingUnitIndex = UnitConversionManager.UnitIndex.NewtonsPerSquareMeter;
			CalculationOptions.TractiveStress = _globalMinimumTractiveStress.GetDoubleValue(CalculationOptionsID);
			if (CalculationOptions.TractiveStress < 0)
			{
				EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.FatalError, CalculationOptionsID,
				_globalMinimumTractiveStress.Label, isValidating);
			}

			IField _useBaseFlowsIfUnitLoadsAreZero = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_UsePumpedLoads");
			CalculationOptions.UsePumpedLoads = (bool)_useBaseFlowsIfUnitLoadsAreZero.GetValue(CalculationOptionsID);
			// The options object goes into the dictionary the base load returned, under
			// CalculationOptionsID.
			_returnValue[CalculationOptionsID] = CalculationOptions;
			return _returnValue;
		}

		/// <summary>
		/// During Dividing and Merging of Scenarios, the patterns that are associated with infiltration are not being sent over as they should
		/// This method is used to send the patterns to the aspen engine as it should.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="pattern"></param>
		/// <param name="isValidating"></param>
		public void AddInfiltrationPattern(int id, Syrofen.Calculations.GVFSolver.GVFPattern pattern, bool isValidating)
		{
			// Skips the pattern when id is already a key of LoadedPatterns. Otherwise the pattern
			// is recorded under its own HmiID and appended to the options' pattern list, creating
			// that list first if needed.
			if (!LoadedPatterns.Contains(id))
			{
				if (CalculationOptions.Pattern == null)
				{
					CalculationOptions.Pattern = new ArrayList();
				}

				LoadedPatterns[pattern.HmiID] = pattern;
				CalculationOptions.Pattern.Add(pattern);
			}
		}

		#endregion

		#region I_ calculation options methods

		/// <summary>
		/// Both overrides report false, whatever hasHydrology value the constructor received.
		/// </summary>
		protected override bool HasHydrology { get { return (false); } }
		protected override bool HasInlets { get { return (false); } }

		#endregion

		#region Private Methods

		/// <summary>
		/// Looks up the flow unit field of the extreme flow factor support element once and caches
		/// it in m_fieldEFFFlowUnit. LoadExtremeFlowFactor and HandleFlowConversion both read
		/// through this property.
		/// </summary>
		private IField ExtremeFlowFactorFlowUnitField
		{
			get
			{
				if (m_fieldEFFFlowUnit == null)
				{
					m_fieldEFFFlowUnit = EngineInput.DomainDataSet.FieldManager.SupportElementField("ExtremeFlowFactor_FlowUnitID", "ExtremeFlowFactor");
				}
				return m_fieldEFFFlowUnit;
			}
		}

		/// <summary>
		/// Sets the day of week, month and start time on the options from two stored dates:
		/// BaseDate supplies the calendar day and AnalysisStartTime supplies only its time of day.
		/// </summary>
		private void LoadBaseDate(GVFCalOptions options)
		{
			IField _returnValue = CalculationOptionsManager.CalculationOptionsField("BaseDate");
			DateTime _baseDate = (DateTime)_returnValue.GetValue(CalculationOptionsID);
			// Subtracting each time component leaves midnight of the same day; for example,
			// 14:35:20.250 becomes 00:00:00.000.
			_baseDate = _baseDate.AddHours(-_baseDate.Hour);
			_baseDate = _baseDate.AddMinutes(-_baseDate.Minute);
			_baseDate = _baseDate.AddSeconds(-_baseDate.Second);
			_baseDate = _baseDate.AddMilliseconds(-_baseDate.Millisecond);

			// Day - 7 days in the week
			switch (_baseDate.DayOfWeek)
			{
				// The mapping runs Sunday 0 through Saturday 6.
				case DayOfWeek.Sunday:
					options.CurrentDay = 0;
					break;
				case DayOfWeek.Monday:
					options.CurrentDay = 1;
					break;
				case DayOfWeek.Tuesday:
					options.CurrentDay = 2;
					break;
				case DayOfWeek.Wednesday:
					options.CurrentDay = 3;
					break;
				case DayOfWeek.Thursday:
					options.CurrentDay = 4;
					break;
				case DayOfWeek.Friday:
					options.CurrentDay = 5;
					break;
				case DayOfWeek.Saturday:
					options.CurrentDay = 6;
					break;
			}

			// January is month 0 for aspen
			options.CurrentMonth = _baseDate.Month - 1;

			// Only the time of day is taken from AnalysisStartTime; its date part is ignored.
			IField _analysisStartTime = CalculationOptionsManager.CalculationOptionsField("AnalysisStartTime");
			DateTime _analysisStartTimeDateTime = (DateTime)_analysisStartTime.GetValue(CalculationOptionsID);
			int _hour = _analysisStartTimeDateTime.Hour;
			int _minute = _analysisStartTimeDateTime.Minute;
			int _second = _analysisStartTimeDateTime.Second;
			// the actual conversion isn't that important as long as it is consistent
			double _minutesInHours = Unit.Hours.ConvertFrom(_minute, Unit.Minutes);
			double _secondsInHours = Unit.Hours.ConvertFrom(_second, Unit.Seconds);
			// The start offset is hours plus fractions of an hour. For example, 06:30:15 gives 6 +
			// 0.5 + 0.0041667 = 6.5041667 hours. That offset is added to midnight of the base date
			// for StartDateTime and kept as CurrentStartingTime.
			double _totalStartTimeInHours = _hour + _minutesInHours + _secondsInHours;
			options.StartDateTime = _baseDate.AddHours(_totalStartTimeInHours);
			options.CurrentStartingTime = _totalStartTimeInHours;
		}

		/// <summary>
		/// Loads the extreme flow setup.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <param name="isValidating">if set to <c>true</c> [is validating].</param>
		/// <param name="pressureOnly">if set to <c>true</c> [pressure only].</param>
		private void LoadExtremeFlowSetupSimpler(GVFCalOptions options, bool isValidating, bool pressureOnly)
		{
			// Works like LoadExtremeFlowSetup, with three differences. It draws unit load ids from
			// every unit load support element rather than from those referenced by element loads.
			// It checks the setup id with DomainDataSet.Exists. It turns every row of the setup
			// collection into a setting, in row order, without filtering against those ids.
			if (options.SewerRunMode == SewerRunMode.Steady || (options.SewerRunMode == SewerRunMode.EPS && pressureOnly))
			{
				IField _extremeFlowSetupField = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_ExtremeFlowSetupID");
				int? _extremeFlowSetupID = (int?)_extremeFlowSetupField.GetValue(CalculationOptionsID);

				ISupportElementManager _unitLoadManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
				HmIDCollection _unitLoadIDs = _unitLoadManager.ElementIDs();
				// With no unit loads or no setup selected, every unit load falls back to no
				// extreme flow factor; a setup id that is set but does not exist also raises a
				// warning.
				if ((_unitLoadIDs.Count == 0) || (_extremeFlowSetupID == null) || (_extremeFlowSetupID == 0))
				{
					options.UnitLoad = new ArrayList();
					LoadDefaultEff(options, _unitLoadIDs, _unitLoadManager);
					if (options.Pattern == null)
					{
						options.Pattern = new ArrayList();
					}
					if (_extremeFlowSetupID != null && !EngineInput.DomainDataSet.Exists((int)_extremeFlowSetupID))
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning,
							CalculationOptionsID, "SWRCExtremeFlowSetupNotAvailable",
							String.Empty, new object[0], isValidating);
					}
					return;
				}

				options.UnitLoad = new ArrayList();

				// The setup collection is fixed up before its rows are read; duplicate rows are
				// reported through DuplicateHandler.
				FixExtremeFlowSetup2((int)_extremeFlowSetupID, isValidating);

				ISupportElementManager _extremeFlowSetupCollectionManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowSetupElementManager);
				IField _extremeFlowSetupCollectionList = _extremeFlowSetupCollectionManager.SupportElementField("ExtremeFlowSetupCollection");
				ICollectionFieldListManager _extremeFlowSetupCollection = (ICollectionFieldListManager)_extremeFlowSetupCollectionList.GetValue((int)_extremeFlowSetupID);
				IField _effUse = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffUse");
				IField _effUnitLoad = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffUnitLoad");
				IField _effMethod = new ReferenceField(_extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffExtemeFlowMethod") as IEditField);
				IField _effConstant = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffConstant");
				IField _effAdjustmentMult = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffAdjustmentMultiplier");
				int _count = _extremeFlowSetupCollection.Count;

				ISupportElementManager _extremeFlowFactorManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowFactorElementManager);
				// Every row becomes one setting appended to UnitLoad. A row whose use flag is off
				// gets the None method type.
				for (int _i = 0; _i < _count; _i++)
				{
					GVFExtremFlowSetting _effSetting = new GVFExtremFlowSetting();
					_effSetting.UnitLoadID = (int)_effUnitLoad.GetValue(_i);
					LoadUnitLoadData(_effSetting, _unitLoadManager, _effSetting.UnitLoadID);
					if ((bool)_effUse.GetValue(_i))
					{
						int? _effMethodType = (int?)_effMethod.GetValue(_i);
						// Method 0 means a constant factor read from the row. A non-null id that
						// exists loads that factor element with the row's adjustment multiplier. A
						// non-null id that does not exist is fatal against the setup. A null
						// method leaves the setting's method type as this code found it.
						if (_effMethodType == 0)
						{
							_effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.Constant;
							_effSetting.Constant = (double)_effConstant.GetValue(_i);
						}
						else if (_effMethodType != null && EngineInput.DomainDataSet.Exists((int)_effMethodType))
						{
							_effSetting.AdjustmentMultiplier = ((IUnitizedField)_effAdjustmentMult).GetDoubleValue(_i);
							LoadExtremeFlowFactor(_effSetting, _extremeFlowFactorManager, (int)_effMethodType, isValidating);
						}
						else if (_effMethodType != null)
						{
							EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
							 (int)_extremeFlowSetupID, "DeletedExtremeFlowFactor", isValidating);
						}
					}
					else
					{
						_effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.None;
					}
					options.UnitLoad.Add(_effSetting);
				}
			}
		}

		/// <summary>
		/// Loads the extreme flow setup.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <param name="isValidating">if set to <c>true</c> [is validating].</param>
		/// <param name="pressureOnly">if set to <c>true</c> [pressure only].</param>
		private void LoadExtremeFlowSetup(GVFCalOptions options, bool isValidating, bool pressureOnly)
		{
			// Does its main work in steady mode, or in EPS mode when pressureOnly is set; both
			// calls from Load meet this test. Otherwise it only makes sure UnitLoad and Pattern
			// are non-null.
			if (options.SewerRunMode == SewerRunMode.Steady || (options.SewerRunMode == SewerRunMode.EPS && pressureOnly))
			{
				IField _extremeFlowSetupField = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_ExtremeFlowSetupID");
				int? _extremeFlowSetupID = (int?)_extremeFlowSetupField.GetValue(CalculationOptionsID);

				// Only unit loads referenced by sanitary loads of the listed element types count
				// here; with pressureOnly true the ids come from the base node manager alone.
				HmIDCollection _unitLoadIDs = GetUniqueUnitLoadIDs(pressureOnly);
				ISupportElementManager _unitLoadManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
				// With no referenced unit loads, the else branch keeps any existing UnitLoad list
				// instead of replacing it.
				if (_unitLoadIDs.Count > 0)
				{
					options.UnitLoad = new ArrayList();
					// A setup id of 0 or null both mean no setup, and every used unit load then
					// gets no extreme flow factor.
					if ((_extremeFlowSetupID == 0) || (_extremeFlowSetupID == null))
					{
						LoadDefaultEff(options, _unitLoadIDs, _unitLoadManager);
						return;
					}

					ISupportElementManager _extremeFlowSetupCollectionManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowSetupElementManager);
					// A setup id that is set but missing from the setup manager is only a warning.
					// Every used unit load then falls back to no factor, as when no setup is
					// chosen.
					if (!_extremeFlowSetupCollectionManager.Exists((int)_extremeFlowSetupID))
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning,
							CalculationOptionsID, "SWRCExtremeFlowSetupNotAvailable",
							String.Empty, new object[0], isValidating);
						LoadDefaultEff(options, _unitLoadIDs, _unitLoadManager);
						return;
					}

					int _extremeFlowID = (int)_extremeFlowSetupID;

					// Fixing up first means duplicate unit load rows are reported, through
					// DuplicateHandler, before any row is read.
					FixExtremeFlowSetup2(_extremeFlowID, isValidating);

					IField _extremeFlowSetupCollectionList = _extremeFlowSetupCollectionManager.SupportElementField("ExtremeFlowSetupCollection");
					ICollectionFieldListManager _extremeFlowSetupCollection = (ICollectionFieldListManager)_extremeFlowSetupCollectionList.GetValue(_extremeFlowID);
					IField _effUse = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffUse");
					IField _effUnitLoad = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffUnitLoad");
					IField _effMethod = new ReferenceField(_extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffExtemeFlowMethod") as IEditField);
					IField _effConstant = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffConstant");
					IField _effAdjustmentMult = _extremeFlowSetupCollection.Field("ExtremeFlowSetupCollection_EffAdjustmentMultiplier");

					// Rows are kept only when they name an existing unit load from the used set.
					// Setup rows for other unit loads are dropped, and used unit loads with no row
					// get no setting at all. A null result, which comes from an empty collection,
					// leaves UnitLoad as the new empty list.
					HmIDCollection _uniqueIndices = UniqueUnitLoadIndices(_unitLoadIDs, _extremeFlowSetupCollection.Count, _effUnitLoad);
					if (_uniqueIndices != null)
					{
						IList _factors = new ArrayList(_uniqueIndices.Count);
						ISupportElementManager _effManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowFactorElementManager);
						for (int _i = 0; _i < _uniqueIndices.Count; _i++)
						{
							int _location = _uniqueIndices[_i];
							GVFExtremFlowSetting _effSetting = new GVFExtremFlowSetting();
							bool _useCollection = (bool)_effUse.GetValue(_location);
							int _unitLoadID = (int)_effUnitLoad.GetValue(_location);
							_effSetting.UnitLoadID = _unitLoadID;
							LoadUnitLoadData(_effSetting, _unitLoadManager, _unitLoadID);
							if (_useCollection)
							{
								object _effMethodValue = _effMethod.GetValue(_location);
								// The method value is tested in this order. A positive id that no
								// longer exists is fatal against the setup. A positive id that
								// exists loads that factor with the row's adjustment multiplier. 0
								// means a constant factor. A null or negative value matches none
								// of these, and the setting keeps its default method type.
								if (_effMethodValue is int && (int)_effMethodValue > 0 && !EngineInput.DomainDataSet.Exists((int)_effMethodValue))
								{
									EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, (int)_extremeFlowSetupID, "DeletedExtremeFlowFactor", isValidating);
								}
								else if (_effMethodValue is int && (int)_effMethodValue > 0)
								{
									_effSetting.AdjustmentMultiplier = ((IUnitizedField)_effAdjustmentMult).GetDoubleValue(_location);
									int _methodValue = (int)_effMethodValue;
									LoadExtremeFlowFactor(_effSetting, _effManager, _methodValue, isValidating);
								}
								else if (_effMethodValue is int && (int)_effMethodValue == 0)
								{
									_effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.Constant;
									_effSetting.Constant = ((IUnitizedField)_effConstant).GetDoubleValue(_location);
								}
							}
							else
							{
								_effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.None;
							}
							options.UnitLoad.Add(_effSetting);
						}
					}
				}
				else
				{
					if (options.UnitLoad == null)
					{
						options.UnitLoad = new ArrayList();
					}
					if (options.Pattern == null)
					{
						options.Pattern = new ArrayList();
					}
				}
			}
			else
			{
				if (options.UnitLoad == null)
				{
					options.UnitLoad = new ArrayList();
				}
				if (options.Pattern == null)
				{
					options.Pattern = new ArrayList();
				}
			}
		}

		/// <summary>
		/// Adds one setting with no extreme flow factor per unit load id given; it appends to
		/// options.UnitLoad, so the caller must create that list first.
		/// </summary>
		private void LoadDefaultEff(GVFCalOptions options, HmIDCollection uniqueUnitLoadIDs, ISupportElementManager unitLoadManager)
		{
			// Each setting still carries the unit load's own data from LoadUnitLoadData; only the
			// extreme flow part is defaulted.
			for (int i = 0; i < uniqueUnitLoadIDs.Count; i++)
			{
				int id = uniqueUnitLoadIDs[i];
				GVFExtremFlowSetting _effSetting = new GVFExtremFlowSetting();
				_effSetting.UnitLoadID = id;
				LoadUnitLoadData(_effSetting, unitLoadManager, id);
				_effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.None;
				options.UnitLoad.Add(_effSetting);
			}
		}

		private void LoadPatternSetup(GVFCalOptions options, bool isValidating)
		{
			// Does nothing outside EPS. A pattern setup is used only when some element has a unit
			// dry-weather load and the setup id names an existing setup. Because of the
			// short-circuit, the pattern setup warnings are raised only when unit loads exist.
			if (options.SewerRunMode == SewerRunMode.EPS)
			{
				IField _patternSetupIDField = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_PatternSetupID");
				object _patternSetupIDObject = _patternSetupIDField.GetValue(CalculationOptionsID);
				bool _usePatternSetup = false;
				if (ModelHasUnitDryWeatherLoads() && ModelHasValidPatternSetup(isValidating))
				{
					_usePatternSetup = true;
				}
				else
				{
					if (options.UnitLoad == null)
					{
						options.UnitLoad = new ArrayList();
					}
					if (options.Pattern == null)
					{
						options.Pattern = new ArrayList();
					}
				}
				if (_usePatternSetup)
				{
					// ModelHasValidPatternSetup has already confirmed that this id is non-null,
					// non-zero and present in the setup manager.
					int _patternSetupID = (int)_patternSetupIDObject;

					ISupportElementManager _patternSetupCollectionManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.PatternSetupElementManager);
					IField _patternSetupCollectionList = _patternSetupCollectionManager.SupportElementField("PatternSetupCollection");
					ICollectionFieldListManager _patternSetupCollection = (ICollectionFieldListManager)_patternSetupCollectionList.GetValue(_patternSetupID);


					IField _unitLoadIDField = _patternSetupCollection.Field("PatternSetupCollection_SetupUnitLoad");
					IField _patternIDField = _patternSetupCollection.Field("PatternSetupCollection_SetupPattern");
					// Every unit load in the model that has no row yet is appended to the setup
					// collection before rows are picked, so each referenced unit load has at least
					// one row to be found.
					RefreshPatternSetup(_patternSetupCollection, _unitLoadIDField);
					// All referenced unit loads are gathered here, not the pressure-only subset
					// used for the extreme flow setup in EPS.
					HmIDCollection _uniqueIDs = GetUniqueUnitLoadIDs(false);
					HmIDCollection _uniqueIndices = UniqueUnitLoadIndices(_uniqueIDs, _patternSetupCollection.Count, _unitLoadIDField);
					if (options.Pattern == null)
					{
						options.Pattern = new ArrayList(_uniqueIndices.Count);
					}
					if (_uniqueIndices != null)
					{
						ISupportElementManager _unitLoadManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
						ISupportElementManager _patternManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager);
						// This replaces the UnitLoad list built by LoadExtremeFlowSetup. When a
						// pattern setup applies, the settings passed on carry patterns and have
						// their method type set to None.
						options.UnitLoad = new ArrayList(_uniqueIndices.Count);
						for (int _i = 0; _i < _uniqueIndices.Count; _i++)
						{
							int _location = _uniqueIndices[_i];
							GVFExtremFlowSetting _patternSetting = new GVFExtremFlowSetting();
							int _unitLoadID = (int)_unitLoadIDField.GetValue(_location);
							_patternSetting.UnitLoadID = _unitLoadID;
							LoadUnitLoadData(_patternSetting, _unitLoadManager, _unitLoadID);
							object _patternValue = _patternIDField.GetValue(_location);
							GVFPattern _consolidatedPattern = null;
							// A pattern id that no longer exists is fatal against the setup, and
							// that row adds no setting. A positive id loads that pattern; anything
							// else loads pattern 0. Each is loaded relative to the current
							// starting time.
							if (_patternValue is int && !EngineInput.DomainDataSet.Exists((int)_patternValue))
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
								 _patternSetupID, "SWCPatternDeleted", isValidating);
							}
							else
							{
								if (_patternValue is int && (int)_patternValue > 0)
								{
									_consolidatedPattern = ((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern((int)_patternValue, isValidating, CalculationOptions.CurrentStartingTime);
								}
								else
								{
									_consolidatedPattern = ((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern(0, isValidating, CalculationOptions.CurrentStartingTime);
								}

								// Every loaded pattern is recorded by its HmiID in the shared
								// LoadedPatterns dictionary.
								LoadedPatterns[_consolidatedPattern.HmiID] = _consolidatedPattern;
								_patternSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.None;
								options.UnitLoad.Add(_patternSetting);
								if (_consolidatedPattern != null)
								{
									options.Pattern.Add(_consolidatedPattern);
									_patternSetting.PatternID = _consolidatedPattern.HmiID;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends one row per model unit load not yet named in the setup's unit load column.
		/// GetValues is cast to a Hashtable whose values are the column's unit load ids, and
		/// ContainsValue does the lookup. Only the unit load is set on a new row, so its pattern
		/// value is whatever the collection defaults to; LoadPatternSetup gives a row with a
		/// non-int pattern value pattern 0.
		/// </summary>
		private void RefreshPatternSetup(ICollectionFieldListManager cflm, IField unitLoadIDField)
		{
			ISupportElementManager _unitLoadManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
			HmIDCollection _unitLoadIDs = _unitLoadManager.ElementIDs();
			Hashtable _newUnitLoads = (Hashtable)unitLoadIDField.GetValues();
			for (int i = 0; i < _unitLoadIDs.Count; i++)
			{
				if (!_newUnitLoads.ContainsValue(_unitLoadIDs[i]))
				{
					int _index = cflm.Add();
					((IEditField)unitLoadIDField).SetValue(_index, _unitLoadIDs[i]);
				}
			}
		}

		/// <summary>
		/// True when any main, node, manhole, property connection or inflow-and-infiltration
		/// element in the active sanitary loading has a unit-based load.
		/// </summary>
		// Sewer mains, sewer nodes and inflow-and-infiltration elements are read here (and in LoadPatterns and
		// GetUniqueUnitLoadIDs) as the base node (whose sanitary loads a node holds; no link holds any) and gravity
		// node types.
		private bool ModelHasUnitDryWeatherLoads()
		{

			// Stops at the first element type that reports a unit load, so later managers are not
			// queried.
			return (ModelHasUnitDryWeatherLoadsForElementType(DomainElementType.BaseNodeElementManager) ||
				ModelHasUnitDryWeatherLoadsForElementType(DomainElementType.GravityNodeElementManager)
				|| ModelHasUnitDryWeatherLoadsForElementType(DomainElementType.ManholeElementManager)
				|| ModelHasUnitDryWeatherLoadsForElementType(DomainElementType.PropertyConnectionElementManager)
				|| ModelHasUnitDryWeatherLoadsForElementType(DomainElementType.BaseNodeElementManager)
					);
		}

		/// <summary>
		/// An empty manager answers false without building any query. Property connections are
		/// checked through a field on the element itself; every other type goes through its
		/// sanitary loads list.
		/// </summary>
		private bool ModelHasUnitDryWeatherLoadsForElementType(DomainElementType domType)
		{
			IDomainElementManager _domainManager = EngineInput.DomainDataSet.DomainElementManager((int)domType);

			if (_domainManager.Count == 0)
			{
				return false;
			}
			if (domType == DomainElementType.PropertyConnectionElementManager)
			{
				return ModelHasPcsWithSanUnitLoads(_domainManager);
			}

			return ModelHasNodesWithSanUnitLoads(_domainManager);
		}

		private bool ModelHasPcsWithSanUnitLoads(IDomainElementManager pcManager)
		{
			// Selects property connections whose loading unit number in the active SanitaryLoading
			// alternative is greater than 0; one match is enough.
			IField _fieldLoadNumber = pcManager.DomainElementField("PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", "SanitaryLoading");
			FilterContextCollection _filterCollection = new FilterContextCollection(1);
			FilterContext _context = new FilterContext(_fieldLoadNumber, ComparisonOperator.GreaterThan, 0, EngineInput.GetActiveAlternativeID("SanitaryLoading"));
			_filterCollection.Add(_context);
			return (pcManager.SelectElementIDs(new SortContextCollection(), _filterCollection).Count > 0);
		}

		private bool ModelHasNodesWithSanUnitLoads(IDomainElementManager domainElementManager)
		{
			// Builds the sanitary loads cross-element list for the active SanitaryLoading
			// alternative, then reloads it keeping rows whose LoadDefinition is 1. This is the
			// same filter GetUniqueUnitLoadIDs uses before reading unit load ids.
			ICrossElementFieldListManager _cflm = domainElementManager.CrossElementFieldListManager("SanitaryLoads",
				"SanitaryLoading",
				EngineInput.GetActiveAlternativeID("SanitaryLoading"),
				new SortContextCollection(),
				new FilterContextCollection());
			IField _field = _cflm.Field("LoadDefinition");
			FilterContextCollection _filter = new FilterContextCollection();
			_filter.Add(_field, ComparisonOperator.EqualTo, 1);
			_cflm.Reload(new SortContextCollection(), _filter);
			IField _elementID = _cflm.Field("ElementID");
			// Only the first row is read: an int element id there means at least one row passed
			// the filter. The row loops elsewhere in this class stop when ElementID returns
			// DBNull.Value, which is not an int.
			object _value = _elementID.GetValue(0);
			return (_value is int);
		}

		/// <summary>
		/// Warns and returns false for a null or zero setup id, or for an id the pattern setup
		/// manager does not have; either way LoadPatternSetup skips the setup.
		/// </summary>
		private bool ModelHasValidPatternSetup(bool isValidating)
		{
			IField _patternSetupIDField = CalculationOptionsManager.CalculationOptionsField("GVFPressureEngine_PatternSetupID");
			int? _patternSetupID = (int?)_patternSetupIDField.GetValue(CalculationOptionsID);
			ISupportElementManager _patternSetupCollectionManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.PatternSetupElementManager);

			if (((_patternSetupID == null) || (_patternSetupID == 0)))
			{
				AddSWRCPatternSetupNotSet(isValidating);
				return false;
			}
			if (!_patternSetupCollectionManager.Exists((int)_patternSetupID))
			{
				AddSWRCPatternSetupNotAvailable(isValidating);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Both warnings are raised against the calculation options element, not against the
		/// pattern setup.
		/// </summary>
		private void AddSWRCPatternSetupNotSet(bool isValidating)
		{
			EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning,
				 CalculationOptionsID, "SWRCPatternSetupNotSet",
				 String.Empty, new object[0], isValidating);
		}
		private void AddSWRCPatternSetupNotAvailable(bool isValidating)
		{
			EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning,
				 CalculationOptionsID, "SWRCPatternSetupNotAvailable",
				 String.Empty, new object[0], isValidating);
		}

		/// <summary>
		/// Collects pattern ids in two passes and appends each pattern not yet in LoadedPatterns to
		/// options.Pattern. The first pass reads sanitary pattern loads from the first list of
		/// element managers; the second reads inflow patterns from the second list. An id of 0 or
		/// less stands for the constant pattern, which is loaded as id 0 and appended at most once
		/// across both passes.
		/// </summary>
		private void LoadPatterns(GVFCalOptions options, bool isValidating)
		{
			HmIDCollection _unitLoadElementTypes = new HmIDCollection();
			_unitLoadElementTypes.Add((int)DomainElementType.BaseNodeElementManager);
			_unitLoadElementTypes.Add((int)DomainElementType.GravityNodeElementManager);
			_unitLoadElementTypes.Add((int)DomainElementType.PropertyConnectionElementManager);
			_unitLoadElementTypes.Add((int)DomainElementType.WastewaterTreatmentNode);

			HmIDCollection _uniqueIDs = new HmIDCollection();
			for (int idx = 0; idx < _unitLoadElementTypes.Count; idx++)
			{
				// Ids are concatenated per element type, so the same id can appear more than once
				// in _uniqueIDs.
				_uniqueIDs.AddRange(GetUniquePatternIDs(true, isValidating, _unitLoadElementTypes[idx]));
			}

			if (options.Pattern == null)
			{
				options.Pattern = new ArrayList();
			}

			bool _addedConstantPattern = false;
			for (int j = 0; j < _uniqueIDs.Count; j++)
			{
				if (_uniqueIDs[j] > 0)
				{
					if (!LoadedPatterns.Contains(_uniqueIDs[j]))
					{
						options.Pattern.Add(((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern(_uniqueIDs[j], isValidating,
						 CalculationOptions.CurrentStartingTime));
					}
				}
				else if (!_addedConstantPattern)
				{
					// add constant pattern
					_addedConstantPattern = true;
					options.Pattern.Add(((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern(0, isValidating, CalculationOptions.CurrentStartingTime));
				}
			}

			// The second pass asks for inflow patterns; for property connections
			// GetUniquePatternIDs does not look at that flag and reads the sanitary pattern field
			// again.
			_unitLoadElementTypes = new HmIDCollection();
			_unitLoadElementTypes.Add((int)DomainElementType.Subcatchment);
			_unitLoadElementTypes.Add((int)DomainElementType.SewerOrifice);
			_unitLoadElementTypes.Add((int)DomainElementType.SewerOutlet);
			_unitLoadElementTypes.Add((int)DomainElementType.WastewaterTreatmentNode);
			_unitLoadElementTypes.Add((int)DomainElementType.SewerPump);
			_unitLoadElementTypes.Add((int)DomainElementType.SewerWeir);
			_unitLoadElementTypes.Add((int)DomainElementType.PropertyConnectionElementManager);

			_uniqueIDs = new HmIDCollection();
			for (int idx = 0; idx < _unitLoadElementTypes.Count; idx++)
			{
				_uniqueIDs.AddRange(GetUniquePatternIDs(false, isValidating, _unitLoadElementTypes[idx]));
			}

			for (int j = 0; j < _uniqueIDs.Count; j++)
			{
				if (_uniqueIDs[j] > 0)
				{
					if (!LoadedPatterns.Contains(_uniqueIDs[j]))
					{
						options.Pattern.Add(((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern(_uniqueIDs[j], isValidating, CalculationOptions.CurrentStartingTime));
						// Recording the id here keeps a later repeat of it in this pass from being
						// loaded again.
						LoadedPatterns.Add(_uniqueIDs[j], _uniqueIDs[j]);
					}
				}
				else if (!_addedConstantPattern)
				{
					// add constant pattern
					_addedConstantPattern = true;
					options.Pattern.Add(((ISewerEngineDataLoader)EngineDataReader).PatternDataReader.LoadPattern(0, isValidating, CalculationOptions.CurrentStartingTime));
				}
			}
		}

		/// <summary>
		/// Returns the row indices, in row order, whose unit load value is an int that exists in
		/// the data set and belongs to uniqueUnitLoadIDs. It returns null when count is 0 or less,
		/// and an empty collection when no row qualifies. Rows are not deduplicated, so two rows
		/// naming the same unit load both pass. Example: ids {5, 7} and rows [7, null, 9, 5] give
		/// [0, 3].
		/// </summary>
		private HmIDCollection UniqueUnitLoadIndices(HmIDCollection uniqueUnitLoadIDs, int count, IField unitLoadIDField)
		{
			HmIDCollection _returnValue = null;
			if (count > 0)
			{
				_returnValue = new HmIDCollection(count);

				// The unit load ids are stored as keys with null values, only for membership
				// tests.
				IHmIDToObjectDictionary _unitLoads = new HmIDToObjectHashtable(uniqueUnitLoadIDs.Count);
				for (int i = 0; i < uniqueUnitLoadIDs.Count; i++)
				{
					_unitLoads[uniqueUnitLoadIDs[i]] = null;
				}

				for (int i = 0; i < count; i++)
				{
					object obj = unitLoadIDField.GetValue(i);
					if (obj != null && obj is int)
					{
						int _unitLoadID = (int)obj;
						if ((EngineInput.DomainDataSet.Exists(_unitLoadID)) && (_unitLoads.Contains(_unitLoadID)))
						{
							_returnValue.Add(i);
						}
					}
				}
			}
			return _returnValue;
		}

		/// <summary>
		/// Gets the unique unit load IDs.
		/// </summary>
		/// <param name="pressureOnly">if set to <c>true</c> [pressure only].</param>
		/// <returns></returns>
		private HmIDCollection GetUniqueUnitLoadIDs(bool pressureOnly)
		{
			// Merges per-type id lists in order of first appearance, skipping ids already present.
			// Without pressureOnly it reads the base node, gravity node, manhole and property
			// connection managers. With pressureOnly, the ids kept are those of the base node
			// manager.
			HmIDCollection _returnValue = new HmIDCollection();
			if (!pressureOnly)
			{
				HmIDCollection _temp = GetUniqueUnitLoadIDs((int)DomainElementType.BaseNodeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.GravityNodeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.ManholeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.BaseNodeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.PropertyConnectionElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
			}
			else
			{
				HmIDCollection _temp = GetUniqueUnitLoadIDs((int)DomainElementType.ManholeElementManager);
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.BaseNodeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
				_temp = GetUniqueUnitLoadIDs((int)DomainElementType.BaseNodeElementManager);
				if (_temp != null && _temp.Count > 0)
				{
					foreach (int _id in _temp)
					{
						if (!_returnValue.Contains(_id))
						{
							_returnValue.Add(_id);
						}
					}
				}
			}
			return (_returnValue);
		}

		/// <summary>
		/// Returns the distinct unit load ids, in order of first appearance, that elements of one
		/// type reference in the active SanitaryLoading alternative; the dictionary only tracks
		/// which ids were seen.
		/// </summary>
		private HmIDCollection GetUniqueUnitLoadIDs(int elementTypeID)
		{
			IHmIDToObjectDictionary _returnDictionary = new HmIDToObjectHashtable();
			HmIDCollection _uniqueIDs = new HmIDCollection();
			if (elementTypeID == (int)DomainElementType.PropertyConnectionElementManager)
			{
				// Property connections keep one unit load id on the element, so the query selects
				// those whose id is not null and reads it per element id.
				IDomainElementManager _pcManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager);
				IField _pcUnitLoadId = _pcManager.DomainElementField("PropertyConnectionSanitaryUnitLoadType_UnitLoadId",
					"SanitaryLoading");
				FilterContextCollection _pcActiveFilter = new FilterContextCollection(1);
				// this value is for Not Equals Null
				_pcActiveFilter.Add(new FilterContext(_pcUnitLoadId, ComparisonOperator.NotEqualTo, null));
				HmIDCollection _pcElementIdsToUse = (HmIDCollection)_pcManager.SelectElementIDs(new SortContextCollection(), _pcActiveFilter);
				int[] _pcElementIds = _pcElementIdsToUse.ToArray();
				foreach (int _id in _pcElementIds)
				{
					object _unitLoadID = _pcUnitLoadId.GetValue(_id);
					if (_unitLoadID != null && _unitLoadID is int && _unitLoadID != DBNull.Value)
					{
						if (!_returnDictionary.Contains((int)_unitLoadID))
						{
							_returnDictionary.Add((int)_unitLoadID, null);
							_uniqueIDs.Add((int)_unitLoadID);
						}
					}
				}
			}
			else
			{
				IDomainElementManager _domainElementManager = EngineInput.DomainDataSet.DomainElementManager(elementTypeID);
				ICrossElementFieldListManager _cflm = _domainElementManager.CrossElementFieldListManager("SanitaryLoads",
					"SanitaryLoading",
					EngineInput.GetActiveAlternativeID("SanitaryLoading"),
					new SortContextCollection(),
					new FilterContextCollection());
				// Other types hold a list of sanitary loads per element. Rows with LoadDefinition
				// 1 are kept and walked from row 0 until ElementID returns DBNull.Value.
				IField _field = _cflm.Field("LoadDefinition");
				FilterContextCollection _filter = new FilterContextCollection();
				_filter.Add(_field, ComparisonOperator.EqualTo, 1);
				_cflm.Reload(new SortContextCollection(), _filter);
				IField _elementID = _cflm.Field("ElementID");
				IField _unitLoadID = _cflm.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
				object _value = _elementID.GetValue(0);
				int location = 0;
				while (_value != DBNull.Value)
				{
					object _sanLoadID = _unitLoadID.GetValue(location);
					if (_sanLoadID != null && _sanLoadID is int && _sanLoadID != DBNull.Value)
					{
						if (!_returnDictionary.Contains((int)_sanLoadID))
						{
							_returnDictionary.Add((int)_sanLoadID, null);
							_uniqueIDs.Add((int)_sanLoadID);
						}
					}
					location++;
					_value = _elementID.GetValue(location);
				}
			}
			return _uniqueIDs;
		}

		/// <summary>
		/// Returns distinct pattern ids used by one element type, with 0 added once when some load
		/// has a non-int pattern value; 0 stands for the constant pattern. isSanitary picks between
		/// sanitary pattern loads and inflow patterns. For property connections it is not
		/// consulted, and the sanitary pattern field on the element is read either way.
		/// </summary>
		private HmIDCollection GetUniquePatternIDs(bool isSanitary, bool isValidating, int elementTypeID)
		{

			if (elementTypeID == (int)DomainElementType.PropertyConnectionElementManager)
			{
				IDomainElementManager _pcManager = EngineInput.DomainDataSet.DomainElementManager(elementTypeID);
				IField _pcIsActive = _pcManager.DomainElementField("HMIActiveTopologyIsActive",
					"HMIActiveTopology");
				IField _pcPatternID = _pcManager.DomainElementField("PropertyConnectionSanitaryPatternLoadType_PatternID",
					"SanitaryLoading");
				FilterContextCollection _pcActiveFilter = new FilterContextCollection(1);
				// this value is for Not Equals Null
				_pcActiveFilter.Add(new FilterContext(_pcPatternID, ComparisonOperator.NotEqualTo, null));
				HmIDCollection _pcElementIdsToUse = (HmIDCollection)_pcManager.SelectElementIDs(new SortContextCollection(), _pcActiveFilter);
				int[] _pcElementIds = _pcElementIdsToUse.ToArray();

				IHmIDToObjectDictionary _returnDictionary = new HmIDToObjectHashtable();
				HmIDCollection _uniqueIDs = new HmIDCollection();
				foreach (int _id in _pcElementIds)
				{
					// The flag is reset per element, but the dictionary check keeps 0 from being
					// added twice.
					bool _addedConstantPattern = false;
					object _patternID = _pcPatternID.GetValue(_id);
					if (_patternID != null && _patternID is int && _patternID != DBNull.Value)
					{
						int _intPatternId = (int)_patternID;
						// In this branch, an int id whose pattern does not exist is skipped
						// without a notification, unlike in the list branch below.
						if (EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager).Exists(_intPatternId))
						{
							if (!_returnDictionary.Contains((int)_patternID))
							{
								_returnDictionary.Add((int)_patternID, null);
								_uniqueIDs.Add((int)_patternID);
							}
						}
					}
					else
					{
						_addedConstantPattern = true;
					}
					if (_addedConstantPattern && !_returnDictionary.Contains(0))
					{
						// add constant pattern
						_returnDictionary.Add(0, null);
						_uniqueIDs.Add(0);
					}
				}
				return _uniqueIDs;
			}
			else
			{
				IDomainElementManager _domainElementManager = EngineInput.DomainDataSet.DomainElementManager(elementTypeID);
				ICrossElementFieldListManager _cflm = null;
				// Both kinds filter their list on a type value of 2 before reading the pattern
				// column named below.
				int loadDefinition = -1;
				IField _loadDefinitionField = null;
				String _patternField = string.Empty;
				if (isSanitary)
				{
					_cflm = _domainElementManager.CrossElementFieldListManager("SanitaryLoads",
						"SanitaryLoading",
						EngineInput.GetActiveAlternativeID("SanitaryLoading"),
						new SortContextCollection(),
						new FilterContextCollection());
					_loadDefinitionField = _cflm.Field("LoadDefinition");
					loadDefinition = 2;
					_patternField = "SanitaryPatternLoadType_PatternID";
				}
				else
				{
					_cflm = _domainElementManager.CrossElementFieldListManager("InflowList",
						"InfiltrationAndInflow",
						EngineInput.GetActiveAlternativeID("InfiltrationAndInflow"),
						new SortContextCollection(),
						new FilterContextCollection());
					_loadDefinitionField = _cflm.Field("InflowType");
					loadDefinition = 2;
					_patternField = "InflowPatternType_InflowPattern";
				}
				FilterContextCollection _filter = new FilterContextCollection();
				_filter.Add(_loadDefinitionField, ComparisonOperator.EqualTo, loadDefinition);
				_cflm.Reload(new SortContextCollection(), _filter);
				IField _elementID = _cflm.Field("ElementID");
				IField _loadPatternIDField = _cflm.Field(_patternField);
				object _value = _elementID.GetValue(0);
				IHmIDToObjectDictionary _returnDictionary = new HmIDToObjectHashtable();
				HmIDCollection _uniqueIDs = new HmIDCollection();
				int location = 0;
				bool _addedConstantPattern = false;
				// Walks rows until ElementID returns DBNull.Value. Ids are kept once each, in
				// order of first appearance. An int id with no pattern behind it is fatal against
				// the element, but only when that element is active in the active topology.
				while (_value != DBNull.Value)
				{
					object _patternID = _loadPatternIDField.GetValue(location);
					if (_patternID != null && _patternID is int && _patternID != DBNull.Value)
					{
						int _intPatternId = (int)_patternID;
						if (EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.PatternElementManager).Exists(_intPatternId))
						{
							if (!_returnDictionary.Contains((int)_patternID))
							{
								_returnDictionary.Add((int)_patternID, null);
								_uniqueIDs.Add((int)_patternID);
							}
						}
						else
						{
							String elementTypeString;
							if (isSanitary)
							{
								elementTypeString = TextManager.Current["SanitaryLoads"];
							}
							else
							{
								elementTypeString = TextManager.Current["InflowCollection"];
							}

							IField _isActiveField = _domainElementManager.DomainElementField("HMIActiveTopologyIsActive",
							  "HMIActiveTopology");
							// _value holds the current row's element id; it is used both for the
							// active check and as the notification target.
							if ((bool)_isActiveField.GetValue((int)_value))
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
								 (int)_value, MessageKeys.InvalidPatternAssociation.ToString(), String.Empty, new object[] { elementTypeString }, isValidating);
							}
						}
					}
					else
					{
						_addedConstantPattern = true;
					}
					location++;

					_value = _elementID.GetValue(location);
				}
				// Unlike in the property connection branch, 0 is appended after all real ids
				// rather than where it was first needed.
				if (_addedConstantPattern)
				{
					// add constant pattern
					_uniqueIDs.Add(0);
				}
				return _uniqueIDs;
			}
		}

		/// <summary>
		/// Copies a unit load support element onto a setting: its unit load value in litres per
		/// second, its load type, per-type population data and its label. Population-based loads
		/// set only the type here. A type value outside 0 to 3 sets no type but still reads the
		/// label.
		/// </summary>
		private void LoadUnitLoadData(GVFExtremFlowSetting effSetting, ISupportElementManager unitLoadManager, int id)
		{
			IField _unitLoadTypeField = unitLoadManager.SupportElementField("UnitSanitaryLoadType");
			IField _unitLoadLabelField = unitLoadManager.ModelingElementField("Label");
			IField _unitLoadValueField = unitLoadManager.SupportElementField("UnitSanitaryLoad_UnitLoad");
			(_unitLoadValueField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.LitersPerSecond;
			effSetting.UnitLoad = (_unitLoadValueField as IUnitizedField).GetDoubleValue(id);
			int _unitLoadType = (int)_unitLoadTypeField.GetValue(id);
			switch (_unitLoadType)
			{
				case 0: // Area Based
					IField _areaBasedTypeReportAsPopEquiv = unitLoadManager.SupportElementField("AreaBasedType_AreaReportPopEquivalent");
					IField _areaBasedTypePopEquiv = unitLoadManager.SupportElementField("AreaBasedType_AreaPopulationEquivalent");
					IField _areaBasedTypeAreaUnit = unitLoadManager.SupportElementField("AreaBasedType_AreaUnit");
					effSetting.SewerUniteLoadType = SewerUniteLoadType.AreaBased;
					effSetting.UnitLoadAreaUnitType = (UnitConversionManager.UnitIndex)_areaBasedTypeAreaUnit.GetValue(id);
					effSetting.ReportAdjustedPopulation = (bool)_areaBasedTypeReportAsPopEquiv.GetValue(id);
					effSetting.PopulationEquivalent = (_areaBasedTypePopEquiv as IUnitizedField).GetDoubleValue(id);
					break;
				case 1: // Count Based
					effSetting.SewerUniteLoadType = SewerUniteLoadType.CountBased;
					IField _countBasedTypeReportAsPopEquiv = unitLoadManager.SupportElementField("CountBasedType_CountReportAdjustedEquivalent");
					IField _countBasedTypePopEquiv = unitLoadManager.SupportElementField("CountBasedType_CountPopEquivalent");
					effSetting.ReportAdjustedPopulation = (bool)_countBasedTypeReportAsPopEquiv.GetValue(id);
					effSetting.PopulationEquivalent = (_countBasedTypePopEquiv as IUnitizedField).GetDoubleValue(id);
					break;
				case 2: // Discharge Based
					effSetting.SewerUniteLoadType = SewerUniteLoadType.DischargeBased;
					IField _flowBasedTypeReportAsPopEquiv = unitLoadManager.SupportElementField("DischargeBasedType_DischargeReportAdjustedPopulation");
					IField _flowBasedTypePopEquiv = unitLoadManager.SupportElementField("DischargeBasedType_DischargePopEquivalent");
					effSetting.ReportAdjustedPopulation = (bool)_flowBasedTypeReportAsPopEquiv.GetValue(id);
					effSetting.PopulationEquivalent = (_flowBasedTypePopEquiv as IUnitizedField).GetDoubleValue(id);
					break;
				case 3: // Population Based
					effSetting.SewerUniteLoadType = SewerUniteLoadType.PopulationBased;
					break;
			}
			effSetting.Label = (string)_unitLoadLabelField.GetValue(id);
		}

		/// <summary>
		/// Fills a setting's extreme flow method from a factor support element. The data type picks
		/// a table curve (0) or an equation (1), and the source type picks a flow-based (0) or
		/// population-based method. Any other data type leaves the setting unchanged.
		/// </summary>
		private void LoadExtremeFlowFactor(GVFExtremFlowSetting effSetting, ISupportElementManager effManager, int id, bool isValidating)
		{
			IField _dataTypeField = effManager.SupportElementField("EffDataType");
			IField _sourceTypeField = effManager.SupportElementField("SourceDataType");
			int _sourceType = (int)_sourceTypeField.GetValue(id);
			int _dataType = (int)_dataTypeField.GetValue(id);
			switch (_dataType)
			{
				case 0: // table curve
					if (_sourceType == 0) // flow based
					{
						effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.TableBaseloadFactor;
					}
					else // population based
					{
						// For a population-based factor on a unit load that is not population
						// based, a population equivalent of zero or less is fatal against the
						// factor.
						if (effSetting.SewerUniteLoadType == SewerUniteLoadType.PopulationBased)
						{
							effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.TablePopulationFactor;
						}
						else
						{
							effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.TablePopulationFactor;
							GVFExtremFlowSetting _tempUnitLoadEffSettings = new GVFExtremFlowSetting();
							LoadUnitLoadData(_tempUnitLoadEffSettings, EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager), effSetting.UnitLoadID);
							if (_tempUnitLoadEffSettings.PopulationEquivalent <= 0)
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
								 id, "ExtremeFlowFactorUnitLoadDiscrepency", String.Empty, new object[0], isValidating);
							}
						}
					}
					IField _tableCurveField = effManager.SupportElementField("EffTableCurve");
					ICollectionFieldListManager _tableCurve = (ICollectionFieldListManager)_tableCurveField.GetValue(id);
					IUnitizedField _baseLoadField = null;
					IUnitizedField _popEquivField = null;
					IUnitizedField _factorField = null;
					_baseLoadField = _tableCurve.Field("EffTableCurve_BaseLoad") as IUnitizedField;
					_popEquivField = _tableCurve.Field("EffTableCurve_ContributingPopulation") as IUnitizedField;
					_factorField = _tableCurve.Field("EffTableCurve_ExtremeFlowFactor") as IUnitizedField;

					// x comes from the base load column for source 0 and from the contributing
					// population column for source 1; any other source leaves x at 0.
					int _count = _tableCurve.Count;
					double[] _x = new double[_count];
					double[] _y = new double[_count];

					for (int _i = 0; _i < _count; _i++)
					{
						switch (_sourceType)
						{
							case 0:
								_x[_i] = (double)_baseLoadField.GetValue(_i);
								break;
							case 1:
								_x[_i] = (double)_popEquivField.GetValue(_i);
								break;
						}
						_y[_i] = _factorField.GetDoubleValue(_i);
					}
					// Array.Sort reorders x ascending and moves each y with its x, so the curve's
					// points run in increasing x whatever the row order. Example: rows (50, 2.0)
					// and (10, 3.0) become (10, 3.0), (50, 2.0).
					Array.Sort(_x, _y);
					IList _curve = new ArrayList(_tableCurve.Count);
					for (int _i = 0; _i < _tableCurve.Count; _i++)
					{
						_curve.Add(new Point(_x[_i], _y[_i]));
					}
					// Only the equation branch sets ExtremeFlowFactorID and the flow converter; a
					// table setting carries just its type and points.
					effSetting.ExtremFlowMethodTable = (ArrayList)_curve;
					break;
				case 1: // equation
					if (_sourceType == 0) // flow based
					{
						effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.EquationBaseloadFactor;
					}
					else // population based
					{
						if (effSetting.SewerUniteLoadType == SewerUniteLoadType.PopulationBased)
						{
							effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.EquationPopulationFactor;
						}
						else
						{
							effSetting.SewerExtremFlowMethodType = SewerExtremFlowMethodType.EquationPopulationFactor;
							GVFExtremFlowSetting _tempUnitLoadEffSettings = new GVFExtremFlowSetting();
							LoadUnitLoadData(_tempUnitLoadEffSettings, EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager), effSetting.UnitLoadID);
							if (_tempUnitLoadEffSettings.PopulationEquivalent <= 0)
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
								 id, "ExtremeFlowFactorUnitLoadDiscrepency", String.Empty, new object[0], isValidating);
							}
						}
					}
					IUnitizedField _cuttOffValue = effManager.SupportElementField("ExtremeFlowFactor_CutOffValue") as IUnitizedField;
					IUnitizedField _c1 = effManager.SupportElementField("EffEquationType_EffC1") as IUnitizedField;
					IUnitizedField _c2 = effManager.SupportElementField("EffEquationType_EffC2") as IUnitizedField;
					IUnitizedField _c3 = effManager.SupportElementField("EffEquationType_EffC3") as IUnitizedField;
					IUnitizedField _e1 = effManager.SupportElementField("EffEquationType_EffE1") as IUnitizedField;
					IUnitizedField _e2 = effManager.SupportElementField("EffEquationType_EffE2") as IUnitizedField;
					IUnitizedField _m1 = effManager.SupportElementField("EffEquationType_EffM1") as IUnitizedField;
					IUnitizedField _m2 = effManager.SupportElementField("EffEquationType_EffM2") as IUnitizedField;
					// The equation data is a fixed layout of eight values, read in this order:
					// cut-off, C1, C2, C3, E1, E2, M1, M2.
					double[] _effEquation = new double[8];
					_effEquation[0] = _cuttOffValue.GetDoubleValue(id);
					int idxIndex = 1;
					_effEquation[idxIndex] = _c1.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _c2.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _c3.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _e1.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _e2.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _m1.GetDoubleValue(id);
					++idxIndex;
					_effEquation[idxIndex] = _m2.GetDoubleValue(id);
					effSetting.ExtremFlowMethodEquationData = _effEquation;
					effSetting.ExtremeFlowFactorID = id;
					// Flow-based equations get HandleFlowConversion as their flow converter. The
					// factor's flow unit must have the flow dimension, or a fatal notification is
					// raised against the factor.
					if (_sourceType == 0) // flow based output is in flow
					{
						effSetting.FlowConverter = new FlowConverterDelegate(HandleFlowConversion);
						UnitConversionManager.UnitIndex _flowUnitIndex = (UnitConversionManager.UnitIndex)ExtremeFlowFactorFlowUnitField.GetValue(id);
						Unit _flowUnit = UnitConversionManager.Current.UnitAt((_flowUnitIndex));
						if (_flowUnit.Dimension != Dimension.Flow)
						{
							EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
							 id, "SWRCExtremeFlowFactorFlowUnitInvalid", isValidating);
						}
					}
					else if (_sourceType == 1) //population based
					{
						// The population unit becomes a head count per unit: hundred capita gives
						// 100, thousand capita gives 1000, and any other unit gives 1.
						IField _unitField = effManager.SupportElementField("ExtremeFlowFactor_PopUnitID");
						UnitConversionManager.UnitIndex _unitIndex = (UnitConversionManager.UnitIndex)_unitField.GetValue(id);
						if (_unitIndex == UnitConversionManager.UnitIndex.HundredCapita)
						{
							effSetting.PopulationUnitIndex = 100;
						}
						else if (_unitIndex == UnitConversionManager.UnitIndex.ThousandCapita)
						{
							effSetting.PopulationUnitIndex = 1000;
						}
						else
						{
							effSetting.PopulationUnitIndex = 1;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Turns the reporting time step override into VariableReportingTimes points. 0 and unknown
		/// values change nothing. 1 gives one point from a constant reporting step. 2 gives one
		/// point per row of the reporting time steps collection.
		/// </summary>
		private void LoadVariableTimeSteps(GVFCalOptions options, bool isValidating)
		{
			IField _timeStepType = CalculationOptionsManager.CalculationOptionsField("OverrideReportingTimeStep");
			int _overrideReportingTimeStep = (int)_timeStepType.GetValue(CalculationOptionsID);
			switch (_overrideReportingTimeStep)
			{
				case 0:
				default:
					break;
				case 1:
					// Constant Reporting Time Steps
					IField _reportingTimeStepsConstant = CalculationOptionsManager.CalculationOptionsField("EpsType_ReportingTimeStep");
					(_reportingTimeStepsConstant as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					double _constantVariableTimeStep = (double)_reportingTimeStepsConstant.GetValue(CalculationOptionsID);
					if (_constantVariableTimeStep <= 0)
					{
						EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							"SWRConstantReportingTimeStepNegative", isValidating);
					}

					// The constant step must be an exact multiple of the hydrology step after both
					// go through the same conversion from hours. Here any remainder above 0.0
					// fails, with no SmallValue nudge or tolerance. Example: 1.0 hour over 0.25
					// hour leaves 0 and is accepted; 1.0 over 0.4 leaves a remainder and is
					// rejected.
					if (((Unit.Seconds.ConvertFrom(_constantVariableTimeStep, Unit.Hours)) % (Unit.Seconds.ConvertFrom(options.HydrologyTimeStep, Unit.Hours))) > 0.0)
					{
						IUnitizedField _hydrologyTimeStep = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("EpsType_HydrologicTimeStep");
						EngineDataReader.StandardValidation.CreateUserNotification(
							NotificationLevel.FatalError,
							CalculationOptionsID,
							MessageKeys.TimeSeriesInvalidReportingTimeHydrologyTime.ToString(),
							String.Empty,
							new object[] {_constantVariableTimeStep, options.HydrologyTimeStep},
							isValidating, new Unit[] {
											Unit.Hours,
											Unit.Hours},
											new string[] {
												((IDomainField)_reportingTimeStepsConstant).FieldType.NumericFormatterName,
												((IDomainField)_hydrologyTimeStep).FieldType.NumericFormatterName});

						// On failure, UseVariableReportingTimes and VariableReportingTimes are
						// left as they were.
						break;
					}
					else
					{
						options.UseVariableReportingTimes = true;
						options.VariableReportingTimes = new ArrayList(1);
						Point _point = new Point(0, _constantVariableTimeStep);
						options.VariableReportingTimes.Add(_point);
					}
					break;
				case 2:
					// The flag is set before rows are read, so an empty collection still turns
					// variable reporting on, with an empty list.
					options.UseVariableReportingTimes = true;
					IField _reportingTimeStepsCol = CalculationOptionsManager.CalculationOptionsField("ReportingTimeSteps");
					ICollectionFieldListManager _reportingTimeSteps = (ICollectionFieldListManager)_reportingTimeStepsCol.GetValue(CalculationOptionsID);
					options.VariableReportingTimes = new ArrayList(_reportingTimeSteps.Count);
					IUnitizedField _hydraulicTimeSteps = _reportingTimeSteps.Field("ReportingTimeSteps_HydraulicTimeStep") as IUnitizedField;
					_hydraulicTimeSteps.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IUnitizedField _reportingTimeSteps2 = _reportingTimeSteps.Field("ReportingTimeSteps_ReportingTimeStep") as IUnitizedField;
					_reportingTimeSteps2.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IField _reportType = _reportingTimeSteps.Field("ReportType");

					for (int i = 0; i < _reportingTimeSteps.Count; i++)
					{
						double _d1 = _hydraulicTimeSteps.GetDoubleValue(i);
						double _d2 = _reportingTimeSteps2.GetDoubleValue(i);
						int _reportTypeVal = (int)_reportType.GetValue(i);
						Point _point;
						_point = new Point();

						// Duration Determination - Start
						// Get the previous and next time - this might be needed to 
						// determine the duration.  On the very first time step, 
						// we don't need to determine the duration.
						double firstTimeInHours = Unit.Seconds.ConvertFrom(_d1, Unit.Hours);
						double secondTimeInHours = Unit.Seconds.ConvertFrom(_d2, Unit.Hours);

						// Only test duration dividing evenly by hydrology time step if the field isn't the start
						// value (meaning the first row), which really should cover all cases (even if not all
						// combinations are tested in the next "if" statement).
						if (_reportTypeVal == (int)GVFTimeStepType.DurationReportingTime)
						{
							// Each check raises a fatal notification. Past the first row, the
							// duration value must divide evenly by the hydrology step, and on
							// every row the reporting step must too. The comparison is exact, as
							// for the constant step.
							if (i > 0 && firstTimeInHours % Unit.Seconds.ConvertFrom(options.HydrologyTimeStep, Unit.Hours) > 0.0)
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
							   MessageKeys.ExtendedTimeSeriesInvalidDurationTime.ToString(), String.Empty,
								  new object[] { _d1, options.HydrologyTimeStep }, isValidating,
							   new Unit[] { Unit.Hours, Unit.Hours },
							   new string[] { ((IDomainField)_hydraulicTimeSteps).FieldType.NumericFormatterName, ((IDomainField)_reportingTimeSteps2).FieldType.NumericFormatterName });
							}
							if (secondTimeInHours % Unit.Seconds.ConvertFrom(options.HydrologyTimeStep, Unit.Hours) > 0.0)
							{
								EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError, CalculationOptionsID,
								   MessageKeys.TimeSeriesInvalidReportingTimeHydrologyTime.ToString(), String.Empty,
								   new object[] { _d2, options.HydrologyTimeStep }, isValidating,
								   new Unit[] { Unit.Hours, Unit.Hours },
								   new string[] { ((IDomainField)_hydraulicTimeSteps).FieldType.NumericFormatterName, ((IDomainField)_reportingTimeSteps2).FieldType.NumericFormatterName });
							}
						}

						// Each row adds one point keyed by its duration value.
						// DurationWithReportingTime pairs it with the hydraulic time step,
						// DurationReportingTime with the row's reporting step, and ReportingTime
						// with 0. Any other report type adds the point built by Point's
						// parameterless constructor.
						switch (_reportTypeVal)
						{
							case (int)GVFTimeStepType.DurationWithReportingTime:
								_point = new Point(_d1, (double)options.HydraulicTimeStep);
								break;
							case (int)GVFTimeStepType.DurationReportingTime:
								_point = new Point(_d1, _d2);
								break;
							case (int)GVFTimeStepType.ReportingTime:
								_point = new Point(_d1, 0);
								break;
						}
						options.VariableReportingTimes.Add(_point);
					}


					break;
			}
		}

		/// <summary>
		/// Copies the bend angle to loss coefficient curve into AASHTOBendData as (angle in
		/// degrees, coefficient) points in row order. Unlike the extreme flow table, these points
		/// are not sorted, and an empty curve gives an empty list.
		/// </summary>
		private void LoadBendLossData(GVFCalOptions options)
		{
			IField _bendLossCurveField = CalculationOptionsManager.CalculationOptionsField("BendAngleBendLossCurve");
			ICollectionFieldListManager _curve = (ICollectionFieldListManager)_bendLossCurveField.GetValue(CalculationOptionsID);
			options.AASHTOBendData = new ArrayList(_curve.Count);
			IUnitizedField _bendAngle = _curve.Field("BendAngleBendLossCurve_BendAngle") as IUnitizedField;
			_bendAngle.WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;
			IUnitizedField _bendLoss = _curve.Field("BendAngleBendLossCurve_BendLossCoefficient") as IUnitizedField;

			for (int i = 0; i < _curve.Count; i++)
			{
				Point _point = new Point(_bendAngle.GetDoubleValue(i), _bendLoss.GetDoubleValue(i));
				options.AASHTOBendData.Add(_point);
			}
		}

		/// <summary>
		/// Passes the chosen setup's collection and every unit load id in the model to
		/// ExtremeFlowFactorSetupFixerUpper, then writes the collection back onto the setup. The
		/// lambda binds the setup id and validation flag, so duplicate groups found by the fixer
		/// are reported through DuplicateHandler against this setup.
		/// </summary>
		private void FixExtremeFlowSetup2(int extremeFlowSetupID, bool isValidating)
		{
			HmIDCollection _unitLoadIDs = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager).ElementIDs();
			ISupportElementManager _extremeFlowSetupCollectionManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowSetupElementManager);
			IEditField _extremeFlowSetupCollectionList = _extremeFlowSetupCollectionManager.SupportElementField("ExtremeFlowSetupCollection") as IEditField;
			ICollectionFieldListManager _extremeFlowSetupCollection = (ICollectionFieldListManager)_extremeFlowSetupCollectionList.GetValue(extremeFlowSetupID);

			ExtremeFlowFactorSetupFixerUpper.DuplicateHandler _duplicateHandler = (groups) =>
			{
				return DuplicateHandler(extremeFlowSetupID, isValidating, groups);
			};

			ExtremeFlowFactorSetupFixerUpper _extremeFlowSetupFixerUpper = new
				ExtremeFlowFactorSetupFixerUpper(_duplicateHandler);

			_extremeFlowSetupFixerUpper.FixUpCollection(_extremeFlowSetupCollection, _unitLoadIDs.ToArray());

			_extremeFlowSetupCollectionList.SetValue(extremeFlowSetupID, _extremeFlowSetupCollection);
		}

		/// <summary>
		/// Raises one fatal notification naming the unit load of the first row in the first group,
		/// however many groups are passed, and returns null. It needs at least one group whose
		/// first row has a unit load id, since Value is read on it.
		/// </summary>
		private IList<ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow> DuplicateHandler(int setupID, bool isValidating, IList<IGrouping<int?, ExtremeFlowFactorSetupFixerUpper.ExtremeFlowSetupRow>> rowGroups)
		{
			string unitLoadName = ((IDomainDataSetSearch)EngineInput.DomainDataSet).GetLabel(rowGroups[0].First().UnitLoadID.Value);

			EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.FatalError,
			 setupID, "SWRCEffSetupContainsDuplicates",
			  string.Empty, new object[] { unitLoadName }, isValidating);

			return null;
		}

		#endregion

		#region Private members

		/// <summary>
		/// Created on first use and kept for the reader's lifetime, so entries survive from one
		/// Load call to the next. LoadPatternSetup and AddInfiltrationPattern store GVFPattern
		/// objects keyed by HmiID, while LoadPatterns stores the pattern id as its own value; only
		/// the keys are checked.
		/// </summary>
		private IDictionary LoadedPatterns
		{

			get
			{
				if (m_patternsLoaded == null)
				{
					m_patternsLoaded = new Hashtable();
				}
				return (m_patternsLoaded);
			}
		}

		#endregion

		/// <summary>
		/// Matches FlowConverterDelegate: looks up the factor's flow unit by id and converts
		/// baseLoad from cubic feet per second into that unit.
		/// </summary>
		private double HandleFlowConversion(double baseLoad, int id)
		{
			UnitConversionManager.UnitIndex _flowUnitIndex = (UnitConversionManager.UnitIndex)ExtremeFlowFactorFlowUnitField.GetValue(id);
			Unit _flowUnit = UnitConversionManager.Current.UnitAt(_flowUnitIndex);
			return (_flowUnit.ConvertFrom(baseLoad, Unit.CFS));
		}
		#region Member variables
		// Constants
		private double SmallValue = .000001;
		// Fields
		IField m_fieldEFFFlowUnit;
		// Dictionaries
		IDictionary m_patternsLoaded;
		#endregion
	}

}
