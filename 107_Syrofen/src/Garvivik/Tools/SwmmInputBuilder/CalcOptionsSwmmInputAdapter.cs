/*
 * Turns the calculation options of the project's active scenario into SWMM input: keys of the
 * OPTIONS section, rows of the EVENTS, FILES and REPORT sections, and a loss method and report
 * element lists that other code reads back through public properties. The constructor resolves the
 * options record, caches its field handles and builds a data chunk. A build method then stores the
 * OPTIONS section in _Options, which the private helpers write into, so it must run first.
 * BuildSWMMReportSection relies on the report types and ID lists that the full build fills. Bad or
 * inconsistent settings become user notifications, and several are replaced by fallback values
 * instead of stopping the build.
 */
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmInputFile;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Adapter whose current element is the calculation options record itself: CurrentID and
    /// CurrentLabel come from that record, and every field read here goes through its Id.
    /// </summary>
    public class CalcOptionsSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        #region Constructors

        /// <summary>
        /// Mode codes read from the rainfall, runoff and RDII mode fields by casting the stored
        /// integer; None writes no row, while Use and Save each produce a FILES row with the
        /// matching USE or SAVE keyword.
        /// </summary>
        public enum InterfaceFileMode
        {
            None = 0,
            Use = 1,
            Save = 2,
        }

        public enum ReportingUnitSystem
        {
            US = 0,
            SI = 1,
        }

        /// <summary>
        /// Integer codes written as the second token of the H2S_RUN option; the numeric values, not
        /// the names, end up in the input file, so renumbering them changes what is written.
        /// </summary>
        public enum ReportingFlowUnit
        {
            CFS = 1,
            GPM = 2,
            MGD = 3,
            CMS = 4,
            LPS = 5,
            MLD = 6,
        }

        /// <summary>
        /// Looks up the calculation options record that the active scenario assigns to the engine
        /// named in _CalcOptionsEngineName, then caches field handles and the data chunk. Both
        /// initializers read through CalculationOptions, so m_calcOptions must be assigned before
        /// they run.
        /// </summary>
        public CalcOptionsSwmmInputAdapter(DynamicDomainDataSet proj, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(proj, file, builder)
        {
            // The same engine name string is used for every entry registered in
            // InitializeCalcOptionDataChunk.
            _CalcOptionsEngineName = "IxsalioProductEngine";
            int scenarioID = proj.ScenarioManager.ActiveScenarioID;
            int calcOptionsId = ((IScenario)proj.ScenarioManager.Element(scenarioID)).CalculationOptionsID(_CalcOptionsEngineName);
            m_calcOptions = (ICalculationOptions)proj.ScenarioManager.CalculationOptionsManager(_CalcOptionsEngineName).Element(calcOptionsId);

            InitializeFields();
            InitializeCalcOptionDataChunk();
        }


        #endregion

        #region Methods

        /// <summary>
        /// Builds only the swmm input sections relevant to import to civil storm hydrology.
        /// </summary>
        /// <param name="lossMethod"></param>
        public void BuildSwmmInputSections(LossMethodTypeEnum lossMethod)
        {
            // The section is fetched by name and cast with as; the private helpers write into the
            // _Options field, not the parameter, so it is assigned before any of them run.
            _Options = InputFile.GetSection("OPTIONS") as SwmmOptionsSection;

            BuildStandardCalcOptionsData(_Options);

            // Here the loss method comes from the caller. InitialAndConstant sets m_LossMethod but
            // writes no INFILTRATION key, and any enum value not listed leaves both the field and
            // the key untouched. This overload skips the force main equation, interface files and
            // report lists.
            switch (lossMethod)
            {
                case LossMethodTypeEnum.ScsCnType:
                    m_LossMethod = LossMethodTypeEnum.ScsCnType;
                    _Options.SetValue("INFILTRATION", "CURVE_NUMBER");
                    break;
                case LossMethodTypeEnum.GreenAndAmptType:
                    m_LossMethod = LossMethodTypeEnum.GreenAndAmptType;
                    _Options.SetValue("INFILTRATION", "GREEN_AMPT");
                    break;
                case LossMethodTypeEnum.GenericHortonType:
                    m_LossMethod = LossMethodTypeEnum.GenericHortonType;
                    _Options.SetValue("INFILTRATION", "HORTON");
                    break;
                case LossMethodTypeEnum.InitialAndConstant:
                    m_LossMethod = LossMethodTypeEnum.InitialAndConstant;
                    break;
            }
        }

        /// <summary>
        /// Builds all of the swmm input sections.
        /// This section configures the options from the calculation options.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            // This overload adds the force main equation, the FILES section and the report element
            // lists to the shared OPTIONS data, so BuildSWMMReportSection should only follow it.
            _Options = InputFile.GetSection("OPTIONS") as SwmmOptionsSection;

            BuildStandardCalcOptionsData(_Options);

            SetPressureFrictionMethod(_Options);

            // The default infiltration setting is read straight from its field rather than through
            // the data chunk, then cast to the engine's enum.
            IField defaultInfilField = CalculationOptions.CalculationOptionsField("SwmmDefaultInfiltration");
            CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum svalue = (CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum)defaultInfilField.GetValue(CalculationOptions.Id);

            // Each infiltration choice sets both the loss method used later to filter catchments
            // and the INFILTRATION keyword; the modified variants share a loss method with their
            // plain forms, so MODIFIED_HORTON and HORTON both give GenericHortonType.
            switch (svalue)
            {
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmModifiedGreenAndAmptType:
                    m_LossMethod = LossMethodTypeEnum.GreenAndAmptType;
                    _Options.SetValue("INFILTRATION", "MODIFIED_GREEN_AMPT");
                    break;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmGreenAndAmptType:
                    m_LossMethod = LossMethodTypeEnum.GreenAndAmptType;
                    _Options.SetValue("INFILTRATION", "GREEN_AMPT");
                    break;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmHortonType:
                    m_LossMethod = LossMethodTypeEnum.GenericHortonType;
                    _Options.SetValue("INFILTRATION", "HORTON");
                    break;
                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmModifiedHortonType:
                    m_LossMethod = LossMethodTypeEnum.GenericHortonType;
                    _Options.SetValue("INFILTRATION", "MODIFIED_HORTON");
                    break;

                case CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmScsCnType:
                    m_LossMethod = LossMethodTypeEnum.ScsCnType;
                    _Options.SetValue("INFILTRATION", "CURVE_NUMBER");
                    break;

                // Any other setting falls back to InitialAndConstant and writes no INFILTRATION
                // key.
                default:
                    m_LossMethod = LossMethodTypeEnum.InitialAndConstant;
                    break;
            }

            // BuildReportElementLists must come after the switch above, because it keeps only
            // catchments whose loss method equals LossMethod.
            BuildInterfaceFileSection();
            BuildReportElementLists();
        }

        /// <summary>
        /// Writes the OPTIONS keys shared by both build overloads. Order matters:
        /// MapStartAndStopTimes sets _StartDateTime and _StopDateTime before MapEvents checks event
        /// ranges against them, and MapTimeIncrements writes through _Options rather than the
        /// options parameter, so both must refer to the same section.
        /// </summary>
        private void BuildStandardCalcOptionsData(SwmmOptionsSection options)
        {
            // Flow units follow only the input file's unit system: Si gives LPS, any other system
            // gives CFS.
            if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                options.SetValue("FLOW_UNITS", "LPS");
            else
                options.SetValue("FLOW_UNITS", "CFS");

            MapStartAndStopTimes();
            MapTimeIncrements();

            // Boolean options are written as YES or NO through BoolTranslator.
            bool allowPondingAtJunctions = (bool)GetCalcOptionValue("SwmmCalcOptionsType_AllowPondingAtJunctions");
            options.SetValue("ALLOW_PONDING", BoolTranslator(allowPondingAtJunctions));

            // Double options go through MapDoubleValueToSection, which hands the section the
            // stored number together with the unit it is held in (days here) and the file's unit
            // system.
            MapDoubleValueToSection("DRY_DAYS", "SwmmCalcOptionsType_AntecedantDryPeriod", Unit.Days);

            // VARIABLE_STEP is 0 when variable steps are off; otherwise the stored multiplier is a
            // percentage turned into a factor, so 75 becomes 0.75, written with invariant culture
            // so the decimal separator is a dot.
            bool useVariableTimeSteps = (bool)GetCalcOptionValue("SwmmCalcOptionsType_UseVariableTimeStep");
            if (!useVariableTimeSteps)
                options.SetValue("VARIABLE_STEP", 0.ToString());
            else
            {
                double multiplier = (double)GetCalcOptionValue("SwmmCalcOptionsType_TimeStepMultiplier");
                multiplier = multiplier / 100; //percent to factor
                options.SetValue("VARIABLE_STEP", multiplier.ToString(CultureInfo.InvariantCulture));
            }

            bool skipsteadystateperiods = (bool)GetCalcOptionValue("SwmmCalcOptionsType_SkipSteadyStatePeriods");
            options.SetValue("SKIP_STEADY_STATE", skipsteadystateperiods ? "YES" : "NO");
            

            MapDoubleValueToSection("MIN_SLOPE", "SwmmCalcOptionsType_MinimumConduitSlope", Unit.FootPerFoot);

            MapEvents();
            // Routing methods other than the three listed leave FLOW_ROUTING unwritten.
            CivilStormDynamicEngine_SwmmRoutingMethodEnum flowRouting = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)GetCalcOptionValue("SwmmRoutingMethod");
            switch (flowRouting)
            {
                case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
                    options.SetValue("FLOW_ROUTING", "DYNWAVE");
                    break;
                case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
                    options.SetValue("FLOW_ROUTING", "KINWAVE");
                    break;
                case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
                    options.SetValue("FLOW_ROUTING", "STEADY");
                    break;
            }

            // Both extended blocks run only when the input file supports extended data, so other
            // files get neither INLET_AND_HEC22 nor H2S_RUN.
            if (InputFile.SupportsExtendedData)
            {
                double inletTransitionDepth = (double)GetCalcOptionValue("SwmmEngine_InletTransitionDepth");
                string inletAndHec22 = inletTransitionDepth.ToString(CultureInfo.InvariantCulture);

                // INLET_AND_HEC22 is one space-separated value of thirteen positional tokens:
                // inlet transition depth, the plunging flag as 0 or 1, the elevation tolerance,
                // then five coefficient pairs (flat, depressed, half bench, full bench, improved),
                // each submerged before unsubmerged. Reordering the appends shifts the meaning of
                // every later token.
                string spc = " ";


                // These field handles are fetched here on each call rather than in
                // InitializeFields, so they stay null until this block has run once.
                m_nonPipePlungingFlowField = CalculationOptions.CalculationOptionsField("GVFEngine_NonPipePlungingFlow");
                m_elevationEqualWithinField = CalculationOptions.CalculationOptionsField("GVFEngine_ElevationEqualWithin");
                m_flatSubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_FlatSubmergedCoefficient");
                m_flatUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_FlatUnsubmergedCoefficient");
                m_depressedSubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_DepressedSubmergedCoefficient");
                m_depressedUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_DepressedUnsubmergedCoefficient");
                m_halfBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_HalfBenchSubmergedCoefficient");
                m_halfBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_HalfBenchUnsubmergedCoefficient");
                m_fullBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_FullBenchSubmergedCoefficient");
                m_fullBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_FullBenchUnsubmergedCoefficient");
                m_improvedBenchSubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_ImprovedSubmergedCoefficient");
                m_improvedBenchUnsubmergedCoefficientField = CalculationOptions.CalculationOptionsField("GVFEngine_ImprovedUnsubmergedCoefficient");

                // The bool becomes a 0 or 1 token; the int is appended in its default string form.
                bool nonPipePlunging = (bool)m_nonPipePlungingFlowField.GetValue(CalculationOptions.Id);
                int indexnonPipePlunging = 0;
                if (nonPipePlunging)
                    indexnonPipePlunging = 1;

                inletAndHec22 = inletAndHec22 + spc + indexnonPipePlunging;

                double elevationEqualWithin = (double)m_elevationEqualWithinField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + elevationEqualWithin.ToString(CultureInfo.InvariantCulture);

                double flatSubmergedCoefficient = (double)m_flatSubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + flatSubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double flatUnsubmergedCoefficient = (double)m_flatUnsubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + flatUnsubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double depressedSubmergedCoefficient = (double)m_depressedSubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + depressedSubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double depressedUnsubmergedCoefficient = (double)m_depressedUnsubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + depressedUnsubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double halfBenchSubmergedCoefficient = (double)m_halfBenchSubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + halfBenchSubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double halfBenchUnsubmergedCoefficient = (double)m_halfBenchUnsubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + halfBenchUnsubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double fullBenchSubmergedCoefficient = (double)m_fullBenchSubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + fullBenchSubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double fullBenchUnsubmergedCoefficient = (double)m_fullBenchUnsubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + fullBenchUnsubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double improvedBenchSubmergedCoefficient = (double)m_improvedBenchSubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + improvedBenchSubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                double improvedBenchUnsubmergedCoefficient = (double)m_improvedBenchUnsubmergedCoefficientField.GetValue(CalculationOptions.Id);
                inletAndHec22 = inletAndHec22 + spc + improvedBenchUnsubmergedCoefficient.ToString(CultureInfo.InvariantCulture);

                // For example a transition depth of 0.5, plunging on and a tolerance of 0.01 start
                // the value as 0.5 1 0.01, followed by the ten coefficients.
                options.SetValue("INLET_AND_HEC22", inletAndHec22);
            }


            if (InputFile.SupportsExtendedData)
            {
                bool runH2SAnalysis = (bool)GetCalcOptionValue("RunH2SAnalysis");
                int iH2SAnalysis = runH2SAnalysis ? 1 : 0;

                // The reporting unit code comes from the presentation units, not from
                // InputFile.UnitSystem, so it can disagree with FLOW_UNITS.
                Unit flowUnits = DynamicDomainDataSet.PresentationUnitManager.GetDisplayUnitFor("flow");
                Unit depthUnits = DynamicDomainDataSet.PresentationUnitManager.GetDisplayUnitFor("depth");

                // The depth unit alone decides the system: meters, millimeters or centimeters
                // count as SI, any other name as US.
                int isSI = 0;
                if (depthUnits.Name == "meters") isSI = 1;
                if (depthUnits.Name == "millimeters") isSI = 1;
                if (depthUnits.Name == "centimeters") isSI = 1;

                // Starts from the system's default code (CFS 1 or CMS 4) and overrides it only for
                // recognised flow unit names; a US flow name is ignored under SI and an SI name
                // under US. For example feet with mgd gives 3, while meters with gpm keeps 4.
                int UnitSystemflowUnits = ((int)ReportingFlowUnit.CFS);
                if (isSI == 1) UnitSystemflowUnits = ((int)ReportingFlowUnit.CMS);

                if (isSI == 0)
                {
                    if (flowUnits.Name == "gpm") UnitSystemflowUnits = ((int)ReportingFlowUnit.GPM);
                    if (flowUnits.Name == "gallonsPerMinute") UnitSystemflowUnits = ((int)ReportingFlowUnit.GPM);
                    if (flowUnits.Name == "mgd") UnitSystemflowUnits = ((int)ReportingFlowUnit.MGD);
                }
                if (isSI == 1)
                {
                    if (flowUnits.Name == "litersPerSecond") UnitSystemflowUnits = ((int)ReportingFlowUnit.LPS);
                    if (flowUnits.Name == "millionLitersPerDay") UnitSystemflowUnits = ((int)ReportingFlowUnit.MLD);
                }

                bool useBentleyTransitionEquation = (bool)GetCalcOptionValue("SwmmCalcOptionsType_UseBentleyTransitionEquation");
                int iTransitionalEqn = useBentleyTransitionEquation ? 1 : 0;
                string spc = " ";
                // H2S_RUN carries three space-separated integers: the H2S flag, the flow unit code
                // and the transition equation flag; H2S on, meters with litersPerSecond and the
                // flag off give 1 5 0.
                string hec23HydraulicJumpAnalysis = iH2SAnalysis.ToString(CultureInfo.InvariantCulture) + spc + UnitSystemflowUnits.ToString(CultureInfo.InvariantCulture) + spc + iTransitionalEqn.ToString(CultureInfo.InvariantCulture);
                options.SetValue("H2S_RUN", hec23HydraulicJumpAnalysis);
            }


            // Inertial term settings map to NONE, PARTIAL or FULL damping; a value not listed
            // writes nothing.
            CivilStormDynamicEngine_InertialTermsEnum inertialTermsValue = (CivilStormDynamicEngine_InertialTermsEnum)GetCalcOptionValue("InertialTerms");
            switch (inertialTermsValue)
            {
                case CivilStormDynamicEngine_InertialTermsEnum.IgnoreType:
                    options.SetValue("INERTIAL_DAMPING", "NONE");
                    break;
                case CivilStormDynamicEngine_InertialTermsEnum.DampenType:
                    options.SetValue("INERTIAL_DAMPING", "PARTIAL");
                    break;
                case CivilStormDynamicEngine_InertialTermsEnum.KeepType:
                    options.SetValue("INERTIAL_DAMPING", "FULL");
                    break;
            }


            // The supercritical flow definition maps to SLOPE, FROUDE or BOTH for
            // NORMAL_FLOW_LIMITED; other values write nothing.
            SwmmDefineSuperCriticalBy defineSuperCriticalFlow = (SwmmDefineSuperCriticalBy)GetCalcOptionValue("SwmmDefineSuperCriticalFlow");
            switch (defineSuperCriticalFlow)
            {
                case SwmmDefineSuperCriticalBy.Slope:
                    options.SetValue("NORMAL_FLOW_LIMITED", "SLOPE");
                    break;
                case SwmmDefineSuperCriticalBy.FroudeAndSlope:
                    options.SetValue("NORMAL_FLOW_LIMITED", "BOTH");
                    break;
                case SwmmDefineSuperCriticalBy.Froude:
                    options.SetValue("NORMAL_FLOW_LIMITED", "FROUDE");
                    break;
            }

            MapDoubleValueToSection("LENGTHENING_STEP", "SwmmCalcOptionsType_ConduitLengthTimeStep", Unit.Seconds);

            MapDoubleValueToSection("MIN_SURFAREA", "SwmmCalcOptionsType_MinSurfaceArea", Unit.SquareFeet);

            // Sweeping dates keep month and day only, joined by a slash with no zero padding,
            // unlike GetDate which pads both and adds the year; the year and time of the stored
            // values are discarded.
            string strFormat = "{0}/{1}";
            DateTime sweepStart = (DateTime)GetCalcOptionValue("SwmmCalcOptionsType_StartSweepingOn");
            options.SetValue("SWEEP_START", string.Format(strFormat, sweepStart.Month, sweepStart.Day));
            DateTime sweepEnd = (DateTime)GetCalcOptionValue("SwmmCalcOptionsType_EndSweepingOn");
            options.SetValue("SWEEP_END", string.Format(strFormat, sweepEnd.Month, sweepEnd.Day));

            // TEMPDIR is the system temporary folder wrapped in double quotes so a path containing
            // spaces stays one value.
            options.SetValue("TEMPDIR", @"""" + System.IO.Path.GetTempPath() + @"""");

            // Tolerances pass their stored unit (feet or percent) and the file's unit system, like
            // the other double options.
            MapDoubleValueToSection("HEAD_TOLERANCE", "SwmmCalcOptionsType_SwmmHeadTolerance", Unit.Feet);
            MapDoubleValueToSection("SYS_FLOW_TOL", "SwmmCalcOptionsType_SwmmSysFlowTol", Unit.PercentPercent);
            MapDoubleValueToSection("LAT_FLOW_TOL", "SwmmCalcOptionsType_SwmmLatFlowTol", Unit.PercentPercent);

            // Trials, minimum step and thread count are written as read, in invariant culture,
            // with no unit handling or range check in this method.
            int maxTrials = (int)GetCalcOptionValue("SwmmCalcOptionsType_SwmmMaxTrials");
            options.SetValue("MAX_TRIALS", maxTrials.ToString(CultureInfo.InvariantCulture));
            double minimumStep = (double)GetCalcOptionValue("SwmmCalcOptionsType_SwmmMinVariableTimeSteps");
            options.SetValue("MINIMUM_STEP", minimumStep.ToString(CultureInfo.InvariantCulture));

            int threads = (int)GetCalcOptionValue("SwmmCalcOptionsType_SwmmNumberOfThreads");
            options.SetValue("THREADS", threads.ToString(CultureInfo.InvariantCulture));

        }

        //Compare Dates, Start Date & Time; End Date & Time
        private void MapStartAndStopTimes()
        {
            // The duration type decides how the stop time is found; the start is always BaseDate's
            // calendar date combined with AnalysisStartTime's time of day.
            DurationTypeEnum durationType = (DurationTypeEnum)GetCalcOptionValue("DurationType");

            _StartDateTime = GetConsolidatedDateTime("BaseDate", "AnalysisStartTime");
            MapDateTime(_StartDateTime, "START_DATE", "START_TIME");

            string calculationEngine = StormSewerHelperLibrary.GetActiveCalcEngineForScenario(DynamicDomainDataSet, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
            // With a Simulation duration the stop is start plus the duration field, read as hours
            // because InitializeFields sets that working unit; a 06:00 start with 30 hours ends at
            // 12:00 on the following day.
            if (durationType == DurationTypeEnum.Simulation && calculationEngine != "SwmmEngine")
            {
                double hourFromData = (double)m_TotalSimulationTimeField.GetValue(CurrentID);
                _StopDateTime = _StartDateTime.AddHours(hourFromData);
            }
            else if (durationType == DurationTypeEnum.Simulation)
            {
                double hourFromData = (double)m_TotalSimulationTimeField.GetValue(CurrentID);
                _StopDateTime = _StartDateTime.AddHours(hourFromData);
            }
            else
            {
                // Any other duration type takes the stop from the explicit analysis end date and
                // end time fields.
                _StopDateTime = GetConsolidatedDateTime("SwmmCalcOptionsType_AnalysisEndDate", "SwmmCalcOptionsType_AnalysisEndTime");
            }

            MapDateTime(_StopDateTime, "END_DATE", "END_TIME");

            // A report start outside the window from start to stop is replaced by the simulation
            // start; both bounds are inclusive. For example a report start 30 hours into a 24 hour
            // run is written as the run start.
            DateTime reportStartDate = GetConsolidatedDateTime("SwmmCalcOptionsType_ReportStartDate", "SwmmCalcOptionsType_ReportStartTime");
            if (reportStartDate < _StartDateTime || reportStartDate > _StopDateTime)
            {
                MapDateTime(_StartDateTime, "REPORT_START_DATE", "REPORT_START_TIME");
            }
            else
            {
                MapDateTime(reportStartDate, "REPORT_START_DATE", "REPORT_START_TIME");
            }
        }

        /// <summary>
        /// Maps calcoptions fields to appropriate swmm inp sections
        /// This Map uses the output increment from the scenario manager as the only defining factor
        /// </summary>
        private void MapTimeIncrements()
        {
            //Caution: Make sure the attachment of calc options and scenario manager is called before this
            double outputIncrementHours = SimulationDurationLibrary.GetOutputIncrement((ICalculationOptionsManager)CalculationOptions.Manager, CalculationOptions.Id);
            // The output increment, in hours, becomes REPORT_STEP as hh:mm:ss; 0.25 gives
            // 00:15:00.
            SetCalcOptionValue("REPORT_STEP", BuildTimeStep(outputIncrementHours));

            // The hydrologic increment stays in hours so the dry step comparison below can use it
            // directly.
            double hydIncrementHours = (double)GetCalcOptionValue("SwmmCalcOptionsType_SwmmHydrologicIncrement");
            SetCalcOptionValue("WET_STEP", BuildTimeStep(hydIncrementHours));

            // The routing step is read in seconds, the working unit set in InitializeFields.
            double rtsec = (double)m_CalcTimeStepField.GetValue(CalculationOptions.Id);

            //convert to seconds before compare
            double outputIncrementSecs = Unit.Seconds.ConvertFrom(outputIncrementHours, Unit.Hours);
            //  if it is not valid notify user and set it to output increment
            if (rtsec > outputIncrementSecs)
            {
                // A routing step longer than the output increment is clamped to it and a
                // notification raised; with a 0.25 hour increment (900 s) a 1200 s step becomes
                // 900 s and is written as 00:15:00.
                rtsec = outputIncrementSecs;
                SwmmValidatorLibrary.Instance[MessageKeys.SwmmCalcOptions_InvalidRoutingStepVsOutputIncrementField]
                    .ApplyUserNotificationWithoutValidating(CalculationOptions.Id, (int)ModelingElementType.CalculationOptions);
            }

            // GetRoutingTimeStep writes sub-second steps as plain seconds and all others as
            // hh:mm:ss.
            SetCalcOptionValue("ROUTING_STEP", GetRoutingTimeStep(rtsec));

            //Dry Step value must not be smaller than the Hydrologic time step.
            double dryStepHours = (double)GetCalcOptionValue("SwmmCalcOptionsType_DryStep");
            if (dryStepHours < hydIncrementHours)
            {
                // For example a 0.5 hour dry step with a 1 hour wet step is raised to 1 hour and
                // written as 01:00:00, with a notification.
                dryStepHours = hydIncrementHours;
                SwmmValidatorLibrary.Instance[MessageKeys.SwmmCalcOptions_InvalidDryStepVsHydrologicIncrementField]
                    .ApplyUserNotificationWithoutValidating(CalculationOptions.Id, (int)ModelingElementType.CalculationOptions);
            }
            SetCalcOptionValue("DRY_STEP", BuildTimeStep(dryStepHours));

        }

        private void MapEvents()
        {
            // Nothing is written when there are no event records or the file is a hydrology file,
            // and the EVENTS section is then not fetched at all.
            int recordCount = (int)_CalcOptionsDataChunk.GetValue("EventsCollectionCount", CurrentID);

            if (recordCount == 0 || InputFile.SwmmFileType == SwmmFileTypeEnum.HydrologyFile)
                return;

            SWMMEventsInputSection sec = InputFile.GetSection("EVENTS") as SWMMEventsInputSection;

            // Records are addressed by index from 0 to recordCount minus 1 through the collection
            // manager's fields.
            ICollectionFieldListManager mgr = _CalcOptionsDataChunk.GetValue("EventsCollection", CurrentID)
                as ICollectionFieldListManager;
            for (int i = 0; i < recordCount; i++)
            {
                // A row is added for every record, including records not in use.
                SwmmInputRow row = sec.NewInputRow();

                bool use = (bool)mgr.Field("EventsCollection_Use").GetValue(i);
                DateTime startDate = (DateTime)mgr.Field("EventsCollection_StartDate").GetValue(i);
                DateTime startTime = (DateTime)mgr.Field("EventsCollection_StartTime").GetValue(i);
                DateTime endDate = (DateTime)mgr.Field("EventsCollection_EndDate").GetValue(i);
                DateTime endTime = (DateTime)mgr.Field("EventsCollection_EndTime").GetValue(i);

                // Only events in use are range-checked; a failed check raises a notification but
                // does not stop the row from being written.
                if (use)
                {
                    CheckEventsRange(startDate, startTime, endDate, endTime);
                }

                // Unused events get a semicolon in the Use column, which starts a comment in a
                // SWMM input file, so the row is kept but ignored; times are written as hh:mm
                // without seconds.
                MapValueToSection(use ? "" : ";", row, "Use");
                MapValueToSection(GetDate(startDate), row, "StartDate");
                MapValueToSection(GetTime(startTime, false), row, "StartTime");
                MapValueToSection(GetDate(endDate), row, "EndDate");
                MapValueToSection(GetTime(endTime, false), row, "EndTime");
            }

        }

        /// <summary>
        /// Joins each date with its time of day, dropping milliseconds, and checks order first; an
        /// end before the start raises one notification and returns, so that event is not also
        /// reported as outside the simulation.
        /// </summary>
        private void CheckEventsRange(DateTime startDate, DateTime startTime, DateTime endDate, DateTime endTime)
        {
            DateTime start = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
            DateTime end = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);

            if (end < start)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.SwmmCalcOptions_EventsEndDateTimeLessThanStart].ApplyUserNotificationWithoutValidating(CurrentID, (int)ModelingElementType.CalculationOptions);
                return;
            }

            // The bounds are the _StartDateTime and _StopDateTime set by MapStartAndStopTimes, so
            // this is only meaningful after that call; an event that touches either bound exactly
            // still counts as inside.
            if (start < _StartDateTime || end > _StopDateTime)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.SwmmCalcOptions_EventsOutsideSimulationWrn].ApplyUserNotificationWithoutValidating(CurrentID, (int)ModelingElementType.CalculationOptions);
            }
        }

        /// <summary>
        /// Reads through the validating path, so a bad value can raise the notification registered
        /// for the field, then writes the value's ToString form into OPTIONS.
        /// </summary>
        private void MapValueToSection(string sectionField, string calcOptionField)
        {
            var value = GetValidatedCalcOptionValue(calcOptionField);
            SetCalcOptionValue(sectionField, value.ToString());
        }

        /// <summary>
        /// Writes into _Options no matter which section a caller was handed, so _Options must
        /// already be set.
        /// </summary>
        private void SetCalcOptionValue(string sectionField, string value)
        {
            _Options.SetValue(sectionField, value);
        }

        /// <summary>
        /// Casts the stored value to double, so it only fits fields that hold doubles; the unit and
        /// target unit system travel with the number to the section.
        /// </summary>
        private void MapDoubleValueToSection(string sectionField, string calcOptionField, Unit valueUnit)
        {
            double doubleVal = (double)GetCalcOptionValue(calcOptionField);
            _Options.SetValue(sectionField, doubleVal, valueUnit, InputFile.UnitSystem);
        }

        /// <summary>
        /// Reads the method through the validating path, which uses the message key registered for
        /// PressureFrictionMethod; Hazen-Williams and any unrecognised method give H-W,
        /// Darcy-Weisbach gives D-W.
        /// </summary>
        private void SetPressureFrictionMethod(SwmmOptionsSection options)
        {
            CivilStormDynamicEngine_PressureFrictionMethodEnum pressureFrictionMethod = (CivilStormDynamicEngine_PressureFrictionMethodEnum)GetValidatedCalcOptionValue("PressureFrictionMethod");
            switch (pressureFrictionMethod)
            {
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.HazenWilliamsType:
                    options.SetValue("FORCE_MAIN_EQUATION", "H-W");
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.DarcyWeisbachType:
                    options.SetValue("FORCE_MAIN_EQUATION", "D-W");
                    break;
                default:
                    options.SetValue("FORCE_MAIN_EQUATION", "H-W");
                    break;
            }
        }

        /// <summary>
        /// Takes the calendar date from one field and the hour, minute and second from another; the
        /// time field's own date and any milliseconds are ignored.
        /// </summary>
        private DateTime GetConsolidatedDateTime(string dateFieldName, string timeFieldName)
        {
            DateTime date = (DateTime)GetCalcOptionValue(dateFieldName);
            DateTime time = (DateTime)GetCalcOptionValue(timeFieldName);

            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
        }

        /// <summary>
        /// Writes the date as MM/dd/yyyy and the time with seconds as HH:mm:ss into a pair of
        /// OPTIONS keys.
        /// </summary>
        private void MapDateTime(DateTime dateTime, string swmmDateField, string swmmTimeField)
        {
            _Options.SetValue(swmmDateField, GetDate(dateTime));
            _Options.SetValue(swmmTimeField, GetTime(dateTime));
        }

        /// <summary>
        /// Reads from the data chunk for this options record; every name passed in this class is
        /// registered in InitializeCalcOptionDataChunk, and callers cast the returned object to the
        /// type they expect.
        /// </summary>
        private object GetCalcOptionValue(string fieldName)
        {
            return _CalcOptionsDataChunk.GetValue(fieldName, CalculationOptions.Id);
        }

        /// <summary>
        /// Like GetCalcOptionValue, but asks the chunk to validate as well, passing the calculation
        /// options element type for any notification it raises.
        /// </summary>
        private object GetValidatedCalcOptionValue(string fieldName)
        {
            return _CalcOptionsDataChunk.GetValueAndValidate(fieldName, CalculationOptions.Id, (int)ModelingElementType.CalculationOptions);
        }

        /// <summary>
        /// Fills the report types and ID lists for catchments, nodes and links. Each kind follows
        /// one pattern: SelectionSet mode with no valid set falls back to All with a warning, a
        /// valid set is filtered by element type, and an empty result keeps SelectionSet mode,
        /// which BuildSWMMReportSection then writes as NONE. IDs are added to the existing
        /// collections without clearing them.
        /// </summary>
        private void BuildReportElementLists()
        {
            #region Subcatchment

            CatchmentReportType = (ReportTypeMode)m_catchmentResultTypeField.GetValue(CalculationOptions.Id);
            if (CatchmentReportType == ReportTypeMode.SelectionSet)
            {
                int selectionSetID = (int)m_catchmentSelectionSetIdField.GetValue(CalculationOptions.Id);
                // An ID of 0, or one not among the project's selection sets, is treated as not
                // selected.
                if (selectionSetID == 0 || (!DynamicDomainDataSet.SelectionSetManager.ElementIDs().Contains(selectionSetID)))
                {
                    CatchmentReportType = ReportTypeMode.All;
                    CreateSelectionSetNotSelectedUserNotification(TextManager.Current["Catchment"]);
                }
                else
                {
                    IField field = DynamicDomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
                    HmIDCollection selectionSetElementIDs = (HmIDCollection)field.GetValue(selectionSetID);

                    if (selectionSetElementIDs.Count != 0)
                    {
                        IDictionary runoffMethodDic = DynamicDomainDataSet.CatchmentElementManager.RunoffMethodTypes();
                        IDictionary lossMethodDic = DynamicDomainDataSet.CatchmentElementManager.LossMethodTypes();

                        // A catchment is kept only if its runoff method is Synthetic and its loss
                        // method equals LossMethod, so the list depends on the infiltration choice
                        // made earlier; an element whose type or method lookup throws is skipped.
                        foreach (int id in selectionSetElementIDs)
                        {
                            try
                            {
                                int elementTypeID = DynamicDomainDataSet.DomainElementTypeID(id);
                                if (elementTypeID == (int)DomainElementType.CatchmentElementManager)
                                {
                                    if (runoffMethodDic.Contains(id))
                                    {
                                        RunoffMethodTypeEnum runoffMethodType = (RunoffMethodTypeEnum)runoffMethodDic[id];

                                        if (runoffMethodType == RunoffMethodTypeEnum.Synthetic &&
                                            (LossMethodTypeEnum)lossMethodDic[id] == LossMethod)
                                        {
                                            ReportSubCatchmentIDs.Add(id);
                                        }
                                    }
                                }
                            }
                            catch //if cannot get object skip.
                            {
                                continue;
                            }
                        }

                    }

                    // The warning fires when no catchment passed the filter, whether the set was
                    // empty or held only other elements; the report type stays SelectionSet.
                    if (ReportSubCatchmentIDs.Count == 0)
                    {
                        CreateSelectionSetEmptyUserNotification(TextManager.Current["Catchment"]);
                    }
                }
            }

            #endregion
            #region Node

            NodeReportType = (ReportTypeMode)m_nodeResultTypeField.GetValue(CalculationOptions.Id);
            if (NodeReportType == ReportTypeMode.SelectionSet)
            {
                int selectionSetID = (int)m_nodeSelectionSetIdField.GetValue(CalculationOptions.Id);
                if (selectionSetID == 0 || (!DynamicDomainDataSet.SelectionSetManager.ElementIDs().Contains(selectionSetID)))
                {
                    NodeReportType = ReportTypeMode.All;
                    CreateSelectionSetNotSelectedUserNotification(TextManager.Current["Node"]);
                }
                else
                {
                    IField field = DynamicDomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
                    HmIDCollection selectionSetElementIDs = (HmIDCollection)field.GetValue(selectionSetID);

                    if (selectionSetElementIDs.Count != 0)
                    {
                        // Only catch basins, manholes, outfalls and ponds count as nodes; other
                        // elements in the set are left out.
                        foreach (int id in selectionSetElementIDs)
                        {
                            int elementTypeID = DynamicDomainDataSet.DomainElementTypeID(id);
                            if (elementTypeID == (int)DomainElementType.CatchBasinElementManager ||
                                elementTypeID == (int)DomainElementType.ManholeElementManager ||
                                elementTypeID == (int)DomainElementType.OutfallElementManager ||
                                elementTypeID == (int)DomainElementType.PondElementManager)
                                ReportNodeIDs.Add(id);
                        }
                    }

                    if (ReportNodeIDs.Count == 0)
                        CreateSelectionSetEmptyUserNotification(TextManager.Current["Node"]);
                }
            }
            #endregion
            #region link

            LinkReportType = (ReportTypeMode)m_linkResultTypeField.GetValue(CalculationOptions.Id);
            if (LinkReportType == ReportTypeMode.SelectionSet)
            {
                int selectionSetID = (int)m_linkSelectionSetIdField.GetValue(CalculationOptions.Id);
                if (selectionSetID == 0 || (!DynamicDomainDataSet.SelectionSetManager.ElementIDs().Contains(selectionSetID)))
                {
                    LinkReportType = ReportTypeMode.All;
                    CreateSelectionSetNotSelectedUserNotification(TextManager.Current["Link"]);
                }
                else
                {
                    IField field = DynamicDomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
                    HmIDCollection selectionSetElementIDs = (HmIDCollection)field.GetValue(selectionSetID);

                    if (selectionSetElementIDs.Count != 0)
                    {
                        // Conduits, culverts and orifices count as links; other elements are left
                        // out. Unlike the catchment loop, no exception is caught here.
                        foreach (int id in selectionSetElementIDs)
                        {
                            int elementTypeID = DynamicDomainDataSet.DomainElementTypeID(id);
                            if (elementTypeID == (int)Syrofen.Domain.DomainElementType.ConduitElementManager ||
                                elementTypeID == (int)Syrofen.Domain.DomainElementType.Culvert ||
                                elementTypeID == (int)Syrofen.Domain.DomainElementType.BaseOrifice
                                )
                                ReportLinkIDs.Add(id);
                        }
                    }

                    if (ReportLinkIDs.Count == 0)
                        CreateSelectionSetEmptyUserNotification(TextManager.Current["Link"]);
                }
            }

            #endregion

            // When all three kinds are None, a Normal level notification says nothing will be
            // reported; it goes into the same Notifications list as the warnings.
            if (CatchmentReportType == ReportTypeMode.None && NodeReportType == ReportTypeMode.None && LinkReportType == ReportTypeMode.None)
            {
                IUserNotification notification =
                    new StandardUserNotification(0, NotificationLevel.Normal, MessageKeys.SwmmDataValidation_NoReportingElementFound.ToString(),
                        "SwmmValidationSource", CalculationOptions.Id, string.Empty, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                this.Notifications.Add(notification);
            }

        }

        /// <summary>
        /// Writes the REPORT section from the state BuildReportElementLists left, so it belongs
        /// after the full build. INPUT and CONTROLS are always NO; then each kind gets a single ALL
        /// or NONE row, or, in SelectionSet mode, rows listing the collected IDs.
        /// </summary>
        public void BuildSWMMReportSection()
        {
            SWMMReportSection reportSection = InputFile.GetSection("REPORT") as SWMMReportSection;

            SwmmInputRow swmmRow = reportSection.NewInputRow();
            swmmRow.SetValue("ElementType", "INPUT");
            swmmRow.SetValue("FirstLabel", "NO");

            swmmRow = reportSection.NewInputRow();
            swmmRow.SetValue("ElementType", "CONTROLS");
            swmmRow.SetValue("FirstLabel", "NO");

            if (CatchmentReportType == ReportTypeMode.All)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "SUBCATCHMENTS");
                swmmRow.SetValue("FirstLabel", "ALL");
            }
            else if (CatchmentReportType == ReportTypeMode.None)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "SUBCATCHMENTS");
                swmmRow.SetValue("FirstLabel", "NONE");
            }
            else
            {
                BuildReportElementTypeSection(reportSection, ReportSubCatchmentIDs, "SUBCATCHMENTS");
            }

            if (NodeReportType == ReportTypeMode.All)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "NODES");
                swmmRow.SetValue("FirstLabel", "ALL");
            }
            else if (NodeReportType == ReportTypeMode.None)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "NODES");
                swmmRow.SetValue("FirstLabel", "NONE");
            }
            else
            {
                BuildReportElementTypeSection(reportSection, ReportNodeIDs, "NODES");
            }

            if (LinkReportType == ReportTypeMode.All)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "LINKS");
                swmmRow.SetValue("FirstLabel", "ALL");
            }
            else if (LinkReportType == ReportTypeMode.None)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", "LINKS");
                swmmRow.SetValue("FirstLabel", "NONE");
            }
            else
            {
                BuildReportElementTypeSection(reportSection, ReportLinkIDs, "LINKS");
            }


        }

        /// <summary>
        /// Packs labels four to a row: i mod 4 picks the column and 0 starts a new row. Six IDs
        /// give one row with four labels and a second with two, its third and fourth columns unset.
        /// A null or empty list gives a single NONE row.
        /// </summary>
        private void BuildReportElementTypeSection(SWMMReportSection reportSection, HmIDCollection elementIDs, string elementTypeStr)
        {
            SwmmInputRow swmmRow = null;
            if (elementIDs == null || elementIDs.Count == 0)
            {
                swmmRow = reportSection.NewInputRow();
                swmmRow.SetValue("ElementType", elementTypeStr);
                swmmRow.SetValue("FirstLabel", "NONE");
            }
            else
            {
                int rowIndex = 0;
                for (int i = 0; i < elementIDs.Count; i++)
                {
                    Math.DivRem(i, 4, out rowIndex);
                    int id = elementIDs[i];
                    if (rowIndex == 0)
                    {
                        swmmRow = reportSection.NewInputRow();
                        swmmRow.SetValue("ElementType", elementTypeStr);
                        swmmRow.SetValue("FirstLabel", GetElementLabel(id));
                    }
                    else if (rowIndex == 1)
                    {
                        swmmRow.SetValue("SecondLabel", GetElementLabel(id));
                    }
                    else if (rowIndex == 2)
                    {
                        swmmRow.SetValue("ThirdLabel", GetElementLabel(id));
                    }
                    else if (rowIndex == 3)
                    {
                        swmmRow.SetValue("FourthLabel", GetElementLabel(id));
                    }
                }
            }
        }

        /// <summary>
        /// Warning for a kind whose SelectionSet mode has no valid set; the element type text is
        /// passed as the message argument.
        /// </summary>
        private void CreateSelectionSetNotSelectedUserNotification(string elementTypeStr)
        {
            IUserNotification notification =
                new StandardUserNotification(0, NotificationLevel.Warning, MessageKeys.SwmmDataValidation_SelectionSetNotSelectedWrn.ToString(),
                     "SwmmValidationSource", CalculationOptions.Id, string.Empty, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { elementTypeStr });
            this.Notifications.Add(notification);
        }

        /// <summary>
        /// Warning for a kind whose selection set yielded no elements of a matching type.
        /// </summary>
        private void CreateSelectionSetEmptyUserNotification(string elementTypeStr)
        {
            IUserNotification notification =
               new StandardUserNotification(0, NotificationLevel.Warning, MessageKeys.SwmmDataValidation_SelectionSetEmptyWrn.ToString(),
                   "SwmmValidationSource", CalculationOptions.Id, string.Empty, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { elementTypeStr });

            this.Notifications.Add(notification);
        }

        /// <summary>
        /// Writes FILES rows for interface, hot start, inflow and outflow files, returning before
        /// the FILES section is even fetched when nothing is requested. A requested file with a
        /// blank path, or a missing file that is to be used, gives a warning and no row rather than
        /// an exception.
        /// </summary>
        private void BuildInterfaceFileSection()
        {

            InterfaceFileMode rainfallFileMode = (InterfaceFileMode)m_rainfallFileModeField.GetValue(CalculationOptions.Id);
            InterfaceFileMode runoffFileMode = (InterfaceFileMode)m_runoffFileModelField.GetValue(CalculationOptions.Id);
            InterfaceFileMode rdiiFileMode = (InterfaceFileMode)m_rdiiFilModeField.GetValue(CalculationOptions.Id);
            bool useHotStartFile = (bool)m_useHotStartFileField.GetValue(CalculationOptions.Id);
            bool saveHotStartFile = (bool)m_saveHotStartFileField.GetValue(CalculationOptions.Id);
            bool useInflowFile = (bool)m_useInflowFileField.GetValue(CalculationOptions.Id);
            bool saveOutflowFile = (bool)m_saveOutflowFileField.GetValue(CalculationOptions.Id);

            if (rainfallFileMode == InterfaceFileMode.None &&
                runoffFileMode == InterfaceFileMode.None &&
                rdiiFileMode == InterfaceFileMode.None &&
                useHotStartFile == false &&
                saveHotStartFile == false &&
                useInflowFile == false &&
                saveOutflowFile == false)
                return;

            SWMMFilesInputSection filesSection = InputFile.GetSection("FILES") as SWMMFilesInputSection;

            // Rainfall, runoff and RDII share one rule: a Use path must name an existing file,
            // while a Save path only has to be non-blank.
            if (rainfallFileMode == InterfaceFileMode.Save || rainfallFileMode == InterfaceFileMode.Use)
            {
                string rainfallInterfaceFile = (string)m_rainfallFileField.GetValue(CalculationOptions.Id);
                if (rainfallInterfaceFile.Trim().Length > 0)
                {
                    if (rainfallFileMode == InterfaceFileMode.Use && !File.Exists(rainfallInterfaceFile))
                    {
                        CreateFileNotExistOrEmptyUserNotification((MessageKeys.SwmmDataValidation_RainfallInterfaceFileNonExistentErr).ToString(),
                           ((int)MessageKeys.SwmmDataValidation_RainfallInterfaceFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        CreateNewRowForFilesSection(filesSection, rainfallFileMode, "RAINFALL", rainfallInterfaceFile);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_RainfallInterfaceNoFileErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_RainfallInterfaceNoFileErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            if (runoffFileMode == InterfaceFileMode.Save || runoffFileMode == InterfaceFileMode.Use)
            {
                string runoffInterfaceFile = (string)m_runoffFileField.GetValue(CalculationOptions.Id);
                if (runoffInterfaceFile.Trim().Length > 0)
                {
                    if (runoffFileMode == InterfaceFileMode.Use && !File.Exists(runoffInterfaceFile))
                    {
                        CreateFileNotExistOrEmptyUserNotification((MessageKeys.SwmmDataValidation_RunoffInterfaceFileNonExistentErr).ToString(),
                            ((int)MessageKeys.SwmmDataValidation_RunoffInterfaceFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        CreateNewRowForFilesSection(filesSection, runoffFileMode, "RUNOFF", runoffInterfaceFile);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_RunoffInterfaceNoFileErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_RunoffInterfaceNoFileErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            if (rdiiFileMode == InterfaceFileMode.Save || rdiiFileMode == InterfaceFileMode.Use)
            {
                string rdiiInterfaceFile = (string)m_rdiiFileField.GetValue(CalculationOptions.Id);
                if (rdiiInterfaceFile.Trim().Length > 0)
                {
                    if (rdiiFileMode == InterfaceFileMode.Use && !File.Exists(rdiiInterfaceFile))
                    {
                        CreateFileNotExistOrEmptyUserNotification((MessageKeys.SwmmDataValidation_RDIIInterfaceFileNonExistentErr).ToString(),
                           ((int)MessageKeys.SwmmDataValidation_RDIIInterfaceFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        CreateNewRowForFilesSection(filesSection, rdiiFileMode, "RDII", rdiiInterfaceFile);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_RDIIInterfaceNoFileErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_RDIIInterfaceNoFileErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            // A hot start file to use must exist and saving needs only its folder, so turning both
            // options on can give one USE and one SAVE HOTSTART row.
            if (useHotStartFile)
            {
                string hotstartFileToUse = (string)m_hotStartFileToUseField.GetValue(CalculationOptions.Id);
                if (hotstartFileToUse.Trim().Length > 0)
                {
                    if (!File.Exists(hotstartFileToUse))
                    {
                        CreateFileNotExistOrEmptyUserNotification((MessageKeys.SwmmDataValidation_HotStartFileNonExistentErr).ToString(),
                           ((int)MessageKeys.SwmmDataValidation_HotStartFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        CreateNewRowForFilesSection(filesSection, InterfaceFileMode.Use, "HOTSTART", hotstartFileToUse);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_HotStartNoFileErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_HotStartNoFileErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            if (saveHotStartFile)
            {
                string hotstartFileToSave = (string)m_hotStartFileToSaveField.GetValue(CalculationOptions.Id);
                // Save targets are checked by folder only, through DirectoryExists on the trimmed
                // path; a blank path and a missing folder share one message.
                if (hotstartFileToSave.Trim().Length > 0 && DirectoryExists(hotstartFileToSave.Trim()))
                {
                    CreateNewRowForFilesSection(filesSection, InterfaceFileMode.Save, "HOTSTART", hotstartFileToSave);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_HotStartFileToSaveNonExistentErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_HotStartFileToSaveNonExistentErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            // Inflow files always become USE rows and outflow files always SAVE rows.
            if (useInflowFile)
            {
                string inflowFileToUse = (string)m_inflowFileToUseField.GetValue(CalculationOptions.Id);
                if (inflowFileToUse.Trim().Length > 0)
                {
                    if (!File.Exists(inflowFileToUse))
                    {
                        CreateFileNotExistOrEmptyUserNotification((MessageKeys.SwmmDataValidation_inflowFileNonExistentErr).ToString(),
                           ((int)MessageKeys.SwmmDataValidation_inflowFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        CreateNewRowForFilesSection(filesSection, InterfaceFileMode.Use, "INFLOWS", inflowFileToUse);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_inflowNoFileErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_inflowNoFileErr).ToString(CultureInfo.InvariantCulture));
                }
            }

            if (saveOutflowFile)
            {
                string outflowFileToSave = (string)m_outflowFileToSaveField.GetValue(CalculationOptions.Id);
                if (outflowFileToSave.Trim().Length > 0 && DirectoryExists(outflowFileToSave.Trim()))
                {
                    CreateNewRowForFilesSection(filesSection, InterfaceFileMode.Save, "OUTFLOWS", outflowFileToSave);
                }
                else
                {
                    CreateFileNotExistOrEmptyUserNotification(((MessageKeys.SwmmDataValidation_outflowFileNonExistentErr)).ToString(),
                        ((int)MessageKeys.SwmmDataValidation_outflowFileNonExistentErr).ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Checks the folder part of the path; a bare file name has an empty folder part, which
        /// Directory.Exists reports as missing.
        /// </summary>
        private bool DirectoryExists(string path)
        {
            string dirName = Path.GetDirectoryName(path);
            return Directory.Exists(dirName);
        }

        /// <summary>
        /// True only for dynamic wave routing when the project holds at least one check valve
        /// element.
        /// </summary>
        private bool RequiresTransitionLength(CivilStormDynamicEngine_SwmmRoutingMethodEnum aRouteMethod)
        {
            if (aRouteMethod != CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType) return false;

            IDomainElementManager manager = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.CheckValve);
            return (manager.Count > 0);
        }

        /// <summary>
        /// Builds a warning that carries both the message key's name and its integer value as
        /// invariant text.
        /// </summary>
        private void CreateFileNotExistOrEmptyUserNotification(string messageKeyStr, string messageKeyMapIdStr)
        {
            IUserNotification notification =
                new StandardUserNotification(0, NotificationLevel.Warning, messageKeyStr, "SwmmValidationSource", CalculationOptions.Id, messageKeyMapIdStr, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);

            this.Notifications.Add(notification);
        }

        /// <summary>
        /// Save gives SAVE and any other mode USE; the path is wrapped in double quotes so spaces
        /// stay within one value.
        /// </summary>
        private void CreateNewRowForFilesSection(SWMMFilesInputSection filesSection, InterfaceFileMode fileMode, string fileType, string filePath)
        {
            SwmmInputRow newRow = filesSection.NewInputRow();
            if (fileMode == InterfaceFileMode.Save)
            {
                newRow.SetValue("SaveOrUseLabel", "SAVE");
            }
            else
            {
                newRow.SetValue("SaveOrUseLabel", "USE");
            }
            newRow.SetValue("FileType", fileType);
            newRow.SetValue("FILEPATH", "\"" + filePath + "\"");
        }

        /// <summary>
        /// Formats hours as hh:mm:ss with hours allowed past 24, and turns NaN into 00:15:00. For
        /// example 30 hours is one day and six hours, giving 30:00:00; milliseconds are dropped, so
        /// 1.5 seconds becomes 00:00:01.
        /// </summary>
        private string BuildTimeStep(double timeStepInHours)
        {
            if (double.IsNaN(timeStepInHours))
            {
                return string.Format("{0}:{1}:{2}", "00", "15", "00");
            }
            TimeSpan outputIncrement = TimeSpan.FromHours(timeStepInHours);
            int hours = outputIncrement.Days * 24 + outputIncrement.Hours;
            return string.Format("{0}:{1}:{2}", hours.ToString("D2"), outputIncrement.Minutes.ToString("D2"), outputIncrement.Seconds.ToString("D2"));
        }

        /// <summary>
        /// Formats the routing time step. Values below one second are written as seconds,
        /// all others as hours:minutes:seconds.
        /// </summary>
        /// <param name="timeStepInSeconds"></param>
        /// <returns></returns>
        private string GetRoutingTimeStep(double timeStepInSeconds)
        {
            // A 0.5 second step is written as 0.5, while 30 seconds becomes 30/3600 hours and then
            // 00:00:30.
            if (timeStepInSeconds < 1)
            {
                return timeStepInSeconds.ToString(CultureInfo.InvariantCulture);
            }

            return BuildTimeStep(timeStepInSeconds / 3600);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Options record resolved in the constructor; every field read in this class uses its Id.
        /// </summary>
        protected ICalculationOptions CalculationOptions { get { return m_calcOptions; } }

        /// <summary>
        /// Month and day are padded to two digits; the year format pads only to two digits, so a
        /// four-digit year is written unchanged.
        /// </summary>
        private string GetDate(DateTime dateTime)
        {
            string month = dateTime.Month.ToString("D2", CultureInfo.InvariantCulture);
            string day = dateTime.Day.ToString("D2", CultureInfo.InvariantCulture);
            string year = dateTime.Year.ToString("D2", CultureInfo.InvariantCulture);

            return month + "/" + day + "/" + year;
        }

        /// <summary>
        /// Seconds are optional: MapDateTime keeps them, while event rows drop them.
        /// </summary>
        private string GetTime(DateTime dateTime, bool includeSeconds = true)
        {
            string hour = dateTime.Hour.ToString("D2", CultureInfo.InvariantCulture);
            string minute = dateTime.Minute.ToString("D2", CultureInfo.InvariantCulture);
            string second = dateTime.Second.ToString("D2", CultureInfo.InvariantCulture);

            return includeSeconds ? hour + ":" + minute + ":" + second : hour + ":" + minute;
        }

        /// <summary>
        /// Set by whichever build overload ran last; BuildReportElementLists compares catchment
        /// loss methods against it.
        /// </summary>
        public LossMethodTypeEnum LossMethod
        {
            get { return m_LossMethod; }
        }
        
        /// <summary>
        /// Turns a flag into the YES or NO keyword used for boolean OPTIONS values.
        /// </summary>
        private string BoolTranslator(bool val)
        {
            if (val) return "YES";

            return "NO";
        }

        /// <summary>
        /// Catchment IDs gathered by BuildReportElementLists for a SelectionSet report; the setter
        /// replaces the whole collection.
        /// </summary>
        public HmIDCollection ReportSubCatchmentIDs
        {
            get { return m_reportSubCatchmentIDs; }
            set { m_reportSubCatchmentIDs = value; }
        }

        public HmIDCollection ReportNodeIDs
        {
            get { return m_reportNodeIDs; }
            set { m_reportNodeIDs = value; }
        }

        public HmIDCollection ReportLinkIDs
        {
            get { return m_reportLinkIDs; }
            set { m_reportLinkIDs = value; }
        }

        /// <summary>
        /// Report mode for catchments; BuildReportElementLists may change SelectionSet to All when
        /// no valid set is chosen, and BuildSWMMReportSection reads the result.
        /// </summary>
        public ReportTypeMode CatchmentReportType
        {
            get { return m_catchmentReportType; }
            set { m_catchmentReportType = value; }
        }

        public ReportTypeMode NodeReportType
        {
            get { return m_nodeReportType; }
            set { m_nodeReportType = value; }
        }

        public ReportTypeMode LinkReportType
        {
            get { return m_linkReportType; }
            set { m_linkReportType = value; }
        }

        /// <summary>
        /// The current element is the options record, so notifications raised with CurrentID point
        /// at it.
        /// </summary>
        public override int CurrentID { get { return CalculationOptions.Id; } }

        protected override string CurrentLabel
        {
            get { return CalculationOptions.Label; }
        }

        protected override int ElementType { get { return -1; } }

        #endregion
        /// <summary>
        /// Keeps the given builder in m_swmmInutBuilder; the constructor hands its own builder to
        /// the base class separately.
        /// </summary>
        public void SetSwmmInputBuilder(GarvivikSwmmInputBuilder swmmInputbuilder)
        {
            m_swmmInutBuilder = swmmInputbuilder;
        }

        #region Fields

        /// <summary>
        /// Calculation options record for the active scenario and engine, assigned once in the
        /// constructor.
        /// </summary>
        private ICalculationOptions m_calcOptions;

        /// <summary>
        /// Loss method chosen by the last build call and exposed through LossMethod.
        /// </summary>
        private LossMethodTypeEnum m_LossMethod;

        /// <summary>
        /// OPTIONS section of InputFile, assigned at the start of each build; the private helpers
        /// write into it.
        /// </summary>
        private SwmmOptionsSection _Options;

        /// <summary>
        /// Simulation window set by MapStartAndStopTimes and read by CheckEventsRange.
        /// </summary>
        private DateTime _StartDateTime;
        private DateTime _StopDateTime;

        /// <summary>
        /// Engine name used to pick the options record for the active scenario.
        /// </summary>
        private string _CalcOptionsEngineName;

        #endregion

        #region CalcOptions
        private void InitializeCalcOptionDataChunk()
        {
            // Lists the fields the data chunk should serve, each with the engine name and false,
            // and a few with the message key a validated read reports. GetDataChunk turns the list
            // into _CalcOptionsDataChunk, which GetCalcOptionValue, GetValidatedCalcOptionValue
            // and MapEvents read, and every name those readers use is in this list.
            SwmmDataHelper.DataManager manager = new SwmmDataHelper.DataManager();
            manager.AddEntry("SwmmCalcOptionsType_AllowPondingAtJunctions", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_AntecedantDryPeriod", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_UseVariableTimeStep", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_TimeStepMultiplier", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmDefaultInfiltration", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmRoutingMethod", "IxsalioProductEngine", false);

            //18-2672 use the Output Increment in SCenario Manager
            //18-2661 use the OutputIncrement in SCenario Manager
            manager.AddEntry("CivilStormDynamicEngine_OutputIncrement", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmOutputIncrement", "IxsalioProductEngine", false);

            manager.AddEntry("SwmmCalcOptionsType_SwmmHydrologicIncrement", "IxsalioProductEngine", false);

            manager.AddEntry("SwmmCalcOptionsType_DryStep", "IxsalioProductEngine", false);
            manager.AddEntry("InertialTerms", "IxsalioProductEngine", false);
            manager.AddEntry("BaseDate", "IxsalioProductEngine", false);
            manager.AddEntry("AnalysisStartTime", "IxsalioProductEngine", false);
            manager.AddEntry("DurationType", "IxsalioProductEngine", false);


            // The message key is what the validated read of this field reports when the value is
            // invalid: the key the pressure friction method's validator (SwmmValidatePressureFrictionMethod)
            // is registered under.
            manager.AddEntry("PressureFrictionMethod", "IxsalioProductEngine", false, MessageKeys.BarnesFrictionMethodNotValid);

            manager.AddEntry("SwmmCalcOptionsType_SkipSteadyStatePeriods", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_StartSweepingOn", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_EndSweepingOn", "IxsalioProductEngine", false);
            manager.AddEntry("HmiActiveSubNumericalEngine", "IxsalioProductEngine", false);
            // These two entries carry SwmmInputBuilderError as the key for a failed validation.
            manager.AddEntry("SwmmCalcOptionsType_MinSurfaceArea", "IxsalioProductEngine", false, MessageKeys.SwmmInputBuilderError);
            manager.AddEntry("SwmmCalcOptionsType_ConduitLengthTimeStep", "IxsalioProductEngine", false, MessageKeys.SwmmInputBuilderError);

            //18-4056
            manager.AddEntry("SwmmDefineSuperCriticalFlow", "IxsalioProductEngine", false);

            manager.AddEntry("SwmmCalcOptionsType_AnalysisEndDate", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_AnalysisEndTime", "IxsalioProductEngine", false);

            //18-4050
            manager.AddEntry("SwmmCalcOptionsType_MinimumConduitSlope", "IxsalioProductEngine", false);

            //18-4044
            manager.AddEntry("SwmmEngine_InletTransitionDepth", "IxsalioProductEngine", false);

            manager.AddEntry("RunH2SAnalysis", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_UseBentleyTransitionEquation", "IxsalioProductEngine", false);   
            
            //18-4050
            manager.AddEntry("SwmmCalcOptionsType_SwmmHeadTolerance", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmSysFlowTol", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmLatFlowTol", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmMaxTrials", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmMinVariableTimeSteps", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_SwmmNumberOfThreads", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_ReportStartTime", "IxsalioProductEngine", false);
            manager.AddEntry("SwmmCalcOptionsType_ReportStartDate", "IxsalioProductEngine", false);
            // Event count and collection are read by MapEvents, where the count bounds the row
            // loop.
            manager.AddEntry("EventsCollectionCount", "IxsalioProductEngine", false);
            manager.AddEntry("EventsCollection", "IxsalioProductEngine", false);

            _CalcOptionsDataChunk = SwmmDataHelper.Instance.GetDataChunk(manager);
        }

        /// <summary>
        /// Chunk built once by InitializeCalcOptionDataChunk from the constructor.
        /// </summary>
        private SwmmDataHelper.DataChunk _CalcOptionsDataChunk;

        #endregion
        #region Field Instances

        /// <summary>
        /// Caches field handles for the time, interface file and report methods. Setting working
        /// units here makes later reads return hours for the duration and seconds for the routing
        /// step, which MapStartAndStopTimes and MapTimeIncrements rely on.
        /// </summary>
        private void InitializeFields()
        {
            m_TotalSimulationTimeField = CalculationOptions.CalculationOptionsField("EpsType_Duration");
            (m_TotalSimulationTimeField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            m_CalcTimeStepField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_RoutingTimeStep") as IUnitizedField;
            m_CalcTimeStepField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            m_rainfallFileModeField = CalculationOptions.CalculationOptionsField("RainfallFileMode");
            m_rainfallFileField = CalculationOptions.CalculationOptionsField("RainfallFile");

            m_runoffFileModelField = CalculationOptions.CalculationOptionsField("RunoffFileMode");
            m_runoffFileField = CalculationOptions.CalculationOptionsField("RunoffFile");

            m_rdiiFilModeField = CalculationOptions.CalculationOptionsField("RdiiFileMode");
            m_rdiiFileField = CalculationOptions.CalculationOptionsField("RdiiFile");

            m_useHotStartFileField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_UseHotStartFile");
            m_hotStartFileToUseField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_HotStartFileToUse");

            m_saveHotStartFileField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_SaveHotStartFile");
            m_hotStartFileToSaveField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_HotStartFileToSave");

            m_saveOutflowFileField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_SaveOutflowFile");
            m_outflowFileToSaveField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_OutflowFileToSave");

            m_useInflowFileField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_UseInflowFile");
            m_inflowFileToUseField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_InflowFileToUse");

            // Selection set ID fields read in BuildReportElementLists, where an ID of 0 is treated
            // as not selected.
            m_catchmentSelectionSetIdField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_CatchmentsOutputSelectionSet");
            m_nodeSelectionSetIdField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_NodesOutputSelectionSet");
            m_linkSelectionSetIdField = CalculationOptions.CalculationOptionsField("SwmmCalcOptionsType_LinksOutputSelectionSet");

            // Result type fields whose values are cast to ReportTypeMode.
            m_catchmentResultTypeField = CalculationOptions.CalculationOptionsField("CatchmentsResultsType");
            m_nodeResultTypeField = CalculationOptions.CalculationOptionsField("NodesResultsType");
            m_linkResultTypeField = CalculationOptions.CalculationOptionsField("LinksResultsType");
        }


        /// <summary>
        /// Duration field, set to hours in InitializeFields.
        /// </summary>
        private IField m_TotalSimulationTimeField;
        /// <summary>
        /// Routing step field, held as IUnitizedField so its working unit can be set to seconds.
        /// </summary>
        private IUnitizedField m_CalcTimeStepField;


        private IField m_rainfallFileModeField;
        private IField m_rainfallFileField;

        private IField m_runoffFileModelField;
        private IField m_runoffFileField;

        private IField m_rdiiFilModeField;
        private IField m_rdiiFileField;

        private IField m_useHotStartFileField;
        private IField m_hotStartFileToUseField;

        private IField m_saveHotStartFileField;
        private IField m_hotStartFileToSaveField;

        private IField m_saveOutflowFileField;
        private IField m_outflowFileToSaveField;

        private IField m_useInflowFileField;
        private IField m_inflowFileToUseField;

        private IField m_catchmentSelectionSetIdField;
        private IField m_nodeSelectionSetIdField;
        private IField m_linkSelectionSetIdField;

        private IField m_catchmentResultTypeField;
        private IField m_nodeResultTypeField;
        private IField m_linkResultTypeField;

        private GarvivikSwmmInputBuilder m_swmmInutBuilder;
        private ReportTypeMode m_catchmentReportType;
        private ReportTypeMode m_nodeReportType;
        private ReportTypeMode m_linkReportType;


        /// <summary>
        /// The lists start as empty collections; BuildReportElementTypeSection also handles null in
        /// case a setter assigns it.
        /// </summary>
        private HmIDCollection m_reportSubCatchmentIDs = new HmIDCollection();
        private HmIDCollection m_reportNodeIDs = new HmIDCollection();
        private HmIDCollection m_reportLinkIDs = new HmIDCollection();


        /// <summary>
        /// Inlet and coefficient field handles, filled only when BuildStandardCalcOptionsData runs
        /// for a file with extended data support.
        /// </summary>
        private IField m_nonPipePlungingFlowField;
        private IField m_elevationEqualWithinField;

        private IField m_flatSubmergedCoefficientField;
        private IField m_flatUnsubmergedCoefficientField;

        private IField m_depressedSubmergedCoefficientField;
        private IField m_depressedUnsubmergedCoefficientField;

        private IField m_halfBenchSubmergedCoefficientField;
        private IField m_halfBenchUnsubmergedCoefficientField;

        private IField m_fullBenchSubmergedCoefficientField;
        private IField m_fullBenchUnsubmergedCoefficientField;

        private IField m_improvedBenchSubmergedCoefficientField;
        private IField m_improvedBenchUnsubmergedCoefficientField;
        #endregion
    }
}
