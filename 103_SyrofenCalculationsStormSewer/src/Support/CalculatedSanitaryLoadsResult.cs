/*
 * Sums a network element's sanitary inflow from its sanitary load rows, either as a series over
 * many times or at a single time. Each Solve call resolves the sanitary loading alternative and
 * binds the cached SanitaryLoads collection field to that alternative and to the element's type.
 * It then walks the element's rows. Pattern and unit-load rows become flow columns computed
 * through StormSewerPatternCalculator, while hydrograph rows are merged into one curve with
 * HydrographLibrary and interpolated. Pattern and unit-load field lookups happen the first time
 * such a row is met and are kept for the life of the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.StormSewer.Support
{
    /// <summary>
    /// Holds per-call state: each Solve overwrites the element ID, element type, alternative ID,
    /// row count and row fields, so one instance serves one Solve call at a time.
    /// </summary>
    public class CalculatedSanitaryLoadsResult
    {
        /// <summary>
        /// Number of sanitary load rows for the current element, set by InitializeCollectionFields
        /// and used as the loop bound in both Solve methods.
        /// </summary>
        int m_intCount;
        int m_intElementID;
        /// <summary>
        /// Sanitary loading alternative ID resolved by InitializeAlternativeFields for the current
        /// call.
        /// </summary>
        int m_intLoadAltID;
        IDomainDataSet m_DomainDataSet;
        DomainElementType m_DomainElementType;
        FieldCache m_FieldCache;
        /// <summary>
        /// Hydrograph curve field for the row being read; it is replaced for each hydrograph row.
        /// </summary>
        IField m_sanitaryHydrographField;
        IField m_loadDefinitionField;
        IField m_PatternCollectionField;
        IField m_PatternStartTimeField;
        IField m_StartMultiplierField;
        IField m_PatternFormatField;
        IUnitizedField m_UnitSanitaryLoadField;
        /// <summary>
        /// Set once InitializeSupportElementFields has run. The pattern and unit-load fields stay
        /// null until a pattern or unit-load row is met.
        /// </summary>
        bool m_boolPatternFieldsInitialized;
        ICollectionFieldListManager m_sanitaryLoads;

        /// <summary>
        /// Position of the SanitaryLoads collection field inside m_FieldCache, used with the
        /// FieldCache indexer.
        /// </summary>
        readonly int SANITARYLOADS_COLLECTION_FLD;

        //***********
        //CONSTRUCTOR
        //***********
        public CalculatedSanitaryLoadsResult(IDomainDataSet project, DomainElementType domainElementType)
        {
            m_DomainDataSet = project;
            m_FieldCache = new FieldCache(project.FieldManager);
            // Registers the collection field under the sanitary loading alternative type. Solve
            // later switches both the alternative and the element type, so the type given here is
            // only the starting binding.
            SANITARYLOADS_COLLECTION_FLD = FieldCache.AddField("SanitaryLoads", AlternativeType.SanitaryLoadingAlternative, domainElementType);
        }

        //********
        //PUBLICS
        //********

        public double[] Solve(int elementID, int parentID, double[] times, bool isAlternative)
        {
            // The element type is read on every call because InitializeAlternativeFields rebinds
            // the collection field to it through ChangeFieldDomainType.
            m_DomainElementType = (DomainElementType)m_DomainDataSet.DomainElementTypeID(elementID);
            m_intElementID = elementID;
            // Order matters: the alternative and element type must be set in the field cache
            // before InitializeCollectionFields reads the rows, because the FieldCache indexer
            // stamps the current alternative ID onto the field when it hands it out.
            InitializeAlternativeFields(parentID, isAlternative);
            InitializeCollectionFields();
            // With isAlternative set, the map comes from the active scenario's options rather than
            // from parentID.
            IDictionary<int, int> unitLoadMap = CreateUnitLoadMap(parentID, isAlternative);

            // Each entry is a double[] as long as times, one per pattern or unit-load row; the
            // entries are added index by index at the end.
            ArrayList flowColumns = new ArrayList();

            // times1 and flows1 hold the running sum of all hydrograph rows, with times in hours;
            // hasHyd records that at least one hydrograph was read.
            double[] times1 = new double[0]; // add calcuated hydrograph
            double[] flows1 = new double[0]; // add calcuated hydrograph
            bool hasHyd = false;
            int hydcount = 0;
            IField hydcolumn = SanitaryLoads.Field("SanitaryHydrographType_HydrographIndex");
            StormSewerPatternCalculator myCalculator = new StormSewerPatternCalculator(m_DomainDataSet);
            for (int i = 0; i < m_intCount; i++)
            {
                LoadDefinitionEnum loadType = (LoadDefinitionEnum)m_loadDefinitionField.GetValue(i);
                // The hydrograph column index is read for every row but is only used by hydrograph
                // rows.
                int hydrograph_column_index = (int)hydcolumn.GetValue(i);
                if (loadType == LoadDefinitionEnum.SanitaryPatternLoadType)
                {
                    if (!m_boolPatternFieldsInitialized)
                    { InitializeSupportElementFields(); }

                    int inflowPatternID = (int)InflowPatternField.GetValue(i);
                    double baseFlow = (double)InflowBaseFlowField.GetDoubleValue(i);
                    double[] flows = new double[times.Length];
                    GetPatternFlows(myCalculator, inflowPatternID, baseFlow, times, out flows);
                    flowColumns.Add(flows);
                }
                else if (loadType == LoadDefinitionEnum.SanitaryUnitLoadType)
                {
                    if (!m_boolPatternFieldsInitialized)
                    { InitializeSupportElementFields(); }
                    int unitId = (int)UnitSanitaryLoadField.GetValue(i);
                    // A row with no unit load, or with a unit load absent from the map, adds no
                    // column.
                    if (unitId <= 0 || !unitLoadMap.ContainsKey(unitId)) { continue; }

                    // The map holds 0 when no pattern setup is configured, and GetPatternFlows
                    // then yields a constant flow.
                    int patternId = unitLoadMap[unitId];
                    double numberOfLoadingUnits = LoadingUnitCountField.GetDoubleValue(i);

                    // Reads the unit load in gallons per day per capita, so baseFlow is that rate
                    // times the loading-unit count. For example, 80 per capita with 25 units gives
                    // 2000 at every time when no pattern applies.
                    m_UnitSanitaryLoadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.GPDPerCapita;
                    double loadPerUnit = m_UnitSanitaryLoadField.GetDoubleValue(unitId);

                    double baseFlow = loadPerUnit * numberOfLoadingUnits;

                    double[] flows = new double[times.Length];
                    GetPatternFlows(myCalculator, patternId, baseFlow, times, out flows);
                    flowColumns.Add(flows);
                }
                else
                {
                    // Every row that is neither a pattern nor a unit load is treated as a
                    // hydrograph. Its curve is fetched for this element and hydrograph index and
                    // read under the sanitary loading alternative.
                    m_sanitaryHydrographField = ((ISanitaryLoadsCollectionField)FieldCache[SANITARYLOADS_COLLECTION_FLD]).GetHydrographFieldFor(elementID, hydrograph_column_index);
                    ((IAlternativeField)SanitaryHydrographField).ActiveAlternativeID = SanitaryLoadsAlternativeID;
                    ICollectionFieldListManager hydrograph = (ICollectionFieldListManager)SanitaryHydrographField.GetValue(elementID);
                    double[] times2;
                    double[] flows2;
                    GetHydrograph(hydrograph, out times2, out flows2);
                    // The first hydrograph is kept as it is. Each later one is merged with the
                    // running total by AddTwoHydrographs, which returns a new pair of time and
                    // flow arrays.
                    if (hydcount == 0)
                    { times1 = times2; flows1 = flows2; hydcount++; hasHyd = true; }
                    else
                    {
                        hydcount++;
                        double[] addTimes;
                        double[] addFlows;
                        HydrographLibrary.AddTwoHydrographs(times1, flows1, times2, flows2, out addTimes, out addFlows);
                        times1 = addTimes;
                        flows1 = addFlows;
                    }
                }

            }
            //Combine Load and Pattern Columns (flowColumns) with Sanitary Hydrographs (times1 and flows1)
            double[] finalFlows = new double[times.Length];
            // Interpolation cursors into times1 and flows1. They only move forward, so the
            // requested times must be in ascending order. A hydrograph with fewer than two points
            // is handled separately in GetHydFlowAtTime.
            int index1 = 0;
            // index2 starts one past index1, so the two cursors span the first segment of the
            // combined hydrograph.
            int index2 = 1;
            for (int i = 0; i < times.Length; i++)
            {
                // Requested times are in seconds while hydrograph times are in hours, so each time
                // is converted before interpolation; 7200 s becomes 2 h. Despite its name, inflow
                // holds this time.
                double inflow = Unit.Hours.ConvertFrom(times[i], Unit.Seconds);
                double hydraulicFlow = 0.0;
                double hydraulicFlow1 = 0.0;
                if (hasHyd)
                { hydraulicFlow1 = GetHydFlowAtTime(inflow, times1, flows1, ref index1, ref index2); }
                hydraulicFlow = hydraulicFlow1;

                // Pattern and unit-load columns already line up with times, so they are added by
                // index with no interpolation.
                for (int j = 0; j < flowColumns.Count; j++)
                {
                    double[] hydflows = (double[])flowColumns[j];
                    hydraulicFlow = hydraulicFlow + hydflows[i];
                }

                finalFlows[i] = hydraulicFlow;
            }
            return finalFlows;
        }

        /// <summary>
        /// Maps each unit sanitary load ID to the pattern it follows. When the scenario's
        /// calculation options name an existing pattern setup, each setup row supplies a unit load
        /// and its pattern. Otherwise every unit sanitary load element maps to pattern 0, which
        /// GetPatternFlows treats as no pattern.
        /// </summary>
        private IDictionary<int, int> CreateUnitLoadMap(int parentID, bool isAlternative)
        {
            IDictionary<int, int> unitLoadMap = new Dictionary<int, int>();
            int scenarioId = parentID;
            if (isAlternative)
            {
                // With isAlternative set, parentID is an alternative ID rather than a scenario, so
                // the active scenario supplies the calculation options.
                scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
            }

            IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
            // Pattern setup is read from the "IxsalioProductEngine" calculation options of that
            // scenario.
            int scenarioCalcOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
            ReferenceField pressureEnginePatternSetupComboBoxField = new ReferenceField
                (DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("GVFPressureEngine_PatternSetupID") as IEditField);
            int patternSetupId = (int)pressureEnginePatternSetupComboBoxField.GetValue(scenarioCalcOptionsId);

            // A setup ID of zero or below, or one that no longer exists, falls back to listing
            // every unit load.
            if (patternSetupId > 0 && DomainDataSet.Exists(patternSetupId))
            {
                ISupportElementManager patternSetupColl = DomainDataSet.SupportElementManager((int)SupportElementType.PatternSetupElementManager);
                IField patternSetupCollField = patternSetupColl.SupportElementField("PatternSetupCollection");
                ICollectionFieldListManager patternSetupSubCollection = patternSetupCollField.GetValue(patternSetupId) as ICollectionFieldListManager;
                ReferenceField unitLoadField = new ReferenceField(patternSetupSubCollection.Field("PatternSetupCollection_SetupUnitLoad") as IEditField);
                ReferenceField loadPatternField = new ReferenceField(patternSetupSubCollection.Field("PatternSetupCollection_SetupPattern") as IEditField);

                for (int i = 0; i < patternSetupSubCollection.Count; i++)
                {
                    int unitLoad = (int)unitLoadField.GetValue(i);
                    int loadPattern = (int)loadPatternField.GetValue(i);
                    // Dictionary.Add throws if two setup rows name the same unit load.
                    unitLoadMap.Add(unitLoad, loadPattern);
                }
            }
            else
            {
                ISupportElementManager sewerUnitLoadElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
                HmIDCollection unitLoadIDs = sewerUnitLoadElementManager.ElementIDs();
                for (int i = 0; i < unitLoadIDs.Count; i++)
                {
                    unitLoadMap.Add(unitLoadIDs[i], 0);
                }
            }
            return unitLoadMap;
        }

        /// <summary>
        /// Single-time counterpart of the array Solve: sums pattern and hydrograph flows at
        /// timeInSeconds. Unit-load rows add nothing here, and pattern multipliers come from
        /// GetPatternFlowAtTime rather than from StormSewerPatternCalculator.
        /// </summary>
        public double Solve(int elementID, int parentID, double timeInSeconds, bool isAlternative)
        {
            m_DomainElementType = (DomainElementType)m_DomainDataSet.DomainElementTypeID(elementID);
            m_intElementID = elementID;
            InitializeAlternativeFields(parentID, isAlternative);
            InitializeCollectionFields();
            double finalflow = 0.0;
            ISanitaryLoadsCollectionField sanLoadCollField = (ISanitaryLoadsCollectionField)FieldCache[SANITARYLOADS_COLLECTION_FLD];
            IField hydrographcolumn = SanitaryLoads.Field("SanitaryHydrographType_HydrographIndex");
            for (int i = 0; i < Count; i++)
            {
                LoadDefinitionEnum loadType = (LoadDefinitionEnum)m_loadDefinitionField.GetValue(i);
                int hydrograph_column_index = (int)hydrographcolumn.GetValue(i);
                if (loadType == LoadDefinitionEnum.SanitaryPatternLoadType)
                {
                    if (!m_boolPatternFieldsInitialized)
                    { InitializeSupportElementFields(); }

                    int inflowPatternID = (int)InflowPatternField.GetValue(i);
                    double baseFlow = InflowBaseFlowField.GetDoubleValue(i);
                    // GetPatternFlowAtTime compares against pattern times in hours, so the time is
                    // converted first.
                    finalflow += GetPatternFlowAtTime(Unit.Hours.ConvertFrom(timeInSeconds, Unit.Seconds), inflowPatternID, baseFlow);
                }
                else if (loadType != LoadDefinitionEnum.SanitaryUnitLoadType)
                {
                    // Each hydrograph row is interpolated on its own by GetFlowAtTime and added to
                    // the total, instead of being merged first as in the array Solve.
                    m_sanitaryHydrographField = sanLoadCollField.GetHydrographFieldFor(elementID, hydrograph_column_index);
                    ((IAlternativeField)SanitaryHydrographField).ActiveAlternativeID = m_intLoadAltID;
                    ICollectionFieldListManager hydrograph = (ICollectionFieldListManager)SanitaryHydrographField.GetValue(elementID);
                    finalflow += GetFlowAtTime(hydrograph, Unit.Hours.ConvertFrom(timeInSeconds, Unit.Seconds));
                }
            }
            return finalflow;
        }

        /// <summary>
        /// Looks up the pattern and unit-load support element fields. Solve calls it the first time
        /// it meets a pattern or unit-load row, and the flag stops any later lookup.
        /// </summary>
        private void InitializeSupportElementFields()
        {
            m_PatternCollectionField = m_DomainDataSet.FieldManager.SupportElementField("PatternCurve", 50);
            m_PatternStartTimeField = m_DomainDataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartTime", 50);
            m_StartMultiplierField = m_DomainDataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartingMultiplier", 50);
            m_PatternFormatField = m_DomainDataSet.FieldManager.SupportElementField("PatternFormat", 50);
            // Cast to IUnitizedField because Solve sets its working unit before reading the
            // per-capita load.
            m_UnitSanitaryLoadField = DomainDataSet.FieldManager.SupportElementField("UnitSanitaryLoad_UnitLoad", 13) as IUnitizedField;
            m_boolPatternFieldsInitialized = true;
        }

        /// <summary>
        /// Resolves which sanitary loading alternative to read. For a scenario (isAlternative
        /// false), parentID is the scenario and its sanitary loading alternative is looked up;
        /// otherwise parentID is already the alternative ID.
        /// </summary>
        private void InitializeAlternativeFields(int parentID, bool isAlternative)
        {
             if (!isAlternative)
            {
                IScenario parent = (IScenario)m_DomainDataSet.ScenarioManager.Element(parentID);
                m_intLoadAltID = parent.AlternativeID((int)AlternativeType.SanitaryLoadingAlternative);
            }
            else
            { m_intLoadAltID = parentID; }

            // Stored in the cache so the next FieldCache indexer read applies it; the collection
            // field is then rebound to the current element type.
            FieldCache.SetCurrentAlternativeID(AlternativeType.SanitaryLoadingAlternative, m_intLoadAltID);
            FieldCache.ChangeFieldDomainType(SANITARYLOADS_COLLECTION_FLD, m_DomainElementType);
        }

        /// <summary>
        /// Reads the current element's SanitaryLoads rows and their LoadDefinition column, which
        /// drives the row loops in both Solve methods. It depends on InitializeAlternativeFields
        /// having run first.
        /// </summary>
        private void InitializeCollectionFields()
        {
            this.m_sanitaryLoads = (ICollectionFieldListManager)FieldCache[SANITARYLOADS_COLLECTION_FLD].GetValue(ElementID);
            m_intCount = m_sanitaryLoads.Count;
            m_loadDefinitionField = m_sanitaryLoads.Field("LoadDefinition");
        }

        /// <summary>
        /// Multiplier at one time from a repeating pattern, scaled by baseFlow. The result is zero
        /// before the pattern start and the starting multiplier exactly at each cycle start.
        /// Otherwise it is the step or linear value from the curve segment that contains the time.
        /// </summary>
        private double GetPatternFlowAtTime(double targetTimeInHours, int patternID, double baseFlow)
        {
            ICollectionFieldListManager pattern = (ICollectionFieldListManager)m_PatternCollectionField.GetValue(patternID);
            IField timeCurveField = pattern.Field("PatternCurve_TimeFromStart");
            IField multiplierField = pattern.Field("PatternCurve_Multiplier");
            int count = pattern.Count;
            double patternStartTime = (double)m_PatternStartTimeField.GetValue(patternID);
            double patternStartValue = (double)m_StartMultiplierField.GetValue(patternID);

            if (targetTimeInHours < patternStartTime)
            { return 0.0; }

            // Curve times are offsets from the start, so one cycle lasts as long as the last curve
            // time, and singleDuration equals that offset.
            double totalDuration = patternStartTime + (double)timeCurveField.GetValue(count - 1);
            double singleDuration = totalDuration - patternStartTime;
            double checkDuration = (targetTimeInHours - patternStartTime) / singleDuration;

            // Moves the start to the beginning of the cycle that contains the target. Example:
            // start 6 h, last curve time 24 h and target 40 h give (40-6)/24 = 1.42, floor 1, so
            // the cycle starts at 30 h and the target lies 10 h into it.
            patternStartTime = Math.Floor(checkDuration) * singleDuration + patternStartTime;
            if (targetTimeInHours == patternStartTime)
            { return patternStartValue * baseFlow; }

            int patternFormat = (int)m_PatternFormatField.GetValue(patternID);
            int indexEnd;
            double prevEndDuration = patternStartTime;
            double endDuration = 0.0;
            double endValue = 0.0;            
            double startValue = patternStartValue;
            // Finds the first curve point at or after the target. prevEndDuration and startValue
            // trail one point behind, beginning at the cycle start and its starting multiplier.
            for (indexEnd = 0; indexEnd < count; indexEnd++)
            {
                endDuration = (double)timeCurveField.GetValue(indexEnd) + patternStartTime;
                endValue = (double)multiplierField.GetValue(indexEnd);
                if (targetTimeInHours <= endDuration)
                { break; }
                else
                {
                    prevEndDuration = endDuration;
                    startValue = endValue;
                }
            }
            double returnedMultiplier = 1.0;
            // Format 0 holds the previous multiplier across the segment, and format 1 interpolates
            // linearly. Any other format leaves the multiplier at 1.0.
            switch (patternFormat)
            {
                case 0://Step patternType
                    returnedMultiplier = startValue;
                    break;
                case 1://Interpolate patternType
                    returnedMultiplier = Interpolate(prevEndDuration, endDuration, startValue, endValue, targetTimeInHours);
                    break;
            }
            return returnedMultiplier * baseFlow;
        }

        /// <summary>
        /// Straight-line value at targetx through (x1,y1) and (x2,y2); for example, (0,1) and (2,3)
        /// give 2 at targetx 1.
        /// </summary>
        private double Interpolate(double x1, double x2, double y1, double y2, double targetx)
        {
            double slope = (y2 - y1) / (x2 - x1);
            return y1 + (slope * (targetx - x1));
        }

        /// <summary>
        /// Linear interpolation over a hydrograph with cursors that persist across calls. index1
        /// and index2 mark the current segment. When the time passes index2's time, the cursors
        /// move one point and the method recurses, so ascending times need only one walk. Example:
        /// times {0,1,2}, flows {0,10,4} and time 1.5 with cursors 0,1 advance to 1,2 and return 10
        /// + 0.5 × (−6) = 7.
        /// </summary>
        private double GetHydFlowAtTime(double timeInHours, double[] hydTimes, double[] hydFlows, ref int index1, ref int index2)
        {
            // With fewer than two points no segment exists. A single point gives its flow only at
            // its own time, within 1e-8 hours; any other time gives 0.
            if (hydTimes.Length < 2)
            { return (hydTimes.Length == 1 && MathLibrary.EqualsWithinAbsoluteTolerance(timeInHours, hydTimes[0], 0.00000001)) ? hydFlows[0] : 0.0; }
            double hydTime1 = hydTimes[index1];
            double hydTime2 = hydTimes[index2];
            double hydFlow1 = hydFlows[index1];
            double hydFlow2 = hydFlows[index2];
            double dq_dt = (hydFlow2 - hydFlow1) / (hydTime2 - hydTime1);

            // Outside the hydrograph's overall span the flow is zero.
            if (timeInHours < hydTimes[0])
            { return 0.0; }

            if (timeInHours > hydTimes[hydTimes.Length - 1])
            { return 0.0; }

            // A time before the current segment's start is projected backward along that segment's
            // slope, and a result at or below zero is returned as 0.
            if (timeInHours < hydTime1)
            {
                double returnFlow = hydFlow1 - ((hydTime1 - timeInHours) * dq_dt);
                if (returnFlow <= 0.0)
                { return 0.0; }
                return returnFlow;
            }
            if (MathLibrary.EqualsWithinAbsoluteTolerance(timeInHours, hydTime1, 0.00000001))
            { return hydFlow1; }
            if ((timeInHours >= hydTime1) && (timeInHours < hydTime2))
            { return hydFlow1 + ((timeInHours - hydTime1) * dq_dt); }
            if (timeInHours > hydTime2 && index2 != hydTimes.Length - 1)
            {
                index1 = index2;
                index2 = index2 + 1;
                return GetHydFlowAtTime(timeInHours, hydTimes, hydFlows, ref index1, ref index2);
            }
            if (timeInHours > hydTime2 && index2 == hydTimes.Length - 1)
            { return hydFlow2; }
            if (MathLibrary.EqualsWithinAbsoluteTolerance(timeInHours, hydTime2, 0.00000001))
            { return hydFlow2; }
            return 0.0;
        }

        /// <summary>
        /// Flow at one time, read directly from a hydrograph's curve rows; used by the single-time
        /// Solve. Times are read in hours, while the flow field's working unit is left as it is.
        /// </summary>
        private double GetFlowAtTime(ICollectionFieldListManager hydrograph, double timeInHours)
        {
            int fieldCount = hydrograph.Count;
            IUnitizedField hydTime = (IUnitizedField)hydrograph.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            hydTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            IUnitizedField hydFlow = (IUnitizedField)hydrograph.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");

            // An empty hydrograph adds no flow to the single-time total.
            if (fieldCount == 0)
            { return 0; }
            // Times before the first point or after the last point give 0, so the curve is never
            // extrapolated.
            if (timeInHours < hydTime.GetDoubleValue(0))
            { return 0; }
            if (timeInHours > hydTime.GetDoubleValue(fieldCount - 1))
            { return 0; }

            double[] x_column = new double[fieldCount];
            double[] y_column = new double[fieldCount];
            for (int i = 0; i < fieldCount; i++)
            {
                x_column[i] = hydTime.GetDoubleValue(i);
                y_column[i] = hydFlow.GetDoubleValue(i);
            }
            double returnValue = double.NaN;
            double y2 = double.NaN;
            // Interpolator.Linear writes the interpolated flow into returnValue.
            Interpolator.Linear(x_column, y_column, timeInHours, ref returnValue, ref y2);
            return returnValue;
        }

        /// <summary>
        /// Fills one flow per requested time. With an existing pattern, each entry is baseFlow
        /// times the calculator's multiplier at that time rounded to whole seconds. With pattern ID
        /// 0 or a missing pattern, every entry equals baseFlow.
        /// </summary>
        private void GetPatternFlows(StormSewerPatternCalculator patternCalculator, int patternID, double baseFlow, double[] times, out double[] flows)
        {
            flows = new double[times.Length];
            if (patternID > 0 && m_DomainDataSet.Exists(patternID))
            {
                flows = new double[times.Length];
                int interval_in_seconds = Convert.ToInt32(Unit.Hours.ConvertFrom((times[1] - times[0]), Unit.Seconds));
                for (int i = 0; i < times.Length; i++)
                {
                    // Rounds to whole seconds; for example, 3599.6 becomes 3600.
                    int time_in_seconds = Convert.ToInt32(Math.Round(times[i], 0));
                    double multiplier = patternCalculator.GetPatternMultiplier(patternID, time_in_seconds);
                    flows[i] = multiplier * baseFlow;
                }
            }
            else
            { for (int i = 0; i < flows.Length; i++) { flows[i] = baseFlow; } }
        }

        /// <summary>
        /// Copies a hydrograph's curve rows into parallel arrays, with times in hours and flows as
        /// stored, for merging in Solve. An empty curve gives empty arrays.
        /// </summary>
        private void GetHydrograph(ICollectionFieldListManager hydrograph, out double[] times, out double[] flows)
        {
            int fieldCount = hydrograph.Count;
            IUnitizedField hydTime = (IUnitizedField)hydrograph.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            hydTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            IField hydFlow = hydrograph.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");

            times = new double[fieldCount];
            flows = new double[fieldCount];

            for (int i = 0; i < fieldCount; i++)
            {
                times[i] = (double)hydTime.GetValue(i);
                flows[i] = (double)hydFlow.GetValue(i);
            }
        }

        //**********
        //PROPERTIES
        //**********
        private int Count
        {
            get { return this.m_intCount; }
        }

        private int ElementID
        {
            get { return this.m_intElementID; }
        }

        private int SanitaryLoadsAlternativeID
        {
            get { return this.m_intLoadAltID; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_DomainDataSet; }
        }

        private DomainElementType ElementType
        {
            get { return m_DomainElementType; }
        }

        private FieldCache FieldCache
        {
            get { return this.m_FieldCache; }
        }

        private IField SanitaryHydrographField
        {
            get { return m_sanitaryHydrographField; }
        }

        private IField LoadDefinitionField
        {
            get { return m_loadDefinitionField; }
        }

        private IField PatternCollectionField
        {
            get { return m_PatternCollectionField; }
        }

        private IUnitizedField PatternStartTimeField
        {
            get { return m_PatternStartTimeField as IUnitizedField; }
        }

        private IUnitizedField StartMultiplierField
        {
            get { return m_StartMultiplierField as IUnitizedField; }
        }

        private IField PatternFormatField
        {
            get { return m_PatternFormatField; }
        }

        private bool PatternFieldsInitialized
        {
            get { return this.m_boolPatternFieldsInitialized; }
        }

        private ICollectionFieldListManager SanitaryLoads
        {
            get { return this.m_sanitaryLoads; }
        }

        private ReferenceField InflowPatternField
        {
            // Each access wraps a new ReferenceField around the pattern column of the rows loaded
            // by InitializeCollectionFields, so it always follows the current element.
            get { return new ReferenceField(SanitaryLoads.Field("SanitaryPatternLoadType_PatternID") as IEditField); }
        }

        private IUnitizedField InflowBaseFlowField
        {
            get { return SanitaryLoads.Field("SanitaryPatternLoadType_SanitaryBaseFlow") as IUnitizedField; }
        }

        private IUnitizedField LoadingUnitCountField
        {
            get { return SanitaryLoads.Field("SanitaryUnitLoadType_LoadingUnitNumber") as IUnitizedField; }
        }

        /// <summary>
        /// Like InflowPatternField, this is rebuilt on each access over the current element's
        /// unit-load column.
        /// </summary>
        private ReferenceField UnitSanitaryLoadField
        {
            get { return new ReferenceField(SanitaryLoads.Field("SanitaryUnitLoadType_UnitSanitaryLoadId") as IEditField); }
        }
    }
}
