/*
 * Builds the graph series for one pump's head curve and efficiency curve and the matching
 * simulated operating points, using result fields read from the active scenario.
 * InitializeSeriesModels drives the work. It clears the series list, finds the pump definition
 * behind the element and builds a definition calculator and an efficiency calculator for it.
 * Compute then feeds both calculators the speed, flow and running-pump time series. Only when the
 * scenario has results and Compute succeeds are series added, and each one's position in
 * GraphSeriesModels is stored in an index field that the override properties read back. Several
 * result fields are looked up once and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
    /// <summary>
    /// Each of the four index fields holds -1 until its series is added. The Has* and
    /// *GraphSeriesModel overrides treat a negative index as "no such series", so ClearSeriesModels
    /// must run before a rebuild or stale indices would point at removed entries.
    /// </summary>
    public class PumpCurveGraphModel : CurvePlotGraphModelBase
    {
        #region Fields

        /// <summary>
        /// Filled by GetPumpStatusOverTime with one display string per time step and returned as
        /// its result.
        /// </summary>
        private string[] m_stringPumpStatus;
        /// <summary>
        /// Looked up lazily on first use by HasResults, GetRelativeSpeedFactorAt,
        /// GetRelativeSpeedFactors or Compute, whichever runs first, and then shared by all of
        /// them.
        /// </summary>
        private IResultTimeVariantField m_relativeSpeedFactorField;
        /// <summary>
        /// Set lazily by Compute. Which result field it holds depends on the application's
        /// HmiProduct value.
        /// </summary>
        private IResultTimeVariantField m_flowField;
        /// <summary>
        /// Backing field for PumpStatusField, which fills it on first read.
        /// </summary>
        private IResultTimeVariantField m_pumpStatusField;
        /// <summary>
        /// Set by Compute from the efficiency calculator's return value. GenerateEfficiencyFields
        /// reads it and recomputes the pump curve efficiency only when it is false.
        /// </summary>
        private bool m_efficiencyComputed;

        /// <summary>
        /// Position of the head curve series in GraphSeriesModels. It is -1 when that series is
        /// absent.
        /// </summary>
        private int m_curvePlotGraphSeriesModelIndex = -1;
        /// <summary>
        /// Position of the head operating point series. It is set in InitializeOperatingPointSeries
        /// and is -1 when absent.
        /// </summary>
        private int m_headOperatingPointGraphSeriesModelIndex = -1;
        /// <summary>
        /// Position of the efficiency curve series. It is -1 when absent.
        /// </summary>
        private int m_efficiencyCurvePlotGraphSeriesModelIndex = -1;
        /// <summary>
        /// Position of the efficiency operating point series. It is -1 when absent.
        /// </summary>
        private int m_efficiencyOperatingPointGraphSeriesModelIndex = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of PumpCurveGraphModel.
        /// </summary>
        /// <param name="project">Project corresponding to the pump curve.</param>
        /// <param name="pumpElementID">ID of the pump element.</param>
        /// <param name="timeMode">Plot time mode.</param>
        /// <param name="aprogressIndicator">Progress indicator.</param>
        public PumpCurveGraphModel(IDomainProject project, int pumpElementID, PumpCurve pumpCurveType, PlotTimeMode timeMode,
            IDictionary selectedTimes, IProgressIndicator aprogressIndicator)
            : base(project, pumpElementID, (int)pumpCurveType, timeMode, selectedTimes, aprogressIndicator)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines if the specified pump has results.
        /// </summary>
        /// <returns>True - if the pump has results; False - otherwise.</returns>
        public bool HasResults()
        {
            // The field is resolved only once per instance. Later calls reuse the cached
            // reference.
            if (m_relativeSpeedFactorField == null)
            {
                m_relativeSpeedFactorField = (IResultTimeVariantField)PumpElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed",
                    "IdahoPumpResults");
            }

            // Checks only the active scenario, so a switch of active scenario changes the answer
            // without any reset here.
            return m_relativeSpeedFactorField.HasResults(ScenarioManager.ActiveScenarioID);
        }

        /// <summary>
        /// Reads one relative speed value for this element at the given time step index of the
        /// active scenario. The raw value is cast straight to double.
        /// </summary>
        public double GetRelativeSpeedFactorAt(int timeTimeStepIndex)
        {
            if (m_relativeSpeedFactorField == null)
            {
                m_relativeSpeedFactorField = (IResultTimeVariantField)PumpElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed",
                    "IdahoPumpResults");
            }

            // The object from GetValue is unboxed to double, so this cast throws if the field
            // hands back any other boxed type.
            return (double)(m_relativeSpeedFactorField.GetValue(DomainElementID, ScenarioManager.ActiveScenarioID, timeTimeStepIndex));
        }


        /// <summary>
        /// Gets the relative speed factors across the timeline.
        /// </summary>
        /// <returns>An array containing pump relative speed factors across the timeline.</returns>
        public virtual double[] GetRelativeSpeedFactors()
        {
            // Same lazy lookup as in HasResults. Whichever method runs first caches the field for
            // the others.
            if (m_relativeSpeedFactorField == null)
            {
                m_relativeSpeedFactorField = 
                    (IResultTimeVariantField)PumpElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed",
                    "IdahoPumpResults");
            }

            // Returns the whole series for the active scenario. Its length is the number of result
            // time steps, and GenerateEfficiencyFields uses that length to size every curve field.
            return (double[])(m_relativeSpeedFactorField.GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID));
        }

        /// <summary>
        /// Gets number of pumps running across the timeline.
        /// </summary>
        /// <returns>An array containing number of pumps running across the timeline.</returns>
        public virtual int[] GetNumberOfPumpsRunningOverTime()
        {
            // Produces one count per time step. For a battery the count is the lag pumps running
            // plus one lead pump; for any other element type every step is 1. Compute and
            // GenerateEfficiencyFields both use the count to scale flows.
            int[] result;
            // The active scenario is fetched so that its active numerical engine name can choose
            // which engine's results are read.
            IScenario scenario = PumpElementManager.DomainDataSet.ScenarioManager.Element(
                PumpElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            // Both branches below depend on this engine name.
            string engineName = scenario.GetActiveNumericalEngineTypeName(
                "HmiScenarioResultRecord");

            //determine if this is a battery or not
            if (PumpElementManager.DomainDataSet.DomainElementTypeID(DomainElementID) == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
            {
                // The battery result is read by element ID for the active scenario.
                IResultTimeVariantField batteryField = (IResultTimeVariantField)PumpElementManager.ResultField(
                    "IdahoBatteryResults_NumberOfRunningLagPumps",
                    engineName, "IdahoBatteryResults");
                // The values arrive as doubles even though they count pumps.
                double[] batteryValues = (double[])(batteryField.GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID));
                // The result matches the battery series one-to-one in length.
                result = new int[batteryValues.Length];
                
                for (int i = 0; i < batteryValues.Length; i++)
                {
                    // A NaN step, with no running-lag value, gives 0 pumps. Otherwise the count is
                    // the rounded value plus the lead pump: 2.0 gives 3, 0.0 gives 1.
                    double batteryValue = batteryValues[i];
                    //running + lead pump
                    result[i] = (double.IsNaN(batteryValue) ? 0 : Convert.ToInt32(batteryValue) + 1);
                }
            }
            else
            {
                // For a non-battery only the number of time steps is needed. That number depends
                // on how the engine's result connection translates time steps, so the active
                // engine must be found first.
                INumericalEngine resultEngine = scenario.Manager.DomainDataSet.NumericalEngine(engineName);
                // A composite engine delegates to the engine active for this scenario. A plain
                // engine is used as is.
                INumericalEngine activeResultEngine = null;
                if (resultEngine is ICompositeNumericalEngine)
                {
                    // Unwraps the composite to the engine the scenario is actually using.
                    activeResultEngine = ((ICompositeNumericalEngine)resultEngine).GetActiveNumericalEngine(scenario.Id);
                }
                else
                {
                    // A plain engine is its own active engine.
                    activeResultEngine = resultEngine;
                }
                // These two flags hold the connection's prior settings so that the finally block
                // can restore them.
                bool useHydTimeSteps = false;
                // Holds the prior reporting-hydraulic setting for the same restore.
                bool usingReportingHydTime = false;
                // The connection's time-step translation is switched off only for the TimeSteps
                // query. The finally block puts it back even if the query throws, so other readers
                // of the shared connection see their usual step set.
                try
                {
                    //change result engine to sim timesteps
                    if (activeResultEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                    {
                        // Both settings are saved before either is cleared. If they were cleared
                        // first, the restore would write back false.
                        useHydTimeSteps = ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseHydrologicTimeSteps;
                        // Saved alongside the hydrologic flag for the same reason.
                        usingReportingHydTime = ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseReportingHydraulicTimeSteps;
                        ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseHydrologicTimeSteps = false;
                        ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseReportingHydraulicTimeSteps = false;
                    }

                    //get time steps we'll be querying
                    IResultManager rm = scenario.ResultManager(engineName);
                    // A result manager without results gives a zero-length array, so the method
                    // returns an empty count array rather than failing.
                    double[] timestepTimes = rm.HasResults ? rm.TimeSteps(Syrofen.Support.Units.TimeUnit.Hours) : new double[0];
                    
                    // Only the length matters here. The hour values themselves are not used.
                    result = new int[timestepTimes.Length];
                    // Every non-battery step counts as one running pump.
                    for (int i = 0; i < result.Length; i++)
                    {
                        // A count of 1 leaves flows unscaled wherever this array is used.
                        result[i] = 1;
                    }
                }
                finally
                {
                    //reset back
                    if (activeResultEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                    {
                        ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseHydrologicTimeSteps = useHydTimeSteps;
                            ((ITranslatingTimeStepsResultDataConnection)activeResultEngine.ResultDataConnection).
                            UseReportingHydraulicTimeSteps = usingReportingHydTime;
                    }
                }
            }
            // Either branch assigns result before this line. The finally block only restores
            // settings.
            return result;
        }

        /// <summary>
        /// Gets the pump absolute flows and performs unit conversions.
        /// </summary>
        /// <returns>An array containing pump absolute flows across the timeline.</returns>
        public double[] GetPumpAbsoluteFlows()
        {
            // The absolute flow series is read for the active scenario and then divided element by
            // element, in place, by a fixed constant.
            double[] result = (double[])(((IResultTimeVariantField)PumpElementManager.ResultField(
                "IdahoPumpResults_PumpAbsoluteFlow",
                "IdahoPumpResults")).GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID));
            // Each entry is divided by the same constant, so a value equal to that constant
            // becomes 1.0 and 0 stays 0.
            for (int i = 0; i < result.Length; i++)
            {
                // The divisor is a fixed literal and does not depend on any working-unit setting
                // of the field.
                result[i] = result[i] / 448.831161284913;
            }
            // GenerateEfficiencyFields uses this series when it has to recompute the pump curve
            // efficiency.
            return result;
        }

        /// <summary>
        /// Maps a reporting time index to the result connection's own step index for this element
        /// in the active scenario. A composite connection is first unwrapped to the connection
        /// active for that scenario. The connection reached must implement
        /// IDynamicTimeStepsResultDataConnection, or the cast throws.
        /// </summary>
        public int TranslatedTimeStepIndex(int reportingTimeIndex)
        {
            // The scenario ID is read once and used for every lookup that follows, so all of them
            // refer to the same scenario.
            int scenarioId = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            // The scenario object supplies the active engine name.
            IScenario scenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(scenarioId);
            // The engine name selects whose result connection translates the index.
            string engineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            // The connection may be composite, which is tested next.
            IResultDataConnection resultDataConnection = Project.DomainDataSet.NumericalEngine(engineName).ResultDataConnection;
            // Composite connections hold one inner connection per scenario, and only the active
            // inner one can translate the index.
            if (resultDataConnection is ICompositeResultDataConnection)
            {
                // Both the unwrapped connection and the direct connection are cast to the same
                // interface.
                return ((IDynamicTimeStepsResultDataConnection)((ICompositeResultDataConnection)resultDataConnection).
                    GetActiveResultDataConnection(scenarioId)).GetTranslatedTimeStepIndex(scenarioId, DomainElementID, reportingTimeIndex);
            }
            // For a non-composite connection the translation is asked of it directly.
            return ((IDynamicTimeStepsResultDataConnection)resultDataConnection).GetTranslatedTimeStepIndex(scenarioId, 
                DomainElementID, reportingTimeIndex);
        }

        /// <summary>
        /// Returns a localized status string for one time step. When there are no results, the
        /// value is not an int or the status is negative, the method returns the
        /// "PumpStatusUnknown" text.
        /// </summary>
        public string GetPumpStatusAt(int timeTimeStepIndex)
        {
            // Without results for the active scenario no value is read at all.
            if (PumpStatusField.HasResults(ScenarioManager.ActiveScenarioID))
            {
                // The value is boxed, so its type is tested before unboxing.
                object value = PumpStatusField.GetValue(DomainElementID, ScenarioManager.ActiveScenarioID, timeTimeStepIndex);
                // Only a boxed int goes on to the status lookup. Any other type falls through to
                // the unknown text.
                if (value is int && !(value is double))
                {
                    // The unbox is safe here because the type test has just passed.
                    int status = (int)value;

                    // A negative status means unknown. Zero and above are treated as
                    // PumpResultControlStatus members.
                    if (status > -1)
                    {
                        // The text key is built from the enum member's name, lowercased with the
                        // invariant culture so the key does not vary by locale: a member named
                        // Running would give "pumpresultcontrolstatus_running".
                        string partialId = "pumpresultcontrolstatus_" + Enum.GetName(typeof(PumpResultControlStatus), status).ToLower(CultureInfo.InvariantCulture);
                        // The lookup uses the current text manager, so the text follows the active
                        // language.
                        return TextManager.Current[partialId];
                    }
                    else
                    {
                        // Negative status values share the unknown text.
                        return TextManager.Current["PumpStatusUnknown"];
                    }
                }
                else
                {
                    // Non-int values share the unknown text.
                    return TextManager.Current["PumpStatusUnknown"];
                }
            }
            else
            {
                // The absence of results also gives the unknown text.
                return TextManager.Current["PumpStatusUnknown"];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether a curve graph series model is available.
        /// </summary>
        public override bool HasCurvePlotGraphSeriesModel
        {
            // The test is against the field directly. The other Has* properties go through their
            // protected index properties.
            get { return m_curvePlotGraphSeriesModelIndex >= 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the DataSource supports curve operating points.
        /// </summary>
        public override bool HasOperatingPointGraphSeriesModel
        {
            // True only after InitializeOperatingPointSeries has run in the current build.
            get { return HeadOperatingPointGraphSeriesModelIndex >= 0; }
        }

        /// <summary>
        /// Gets a value indicating whether an efficiency curve graph series model is available.
        /// </summary>
        public override bool HasEfficiencyCurvePlotGraphSeriesModel
        {
            // True only after InitializeEfficiencySeriesModel has run in the current build.
            get { return EfficiencyCurvePlotGraphSeriesModelIndex >= 0; }
        }

        /// <summary>
        /// Gets the curve graph series model.
        /// </summary>
        public override ICurvePlotGraphSeriesModel CurvePlotGraphSeriesModel
        {
            // Returns null rather than throwing when the series is absent.
            get
            {
                // A negative index means InitializeHeadSeriesModel never added the curve, for
                // example because the affinity fields were null.
                if (m_curvePlotGraphSeriesModelIndex < 0)
                {
                    // Callers must check for null or test HasCurvePlotGraphSeriesModel first.
                    return null;
                }
                // The stored index is trusted to point at a PumpCurveGraphSeriesModel. The cast
                // relies on nothing having been inserted ahead of it since it was added.
                return (ICurvePlotGraphSeriesModel)GraphSeriesModels[m_curvePlotGraphSeriesModelIndex];
            }
        }

        /// <summary>
        /// Gets the operating point graph series model.
        /// </summary>
        public override IOperatingPointGraphSeriesModel OperatingPointGraphSeriesModel
        {
            // Same null-when-absent pattern as the curve getter.
            get
            {
                // A negative index means no head operating point series was added.
                if (HeadOperatingPointGraphSeriesModelIndex < 0)
                {
                    // Null signals that the head operating point is absent.
                    return null;
                }
                // The entry at this index was added as an OperatingPointGraphSeriesModel.
                return (IOperatingPointGraphSeriesModel)GraphSeriesModels[HeadOperatingPointGraphSeriesModelIndex];
            }
        }

        /// <summary>
        /// Gets the efficiency curve graph series model.
        /// </summary>
        public override ICurvePlotGraphSeriesModel EfficiencyCurvePlotGraphSeriesModel
        {
            // Same null-when-absent pattern for the efficiency curve.
            get
            {
                // A negative index means the efficiency curve was not built, for example when
                // CurveType selects the head curve only.
                if (EfficiencyCurvePlotGraphSeriesModelIndex < 0)
                {
                    // Null signals that the efficiency curve is absent.
                    return null;
                }
                // The entry at this index was added as a PumpCurveEfficiencyGraphSeriesModel.
                return (ICurvePlotGraphSeriesModel)GraphSeriesModels[EfficiencyCurvePlotGraphSeriesModelIndex];
            }
        }

        /// <summary>
        /// Gets the efficiency operating point graph series model.
        /// </summary>
        public override IOperatingPointGraphSeriesModel EfficiencyOperatingPointGraphSeriesModel
        {
            // Same null-when-absent pattern for the efficiency operating point.
            get
            {
                // A negative index means the efficiency operating point was not built.
                if (EfficiencyOperatingPointGraphSeriesModelIndex < 0)
                {
                    // Null signals that the efficiency operating point is absent.
                    return null;
                }
                // Added immediately after the efficiency curve, so for an efficiency-only plot its
                // index is one more than the curve's.
                return (IOperatingPointGraphSeriesModel)GraphSeriesModels[EfficiencyOperatingPointGraphSeriesModelIndex];
            }
        }

        #endregion

        
        /// <summary>
        /// Empties the series list and marks every series index as unset (-1).
        /// </summary>
        protected void ClearSeriesModels()
        {
            // The list is emptied before the indices are reset. Both must happen together, or the
            // getters would index into an emptied list.
            GraphSeriesModels.Clear();
            // Resetting to -1 makes every Has* property report false until its series is rebuilt.
            m_curvePlotGraphSeriesModelIndex = -1;
            // Reset of the head operating point index.
            m_headOperatingPointGraphSeriesModelIndex = -1;
            // Reset of the efficiency curve index.
            m_efficiencyCurvePlotGraphSeriesModelIndex = -1;
            // Reset of the efficiency operating point index.
            m_efficiencyOperatingPointGraphSeriesModelIndex = -1;
        }

        /// <summary>
        /// Rebuilds every series from scratch. The order is fixed: clear, find the definition,
        /// build calculators, Compute, then add the series. When CurveType is Both the list ends up
        /// as head curve, head point, efficiency curve, efficiency point, at indices 0 to 3.
        /// </summary>
        protected override void InitializeSeriesModels()
        {
            // Clearing first means a failed or skipped build leaves an empty list with all indices
            // at -1.
            ClearSeriesModels();

            // In selected-times mode with nothing selected, the method returns with the list empty
            // and skips the Done call at the end.
            if( TimeMode == PlotTimeMode.SelectedTimes && SelectedTimes.Count == 0 )
            {
                // Early exit with no series.
                return;
            }

            // The definition ID is stored on different managers depending on the element type.
            IField idField = null;
            // A standard pump stores its definition ID in the "Physical_PumpDefinitionID" field.
            // Every other type is read through VSPBElementManager.
            if (PumpElementManager.DomainDataSet.DomainElementTypeID(DomainElementID) == (int)DomainElementType.StandardPumpElementManager)
            {
                // The field is read from the standard pump manager.
                idField = PumpElementManager.DomainElementField("Physical_PumpDefinitionID",
                    "Physical");
            }
            else
            {
                // Non-standard elements read the definition through the VSPB manager's own field.
                idField = VSPBElementManager.DomainElementField(
                    "Physical_VspbDefinition", "Physical");
            }
            // This ID is the support element ID of the definition. It keys every calculator call
            // below.
            int elementId = (int)idField.GetValue(DomainElementID);
            // Returns null for an unmapped definition type. Compute then throws inside its try and
            // returns false, so no series are built.
            IPumpDefinitionCalculator pumpDefinitionCalculator = NewPumpDefinitionCalculator(elementId);
            // The support manager owns the efficiency-type field read next.
            ISupportElementManager pumpDefinitionManager = PumpElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);

            // The stored efficiency type chooses which efficiency calculator the factory returns.
            IField pumpTypeField = pumpDefinitionManager.SupportElementField("PumpEfficiencyType");
            // The calculator receives the support manager so that it can read the definition's
            // efficiency data.
            IEfficiencyCurveCalculator efficiencyCalculator = 
                EfficiencyCurveCalculatorBase.NewEfficiencyCalculator((PumpEfficiencyTypeEnum)pumpTypeField.GetValue(elementId), 
                pumpDefinitionManager);

            // Compute must run before the series are added, because the series read the results
            // that the calculators hold afterwards.
            bool hasComputed = Compute(elementId, pumpDefinitionCalculator, efficiencyCalculator);
            // Checked after Compute, so Compute's work happens even when the scenario turns out to
            // have no results.
            bool scenarioHasResults = ScenarioHasResults();
            // Both conditions are required. Otherwise no series are added and every index stays
            // -1.
            if (scenarioHasResults && hasComputed)
            {
                // Head and Both add the head curve and its operating point.
                if ((PumpCurve)CurveType == PumpCurve.Head || ((PumpCurve)CurveType == PumpCurve.Both))
                {
                    // May return early without adding anything if the affinity fields are null.
                    InitializeHeadSeriesModel(pumpDefinitionCalculator);
                }
                // Efficiency and Both add the efficiency curve and its operating point.
                if ((PumpCurve)CurveType == PumpCurve.Efficiency || (PumpCurve)CurveType == PumpCurve.Both)
                {
                    // GenerateEfficiencyFields runs first and returns three fields: curve
                    // efficiency, curve flow and operating point, in that order.
                    InitializeEfficiencySeriesModel(GenerateEfficiencyFields(elementId, pumpDefinitionCalculator, efficiencyCalculator));
                }
            }

            // Marks the progress run finished after the calculation tasks added in Compute and
            // GenerateEfficiencyFields.
            ProgressIndicator.Done();
        }

        #region ScenarioHasResults Method
        /// <summary>
        /// Asks the active engine's result connection whether the active scenario has results.
        /// InitializeSeriesModels requires this before adding any series.
        /// </summary>
        protected virtual bool ScenarioHasResults()
        {
            // Determine if the scenario has results.
            IScenario scenario = ScenarioManager.Element(ScenarioManager.ActiveScenarioID) as IScenario;

            // The connection belongs to the engine currently active for the scenario, so a
            // scenario with results from another engine reports false.
            IResultDataConnection resultDataConnection = ScenarioManager.DomainDataSet.NumericalEngine(
                scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord")).ResultDataConnection;
            // The answer is per scenario ID.
            bool retVal = resultDataConnection.HasResults(ScenarioManager.ActiveScenarioID);

            // Returned unchanged.
            return retVal;
        }
        #endregion

        #region InitializeOperatingPointSeries Method
        /// <summary>
        /// Adds the head operating point series. Head goes on the left axis as closest integers and
        /// flow on the bottom axis in general format. Both definitions carry the element ID, the
        /// status field and the active scenario ID, and the index of the added series is stored.
        /// </summary>
        protected virtual void InitializeOperatingPointSeries(IUnitizedField headOperatingPointField, IUnitizedField flowOperatingPointField)
        {
            // Set up [X] graph item definition manager
            OperatingPointUnitizedGraphFieldDefinition headOperatingPointXField = new OperatingPointUnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.LeftAxis,
                this, // Note: We are passing "this" as the dataProvider. 
                headOperatingPointField, // units managed by this field
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ClosestIntegerFormatter)],
                DomainElementID,
                PumpStatusField,
                ScenarioManager.ActiveScenarioID);

            // Set up the [Y] graph item definition field manager
            OperatingPointUnitizedGraphFieldDefinition flowOperatingPointYField = new OperatingPointUnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.BottomAxis,
                this, // Note: We are passing "this" as the dataProvider. 
                flowOperatingPointField, // units managed by this field
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter)],
                DomainElementID,
                PumpStatusField,
                ScenarioManager.ActiveScenarioID);

            // The series is appended, so its index is the current last position.
            GraphSeriesModels.Add(new OperatingPointGraphSeriesModel(headOperatingPointXField, flowOperatingPointYField));  //Note: Use the default point style

            // Recorded immediately, while Count - 1 still refers to this series.
            HeadOperatingPointGraphSeriesModelIndex = GraphSeriesModels.Count - 1;
        }
        #endregion


        /// <summary>
        /// Gets a value indicating the DOMAIN pump element manager for the base domain
        /// data set.
        /// </summary>
        protected IDomainElementManager PumpElementManager
        {
            // Resolved fresh on every access from the project's domain data set. Nothing is cached
            // here.
            get { return Project.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager); }
        }
        /// <summary>
        /// Manager used only for the definition lookup of non-standard elements in
        /// InitializeSeriesModels.
        /// </summary>
        protected IDomainElementManager VSPBElementManager
        {
            // Resolved fresh on every access, like PumpElementManager.
            get { return Project.DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager); }
        }

        /// <summary>
        /// Gets a value indicating the SUPPORT pump definition element manager for the base domain
        /// data set.
        /// </summary>
        protected ISupportElementManager PumpDefinitionElementManager
        {
            // Every definition-level field in this class is read through this manager.
            get { return Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager); }
        }

        /// <summary>
        /// Shortcut to the project's scenario manager. Every "active scenario" lookup here goes
        /// through it.
        /// </summary>
        protected IScenarioManager ScenarioManager
        {
            // Read from the project on every access.
            get { return Project.ScenarioManager; }
        }


        /// <summary>
        /// Lazily resolved status result field, shared by GetPumpStatusAt, GetPumpStatusOverTime
        /// and every operating point definition.
        /// </summary>
        protected IResultTimeVariantField PumpStatusField
        {
            // The first read resolves the field and later reads reuse it.
            get
            {
                // The cache is filled only once per instance.
                if (m_pumpStatusField == null)
                {
                    // The field is looked up on the standard pump manager.
                    m_pumpStatusField = (IResultTimeVariantField)PumpElementManager.ResultField("PumpResultControlStatus",
                        "IdahoPumpResults");
                }
                // Returns the cached reference.
                return m_pumpStatusField;
            }
        }

        /// <summary>
        /// Protected access to the head operating point index. The HasOperatingPoint and
        /// OperatingPoint getters read it, and InitializeOperatingPointSeries writes it.
        /// </summary>
        protected int HeadOperatingPointGraphSeriesModelIndex
        {
            // Plain read of the backing field.
            get { return m_headOperatingPointGraphSeriesModelIndex; }
            // Plain write. Subclasses can overwrite the index directly.
            set { m_headOperatingPointGraphSeriesModelIndex = value; }
        }

        /// <summary>
        /// Protected access to the efficiency curve index, written by
        /// InitializeEfficiencySeriesModel.
        /// </summary>
        protected int EfficiencyCurvePlotGraphSeriesModelIndex
        {
            // Plain read of the backing field.
            get { return m_efficiencyCurvePlotGraphSeriesModelIndex; }
            // Plain write of the backing field.
            set { m_efficiencyCurvePlotGraphSeriesModelIndex = value; }
        }

        /// <summary>
        /// Protected access to the efficiency operating point index.
        /// </summary>
        protected int EfficiencyOperatingPointGraphSeriesModelIndex
        {
            // Plain read of the backing field.
            get { return m_efficiencyOperatingPointGraphSeriesModelIndex; }
            // Plain write of the backing field.
            set { m_efficiencyOperatingPointGraphSeriesModelIndex = value; }
        }

        /// <summary>
        /// Protected access to the efficiency result flag set in Compute.
        /// </summary>
        protected bool EfficiencyComputed
        {
            // Plain read of the backing field.
            get { return m_efficiencyComputed; }
            // Plain write of the backing field.
            set { m_efficiencyComputed = value; }
        }

        /// <summary>
        /// Adds the head curve series and then the head operating point series. The affinity fields
        /// are taken from the calculator after Compute has run.
        /// </summary>
        protected void InitializeHeadSeriesModel(IPumpDefinitionCalculator pumpDefinitionCalculator)
        {
            // The calculator is assumed to hold results from Compute by this point.
            PumpCurveHeadGraphField headGraph = pumpDefinitionCalculator.GetHeadAffinityField();
            // The flow values pair with the head values above.
            PumpCurveFlowGraphField flowGraph = pumpDefinitionCalculator.GetFlowAffinityField();

            // If either field is missing, nothing is added and both head indices stay -1.
            if (headGraph == null || flowGraph == null)
            {
                // Early exit that adds no head series.
                return;
            }

            // Define a field on pump. Pump will be used as the provider of an IGraphValueArrayProvider.
            PumpCurveUnitizedGraphFieldDefinition plotGraphItemXField = new PumpCurveUnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.LeftAxis,
                this,
                headGraph,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ClosestIntegerFormatter)]);

            // Flow goes on the bottom axis with the general number format.
            PumpCurveUnitizedGraphFieldDefinition plotGraphItemYField = new PumpCurveUnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.BottomAxis,
                this,
                flowGraph,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter)]);

            // The curve series is added before the operating point, so the point's index is one
            // higher.
            GraphSeriesModels.Add(new PumpCurveGraphSeriesModel(plotGraphItemXField, plotGraphItemYField));


            // Stored straight to the field, with no protected setter in between.
            m_curvePlotGraphSeriesModelIndex = GraphSeriesModels.Count - 1;

            // The head result field name depends on the application's HmiProduct value: 6, 8 and
            // 10 use one result field, all other values use another.
            IUnitizedField headOperatingPointField = null;
            // The same three-value test appears for the flow field and in Compute, so all of them
            // must change together.
            if (Project.ProjectManager.ApplicationModel.Description.HmiProduct == 6 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 8 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 10)
            {
                // Used when HmiProduct is 6, 8 or 10.
                headOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("IdahoPumpResults_ResultPumpHead", "IdahoPumpResults");
            }
            else
            {
                // Used for every other HmiProduct value.
                headOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("PumpResults_PumpHead",
                "IxsalioProductEngine", "PumpResults");
            }

            // The flow field follows the same HmiProduct test as the head field.
            IUnitizedField flowOperatingPointField = null;
            // Same three values as for the head field.
            if (Project.ProjectManager.ApplicationModel.Description.HmiProduct == 6 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 8 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 10)
            {
                // Used when HmiProduct is 6, 8 or 10.
                flowOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("IdahoPumpResults_ResultDischarge", "IdahoPumpResults");
            }
            else
            {
                // Used for every other HmiProduct value.
                flowOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("PumpResults_PumpDischarge",
                "IxsalioProductEngine", "PumpResults");
            }

            // Called last so the operating point index lands after the curve index.
            InitializeOperatingPointSeries(headOperatingPointField, flowOperatingPointField);
        }

        /// <summary>
        /// Adds the efficiency curve and then the efficiency operating point. The input must hold
        /// at least three entries: curve efficiency, curve flow and operating point efficiency, in
        /// the order GenerateEfficiencyFields builds them.
        /// </summary>
        protected virtual void InitializeEfficiencySeriesModel(IPumpCurveEfficiencyGraphField[] fields)
        {
            // Efficiency goes on the right axis with three decimals, so it can share the bottom
            // flow axis with the head curve.
            PumpCurveEfficiencyUnitizedGraphFieldDefinition plotGraphItemXField = new PumpCurveEfficiencyUnitizedGraphFieldDefinition
                (Syrofen.Framework.Adapting.AxisType.RightAxis,
                this,
                fields[0],
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GraphThreeDecimalPlaces)]);

            // The second field supplies the flows that pair with each efficiency value.
            PumpCurveEfficiencyUnitizedGraphFieldDefinition plotGraphItemYField = new PumpCurveEfficiencyUnitizedGraphFieldDefinition(
                Syrofen.Framework.Adapting.AxisType.BottomAxis,
                this,
                fields[1],
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter)]);

            // Appended after any head series, so its index is 2 when the head series exist and 0
            // when they do not.
            GraphSeriesModels.Add(new PumpCurveEfficiencyGraphSeriesModel(plotGraphItemXField, plotGraphItemYField));


            // Stored through the protected setter while Count - 1 still refers to this series.
            EfficiencyCurvePlotGraphSeriesModelIndex = GraphSeriesModels.Count - 1;

            // Chosen by the same HmiProduct test as in InitializeHeadSeriesModel.
            IUnitizedField flowOperatingPointField = null;
            
            // Same three values as the head branch.
            if (Project.ProjectManager.ApplicationModel.Description.HmiProduct == 6 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 8 ||
                Project.ProjectManager.ApplicationModel.Description.HmiProduct == 10)
            {
                // Used when HmiProduct is 6, 8 or 10.
                flowOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("IdahoPumpResults_ResultDischarge", "IdahoPumpResults");
            }
            else
            {
                // Used for every other HmiProduct value.
                flowOperatingPointField = (IUnitizedField)PumpElementManager.ResultField("PumpResults_PumpDischarge",
                "IxsalioProductEngine", "PumpResults");
            }

            // Define a field on pump. Pump will be used as the provider of an IGraphValueArrayProvider.
            OperatingPointUnitizedGraphFieldDefinition operatingPointXField = new OperatingPointUnitizedGraphFieldDefinition(
                Syrofen.Framework.Adapting.AxisType.RightAxis,
                this, // Note: We are passing "this" as the dataProvider. 
                fields[2], // units managed by this field
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GraphThreeDecimalPlaces)],
                DomainElementID,
                PumpStatusField,
                ScenarioManager.ActiveScenarioID);

            // Set up the [Y] graph item definition field manager
            OperatingPointUnitizedGraphFieldDefinition operatingPointYField = new OperatingPointUnitizedGraphFieldDefinition(Syrofen.Framework.Adapting.AxisType.BottomAxis,
                this, // Note: We are passing "this" as the dataProvider. 
                flowOperatingPointField, // units managed by this field
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumberFormatter)],
                DomainElementID,
                PumpStatusField,
                ScenarioManager.ActiveScenarioID);

            // The operating point is added after its curve, so its index is one more than the
            // curve's.
            GraphSeriesModels.Add(new OperatingPointGraphSeriesModel(operatingPointXField, operatingPointYField));  //Note: Use the default point style

            // Stored last. Nothing is added after it.
            EfficiencyOperatingPointGraphSeriesModelIndex = GraphSeriesModels.Count - 1;
        }

        /// <summary>
        /// Prepares both calculators from the time series of the active scenario and returns true
        /// only when affinity and efficiency both succeed. Any exception, including one from a null
        /// calculator, is caught and reported as false.
        /// </summary>
        protected virtual bool Compute(int pumpDefinitionId, IPumpDefinitionCalculator pumpDefinitionCalculator, 
            IEfficiencyCurveCalculator efficiencyCalculator)
        {
            // The catch turns every failure into false, so InitializeSeriesModels simply builds no
            // series.
            try
            {
                // Same lazy lookup as in the public methods.
                if (m_relativeSpeedFactorField == null)
                {
                    // Caches the speed field if no earlier call did.
                    m_relativeSpeedFactorField = (IResultTimeVariantField)PumpElementManager.ResultField("IdahoPumpResults_ResultRelativeSpeed",
                        "IdahoPumpResults");
                }

                // The flow field is resolved once. Its name depends on HmiProduct.
                if (m_flowField == null)
                {
                    // Same three values as in the series builders.
                    if (Project.ProjectManager.ApplicationModel.Description.HmiProduct == 6 ||
                        Project.ProjectManager.ApplicationModel.Description.HmiProduct == 8 || 
                        Project.ProjectManager.ApplicationModel.Description.HmiProduct == 10)
                    {
                        // Used when HmiProduct is 6, 8 or 10.
                        m_flowField = (IResultTimeVariantField)PumpElementManager.ResultField(
                            "IdahoPumpResults_ResultDischarge",
                            "IdahoPumpResults");
                    }
                    else
                    {
                        // Used for every other HmiProduct value.
                        m_flowField = (IResultTimeVariantField)PumpElementManager.ResultField("PumpResults_PumpDischarge",
                        "IxsalioProductEngine", "PumpResults");
                    }
                }
                ((IUnitizedField)m_flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.GallonsPerMinute;

                // Flows are read after the working unit is set, so they arrive in gallons per
                // minute.
                double[] flows = (double[])(m_flowField.GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID));
                // Speeds and flows are read for the same element and scenario, and their indices
                // are expected to line up step by step.
                double[] relativeSpeedFactors = (double[])(m_relativeSpeedFactorField.GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID));

                // For a battery this gives lead plus lag counts. Otherwise every step is 1.
                int[] numberOfPumpsRunning = GetNumberOfPumpsRunningOverTime();

                //if a battery normalize
                for (int i = 0; i < numberOfPumpsRunning.Length; i++)
                {
                    // The flow is divided per running pump so the calculators see one pump's
                    // share: 900 with 3 pumps running becomes 300. Counts of 0 or 1 leave the flow
                    // unchanged, which avoids dividing by zero.
                    if (numberOfPumpsRunning[i] > 1)
                    {
                        // Indexes flows by the count array's length, so flows must be at least
                        // that long.
                        flows[i] = flows[i] / numberOfPumpsRunning[i];
                    }
                }


                // Built only to supply the maximum BEP flow for the definition.
                PumpDefinitionGraphModel pumpDefinitionGraphModel = new PumpDefinitionGraphModel(PumpDefinitionElementManager,
                     NumericPresentationManager, true);

                // Each calculation is registered as its own one-step progress task.
                ProgressIndicator.AddTask(TextManager.Current["ComputePumpEfficiency"]);
                ProgressIndicator.IncrementTask();
                ProgressIndicator.BeginTask(1);
                // The result is stored so that GenerateEfficiencyFields can skip recomputation.
                // Zero and the maximum BEP flow are passed as the last two arguments.
                EfficiencyComputed = efficiencyCalculator.ComputePumpCurveEfficiency(pumpDefinitionId,
                    relativeSpeedFactors, flows, 0, pumpDefinitionGraphModel.ComputeMaximumBEPFlow(pumpDefinitionId));
                // Ends the efficiency task.
                ProgressIndicator.EndTask();

                ProgressIndicator.AddTask(TextManager.Current["ComputePumpAffinity"]);
                ProgressIndicator.IncrementTask();
                ProgressIndicator.BeginTask(1);
                // The running counts go to the affinity calculation alongside the speeds.
                // Efficiency is computed first, so the stored flag reflects it even when affinity
                // fails.
                bool retVal = pumpDefinitionCalculator.ComputeAffinity(DomainElementID, pumpDefinitionId, relativeSpeedFactors,
                    numberOfPumpsRunning, (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID)) && EfficiencyComputed;
                // Ends the affinity task.
                ProgressIndicator.EndTask();

                // True only when both calculations succeeded.
                return retVal;
            }
            catch
            {
                // Any exception, whatever its cause, gives false.
                return false;
            }
        }

        /// <summary>
        /// Builds three per-time-step fields: efficiency curve values, the flows they plot against
        /// and the operating point efficiency. For each step the efficiency calculator is run at
        /// that step's speed and the results are scaled by running pumps, speed and motor
        /// efficiency. The speed series length sets the step count, and the count and efficiency
        /// arrays are indexed by it.
        /// </summary>
        protected virtual IPumpCurveEfficiencyGraphField[] GenerateEfficiencyFields(int id, IPumpDefinitionCalculator pumpDefinitioncalculator, 
            IEfficiencyCurveCalculator efficiencyCalculator)
        {
            // The maximum BEP flow is scaled by each step's speed in the loop below.
            double maxBEPFlow = pumpDefinitioncalculator.ComputeMaximumBEPFlow(id);

            // The speeds decide the number of steps.
            double[] relativeSpeedFactors = GetRelativeSpeedFactors();
            // Used only when Compute's efficiency step did not succeed.
            double[] flows = GetPumpAbsoluteFlows();
            // Read again here to scale curve flows back up from one pump to the whole battery.
            int[] numberOfPumpsRunning = GetNumberOfPumpsRunningOverTime();
            // Avoids recomputing when Compute already filled the calculator.
            if (EfficiencyComputed == false)
            {
                // The return value is not checked. The field read next holds whatever the
                // calculator has.
                efficiencyCalculator.ComputePumpCurveEfficiency(id, relativeSpeedFactors, flows, 0, maxBEPFlow);
            }
            // Holds one operating point efficiency per time step, and the loop reads it by step
            // index.
            EfficiencyGraphField pumpEfficiencyField = efficiencyCalculator.GetPumpCurveEfficiencyField();
            // Read once and indexed inside the loop.
            double[] pumpEfficiency = pumpEfficiencyField.GetEfficiency();

            // The order matters: InitializeEfficiencySeriesModel reads 0 as curve efficiency, 1 as
            // curve flow and 2 as operating point.
            IPumpCurveEfficiencyGraphField[] curveFields = new IPumpCurveEfficiencyGraphField[3];
                // Sized to the number of speed steps.
                curveFields[0] = 
                new PumpCurveEfficiencyGraphField(DomainElementID, relativeSpeedFactors.Length,
                ScenarioManager.ActiveScenarioID, PumpDefinitionElementManager.DomainDataSet);
                // Same length as entry 0, so the flow arrays pair with the efficiency arrays step
                // by step.
                curveFields[1] = new PumpCurveEfficiencyFlowGraphField(DomainElementID, relativeSpeedFactors.Length,
                ScenarioManager.ActiveScenarioID, PumpDefinitionElementManager.DomainDataSet);
                // Uses the unitless percent index for the operating point values.
                curveFields[2] = new PumpCurveEfficiencyOperatingPointGraphField(DomainElementID, relativeSpeedFactors.Length,
                ScenarioManager.ActiveScenarioID, PumpDefinitionElementManager.DomainDataSet,
                UnitConversionManager.UnitIndex.UnitlessPercent);

            // Both values stay 0 unless the switch below sets them.
            double bep = 0;
            // Scaled by speed in the loop, so it stays 0 unless the BEP type sets it.
            double bepFlow = 0;

            // The same efficiency-type field that chose the calculator now decides which
            // definition values to read.
            IEditField pumpEfficiencyTypeField = (IEditField)PumpDefinitionElementManager.SupportElementField("PumpEfficiencyType");
            // Read by definition ID.
            PumpEfficiencyTypeEnum pumpEfficiencyType = (PumpEfficiencyTypeEnum)pumpEfficiencyTypeField.GetValue(id);

            // Only the constant and BEP types read values here. Any other type leaves both at 0.
            switch (pumpEfficiencyType)
            {
                // Constant efficiency sets bep only and leaves bepFlow at 0.
                case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
                    
                    // The working unit is set before reading so the value arrives as unitless
                    // percent.
                    IUnitizedField constantEfficiencyField = (IUnitizedField)
                        PumpDefinitionElementManager.SupportElementField("ConstantEfficiencyType_PumpEfficiency");
                    // Sets unitless percent before the read.
                    constantEfficiencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;
                    // The constant efficiency becomes bep.
                    bep = constantEfficiencyField.GetDoubleValue(id);
                    // Leaves bepFlow at 0.
                    break;
                // The BEP type reads both the efficiency and the flow at the best efficiency
                // point.
                case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
                    // Read in unitless percent.
                    IUnitizedField becEfficiencyField = (IUnitizedField)
                        PumpDefinitionElementManager.SupportElementField("BestEfficiencyPointType_BEPEfficiency");
                    // Sets unitless percent before the read.
                    becEfficiencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

                    // The BEP flow is read in gallons per minute, the same unit Compute used for
                    // its flows.
                    IUnitizedField becFlowField = (IUnitizedField)
                        PumpDefinitionElementManager.SupportElementField("BestEfficiencyPointType_BEPFlow");
                    // Sets gallons per minute before the read.
                    becFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.GallonsPerMinute;

                    // Read after both working units have been set.
                    bep = becEfficiencyField.GetDoubleValue(id);
                    // Scaled by each step's speed in the loop.
                    bepFlow = becFlowField.GetDoubleValue(id);
                    // Leaves the switch with both values set.
                    break;
                // Leaves bep and bepFlow at 0.
                case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType: 
                    // efficiency is already defined, no need to set it here
                    break;
            }

            // Built once and queried per step by speed.
            MotorEfficiencyCurve motorEfficiencyCurve = NewMotorEfficiencyCurve(id);

            // The motor efficiency task counts one step per time step.
            ProgressIndicator.AddTask(TextManager.Current["ComputeMotorEfficiency"]);
            ProgressIndicator.IncrementTask();
            // The step count equals the number of speed steps.
            ProgressIndicator.BeginTask(relativeSpeedFactors.Length);
            // Each step is computed on its own. A failure gives empty arrays for that step only.
            for (int i = 0; i < relativeSpeedFactors.Length; i++)
            {
                // Speed scales both flows: a maximum BEP flow of 1000 at speed 0.8 gives 800, and
                // a BEP flow of 500 gives 400.
                if (efficiencyCalculator.Compute(id, 0, (maxBEPFlow * relativeSpeedFactors[i]), bep, bepFlow * relativeSpeedFactors[i]))
                {
                    // Read only after a successful Compute, which fills these calculator fields.
                    EfficiencyGraphField efficiencyField = efficiencyCalculator.GetEfficiencyField();
                    // Paired with the efficiency field above.
                    EfficiencyFlowGraphField efficiencyFlowField = efficiencyCalculator.GetEfficiencyFlowField();

                    // Both arrays are then scaled in place before they are stored.
                    double[] efficiency = efficiencyField.GetEfficiency();
                    // Holds per-pump flows at this point.
                    double[] pEFlow = efficiencyFlowField.GetFlow();

                    // Undoes the per-pump division: a curve flow of 300 with 3 pumps running
                    // becomes 900.
                    if (numberOfPumpsRunning[i] > 1)
                    {
                        // Runs over every flow entry.
                        for (int j = 0; j < pEFlow.Length; j++)
                        {
                            // Multiplies by the step's running count.
                            pEFlow[j] *= numberOfPumpsRunning[i];
                        }
                    }

                    // The multiple-points type gets an extra speed scaling of its flows. The other
                    // types already have speed built into their maxBEP and BEP inputs.
                    if (pumpEfficiencyType == PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType)
                    {
                        // Runs over every flow entry.
                        for (int z = 0; z < pEFlow.Length; z++)
                        {
                            // Multiplies by the step's speed.
                            pEFlow[z] *= relativeSpeedFactors[i];
                        }
                    }

                    // The motor efficiency depends on the step's speed and multiplies both the
                    // curve and the operating point.
                    double motorEfficiency = motorEfficiencyCurve.GetEfficiencyForSpeed(relativeSpeedFactors[i]);
                    // Every curve value is multiplied by the same motor factor.
                    for (int j = 0; j < efficiency.Length; j++)
                    {
                        // Scales in place.
                        efficiency[j] *= motorEfficiency;
                    }

                    // Stores the step's curve efficiency at index i.
                    curveFields[0].SetValue(i, efficiency);
                    // Stores the step's curve flow at index i.
                    curveFields[1].SetValue(i, pEFlow);
                    // The operating point is a single scaled value, not an array.
                    curveFields[2].SetValue(i, pumpEfficiency[i] * motorEfficiency);
                }
                else
                {
                    // Empty arrays keep every step filled so the three fields stay aligned by
                    // step.
                    curveFields[0].SetValue(i, new double[] { });
                    // Empty flow entry for the failed step.
                    curveFields[1].SetValue(i, new double[] { });
                    // Empty operating point entry for the failed step.
                    curveFields[2].SetValue(i, new double[] { });

                }
                // Advances progress whether the step succeeded or failed.
                ProgressIndicator.IncrementStep();
            }
            // Ends the motor efficiency task.
            ProgressIndicator.EndTask();

            // Always holds three entries in the order used by InitializeEfficiencySeriesModel.
            return curveFields;
        }

        /// <summary>
        /// Builds the motor efficiency curve from the definition's speed-drive settings. A
        /// definition without a variable speed drive gets a constant efficiency. With a drive, the
        /// result depends on the row count: no rows give a constant 1, one row gives a constant and
        /// two or more give a speed-based curve.
        /// </summary>
        protected MotorEfficiencyCurve NewMotorEfficiencyCurve(int pumpDefinitionId)
        {
            // This flag picks between the constant and the curve forms.
            IField isVariableSpeedDriveField = PumpDefinitionElementManager.
                SupportElementField("IdahoPumpDefinition_IsVariableSpeedDrive");
            // Read as a boxed bool for the definition.
            bool isVariableSpeedDrive = (bool)isVariableSpeedDriveField.GetValue(pumpDefinitionId);

            // Without a drive, a single motor efficiency applies at every speed.
            if (isVariableSpeedDrive == false)
            {
                // Read in unitless percent.
                IUnitizedField motorEfficiencyField = (IUnitizedField)
                    PumpDefinitionElementManager.SupportElementField("IdahoPumpDefinition_MotorEfficiency");
                // Sets unitless percent before the read.
                motorEfficiencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

                // The stored constant efficiency.
                double constantMotorEfficiency = motorEfficiencyField.GetDoubleValue(pumpDefinitionId);

                // Returns a constant curve.
                return new MotorEfficiencyCurve(constantMotorEfficiency);
            }

            // The row count decides between no curve, one point and a full curve.
            IField countField = PumpDefinitionElementManager.
                SupportElementField("SpeedEfficiencyCurveCount");
            // Read by definition ID.
            int count = (int)countField.GetValue(pumpDefinitionId);

            // With no rows the factor is 1, which leaves the efficiencies unchanged when they are
            // multiplied by it.
            if (count < 1)
            {
                // Constant factor of 1.
                return new MotorEfficiencyCurve(1d);
            }

            // The collection field holds the speed and efficiency rows for this definition.
            ICollectionFieldListManager curveList = (ICollectionFieldListManager)
                PumpDefinitionElementManager.SupportElementField("SpeedEfficiencyCurve").
                GetValue(pumpDefinitionId);

            // Both arrays are read in unitless percent.
            IUnitizedField speedArray = (IUnitizedField)
                curveList.Field("SpeedEfficiencyCurve_Speed");
            // Sets unitless percent on the speed array.
            speedArray.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

            // The efficiency column pairs with the speed column row by row.
            IUnitizedField efficiencyArray = (IUnitizedField)
                curveList.Field("SpeedEfficiencyCurve_Efficiency");
            // Sets unitless percent on the efficiency array.
            efficiencyArray.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

            // A single row cannot form a curve, so its efficiency is used as a constant.
            if (count == 1)
            {
                // Row 0 is the only row.
                double efficiency = efficiencyArray.GetDoubleValue(0);
                // Returns a constant curve from that row.
                return new MotorEfficiencyCurve(efficiency);
            }

            // Two or more rows give a curve built from the count and both arrays.
            return new MotorEfficiencyCurve(count, speedArray, efficiencyArray);
        }

        /// <summary>
        /// Maps the definition's stored type to a calculator. Design point and standard share one
        /// calculator, and the two extended types share another with a different mode. Any unmapped
        /// value gives null.
        /// </summary>
        protected IPumpDefinitionCalculator NewPumpDefinitionCalculator(int id)
        {
            // Read from the definition manager by the ID passed in.
            IField typeField = PumpDefinitionElementManager.SupportElementField("PumpDefinitionType");
            // Boxed value cast to the enum.
            PumpDefinitionTypeEnum pumpDefinitionType = (PumpDefinitionTypeEnum)typeField.GetValue(id);

            switch (pumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType: // 0
                    // Constant power calculator.
                    return new PumpDefinitionConstantPowerCalculator(PumpDefinitionElementManager);
                case PumpDefinitionTypeEnum.DesignPointType: // 1
                case PumpDefinitionTypeEnum.StandardType: // 2
                    // Both case labels above fall through to this calculator.
                    return new PumpDefinitionDesignPointCalculator(PumpDefinitionElementManager);
                case PumpDefinitionTypeEnum.StandardExtendedType: // 3
                    return new PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionElementManager,
                        ExtendedPumpDefinitionType.Standard);
                case PumpDefinitionTypeEnum.CustomExtendedType: // 4
                    return new PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionElementManager,
                        ExtendedPumpDefinitionType.Custom);
                case PumpDefinitionTypeEnum.MultiplePointType: // 5
                    // Multiple point calculator.
                    return new PumpDefinitionMultiplePointCalculator(PumpDefinitionElementManager);
                default:
                    // Null makes Compute fail, so InitializeSeriesModels builds no series.
                    return null;
            }
        }

        /// <summary>
        /// Reads the definition ID from the standard pump manager's field for this element, without
        /// the battery branch used in InitializeSeriesModels.
        /// </summary>
        private int GetElementId()
        {
            // Always uses the standard pump field.
            IField idField = PumpElementManager.DomainElementField("Physical_PumpDefinitionID",
                "Physical");
            // The boxed value is cast to int.
            int id = (int)idField.GetValue(DomainElementID);
            // Returns the definition ID.
            return id;
        }

        /// <summary>
        /// Converts the status series into display strings, one per time step, and stores the array
        /// in m_stringPumpStatus before returning it. Negative values map to the unknown text.
        /// </summary>
        private string[] GetPumpStatusOverTime()
        {
            // The cast requires the field to return an int array for the series.
            int[] statusValues
                = (int[])PumpStatusField.GetValuesOverTime(DomainElementID, ScenarioManager.ActiveScenarioID);
            // The new array replaces any previous one.
            m_stringPumpStatus = new string[statusValues.Length];
            for (int i = 0; i < statusValues.Length; i++)
            {
                // Zero and above are looked up as PumpResultControlStatus names.
                if (statusValues[i] > -1)
                {
                    // The key is built the same way as in GetPumpStatusAt.
                    string partialId = "pumpresultcontrolstatus_" + Enum.GetName(typeof(PumpResultControlStatus), statusValues[i]).ToLower(CultureInfo.InvariantCulture);
                    // Localized through the current text manager.
                    m_stringPumpStatus[i] = TextManager.Current[partialId];
                }
                else
                {
                    // Negative steps get the unknown text.
                    m_stringPumpStatus[i] = TextManager.Current["PumpStatusUnknown"];
                }
            }

            // Returns the same array that was stored in the field.
            return m_stringPumpStatus;
        }
    }
}
