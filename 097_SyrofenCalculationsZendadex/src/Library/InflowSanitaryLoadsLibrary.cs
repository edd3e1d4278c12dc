/*
 * Turns the sanitary loads and infiltration/inflow records of the active scenario, plus catchment
 * runoff, into dry-weather, wet-weather and time-series inflow on the solver's sewer and boundary
 * nodes. A private static engine name, set through SetCalcOptionEngineName, is shared by every
 * calculation-option lookup. GetStartingTimeAndIncrement supplies the end time, duration and step
 * that the loaders take as arguments. The two record loaders read rows sorted by element ID and
 * add up each node's rows before writing them to the node. For a steady run a hydrograph is
 * reduced to one flow through GetPeak; for an extended-period run it is stored as a point list or
 * as flows on a fixed time grid, which ValidateTimesAndFlows trims.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Network;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex.Library
{
    #region InflowSanitaryLoadsLibrary class

    /// <summary>
    /// Stateless except for the engine name field at the bottom, so every method is static and any
    /// caller can reach it without an instance.
    /// </summary>
    public static class InflowSanitaryLoadsLibrary
    {
        #region Public Static Methods

        /// <summary>
        /// Sets the calc option engine name.
        /// </summary>
        /// <param name="engineName">Name of the engine.</param>
        public static void SetCalcOptionEngineName(string engineName)
        {
            // The value is kept for all later calls and is read by every
            // GetCalculationOptionsValue lookup here; the two Load*WeatherData methods put a
            // default name in place only when it is still empty.
            _CalcOptionsEngineName = engineName;
        }
               
        /// <summary>
        /// Gets the starting time for EPS.
        /// </summary>
        /// <param name="engineInput">The engine input.</param>
        /// <param name="simulationEndTime">The simulation end time.</param>
        /// <param name="simulationDuration">Duration of the simulation (length - starting time).</param>
        /// <param name="timeStep">The time step.</param>
        public static void GetStartingTimeAndIncrement(INumericalEngineInput engineInput, ref double simulationEndTime, ref double simulationDuration, ref double timeStep)
        {
            // The duration comes back already converted to hours, so it can be added directly to
            // the decimal-hour start computed below.
            simulationDuration = (double)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "EpsType_Duration", UnitConversionManager.UnitIndex.Hours);
            // Only the time of day of this DateTime is used below; its date part is ignored.
            DateTime analysisStartTime = (DateTime)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "AnalysisStartTime");

            // Hours, minutes and seconds are read as separate integers, so any fraction of a
            // second is dropped.
            int analysisStartHours = analysisStartTime.Hour;
            int analysisStartMin = analysisStartTime.Minute;
            int analysisStartSec = analysisStartTime.Second;


            // Minutes and seconds are turned into hours so all three parts can be added as one
            // decimal-hour value.
            double hrsFromMin = Unit.Hours.ConvertFrom(analysisStartMin, Unit.Minutes);
            double hrsFromSec = Unit.Hours.ConvertFrom(analysisStartSec, Unit.Seconds);


            // Example: a start of 06:30:00 gives 6 + 0.5 + 0 = 6.5 hours, and with a 24 hour
            // duration the end time is 30.5, which can be past 24.
            double simStartTimeInDecimalHours = analysisStartHours + hrsFromMin + hrsFromSec;
            simulationEndTime = simulationDuration + simStartTimeInDecimalHours;
            
            // The hydrologic step is read in hours, the same unit as the duration and end time, so
            // callers can divide the span into steps without converting.
            timeStep = (double)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "EpsType_HydrologicTimeStep", UnitConversionManager.UnitIndex.Hours);

        }

        /// <summary>
        /// Reduces a hydrograph to one steady flow, chosen by the SteadyStateHydrographEquivalent
        /// option; the Load*WeatherData methods, through ReadAndSumHydrograph, use it for
        /// non-extended-period runs.
        /// </summary>
        public static double GetPeak(double[] times, double[] flows, INumericalEngineInput engineInput)
        {
            // Both arrays must be empty for the early zero; if only one of them is empty the code
            // goes on to the option switch.
            if (times.Length == 0 && flows.Length == 0)
            {
                return 0;
            }

            // Uses the shared engine name as it stands, so it should be set first, either through
            // SetCalcOptionEngineName or by one of the Load*WeatherData methods.
            int peakCalc = (int)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "SteadyStateHydrographEquivalent");

            switch (peakCalc)
            {
                case 0: //Maximum
                    // Array.Sort with two arrays sorts flows ascending and reorders times to
                    // match, in place, so the caller's arrays come back in flow order; the largest
                    // flow is then the last element.
                    Array.Sort(flows, times);
                    return flows[flows.Length - 1];
                case 1:  //Average
                    // The average is the area under the time-flow curve divided by the time span
                    // covered, so the mean is weighted by time and not by the number of points.
                    double area = MathLibrary.ComputeAreaUnderCurve(times, flows);
                    // Example: with times 0 to 4 hours and an area of 10, the span is 4 and the
                    // result is 10 / 4 = 2.5; a single point or equal first and last times give a
                    // zero span.
                    double totalTime = times[times.Length - 1] - times[0];
                    double avgFlow = area / totalTime;
                    return avgFlow;
                case 2: //Minimum
                    // Same paired sort as the maximum case, but the first element is taken, which
                    // is the smallest flow.
                    Array.Sort(flows, times);
                    return flows[0];
            }
            // Any option value other than 0, 1 or 2 makes the steady-state flow zero.
            return 0;
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Reads every sanitary load row of the scenario's sanitary loading alternative and stores
        /// the results on the matching GVFSewerNode: unit-load IDs and counts, the summed
        /// dry-weather flow DWFlow, pattern IDs and base flows, and input hydrographs for
        /// extended-period runs. It relies on the rows being sorted by node ID, so each node's rows
        /// come one after another and are flushed to the node when the ID changes.
        /// </summary>
        public static void LoadDryWeatherData(IList sewerNodes, IDictionary<int, GVFSewerNode> sewerNodeMap, IDomainElementManager domainElementManager, double timeStep,
                                                        double simulationDuration, double simulationEndTime, bool isValidating, INumericalEngineInput engineInput, IEngineDataLoader engineDataReader)
        {
            // A non-positive end time, time step or an empty node list leaves every node untouched
            // and reads no data.
            if (simulationEndTime <= 0) //StartTime return;
            {
                return;
            }
            
            if (timeStep <= 0) //TimeIncrement return
            {
                return;
            }

            if (sewerNodes.Count == 0)
            {
                return;
            }

            // Falls back to a default engine name when SetCalcOptionEngineName has not been
            // called, so the option lookups below and later GetPeak calls have a name.
            if (_CalcOptionsEngineName == string.Empty)
            {
                _CalcOptionsEngineName = "IxsalioProductEngine";
            }
            
            // The inline comments below treat 0 as a standard (steady) analysis and 1 as an
            // extended-period analysis.
            int analysisType = (int)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "TimeAnalysisType");

            // The scenario is taken from the engine input's active scenario, and its sanitary
            // loading alternative decides which load records are read.
            IScenario scenario = engineInput.DomainDataSet.ScenarioManager.Element(engineInput.ActiveScenario) as IScenario;
            int sanitaryLoadingAlternativeID = scenario.AlternativeID(StandardDomainAlternativeTypeName.SanitaryLoading);
            // The data set's current active scenario is saved so the finally block can put it
            // back, even when loading throws or is cancelled.
            int originalScenarioID = engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                // Field values read below come from the scenario that is active here, so the
                // engine's scenario is made active for the whole read.
                engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID = scenario.Id;

                // Maps each element ID to whether it is active in the topology; rows for elements
                // not in the map or not active are skipped.
                IField nodeTopologyActiveField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                IHmIDToObjectDictionary nodeIsActiveMap = nodeTopologyActiveField.GetValues() as IHmIDToObjectDictionary;

                // The list starts unsorted and unfiltered; it is reloaded below with an ID sort
                // before any row is read.
                ICrossElementFieldListManager sanitaryLoadsList = domainElementManager.CrossElementFieldListManager("SanitaryLoads",
                    StandardDomainAlternativeTypeName.SanitaryLoading, sanitaryLoadingAlternativeID, new SortContextCollection(), new FilterContextCollection());

                IField elementIDField = sanitaryLoadsList.Field(SWRFieldName.ElementID);

                //Sorting by ID
                SortContextCollection sortingSLMap = new SortContextCollection();
                // Sorting by element ID ascending puts all rows of one node next to each other,
                // which the flush-on-ID-change logic in the loop depends on.
                sortingSLMap.Add(elementIDField, SortOrder.Ascending);
                sanitaryLoadsList.Reload(sortingSLMap, new FilterContextCollection());

                IField hydrographIndexField = sanitaryLoadsList.Field("SanitaryHydrographType_HydrographIndex");
                IField unitSanitaryLoadIDField = sanitaryLoadsList.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
                IField loadingUnitNumberField = sanitaryLoadsList.Field("SanitaryUnitLoadType_LoadingUnitNumber");
                IField patternIDField = sanitaryLoadsList.Field("SanitaryPatternLoadType_PatternID");
                // The base flow field is switched to cubic feet per second so every base flow read
                // below, and every flow summed into DWFlow, is in that unit.
                IUnitizedField baseFlowField = sanitaryLoadsList.Field("SanitaryPatternLoadType_SanitaryBaseFlow") as IUnitizedField;
                baseFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
                IField loadDefinitionField = sanitaryLoadsList.Field("LoadDefinition");
                IField sanitaryInflowHydrographCurveField = sanitaryLoadsList.Field("SanitaryInflowHydrographCurve");

                int i = 0;
                // Starts on the first node of the list, so if no active row is read at all, the
                // final flush after the loop writes a zero DWFlow to this node.
                GVFSewerNode sewerNode = (GVFSewerNode)sewerNodes[i];

                //Update the Progress Information

                EngineLoadStepStartedEventArgs eblEventArgs = new EngineLoadStepStartedEventArgs();

                // The progress text is built from the localized names of the sanitary loads and of
                // the plural element type, and is sent once before the row loop starts.
                eblEventArgs.Description = TextManager.Current[SWRTextNameList.SWRLoadingData,
                        new string[2]{TextManager.Current["SanitaryLoads"],
                                          TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName (domainElementManager.DomainElementType().Id) + "_Plural"]}];
                ((SewerEngineDataLoader)engineDataReader).UpdateLoadStatus(eblEventArgs);

                // Read the sanitary loads list.
                // Initialize some variables.
                IHmIDToDoubleDictionary unitLoadMap = new HmIDToDoubleHashtable();
                // Running totals for the node being read; they are reset whenever a new node
                // starts and written out at each flush.
                double currentDWFlow = 0;
                double[] nodeHydrographTimes = null;
                double[] nodeHydrographFlows = null;
                bool hasTimeZero = false;
                bool hasTimeDuration = false;
                double analysisEndHydrographTime = double.NaN;

                // loadElementIndex is the row position in the sorted list, while
                // previousLoadElementIndex holds the element ID of the last active node handled,
                // so the two are compared against different things below.
                int loadElementIndex = 0;
                int previousLoadElementIndex = 0;
                int sanitaryNodeID;
                IHmIDToDoubleDictionaryEnumerator unitLoadMapEnumerator = null;
                

                //Loop through all the sanitary loads
                for (; elementIDField.GetValue(loadElementIndex) != DBNull.Value; loadElementIndex++)
                {
                    ((ISewerEngineDataLoader)engineDataReader).Progress = MathLibrary.ComputePercentage(loadElementIndex, sewerNodes.Count);
                    // Called on each row so the loader can handle a pending step before the cancel
                    // flag is checked.
                    engineDataReader.CheckEngineLoadingStep();

                    // A cancel stops loading with EngineCancelException; the finally block still
                    // restores the original active scenario.
                    if (engineDataReader.CancelledByUser)
                    {
                        throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                    }									

                    // Rows are read until the ID field returns DBNull, which marks the end of the
                    // list.
                    sanitaryNodeID = (int)elementIDField.GetValue(loadElementIndex);

                    //Get the field record the field collection and have it readed from the model
                    if (nodeIsActiveMap.Contains(sanitaryNodeID) && (bool)nodeIsActiveMap[sanitaryNodeID])
                    {
                        // A different ID after at least one active node means the earlier node's
                        // rows are finished, so its totals are flushed before this row is added.
                        if (previousLoadElementIndex > 0 && loadElementIndex > 0 && sanitaryNodeID != previousLoadElementIndex)
                        {
                            // If the sanitary load loop has processed one node, assign all the
                            // values from the previous loop to the previous node, and initialize
                            // the new node.

                            sewerNode = sewerNodeMap[previousLoadElementIndex];

                            // Each distinct unit-load ID and its summed unit count are appended to
                            // the two node lists at the same moment, so matching positions go
                            // together.
                            IHmIDToDoubleDictionaryEnumerator enumerator1 = unitLoadMap.GetEnumerator();

                            while (enumerator1.MoveNext())
                            {
                                sewerNode.UnitLoadID.Add(enumerator1.Int32Key);
                                sewerNode.UnitLoadCount.Add(enumerator1.DoubleValue);
                            }

                            // A fresh map is created so the next node starts without the previous
                            // node's unit counts.
                            unitLoadMap = new HmIDToDoubleHashtable();
                            sewerNode.DWFlow = currentDWFlow;
                            currentDWFlow = 0.0;


                            nodeHydrographTimes = null;
                            nodeHydrographFlows = null;
                            hasTimeZero = false;
                            hasTimeDuration = false;
                            analysisEndHydrographTime = double.NaN;

                            // For an extended-period run a blank hydrograph is made for the next
                            // node; this branch passes simulationEndTime as its length, while the
                            // first-node branch below passes simulationDuration.
                            if (analysisType == 1)
                            {

                                HydrographLibrary.NewHydrograph(timeStep, simulationEndTime, out nodeHydrographTimes, out nodeHydrographFlows);
                            }
                            
                        }
                        else if ((loadElementIndex == 0 || previousLoadElementIndex == 0))
                        {
                            // Initialize the first or last node.
                            unitLoadMap = new HmIDToDoubleHashtable();
                            // Reached for the first active row; it clears the totals in the same
                            // way as a flush, but writes nothing to any node.
                            currentDWFlow = 0.0;

                            nodeHydrographTimes = null;
                            nodeHydrographFlows = null;
                            hasTimeZero = false;
                            hasTimeDuration = false;
                            analysisEndHydrographTime = double.NaN;

                            if (analysisType == 1)
                            {

                                HydrographLibrary.NewHydrograph(timeStep, simulationDuration, out nodeHydrographTimes, out nodeHydrographFlows);
                            }
                        }

                        //Used to assign the variable to the sanitary node.
                        sewerNode = sewerNodeMap[sanitaryNodeID];

                        // The load definition decides which group of fields is read from this row.
                        LoadDefinitionEnum sanitaryLoadType = (LoadDefinitionEnum)loadDefinitionField.GetValue(loadElementIndex);

                        switch (sanitaryLoadType)
                        {
                            case LoadDefinitionEnum.SanitaryUnitLoadType:
                                {
                                    // The unit-load ID can be null, DBNull, zero or an ID that is
                                    // not in the data set; each of these counts as invalid.
                                    object unitSanitaryLoadID = unitSanitaryLoadIDField.GetValue(loadElementIndex);

                                    if (unitSanitaryLoadID == null || unitSanitaryLoadID == DBNull.Value ||
                                        (unitSanitaryLoadID is int && (int)unitSanitaryLoadID == 0) ||
                                        engineInput.DomainDataSet.Exists((int)unitSanitaryLoadID) == false)
                                    {
                                        // The last argument here is a fixed true rather than
                                        // isValidating, so this error is raised both when
                                        // validating and when computing.
                                        engineDataReader.StandardValidation.CreateUserNotification
                                        (NotificationLevel.Error, sanitaryNodeID,
                                        MessageKeys.SanitaryLoadInvalidSelectedUnitLoad.ToString(), string.Empty,
                                        new object[] { }, true);
                                        
                                        // Resetting to 0 keeps this row out of the unit-load map,
                                        // because only IDs above zero are added below.
                                        unitSanitaryLoadID = 0;
                                    }

                                    // The unit count is still read and checked even when the
                                    // unit-load ID was invalid, so count warnings can be raised
                                    // for the same row.
                                    double unitCount = ((IUnitizedField)loadingUnitNumberField).GetDoubleValue(loadElementIndex);

                                    // Counts within 1e-8 of zero only raise a warning; the row is
                                    // still added to the map below.
                                    if (MathLibrary.EqualsWithinAbsoluteTolerance(unitCount, 0, 0.00000001))
                                    {
                                        engineDataReader.StandardValidation.CreateUserNotification
                                            (NotificationLevel.Warning, sanitaryNodeID,
                                            MessageKeys.SanitaryLoadZeroUnitCount.ToString(), string.Empty,
                                            new object[] { }, isValidating);
                                    }
                                    else if (unitCount < 0)
                                    {
                                        // A negative count raises an error but is not dropped: it
                                        // is still added to the node's total for that unit load.
                                        engineDataReader.StandardValidation.CreateUserNotification
                                            (NotificationLevel.Error, sanitaryNodeID,
                                            MessageKeys.SanitaryLoadNegativeUnitCount.ToString(), string.Empty,
                                            new object[] { unitCount }, isValidating,
                                            new Unit[] { Unit.UnitlessUnit }, new string[] { (loadingUnitNumberField as IDomainField).FieldType.NumericFormatterName});
                                    }


                                    // Rows of one node that share a unit-load ID are added up; for
                                    // example, counts of 3 and 4 for unit load 12 on the same node
                                    // leave 7 under key 12.
                                    if (unitSanitaryLoadID != null && unitSanitaryLoadID is int && (int)unitSanitaryLoadID > 0)
                                    {
                                        if (!unitLoadMap.Contains((int)unitSanitaryLoadID))
                                        {
                                            unitLoadMap[(int)unitSanitaryLoadID] = unitCount;
                                        }
                                        else
                                        {
                                            unitLoadMap[(int)unitSanitaryLoadID] += unitCount;
                                        }
                                    }

                                    break;
                                }

                            case LoadDefinitionEnum.SanitaryPatternLoadType:
                                {
                                    
                                    // Read in cubic feet per second, as set on the field before
                                    // the loop.
                                    double baseFlow = baseFlowField.GetDoubleValue(loadElementIndex);

                                    // In a standard analysis the base flow goes straight into the
                                    // node's steady dry-weather total.
                                    if (analysisType == 0) //StandardAnalysis
                                    {
                                        if (baseFlow < 0)
                                        {
                                            // The alternative ID and the field are looked up only
                                            // to get the numeric formatter name used in the error
                                            // message.
                                            int scenarioObject = ((IScenario)engineInput.DomainDataSet.ScenarioManager.Element(engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(12);
                                            IField baseflowField = engineInput.DomainDataSet.FieldManager.AlternativeField("PropertyConnectionSanitaryPatternLoadType_BaseFlow", 12, 810, scenarioObject);
                                            
                                            engineDataReader.StandardValidation.CreateUserNotification
                                            (NotificationLevel.Error, sanitaryNodeID,
                                            MessageKeys.SanitaryLoadNegativeFlow.ToString(), string.Empty,
                                            new object[] { baseFlow }, isValidating,
                                            new Unit[] { Unit.CFS }, new string[] { (baseflowField as IDomainField).FieldType.NumericFormatterName });
                                        }


                                        // A negative base flow is reported above but still added
                                        // to the total.
                                        currentDWFlow += baseFlow;
                                    }
                                    else // Extended Period Analysis
                                    {
                                        // In an extended-period analysis the pattern and base flow
                                        // are stored on the node for later use instead of being
                                        // summed into DWFlow.
                                        object patternID = patternIDField.GetValue(loadElementIndex);
                                        if (baseFlow < 0)
                                        {
                                            int scenarioObject = ((IScenario)engineInput.DomainDataSet.ScenarioManager.Element(engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(12);
                                            IField baseflowField = engineInput.DomainDataSet.FieldManager.AlternativeField("PropertyConnectionSanitaryPatternLoadType_BaseFlow", 12, 810, scenarioObject);

                                            engineDataReader.StandardValidation.CreateUserNotification
                                            (NotificationLevel.Error, sanitaryNodeID,
                                            MessageKeys.SanitaryLoadNegativeFlow.ToString(), string.Empty,
                                            new object[] { baseFlow }, isValidating,
                                            new Unit[] { Unit.CFS }, new string[] { (baseflowField as IDomainField).FieldType.NumericFormatterName });                                             

                                        }
                                        else if (patternID == DBNull.Value || patternID == null || (patternID is int && (int)patternID == 0))
                                        {
                                            // A missing or zero pattern ID is stored as 0 next to
                                            // the base flow.
                                            sewerNode.PatternLoadPatternID.Add(0);
                                        }

                                        else
                                        {
                                            // A row with a pattern but a base flow of exactly zero
                                            // only raises a warning; the pattern ID is still
                                            // stored.
                                            if (baseFlow == 0)
                                            {
                                                engineDataReader.StandardValidation.CreateUserNotification
                                                    (NotificationLevel.Warning, sanitaryNodeID,
                                                    MessageKeys.SanitaryLoadZeroFlow.ToString(), isValidating);
                                            }

                                            sewerNode.PatternLoadPatternID.Add((int)patternID);
                                        }
                                        // The base flow is appended for each pattern-load row in
                                        // an extended-period analysis, including rows that failed
                                        // the negative check above.
                                        sewerNode.PatternLoadBaseFlow.Add(baseFlow);
                                    }
                                    break;
                                }

                            case LoadDefinitionEnum.SanitaryHydrographType:
                                {
                                    // Each hydrograph row holds its own collection of time and
                                    // flow points.
                                    ICollectionFieldListManager subHydrographCFLM =
                                        (ICollectionFieldListManager)sanitaryInflowHydrographCurveField.GetValue(loadElementIndex);

                                    if (analysisType == 1) //ExtendedPeriodAnalysis
                                    {
                                        bool isWWFHydrograph = false;
                                        // In an extended-period run the raw points are added to
                                        // the node's input hydrograph list, with the sanitary
                                        // field names chosen by passing false.
                                        AddInputHydrograph(sewerNode, subHydrographCFLM, isWWFHydrograph);
                                        nodeHydrographTimes = null;
                                        nodeHydrographFlows = null;
                                    }
                                    else //StandardAnalysis
                                    {
                                        // Any analysis type other than 1 takes this path; for a
                                        // standard analysis the returned array holds one element,
                                        // the steady equivalent from GetPeak.
                                        object[] dataReturnFromEPSI = ReadAndSumHydrograph(sanitaryNodeID, false,
                                                            "SanitaryHydrograph", "SanitaryHydrograph_Times", subHydrographCFLM,
                                                            simulationDuration, simulationEndTime, timeStep, isValidating, analysisType,
                                                            nodeHydrographTimes, nodeHydrographFlows, out hasTimeZero, out hasTimeDuration, out analysisEndHydrographTime, engineInput, engineDataReader);

                                        // The steady flow of the hydrograph is added to the node's
                                        // dry-weather total.
                                        currentDWFlow += (double)dataReturnFromEPSI[0];
                                    }

                                    break;
                                }
                        }
                        // Records the ID of this active node so the next row can tell whether a
                        // new node has started; inactive rows leave it as it was.
                        previousLoadElementIndex = sanitaryNodeID;
                    }
                    
                }
                    // The loop ends without flushing the last node, so its unit loads and DWFlow
                    // are written here to the node last picked from sewerNodeMap.
                    unitLoadMapEnumerator = unitLoadMap.GetEnumerator();

                    while (unitLoadMapEnumerator.MoveNext())
                    {
                        sewerNode.UnitLoadID.Add(unitLoadMapEnumerator.Int32Key);
                        sewerNode.UnitLoadCount.Add(unitLoadMapEnumerator.DoubleValue);
                    }

                    unitLoadMap = new HmIDToDoubleHashtable();
                    // The last node's dry-weather flow is set here; the resets that follow have no
                    // effect beyond this method.
                    sewerNode.DWFlow = currentDWFlow;
                    currentDWFlow = 0.0;

                    nodeHydrographTimes = null;
                    nodeHydrographFlows = null;

            }
            finally
            {
                // Restores the scenario that was active before loading, whether the method returns
                // normally, throws or is cancelled.
                engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID = originalScenarioID;
            }

        }

        /// <summary>
        /// Same row-by-row pattern as LoadDryWeatherData, but over the infiltration and inflow
        /// list: fixed loads and steady hydrograph equivalents are summed into each node's WWFlow,
        /// while extended-period runs store hydrographs and pattern loads on the node. Rows must
        /// come sorted by node ID so that each node is flushed once when its ID changes.
        /// </summary>
        public static void LoadWetWeatherData(IList sewerNodes, IDictionary<int, GVFSewerNode> sewerNodeMap, IDomainElementManager domainElementManager, double timeStep,
                                           double simulationDuration, double simulationEndTime, bool isValidating, INumericalEngineInput engineInput, IEngineDataLoader engineDataReader)
        {
            if (simulationEndTime <= 0) //StartTime return;
            {
                return;
            }

            if (timeStep <= 0) //TimeIncrement return
            {
                return;
            }

            if (sewerNodes.Count == 0)
            {
                return;
            }

            IScenario scenario = engineInput.DomainDataSet.ScenarioManager.Element(engineInput.ActiveScenario) as IScenario;
            // The alternative is looked up by its type name string, and its ID selects which
            // inflow records are read.
            int inflowInfiltrationAlternativeID = scenario.AlternativeID("InfiltrationAndInflow");
            int originalScenarioID = engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID;

            try
            {
                // Makes the engine's scenario active while reading; the finally block puts the
                // original back.
                engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID = scenario.Id;

                IField nodeTopologyActiveField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                IHmIDToObjectDictionary nodeIsActiveMap = nodeTopologyActiveField.GetValues() as IHmIDToObjectDictionary;

                // The list is opened unsorted and reloaded below with an element ID sort.
                ICrossElementFieldListManager inflowList = domainElementManager.CrossElementFieldListManager("InflowList",
                    "InfiltrationAndInflow", inflowInfiltrationAlternativeID, new SortContextCollection(), new FilterContextCollection());

                IField elementIDField = inflowList.Field(SWRFieldName.ElementID);

                //Sorting by ID
                SortContextCollection sortingInflowMap = new SortContextCollection();
                sortingInflowMap.Add(elementIDField, SortOrder.Ascending);
                // The ID sort keeps all rows of a node together, which the ID-change flush depends
                // on.
                inflowList.Reload(sortingInflowMap, new FilterContextCollection());

                IField hydrographIdField = inflowList.Field("HydrographLoadType_HydrographIndex");
                IField inflowTypeField = inflowList.Field("InflowType");
                IUnitizedField fixedLoadField = inflowList.Field("FixedLoadType_FixedLoad") as IUnitizedField;
                IUnitizedField patternBaseFlowField = inflowList.Field("InflowPatternType_BaseInflow") as IUnitizedField;
                IField inflowPatternField = inflowList.Field("InflowPatternType_InflowPattern");
                IField inflowHydrographListField = inflowList.Field("InflowHydrographList");
         
                // Both flow fields are read in cubic feet per second, so every value added to
                // WWFlow shares that unit.
                patternBaseFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
                fixedLoadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
                
                //Check if valid engine name is passed for the engine
                if (_CalcOptionsEngineName == string.Empty)
                {
                    // Same default as in LoadDryWeatherData, used when no engine name has been
                    // set.
                    _CalcOptionsEngineName = "IxsalioProductEngine";
                }
                // 0 is treated below as a standard analysis and 1 as extended period.
                int analysisType = (int)engineInput.GetCalculationOptionsValue(_CalcOptionsEngineName, "TimeAnalysisType");
                
                int i = 0;
                // The first node is the flush target if no active row is found, in which case it
                // gets a WWFlow of zero.
                GVFSewerNode sewerNode = (GVFSewerNode)sewerNodes[i];

                //Update the Progress Information

                EngineLoadStepStartedEventArgs eblEventArgs = new EngineLoadStepStartedEventArgs();

                eblEventArgs.Description = TextManager.Current[SWRTextNameList.SWRLoadingData,
                        new string[2]{TextManager.Current["InflowList"],
                                          TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName (domainElementManager.DomainElementType().Id) + "_Plural"]}];
                ((SewerEngineDataLoader)engineDataReader).UpdateLoadStatus(eblEventArgs);

                //Initializing the variables
                double currentWWFlow = 0;
                bool hasTimeZero = false;
                bool hasTimeDuration = false;
                double analysisEndHydrographTime = double.NaN;
                double[] nodeHydrographTimes = null;
                double[] nodeHydrographFlows = null;

                int loadElementIndex = 0;
                int previousLoadElementIndex = 0;
                int inflowNodeID;

                //Loop through all the inflow loads
                for (; elementIDField.GetValue(loadElementIndex) != DBNull.Value; loadElementIndex++)
                {
                    ((ISewerEngineDataLoader)engineDataReader).Progress = MathLibrary.ComputePercentage(loadElementIndex, sewerNodes.Count);
                    // Lets the loader handle a pending step before the cancel check on each row.
                    engineDataReader.CheckEngineLoadingStep();

                    // Cancelling throws, and the finally block still restores the scenario.
                    if (engineDataReader.CancelledByUser)
                    {
                        throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                    }

                    // A DBNull ID ends the loop, so this cast runs only for real rows.
                    inflowNodeID = (int)elementIDField.GetValue(loadElementIndex);

                    //Check if the inflow node is an active node, if not skip it.
                    if (nodeIsActiveMap.Contains(inflowNodeID) && (bool)nodeIsActiveMap[inflowNodeID])
                    {
                        // When the ID changes after an active node, the earlier node's wet-weather
                        // total is written before this row is handled.
                        if(previousLoadElementIndex > 0 && loadElementIndex > 0 && inflowNodeID != previousLoadElementIndex)
                        {
                            //Assign node flow variables to previous node
                            sewerNode = sewerNodeMap[previousLoadElementIndex];

                        
                            // Only WWFlow is flushed here; hydrograph and pattern data were
                            // already written to the node row by row.
                            sewerNode.WWFlow = currentWWFlow;
                            currentWWFlow = 0.0;
                             nodeHydrographTimes = null;
                             nodeHydrographFlows = null;
                             hasTimeZero = false;
                             hasTimeDuration = false;
                             analysisEndHydrographTime = double.NaN;

                             if (analysisType == 1)
                             {
                                 // A blank extended-period hydrograph over simulationDuration is
                                 // prepared for the next node.
                                 HydrographLibrary.NewHydrograph(timeStep, simulationDuration, out nodeHydrographTimes, out nodeHydrographFlows);
                             }
                        }
                        else if (loadElementIndex == 0 || previousLoadElementIndex == 0)
                            // Initialize the first or last node.
                        {
                            // First active row: the running total starts at zero.
                            currentWWFlow = 0.0;

                            nodeHydrographTimes = null;
                            nodeHydrographFlows = null;
                            
                            if (analysisType == 1)
                            {
                                HydrographLibrary.NewHydrograph(timeStep, simulationDuration, out nodeHydrographTimes, out nodeHydrographFlows);
                            }
                        }


                        // This row's data goes onto the node for the current ID, looked up in
                        // sewerNodeMap.
                        sewerNode = sewerNodeMap[inflowNodeID];



                       	

                        // 0 is a fixed load, 1 a hydrograph and 2 a pattern, as the case comments
                        // state; any other value adds nothing.
                        int inflowType = (int)inflowTypeField.GetValue(loadElementIndex);

                        switch (inflowType)
                        {
                            case 0: //Fixed
                                {
                                    // A fixed load is added to the steady wet-weather total
                                    // whatever the analysis type.
                                    currentWWFlow += fixedLoadField.GetDoubleValue(loadElementIndex);
                                    break;
                                }
                            case 1: //Hydrograph
                                {
                                    ICollectionFieldListManager subHydrographCFLM =
                                        (ICollectionFieldListManager)inflowHydrographListField.GetValue(loadElementIndex);

                                    if (analysisType == 1) //ExtendedPeriodAnalysis
                                    {
                                        bool isWWFHydrograph = true;
                                        // Passing true makes GetTimes and GetFlows read the inflow
                                        // hydrograph fields instead of the sanitary ones.
                                        AddInputHydrograph(sewerNode, subHydrographCFLM, isWWFHydrograph);
                                        nodeHydrographTimes = null;
                                        nodeHydrographFlows = null;
                                    }
                                    else //StandardAnalysis
                                    {
                                        // For non-extended-period runs the returned array's first
                                        // element is the hydrograph's steady equivalent from
                                        // GetPeak.
                                        object[] otherUselessData = ReadAndSumHydrograph(inflowNodeID, true,
                                            "InflowHydrograph", "InflowHydrograph_Times", subHydrographCFLM,
                                            simulationDuration, simulationEndTime, timeStep, isValidating, analysisType,
                                            nodeHydrographTimes, nodeHydrographFlows, out hasTimeZero, out hasTimeDuration, out analysisEndHydrographTime, engineInput, engineDataReader);

                                        // Adds the steady equivalent to this node's wet-weather
                                        // total.
                                        currentWWFlow += (double)otherUselessData[0];
                                    }
                                    break;
                                }
                            case 2: //Pattern-Based
                                {
                                    // Base inflow in cubic feet per second, as set on the field
                                    // before the loop.
                                    double baseFlow = patternBaseFlowField.GetDoubleValue(loadElementIndex);

                                    if (analysisType == 0) //StandardAnalysis
                                    {
                                        // In a standard analysis only the base flow counts, added
                                        // to WWFlow.
                                        currentWWFlow += baseFlow;
                                    }
                                    else // Extended Period Analysis
                                    {
                                        // In an extended-period run a missing pattern becomes 0
                                        // and is stored next to its base flow on the node.
                                        object patternID = inflowPatternField.GetValue(loadElementIndex);

                                        if (patternID == null || patternID == DBNull.Value)
                                        {
                                            patternID = 0;
                                        }

                                        // Unlike the dry-weather loader, there is no negative or
                                        // zero check here; every pattern row adds one ID and one
                                        // base flow.
                                        sewerNode.PatternLoadPatternID.Add((int)patternID);
                                        sewerNode.PatternLoadBaseFlow.Add(baseFlow);
                                    }
                                    break;
                                }
                        }

                        //Set Working id for for assigning to correct inflow node
                        previousLoadElementIndex = inflowNodeID;
                    }
                }

                //Assign the last node's flow
                sewerNode.WWFlow = currentWWFlow;
                // Flushes the last node's total, since the loop only flushes when an ID changes.
                currentWWFlow = 0.0;
                nodeHydrographTimes = null;
                nodeHydrographFlows = null;
            }

            finally
            {
                // Restores the originally active scenario on every exit path.
                engineInput.DomainDataSet.ScenarioManager.ActiveScenarioID = originalScenarioID;
            }

       }

        /// <summary>
        /// For each sewer node with catchment results in the active scenario, lays the summed
        /// catchment hydrograph onto a fixed grid from zero to simulationDuration in steps of
        /// timeStep and stores or adds the flows in EPSInflow. The stored array is the flow column
        /// only, so the grid times are implied by its position in the array.
        /// </summary>
        public static void LoadCatchmentRunoff(double timeStep, double simulationDuration, IList sewerNodes, INumericalEngineInput engineInput, HydrologyHydraulicsRunner hhRunner)
        {

            for (int i = 0; i < sewerNodes.Count; i++)
            {
                GVFSewerNode sewerNode = (GVFSewerNode)sewerNodes[i];

                int hmiID = sewerNode.HmiID;

                double[] times = null;
                double[] flows = null;


                // Nodes without catchment hydrograph results are skipped and their EPSInflow stays
                // as it was.
                if (hhRunner.CatchmentCalculator.CatchmentOutputReader.HasHydrographResults(hmiID, engineInput.ActiveScenario) == true)
                {                   
                    //Times: row[0], flows: row[1]
                    
                    object[] summedHydrograph = hhRunner.CatchmentCalculator.CatchmentOutputReader.GetSummedHydrograph(hmiID, engineInput.ActiveScenario, true);

                    // The summed hydrograph comes back as two parallel arrays: times at index 0
                    // and flows at index 1.
                    times = (double[])summedHydrograph[0];
                    flows = (double[])summedHydrograph[1];

                    // An empty result adds nothing, so the node is skipped.
                    if (times.Length == 0 && flows.Length == 0)
                    {
                        continue;
                    }

                    double[] times2 = null;
                    double[] flows2 = null;

                    // Builds the node's target grid over simulationDuration with the given
                    // timeStep.
                    HydrographLibrary.NewHydrograph(timeStep, simulationDuration, out times2, out flows2); //Output Time and Flow

                    if (sewerNode.EPSInflow == null)
                    {
                        // This assignment is replaced at the end of the branch by the trimmed grid
                        // flows.
                        sewerNode.EPSInflow = flows;

                        // The empty grid and the catchment hydrograph are passed to
                        // AddTwoHydrographs, whose output replaces times2 and flows2.
                        HydrographLibrary.AddTwoHydrographs(times2, flows2, times, flows, out times2, out flows2);

                        DoubleCollection addTimeDC = new DoubleCollection(times2);
                        DoubleCollection addFlowDC = new DoubleCollection(flows2);

                        // Keeps only points that sit on the timeStep grid within the duration, so
                        // EPSInflow holds one value per grid step.
                        ValidateTimesAndFlows(addTimeDC, addFlowDC, timeStep, simulationDuration, out times2, out flows2);
                        sewerNode.EPSInflow = flows2;
                    }
                    else
                    {
                        // The catchment hydrograph is paired with the existing EPSInflow on the
                        // grid times, which requires EPSInflow to already have one flow per grid
                        // time.
                        HydrographLibrary.AddTwoHydrographs(times, flows, times2, sewerNode.EPSInflow, out times2, out flows2);

                        DoubleCollection addTimeDC = new DoubleCollection(times2);
                        DoubleCollection addFlowDC = new DoubleCollection(flows2);

                        ValidateTimesAndFlows(addTimeDC, addFlowDC, timeStep, simulationDuration, out times2, out flows2);
                        sewerNode.EPSInflow = flows2;
                    }


                }

                

            }
        }

        /// <summary>
        /// Same catchment runoff step as LoadCatchmentRunoff but for boundary nodes, whose
        /// LocalInflow is an ArrayList of boxed doubles instead of a double array.
        /// </summary>
        public static void LoadCatchmentRunoffAtBoundary(double timeStep, double simulationDuration, IList boundaryNodes, INumericalEngineInput engineInput, HydrologyHydraulicsRunner hhRunner)
        {
            // Without a hydrology runner there are no catchment results, so boundaries are left
            // unchanged.
            if (hhRunner == null)
            {
                return;
            }

            for (int i = 0; i < boundaryNodes.Count; i++)
            {
                GVFBoundary boundaryNode = (GVFBoundary)boundaryNodes[i];
                int hmiID = boundaryNode.HmiID;

                double[] times = null;
                double[] flows = null;

                // Boundaries without catchment results keep their LocalInflow.
                if (hhRunner.CatchmentCalculator.CatchmentOutputReader.HasHydrographResults(hmiID, engineInput.ActiveScenario) == true)
                {
                    //Times: row[0], flows: row[1]
                    object[] summedHydrograph = hhRunner.CatchmentCalculator.CatchmentOutputReader.GetSummedHydrograph(hmiID, engineInput.ActiveScenario, true);

                    times = (double[])summedHydrograph[0];
                    flows = (double[])summedHydrograph[1];

                    double[] times2 = null;
                    double[] flows2 = null;

                    HydrographLibrary.NewHydrograph(timeStep, simulationDuration, out times2, out flows2); //Output Time and Flow

                    // First hydrograph for this boundary: it is laid onto a new grid and stored.
                    if (boundaryNode.LocalInflow == null)
                    {
                        // Replaced at the end of this branch by the trimmed grid flows.
                        boundaryNode.LocalInflow = new ArrayList(flows);

                        HydrographLibrary.AddTwoHydrographs(times2, flows2, times, flows, out times2, out flows2);

                        DoubleCollection addTimeDC = new DoubleCollection(times2);
                        DoubleCollection addFlowDC = new DoubleCollection(flows2);

                        // Trims the combined points back to the timeStep grid within the duration.
                        ValidateTimesAndFlows(addTimeDC, addFlowDC, timeStep, simulationDuration, out times2, out flows2);
                        boundaryNode.LocalInflow = new ArrayList(flows2);
                    }
                    else
                    {

                        // The ArrayList is copied into a double array, unboxing each entry,
                        // because AddTwoHydrographs takes double arrays.
                        double[] arrayList = new double[boundaryNode.LocalInflow.Count];

                        for (int j = 0; j < boundaryNode.LocalInflow.Count; j++)
                        {
                            arrayList[j] = (double)boundaryNode.LocalInflow[j];
                        }

                        // The existing LocalInflow flows are paired with the grid times, so
                        // LocalInflow must have one entry per grid time.
                        HydrographLibrary.AddTwoHydrographs(times, flows, times2, arrayList, out times2, out flows2);

                        DoubleCollection addTimeDC = new DoubleCollection(times2);
                        DoubleCollection addFlowDC = new DoubleCollection(flows2);

                        ValidateTimesAndFlows(addTimeDC, addFlowDC, timeStep, simulationDuration, out times2, out flows2);
                        // The trimmed result is wrapped in a new ArrayList, replacing the earlier
                        // list.
                        boundaryNode.LocalInflow = new ArrayList(flows2);
                    }


                }



            }

        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Turns one hydrograph collection into a list of points (X time in hours, Y flow in cubic
        /// feet per second) and appends it to the node's InputHydrographList, creating the list on
        /// first use; each call adds one more hydrograph.
        /// </summary>
        private static void AddInputHydrograph(GVFSewerNode node, ICollectionFieldListManager hydrographList, bool isWWF)
        {
            // isWWF picks the inflow field names when true and the sanitary field names when
            // false.
            double[] times = GetTimes(hydrographList, isWWF);
            double[] flows = GetFlows(hydrographList, isWWF);

            Point hydPoint = new Point();
            ArrayList hydrograph = new ArrayList();

            // times and flows are read from the same collection with the same row count, so their
            // indices match.
            for (int i = 0; i < times.Length; i++)
            {
                hydPoint.X = times[i];
                hydPoint.Y = flows[i];
                hydrograph.Add(hydPoint);
            }

            // The list is created on first use; later calls append to it, so all hydrographs of a
            // node collect here.
            if (node.InputHydrographList == null)
            {
                node.InputHydrographList = new ArrayList();
            }
            node.InputHydrographList.Add(hydrograph);

            hydrograph = null;
        }

        /// <summary>
        /// Reads the time column of a hydrograph collection in hours; isInflow picks the inflow
        /// field when true and the sanitary field when false.
        /// </summary>
        private static double[] GetTimes(ICollectionFieldListManager cflm, bool isInflow)
        {
            double[] times = new double[cflm.Count];

            IUnitizedField timesField = null;

            if (isInflow == true)
            {
                timesField = cflm.Field("InflowHydrographList_HydrographTime") as IUnitizedField;
            }
            else
            {
                timesField = cflm.Field("SanitaryInflowHydrographCurve_SanitaryHydTime") as IUnitizedField;
            }

            // Setting the working unit makes GetDoubleValue return hours whatever unit the data is
            // stored in.
            timesField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;


            // One value per collection row; an empty collection gives an empty array.
            for (int i = 0; i < cflm.Count; i++)
            {
                times[i] = timesField.GetDoubleValue(i);
            }

            return times;

        }

        /// <summary>
        /// Reads the flow column in cubic feet per second, with the same inflow or sanitary choice
        /// as GetTimes, so both arrays line up row by row.
        /// </summary>
        private static double[] GetFlows(ICollectionFieldListManager cflm, bool isInflow)
        {
            double[] flows = new double[cflm.Count];

            IUnitizedField flowsField = null;

            if (isInflow == true)
            {
                flowsField = cflm.Field("InflowHydrographList_HydrographFlow") as IUnitizedField;
            }
            else
            {
                flowsField = cflm.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow") as IUnitizedField;
            }
            // Flows are returned in cubic feet per second, the same unit used for base flows and
            // fixed loads.
            flowsField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;


            for (int i = 0; i < cflm.Count; i++)
            {
                flows[i] = flowsField.GetDoubleValue(i);
            }

            return flows;
        }

        /// <summary>
        /// Reads a hydrograph collection and either reduces it to a steady flow (analysisType 0) or
        /// validates it and lays it onto the node's grid. The return shape depends on the path: a
        /// one-element array holding the peak for a standard analysis, otherwise a two-element
        /// array of grid times and flows. The out flags tell whether the hydrograph starts at zero
        /// and ends at the duration.
        /// </summary>
        private static object[] ReadAndSumHydrograph(int id, bool isInflow, string collectionName, string fieldName,
            ICollectionFieldListManager cflm, double simulationDuration, double simulationEndTime, double timeStep, bool isValidating, int analysisType, double[] nodeHydrographTimes, double[] nodeHydrographFlows,
            out bool hasTimeZero, out bool hasTimeDuration, out double highEndTime, INumericalEngineInput engineInput, IEngineDataLoader engineDataReader)
        {
            hasTimeZero = false;
            hasTimeDuration = false;
            // Defaults: no zero start, no full-duration end, and the end time set to the
            // simulation end until the hydrograph's last time says otherwise.
            highEndTime = simulationEndTime;

            // Times come in hours and flows in cubic feet per second, row for row.
            double[] hydrographTimes = GetTimes(cflm, isInflow);
            double[] hydrographFlows = GetFlows(cflm, isInflow);

            if (analysisType == 0) //StandardAnalysis
            {
                // Only this element is read by the Load*WeatherData callers; GetPeak may reorder
                // the two local arrays, but they are not used again.
                return new object[] { GetPeak(hydrographTimes, hydrographFlows, engineInput) };
            }

            // Notifications require at least two rows and ascending times; both are reported at
            // error level and reading continues.
            engineDataReader.StandardValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, id,
                TextManager.Current[collectionName], 2, hydrographTimes, isValidating);
            engineDataReader.StandardValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, id,
                TextManager.Current[fieldName], TextManager.Current[collectionName], hydrographTimes, isValidating);
            
            if (hydrographTimes.Length != 0 && hydrographFlows.Length != 0)
            {
                // A first time within 1e-9 of zero counts as starting at time zero.
                if (MathLibrary.EqualsWithinAbsoluteTolerance(hydrographTimes[0], 0, 0.000000001))
                {
                    hasTimeZero = true;
                }

                // A last time within 1e-9 of simulationDuration counts as covering the whole run;
                // otherwise that last time becomes highEndTime.
                if (MathLibrary.EqualsWithinAbsoluteTolerance(hydrographTimes[hydrographTimes.Length - 1], simulationDuration, 0.000000001))
                {
                    hasTimeDuration = true;
                }
                else
                {
                    highEndTime = hydrographTimes[hydrographTimes.Length - 1];
                }
            }
            

            // The node's grid and this hydrograph are passed to AddTwoHydrographs, and the output
            // replaces the local copies of the node arrays; the caller's variables are not
            // reassigned.
            HydrographLibrary.AddTwoHydrographs(nodeHydrographTimes, nodeHydrographFlows, hydrographTimes, hydrographFlows, out nodeHydrographTimes, out nodeHydrographFlows);
            // The number of grid rows expected for the duration at this time step, used to decide
            // whether trimming is needed.
            int expectedRows = MathLibrary.GetRowCount(0, timeStep, simulationDuration, 4);

            // When the result already has the expected row count it is returned as is; otherwise
            // off-grid points are removed first.
            if (expectedRows != nodeHydrographTimes.Length)
            {
                DoubleCollection times = new DoubleCollection(nodeHydrographTimes);
                DoubleCollection flows = new DoubleCollection(nodeHydrographFlows);

                ValidateTimesAndFlows(times, flows, timeStep, simulationDuration, out nodeHydrographTimes, out nodeHydrographFlows);
            }

            // Callers that need the grid must read times at index 0 and flows at index 1.
            return new object[] { nodeHydrographTimes, nodeHydrographFlows };
        }

        /// <summary>
        /// Keeps only points whose time falls on the timeStep grid from zero up to
        /// simulationDuration, removing the same indices from both collections so times and flows
        /// stay paired. Expected times count only the points kept so far.
        /// </summary>
        private static void ValidateTimesAndFlows(DoubleCollection times, DoubleCollection flows, double timeStep, double simulationDuration, out double[] nodeHydrographTimes, out double[] nodeHydrographFlows)
        {
            // Collects positions to delete; nothing is removed during the scan so indices stay
            // stable.
            HmIDCollection indexToRemove = new HmIDCollection(times.Count);

            for (int i = 0; i < times.Count; i++)
            {
                // The expected time is based on how many points have been kept so far. Example
                // with timeStep 0.5 and times 0, 0.5, 0.75, 1.0: index 2 expects 1.0 and is
                // dropped, then index 3 expects (3 - 1) * 0.5 = 1.0 and is kept, leaving 0, 0.5,
                // 1.0.
                double time = (i - indexToRemove.Count) * timeStep;

                // Points past the duration are marked for removal.
                if (time > simulationDuration)
                {
                    indexToRemove.Add(i);
                }
				
                // Comparing at four decimals lets small floating-point drift in stored times still
                // match the grid.
                if (Math.Round (time, 4) != Math.Round (times [i], 4))
                {
                    indexToRemove.Add(i);
                }
            }

            // Sorted so the removal loop can go from the highest index down.
            indexToRemove.Sort();

            // Removing from the end first keeps lower indices pointing at the same items in both
            // collections.
            for (int i = indexToRemove.Count - 1; i > -1; i--)
            {
				
                // Indices outside the current collection size are skipped.
                if (indexToRemove[i] > -1 && indexToRemove[i] < times.Count)
                {
                    times.RemoveAt(indexToRemove[i]);
                    flows.RemoveAt(indexToRemove[i]);
                }
            }

            // The trimmed collections become the output arrays, in their original order.
            nodeHydrographTimes = times.ToArray();
            nodeHydrographFlows = flows.ToArray();
        }

        /// <summary>
        /// For an extended-period run, fills in the leading and trailing part of a grid hydrograph
        /// that the input did not cover, then stores it as the node's EPSInflow or adds it to the
        /// existing values element by element. The flows array is changed in place. Other analysis
        /// types change nothing and return the flag that was passed in.
        /// </summary>
        private static bool LoadSanitaryHydrograph(GVFSewerNode node, double simulationEndTime, int analysisType, double[] nodeHydrographTimes, double[] nodeHydrographFlows, bool hasTimeZero, bool hasTimeDuration, double highEndTime)
        {
            if (analysisType == 1) //EPS
            {
                // Filling is needed only when the hydrograph does not start at zero or does not
                // reach the duration.
                if (!hasTimeZero || !hasTimeDuration)
                {
                    int indexForTimeZero = -1;
                    double flowForTimeZero = double.NaN;

                    double flowForHighTime = double.NaN;
                    int indexForHighTime = -1;

                    // The scan starts at index 1, so the first grid point is never taken as the
                    // start value.
                    for (int i = 1; i < nodeHydrographFlows.Length; i++)
                    {
                        if (!hasTimeZero)
                        {
                            // The first positive flow found becomes the value copied back over all
                            // earlier points.
                            if (nodeHydrographFlows[i] > 0)
                            {
                                indexForTimeZero = i;
                                flowForTimeZero = nodeHydrographFlows[i];

                                hasTimeZero = true;
                            }
                        }

                        if (!hasTimeDuration)
                        {
                            // The first grid time past the hydrograph's last time marks where the
                            // trailing fill begins.
                            if (nodeHydrographTimes[i] > highEndTime)
                            {
                                // When the input ended before the simulation end, the flow just
                                // before that point is held; working back from the last point,
                                // every point after highEndTime is set to it.
                                if (highEndTime < simulationEndTime)
                                {
                                    // Example: times 0, 1, 2, 3, 4, flows 0, 0, 2, 3, 0 and
                                    // highEndTime 2.5 with an end of 4: the start value is 2 at
                                    // index 2, the held end value is flows[2] = 2, and all five
                                    // flows become 2.
                                    flowForHighTime = nodeHydrographFlows[i - 1];

                                    for (int j = nodeHydrographFlows.Length - 1; j > -1; j--)
                                    {
                                        if (nodeHydrographTimes[j] > highEndTime)
                                        {
                                            nodeHydrographFlows[j] = flowForHighTime;
                                            indexForHighTime = j;
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    // Otherwise the last positive flow is held for every point
                                    // after it.
                                    for (int j = (nodeHydrographFlows.Length - 1); j > -1; j--)
                                    {
                                        if (nodeHydrographFlows[j] > 0)
                                        {
                                            flowForHighTime = nodeHydrographFlows[j];
                                            indexForHighTime = j + 1;
                                            break;
                                        }
                                    }
                                }

                                // Leaves the scan after the first point past highEndTime, so a
                                // start value is only found if a positive flow appeared at or
                                // before that point.
                                break; //high time loop
                            }
                        }
                    }

                    //Replace Non-Loaded Hydrograph Time Values
                    if (!double.IsNaN(flowForTimeZero) && indexForTimeZero > 0)
                    {
                        // Points before the first positive flow take that flow's value.
                        for (int i = 0; i < indexForTimeZero; i++)
                        {
                            nodeHydrographFlows[i] = flowForTimeZero;
                        }
                    }

                    // The trailing fill runs only when it begins after the start index, so the two
                    // fills do not overlap.
                    if (!double.IsNaN(flowForHighTime) && indexForHighTime > indexForTimeZero)
                    {
                        for (int i = indexForHighTime; i < nodeHydrographFlows.Length; i++)
                        {
                            nodeHydrographFlows[i] = flowForHighTime;
                        }
                    }

                }

                // The first hydrograph's array is stored by reference, so later additions change
                // that same array.
                if (node.EPSInflow == null)
                {
                    node.EPSInflow = nodeHydrographFlows;
                }
                else
                {
                    // Adds element by element over EPSInflow's length, so the new flows must have
                    // at least that many entries.
                    for (int i = 0; i < node.EPSInflow.Length; i++)
                    {
                        node.EPSInflow[i] = node.EPSInflow[i] + nodeHydrographFlows[i];
                    }
                }
                
            }

            // Returns whether a start value was present or found in the scan.
            return hasTimeZero;
        }

        /// <summary>
        /// Same fill-and-store steps as LoadSanitaryHydrograph, applied to inflow hydrographs:
        /// leading and trailing uncovered grid points are filled, then the flows are stored as
        /// EPSInflow or added to it element by element.
        /// </summary>
        private static bool LoadInflowHydrograph(GVFSewerNode node, double simulationEndTime, int analysisType, double[] nodeHydrographTimes, double[] nodeHydrographFlows, bool hasTimeZero, bool hasTimeDuration, double highEndTime)
        {
            if (analysisType == 1) //EPS
            {
                // Filling runs only when the hydrograph misses the zero start or the full-duration
                // end.
                if (!hasTimeZero || !hasTimeDuration)
                {
                    int indexForTimeZero = -1;
                    double flowForTimeZero = double.NaN;

                    int indexForHighTime = -1;
                    double flowForHighTime = double.NaN;


                    // Starting at index 1 means the first grid point is never used as the start
                    // value.
                    for (int i = 1; i < nodeHydrographFlows.Length; i++)
                    {
                        if (!hasTimeZero)
                        {
                            if (nodeHydrographFlows[i] > 0)
                            {
                                indexForTimeZero = i;
                                flowForTimeZero = nodeHydrographFlows[i];

                                hasTimeZero = true;
                            }
                        }

                        if (!hasTimeDuration)
                        {
                            if (nodeHydrographTimes[i] > highEndTime)
                            {
                                // If the input stopped before the simulation end, the flow just
                                // before highEndTime is held for all later points.
                                if (highEndTime < simulationEndTime)
                                {
                                    flowForHighTime = nodeHydrographFlows[i - 1];

                                    for (int j = nodeHydrographFlows.Length - 1; j > -1; j--)
                                    {
                                        if (nodeHydrographTimes[j] > highEndTime)
                                        {
                                            nodeHydrographFlows[j] = flowForHighTime;
                                            indexForHighTime = j;
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    // Otherwise the last positive flow is held from the point
                                    // after it onward.
                                    for (int j = (nodeHydrographFlows.Length - 1); j > -1; j--)
                                    {
                                        if (nodeHydrographFlows[j] > 0)
                                        {
                                            flowForHighTime = nodeHydrographFlows[j];
                                            indexForHighTime = j + 1;
                                            break;
                                        }
                                    }

                                }

                                // Ends the scan once the trailing case has been handled.
                                break; //high time loop
                            }
                        }
                    }

                    //Replace Non-Loaded Hydrograph Time Values
                    if (!double.IsNaN(flowForTimeZero) && indexForTimeZero > 0)
                    {
                        for (int i = 0; i < indexForTimeZero; i++)
                        {
                            nodeHydrographFlows[i] = flowForTimeZero;
                        }
                    }

                    // The trailing fill applies only after the start index.
                    if (!double.IsNaN(flowForHighTime) && indexForHighTime > indexForTimeZero)
                    {
                        for (int i = indexForHighTime; i < nodeHydrographFlows.Length; i++)
                        {
                            nodeHydrographFlows[i] = flowForHighTime;
                        }
                    }

                }

                // Stored by reference on first use; later hydrographs are added into this array.
                if (node.EPSInflow == null)
                {
                    node.EPSInflow = nodeHydrographFlows;
                }
                else
                {
                    // Requires the new flows to have at least as many entries as EPSInflow.
                    for (int i = 0; i < node.EPSInflow.Length; i++)
                    {
                        node.EPSInflow[i] = node.EPSInflow[i] + nodeHydrographFlows[i];
                    }
                }

            }

            return hasTimeZero;
        }


        #endregion

        /// <summary>
        /// Shared by every method that reads calculation options; it starts empty, and
        /// GetStartingTimeAndIncrement and GetPeak use it as is without putting in a default.
        /// </summary>
        private static String _CalcOptionsEngineName = String.Empty;

        }

    #endregion

}
