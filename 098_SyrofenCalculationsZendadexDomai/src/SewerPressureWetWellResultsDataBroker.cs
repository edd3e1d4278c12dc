/*
 * Serves wet well results for sewer pressure systems on top of a conventional tank broker.
 * GetValue checks that the element's pressure reader holds the node and translates the time step.
 * It then reads alarm flags from the reader, sums link flows leaving the wet well, or forwards
 * tank fields to the base under their tank field names. GetValuesOverTime maps per-step series
 * from the pressure reader onto the connection's overall time steps. GetValuesOverHydrologicTime
 * and GetStatisticValues switch the connection's time-step flags for total outflow and set them
 * back afterwards. Wet well physical fields are resolved once in the constructor and read by the
 * elevation and level calculations.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Works both as a tank broker and through IHydrologicResultsDataBroker, whose record type name
    /// is fixed to the wet well record.
    /// </summary>
    public class SewerPressureWetWellResultsDataBroker
         : WaterConventionalTankRecordDataBroker, IHydrologicResultsDataBroker
    {
        #region Private Members

        /// <summary>
        /// Base elevation of the wet well, read in GetValuesOverTime to turn hydraulic grade into
        /// level and in GetTankSizeData to lift relative levels to elevations.
        /// </summary>
        private IUnitizedField m_BaseElevationField;
        /// <summary>
        /// Minimum and maximum elevations, read only when the operating range type is elevations.
        /// </summary>
        private IUnitizedField m_MinElevationField;
        private IUnitizedField m_MaxElevationField;
        /// <summary>
        /// Minimum and maximum levels relative to the base elevation, used when the operating range
        /// type is not elevations.
        /// </summary>
        private IUnitizedField m_MinLevelField;
        private IUnitizedField m_MaxLevelField;
        /// <summary>
        /// Kept as a plain IField because its value is read as an Int32 enum value, not as a
        /// unitized Double.
        /// </summary>
        private IField m_OperatingRangeTypeField;

        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// All six fields come from the wet well element manager in the Physical group and are
        /// resolved once here; the unitized casts assume those fields are unitized.
        /// </summary>
        public SewerPressureWetWellResultsDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "WetWellResults")
        {

            //base element id refers to WET WELL
            m_BaseElevationField = (IUnitizedField)(base.ResultDataConnection.DomainDataSet)
                                 .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                                 .DomainElementField("Physical_TankBaseElevation",
                                                     "Physical");

            m_MinElevationField = (IUnitizedField)(base.ResultDataConnection.DomainDataSet)
                                .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                                .DomainElementField("Physical_TankMinimumElevation",
                                                    "Physical");

            m_MaxElevationField = (IUnitizedField)(base.ResultDataConnection.DomainDataSet)
                                .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                                .DomainElementField("Physical_TankMaximumElevation",
                                                    "Physical");

            m_MinLevelField = (IUnitizedField)(base.ResultDataConnection.DomainDataSet)
                                .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                                .DomainElementField("Physical_TankMinimumLevel",
                                                    "Physical");

            m_MaxLevelField = (IUnitizedField)(base.ResultDataConnection.DomainDataSet)
                            .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                            .DomainElementField("Physical_TankMaximumLevel",
                                                "Physical");

            m_OperatingRangeTypeField = (base.ResultDataConnection.DomainDataSet)
                          .DomainElementManager((Int32)DomainElementType.WetWellElementManager)
                          .DomainElementField("OperatingRangeType",
                                              "Physical");
        }

        #endregion //Constructor

        #region Private Members
        /// <summary>
        /// The timestep argument is an already translated index; it is converted to seconds because
        /// the reader looks flags up by time, not by index. Either alarm bit is enough: a flag set
        /// holding only the low-level alarm returns true.
        /// </summary>
        private Boolean IsAlarmTriggered(PressureResultsReader reader, Int32 elementID, Int32 scenarioID, Int32 timestep)
        {
            // Translate to Calc Flag(8) - LOW
            // Translate to Calc Flag(16) – HIGH
            Int32 timeInSeconds = TimeStepInSecondsForIndex(scenarioID, elementID, timestep);
            CalculationFlags resultFlags = reader.GetCalculationFlagForNode(elementID.ToString(CultureInfo.InvariantCulture), timeInSeconds);
            return ((resultFlags & CalculationFlags.TankHighLevelAlarm) == CalculationFlags.TankHighLevelAlarm) ||
                            ((resultFlags & CalculationFlags.TankLowLevelAlarm) == CalculationFlags.TankLowLevelAlarm);
        }
        #endregion

        #region Overriden methods

        public override Object GetValue(Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
        {
            PressureResultsReader reader = ((IPressureResultDataConnection)ResultDataConnection)
                           .OutputReader(scenarioID, elementID);


            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {
                // The caller's step is translated into the step index used for this element, with
                // false as the last argument for every field.
                Int32 tianoTimeStep = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep, false);

                // A negative index returns NaN before the switch, so every field, the alarm flag
                // included, gets NaN for such a step.
                if (tianoTimeStep < 0)
                {
                    return Double.NaN;
                }
                switch (fieldTypeName)
                {
                    // Only this case passes the translated step on; the tank cases below forward
                    // the caller's untranslated step to the base.
                    case "WetWellResults_IsAlarmTriggered":
                        {
                            if (tianoTimeStep < 0)
                            {
                                return false;
                            }
                            return IsAlarmTriggered(reader, elementID, scenarioID, tianoTimeStep);
                        }
                    // The wet well field names are mapped to their conventional tank names so that
                    // the base broker does the reading.
                    case "WetWellResults_CalculatedPercentFull":
                        {
                            return base.GetValue(elementID, scenarioID, "IdahoConventionalTankResults_CalculatedPercentFull", timeStep);
                        }

                    case "WetWellResults_CalculatedLevel":
                        {
                            return base.GetValue(elementID, scenarioID, "IdahoConventionalTankResults_CalculatedTankLevel", timeStep);
                        }

                    case "WetWellResults_CalculatedVolume":
                        {
                            return base.GetValue(elementID, scenarioID, "IdahoConventionalTankResults_CalculatedStorageVolume", timeStep);
                        }

                    // Outflow needs an open gravity reader that reports a valid boundary for this
                    // element; otherwise the result is NaN.
                    case "WetWellResults_TotalFlowOut":
                        {
                            if (tianoTimeStep < 0)
                            {
                                return Double.NaN;
                            }
                            IGravityOutputReaderWrapper iGravityOutputReader = (IGravityOutputReaderWrapper)
                               ((ZendadexResultDataConnection)ResultDataConnection)
                                .GetOutputReaderFor(scenarioID);

                            GravityOutputReaderBase sewerGravityOutputReader =
                                                            iGravityOutputReader.GetOutputReaderFor(scenarioID);

                            if (sewerGravityOutputReader.IsOpen() && sewerGravityOutputReader.IsBoundaryValid(elementID))
                            {
                                // Link flows are read at the caller's untranslated step.
                                Double sumOfFlow = SumOfFlowsInConnectedDownstreamPipes(elementID, scenarioID, timeStep);
                                return sumOfFlow;
                            }
                            else
                            {
                                return Double.NaN;
                            }
                        }

                }
                // Any field not handled above goes to the base under its own name.
                return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
            }
            else
            {
                return Double.NaN;
            }
        }




        /// <summary>
        /// Counts flow leaving the wet well over its links: positive flow on outgoing links, plus
        /// negative flow on incoming links reversed to positive. Example: outgoing flows 1.2 and
        /// -0.3 and incoming flows -0.5 and 0.8 give 1.2 + 0.5 = 1.7. NaN flows are skipped, and
        /// with no qualifying flow the total is 0.
        /// </summary>
        private Double SumOfFlowsInConnectedDownstreamPipes(Int32 wetWellID, Int32 scenarioID, Int32 timeStep)
        {
            Double totalOutflow = 0;

            IDomainDataSetSearch search = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;

            IDomainElementManager linkManager = ResultDataConnection.DomainDataSet.DomainElementManager((Int32)DomainElementType.BaseLinkElementManager); ;
            // The cast to a time-variant field lets flows be read per scenario and time step.
            IResultTimeVariantField flowField = (IResultTimeVariantField)linkManager.ResultField("BasicFlowResults_Flow",
                                                                                                "BasicFlowResults");
            ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond; // as with all imported results, base flow is in feet 

            // Outgoing and incoming links are queried separately through the data set search.
            HmIDCollection outcomingLinkIDs = search.GetOutcomingLinkIDsFromNode(wetWellID);

            //Looking for outcoming flows
            for (Int32 i = 0; i < outcomingLinkIDs.Count; i++)
            {
                Int32 linkID = outcomingLinkIDs[i];

                //link Types
                if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID) ==
                    (Int32)DomainElementType.BaseLinkElementManager)

                {
                    // Reached only for links whose element type ID matches the base link type; a
                    // positive flow here runs away from the wet well.
                    Double linkFlow = (Double)flowField.GetValue(linkID, scenarioID, timeStep);
                    if (!Double.IsNaN(linkFlow) && linkFlow > 0)
                    {
                        totalOutflow += linkFlow;
                    }
                }
            }


            HmIDCollection incomingLinkIDs = search.GetIncomingLinkIDsToNode(wetWellID);

            //Looking for opposite flows
            for (Int32 i = 0; i < incomingLinkIDs.Count; i++)
            {
                Int32 linkID = incomingLinkIDs[i];

                //link Types
                if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID) ==
                    (Int32)DomainElementType.BaseLinkElementManager)
                {

                    Double linkFlow = (Double)flowField.GetValue(linkID, scenarioID, timeStep);
                    // A negative flow on an incoming link runs back out of the wet well, so its
                    // magnitude is added.
                    if (!Double.IsNaN(linkFlow) && linkFlow < 0)
                    {
                        totalOutflow += (-1 * linkFlow);
                    }
                }
            }

            return totalOutflow;
        }



        /// <summary>
        /// Only total outflow changes the time-step mode; every other field goes straight to the
        /// base with the current flags.
        /// </summary>
        public override Double[] GetStatisticValues(Int32 scenarioID, HmIDCollection domainElementTypeIDs, String fieldTypeName,
                                                    StatisticType[] statTypes, Int32 timeStepIndex, FilterContextCollection filterContexts)
        {
            if (fieldTypeName == "WetWellResults_TotalFlowOut")
            {
                //need to turn OFF pressure downstream pipe results
                Boolean tempUseHTS = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
                Boolean tempUseReportingTS = ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps;

                // The finally block puts both flags back even if the base call throws, so later
                // reads through this connection see the caller's settings.
                try
                {
                    //force sim time steps
                    ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
                    ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = false;

                    // While the flags are set, the base computes statistics over hydrologic steps
                    // with reporting hydraulic steps off.
                    return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);

                }
                finally
                {
                    //restore
                    ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = tempUseHTS;
                    ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = tempUseReportingTS;
                }
            }
            else
            {
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
            }
        }


        /// <summary>
        /// A non-EPS gravity reader gives a one-element array, Boolean for the alarm field and
        /// Double otherwise. The EPS path reads series from the pressure reader and maps them onto
        /// the connection's overall time steps.
        /// </summary>
        public override Array GetValuesOverTime(Int32 elementID, Int32 scenarioID, String fieldTypeName)
        {
            IGravityOutputReaderWrapper iGravityOutputReader = (IGravityOutputReaderWrapper)
                               ((ZendadexResultDataConnection)ResultDataConnection)
                                .GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase sewerGravityOutputReader =
                                            iGravityOutputReader.GetOutputReaderFor(scenarioID);

            if (!(sewerGravityOutputReader is SewerGravityEPSOutputReader))
            {
                //non-pressure systems have one set of results
                if (fieldTypeName == "WetWellResults_IsAlarmTriggered")
                {
                    // true.Equals turns the boxed result into a Boolean without a cast, so a boxed
                    // NaN from GetValue becomes false.
                    return new Boolean[]{true.Equals(
                        GetValue(elementID, scenarioID, fieldTypeName, 0))};
                }
                else
                {
                    // The cast assumes GetValue returns a boxed Double for these fields.
                    return new Double[]{(Double)
                        GetValue(elementID, scenarioID, fieldTypeName, 0)};
                }
            }

            PressureResultsReader reader = ((IPressureResultDataConnection)ResultDataConnection)
                     .OutputReader(scenarioID, elementID);


            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {
                Double[] inputTimes = ((ZendadexResultDataConnection)ResultDataConnection)
                         .UberTimeStepsInSeconds(scenarioID);
                Int32 inputLength = inputTimes.Length;
                Double[] timeStepValues = new
                                            Double[inputLength];


                Double[] allTimeStepValues = null;

                // Assigned and read only in the level case.
                Double baseElev;

                switch (fieldTypeName)
                {
                    // Hydraulic grade and load are accepted here under the pressure node field
                    // names. Unlike the load node broker, demands are returned as the reader gives
                    // them, without negation.
                    case "PressureSystemNodeResults_CalculatedHydraulicGrade":
                        {
                            allTimeStepValues = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                            break;
                        }
                    case "PressureSystemNodeResults_CalculatedLoad":
                        {
                            allTimeStepValues = reader.GetDemandsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                            break;
                        }
                    case "WetWellResults_IsAlarmTriggered":
                        {
                            //cannot display INT(Boolean) as colors in map tool
                            //return double.Nan for map tool displays.
                            return base.NaNDoubleArray(scenarioID);
                        }

                    // Percent full comes from the base series and then goes through the same step
                    // remapping below as the reader series.
                    case "WetWellResults_CalculatedPercentFull":
                        {
                            allTimeStepValues =
                                (Double[])base.GetValuesOverTime(elementID, scenarioID,
                                       "IdahoConventionalTankResults_CalculatedPercentFull");
                            break;
                        }
                    // Level is grade above the base elevation; for example, a grade of 105.0 over
                    // a base elevation of 100.0 gives 5.0.
                    case "WetWellResults_CalculatedLevel":
                        {
                            allTimeStepValues = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                            baseElev = m_BaseElevationField.GetDoubleValue(elementID);

                            for (Int32 i = 0; i < allTimeStepValues.Length; i++)
                            {
                                allTimeStepValues[i] = allTimeStepValues[i] - baseElev;
                            }
                            break;
                        }
                    default:
                        {
                            //return double.Nan for all non-pressure engine calculated result fields
                            return base.NaNDoubleArray(scenarioID);
                        }
                }

                // A null series gives an all-NaN array sized by the base for the scenario.
                if (allTimeStepValues == null)
                {
                    return base.NaNDoubleArray(scenarioID);
                }

                // Each overall step is translated into the element's pressure result file, and -1
                // marks a step with no pressure data, which becomes NaN. Example: translated
                // indices 0, -1, 3 give v0, NaN, v3.
                for (Int32 i = 0; i < inputLength; i++)
                {
                    Int32 Sce1PressureResultFileIndex = ((ZendadexResultDataConnection)ResultDataConnection)
                                    .GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

                    Int32 translatedTimeStepIndex = ((ZendadexResultDataConnection)ResultDataConnection)
                                    .GetTranslatedPressureTimeStepIndex(scenarioID, Sce1PressureResultFileIndex, i);

                    if (translatedTimeStepIndex == -1)
                    {
                        timeStepValues[i] = Double.NaN;
                    }
                    else
                    {
                        timeStepValues[i] = allTimeStepValues[translatedTimeStepIndex];
                    }

                }

                return timeStepValues;
            }
            else
            {
                return base.NaNDoubleArray(scenarioID);
            }
        }

        /// <summary>
        /// Returns total outflow at each hydrologic step. It returns null when the gravity reader
        /// is closed, when the boundary is invalid, or when the field is not total outflow.
        /// </summary>
        public Array GetValuesOverHydrologicTime(Int32 elementID, Int32 scenarioID, String fieldTypeName)
        {
            IGravityOutputReaderWrapper iGravityOutputReader = (IGravityOutputReaderWrapper)
                               ((ZendadexResultDataConnection)ResultDataConnection)
                                .GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase sewerGravityOutputReader =
                                            iGravityOutputReader.GetOutputReaderFor(scenarioID);

            if (sewerGravityOutputReader.IsOpen() && sewerGravityOutputReader.IsBoundaryValid(elementID) &&
                fieldTypeName == "WetWellResults_TotalFlowOut"
                )
            {
                //turn resultsOnly ON for sim time steps.
                Boolean tempUseHTS = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
                Boolean tempUseReportingTS = ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps;
                ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
                ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = false;

                // The flags are set before the steps are counted, so the count and each GetValue
                // call below use hydrologic steps with reporting hydraulic steps off.
                Int32 numHTS = ((ZendadexResultDataConnection)ResultDataConnection).
                                TimeStepsInSeconds(scenarioID).Length;

                Double[] hydrologicTimeStepFlows = new Double[numHTS];

                // GetValue still needs the translated index to be non-negative, and then reads
                // link flows at this index.
                for (Int32 timeIndex = 0; timeIndex < numHTS; timeIndex++)
                {
                    Double totalFlow = (Double)GetValue(elementID, scenarioID, fieldTypeName, timeIndex);
                    hydrologicTimeStepFlows[timeIndex] = totalFlow;
                }

                //restore previous
                ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = tempUseHTS;
                ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = tempUseReportingTS;
                return hydrologicTimeStepFlows;
            }
            else
            {
                return null;
            }
        }


        #endregion //Overriden methods

        /// <summary>
        /// IDs are split per output reader, evaluated through GetValuesForElementIDsImpl, and
        /// merged, with the first value kept for an ID that appears in several groups. With no
        /// scenario results, every ID gives NaN.
        /// </summary>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID,
                                                           String fieldTypeName, int timeStep)
        {
            if (ResultDataConnection.HasResults(scenarioID))
            {
                if (ResultDataConnection.HasResults(scenarioID))
                {
                    IFieldType fieldType = (ResultDataConnection.DomainDataSet)
                                        .DomainDataSetType()
                                        .ResultRecordType(ResultRecordTypeName)
                                        .FieldType(fieldTypeName);

                    IDictionary calculatedValues = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

                    IDictionary readersToIDsHashTable =
                        ((ZendadexResultDataConnection)ResultDataConnection)
                                 .OutputReader(scenarioID, elementIDs);

                    foreach (HmIDCollection IDs in readersToIDsHashTable.Values)
                    {
                        IDictionary subValues =
                            GetValuesForElementIDsImpl(IDs, scenarioID, fieldTypeName, timeStep);

                        HmIDCollection.IHmIDCollectionEnumerator idEnumerator = IDs.GetEnumerator();
                        while (idEnumerator.MoveNext())
                        {
                            if (!calculatedValues.Contains(idEnumerator.Current))
                            {
                                calculatedValues.Add(idEnumerator.Current, subValues[idEnumerator.Current]);
                            }
                        }

                    }


                    return calculatedValues;
                }
                else
                {
                    return base.NaNDoubleHashtable(elementIDs);

                }
            }
            else
            {
                return base.NaNDoubleHashtable(elementIDs);

            }

        }

        #region IHydrologicResultsDataBroker Members

        /// <summary>
        /// Fixed record type name used by the field type lookups in this class.
        /// </summary>
        public String ResultRecordTypeName
        {
            get { return "WetWellResults"; }
        }

        #endregion IHydrologicResultsDataBroker Members


        #region IPressureDataConnection Methods

        /// <summary>
        /// Reads the base elevation from the scenario's alternative rather than from the
        /// constructor field. The scenario's alternative ID for type index 4 selects the
        /// alternative field, and the element's value is read from it; type index 4 is used in both
        /// lookups.
        /// </summary>
        protected Double GetBaseElevation(Int32 elementID, Int32 scenarioID)
        {
            IScenario scenario = (IScenario)base.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            Int32 calcAltID = scenario.AlternativeID(4);

            IUnitizedField element = (IUnitizedField)base.WaterDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_TankBaseElevation",
                                                                                                                                                  4,
                                                                                                                                                  (Int32)DomainElementType.WetWellElementManager,
                                                                                                                                                  calcAltID);
            return element.GetDoubleValue(elementID);
        }

        /// <summary>
        /// Every element ID maps to the wet well manager type, so base tank lookups read wet well
        /// fields.
        /// </summary>
        protected override Int32 GetTankDomainElementType(Int32 elementID)
        {
            return (Int32)DomainElementType.WetWellElementManager;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Checks for scenario results itself and returns NaN for every ID without them; otherwise
        /// each ID is read through GetValue at one step.
        /// </summary>
        private IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID,
                                                        String fieldTypeName, int timeStep)
        {
            if (ResultDataConnection.HasResults(scenarioID))
            {
                IFieldType fieldType = (ResultDataConnection.DomainDataSet)
                                    .DomainDataSetType()
                                    .ResultRecordType(ResultRecordTypeName)
                                    .FieldType(fieldTypeName);

                IDictionary values = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

                for (Int32 i = 0; i < elementIDs.Count; i++)
                    values[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);

                return values;
            }
            else
            {
                return base.NaNDoubleHashtable(elementIDs);
            }
        }
        #endregion Private Methods


        #region Tank Size and Elevations

        /// <summary>
        /// Gives the operating band as elevations and its height. With the elevations range type,
        /// the minimum and maximum elevation fields are used as they are. Otherwise levels are
        /// added to the base elevation: base 100, minimum level 2 and maximum level 10 give 102,
        /// 110 and a height of 8.
        /// </summary>
        private void GetTankSizeData(Int32 elementID, Int32 scenarioID, out Double minElevation,
                                     out Double maxElevation, out Double tankHeight)
        {
            // The stored value is cast to Int32 and compared with the Elevations member of the
            // pressure OperatingRangeType enum; any other value is treated as levels.
            Boolean isAbsoluteLevelType = (Int32)m_OperatingRangeTypeField.GetValue(elementID) == (Int32)Syrofen.Calculations.Pressure.OperatingRangeType.Elevations;

            if (isAbsoluteLevelType)
            {
                minElevation = m_MinElevationField.GetDoubleValue(elementID);
                maxElevation = m_MaxElevationField.GetDoubleValue(elementID);
            }
            else
            {
                Double baseElevation = m_BaseElevationField.GetDoubleValue(elementID);
                minElevation = m_MinLevelField.GetDoubleValue(elementID) + baseElevation;
                maxElevation = m_MaxLevelField.GetDoubleValue(elementID) + baseElevation;
            }

            tankHeight = maxElevation - minElevation;
        }

        #endregion //Tank Size and Elevations

    }
}
