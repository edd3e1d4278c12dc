/*
 * Reads hydrology results for catchments, the nodes they drain to, outfalls and inflows, plus
 * storm-event rainfall and LID results, from a scenario's results file. Most queries go through
 * OpenResultsIfNeeded, which activates the scenario if needed, caches one results-file reader per
 * scenario and makes sure it is open. Scalar and stored flow values come from result fields looked
 * up once in InitializeFields, with working units fixed there. GetSummedHydrograph is the most
 * involved path: while loading, for catchments whose data type is FRMHYDRAT, it builds flows from
 * trapezoidal hydrographs, summing them when several catchments drain to one node; otherwise it
 * returns the stored flow series and trims its dry start and end. Close and Deactivate must drop
 * the cached reader so a later query opens a fresh one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.OutputReader.Hydrology
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using StormEventDepthTypeEnum = Syrofen.Domain.StormSewer.StormEventDepthTypeEnum;
    /// <summary>
    /// Hydrology Catchment Section Reader
    /// </summary>
    public class CatchmentOutputReader
        : PpkStormSewerOutputReaderBase, ICatchmentOutputReader, ILIDOutputReader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CatchmentOutputReader"/> class.
        /// </summary>
        /// <param name="domainDataSet"></param>
        public CatchmentOutputReader(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
            // Per-scenario cache of results-file readers, keyed by the negated scenario ID; filled
            // by OpenResultsIfNeeded and emptied per scenario by Close and Deactivate.
            OutputReaders = new Dictionary<int, IHHResultsFileReader>();

            // Looks up the result fields once, so the getters below can read values without a
            // field lookup on each call.
            InitializeFields();
        }

        #region public

        /// <summary>
        /// Determines whether the specified scenario id has results.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scenarioId"></param>
        /// <returns><c>true</c> if the specified scenario id has results; otherwise, <c>false</c>.</returns>
        public override bool HasResults(int id, int scenarioId)
        {
            // The answer comes from HHResultDataConnection for the scenario as a whole; the peak,
            // volume and flow getters use it as their guard and return NaN when it is false.
            return HHResultDataConnection.HasResults(scenarioId);
        }

        public override void Close(int scenarioID)
        {
            // The cached reader is closed and removed before the base class closes the scenario,
            // so the next query through OpenResultsIfNeeded fetches a new reader instead of
            // reusing a closed one.
            if (OutputReaders.ContainsKey(-scenarioID))
            {
                OutputReaders[-scenarioID].Close();

                OutputReaders.Remove(-scenarioID);
            }

            base.Close(scenarioID);
        }

        public override void Deactivate(int scenarioID)
        {
            // Same cleanup as Close: the cached reader for this scenario is closed and dropped
            // before the base deactivation runs.
            if (OutputReaders.ContainsKey(-scenarioID))
            {
                OutputReaders[-scenarioID].Close();

                OutputReaders.Remove(-scenarioID);
            }

            base.Deactivate(scenarioID);
        }

        /// <summary>
        /// Query if scenario contains results for element
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="scenarioId"></param>
        public bool HasHydrographResults(int nodeId, int scenarioId)
        {
            // Makes this scenario the active one in the engine input before any results are read.
            EngineInput.SetActiveScenario(scenarioId, null);

            if (HasResults(nodeId, scenarioId))
            {
                var outputReader = OpenResultsIfNeeded(scenarioId);

                if (outputReader != null && outputReader.IsValid)
                {
                    // Each check below returns false when it fails: no valid reader, no
                    // time-variant header section, no element type for the node, or no ID list for
                    // that type.
                    var timeVariantHeader = outputReader.GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;

                    if (timeVariantHeader != null)
                    {
                        // The element type is looked up in the results header; a value of zero or
                        // less means the header does not know the node.
                        int elementTypeID = timeVariantHeader.Header.DomainElementTypeID(nodeId);

                        if (elementTypeID > 0)
                        {
                            IList<int> ids = timeVariantHeader.Header.ElementIDsFor(elementTypeID);

                            if (ids != null)
                            {
                                // True only when the node's ID appears in the header's ID list for
                                // its own element type.
                                return ids.IndexOf(nodeId) > -1;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the hydrograph peak flow.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="scenarioId"></param>
        public double GetHydrographPeakFlow(int elementId, int scenarioId)
        {
            if (HasResults(elementId, scenarioId))
            {
                // Read from the non-time-variant field whose working unit InitializeFields set to
                // cubic feet per second; unboxed straight to double.
                return (double)RunoffDischargeField.GetValue(elementId, scenarioId);
            }

            return Double.NaN;
        }

        /// <summary>
        /// Gets the hydrograph peak time.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="scenarioId"></param>
        public double GetHydrographPeakTime(int elementId, int scenarioId)
        {
            if (HasResults(elementId, scenarioId))
            {
                return (double)TimeToPeakField.GetValue(elementId, scenarioId);
            }

            return Double.NaN;
        }

        /// <summary>
        /// Gets the hydrograph volume.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="scenarioId"></param>
        public double GetHydrographVolume(int elementId, int scenarioId)
        {
            if (HasResults(elementId, scenarioId))
            {
                // Working unit for this field is cubic feet, set in InitializeFields; the
                // time-to-peak getter above works the same way in hours.
                return (double)RunoffVolumeField.GetValue(elementId, scenarioId);
            }

            return Double.NaN;
        }

        public object[] GetCatchmentHydrograph(int elementId, int scenarioId)
        {
            // Same as calling the three-argument overload with isLoading false, which skips both
            // the rational-method branch and trimming.
            return GetSummedHydrograph(elementId, scenarioId, false);
        }

        public object[] GetCatchmentHydrograph(int elementId, int scenarioId, bool isLoading)
        {
            return GetSummedHydrograph(elementId, scenarioId, isLoading);
        }

        /// <summary>
        /// Gets the summed hydrograph peak flow.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="scenarioId"></param>
        public double GetSummedHydrographPeakFlow(int elementId, int scenarioId)
        {
            double[] flows = null;

            // The field is chosen by element type: outfalls and storm inflows have their own flow
            // fields, every other type uses the hydrograph flow field; GetFlowsFor makes the same
            // choice.
            switch (DomainDataSet.DomainElementTypeID(elementId))
            {
                case (int)DomainElementType.OutfallElementManager:
                    flows = (double[])OutfallFlowField.GetValuesOverTime(elementId, scenarioId);
                    break;
                case (int)DomainElementType.StormInflow:
                    flows = (double[])InflowFlowField.GetValuesOverTime(elementId, scenarioId);
                    break;
                default:
                    flows = (double[])FlowField.GetValuesOverTime(elementId, scenarioId);
                    break;
            }

            if (flows != null)
            {
                // Sorts the series ascending and returns its last entry, the largest flow; for
                // flows [2, 7, 3] the sorted array is [2, 3, 7] and 7 is returned.
                Array.Sort(flows);
                return flows[Math.Max(0, flows.Length-1)];
            }

            return Double.NaN;
        }

        /// <summary>
        /// Gets the summed hydrograph.
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="scenarioId"></param>
        /// <param name="isLoading"></param>
        public object[] GetSummedHydrograph(int elementId, int scenarioId, bool isLoading)
        {
            // The active scenario is set first so that HasLocalInflow, which reads from
            // EngineInput, sees this scenario's input.
            EngineInput.SetActiveScenario(scenarioId, null);

            // Time steps of the stored series, already converted from seconds to hours by
            // GetTimes.
            double[] timesInHours = GetTimes(scenarioId);

            var outputReader = OpenResultsIfNeeded(scenarioId);

            
            // The rational-method branch runs only while loading and only when the catchment that
            // drains to the element has data type FRMHYDRAT; when none of its inner returns is
            // reached, the method falls through to the stored series below.
            if (isLoading && IsRationalMethod(outputReader, elementId))
            {
                if (!HasMultipleCatchments(elementId))
                {
                    // For a catchment element this is the element itself; for a node it is the
                    // first active catchment draining to it, or 0 when none does.
                    int catchmentElementID = GetCatchmentID(elementId);

                    if (!HasLocalInflow(catchmentElementID))
                    {
                        // With one catchment and no local inflow, the result is that catchment's
                        // trapezoidal hydrograph from the modified rational section, returned
                        // without trimming.
                        var modRational = outputReader.GetSectionOfType(OutputSectionType.Catchments) as IModifiedRationalCatchmentFileSectionReader;

                        if(modRational != null)
                        {
                            double[] times;
                            double[] flows;
                            ITimeSeries flowResults = modRational.GetTrapezoidalHydrograph(catchmentElementID);

                            flowResults.ToArray(out times, out flows);

                            return new object[] {times, flows};
                        }
                    }
                    else
                    {
                        // With local inflow the stored flow series of the element itself is
                        // returned on the hours time base, untrimmed.
                        double[] flowsOverTime = GetFlowsFor(elementId, scenarioId);
                        
                        return new object[] { timesInHours, flowsOverTime };
                    }
                }
                else
                {
                    

                    // Several active catchments drain to this node, so their hydrographs are added
                    // together one by one.
                    HmIDCollection catchmentIDs = GetCatchmentIDs(elementId);

                    // An empty ID list or a missing modified rational section leaves this branch
                    // and falls through to the stored series.
                    if (catchmentIDs.Count > 0)
                    {
                        var modRational = outputReader.GetSectionOfType(OutputSectionType.Catchments) as IModifiedRationalCatchmentFileSectionReader;

                        if (modRational != null)
                        {
                            double[] sumTimes;
                            double[] sumFlows;
                            // The sum is seeded with the first catchment's trapezoidal hydrograph, or
                            // with its own stored flow series if it has local inflow. The loop below
                            // therefore starts at index 1.
                            ITimeSeries flowResults = modRational.GetTrapezoidalHydrograph(catchmentIDs[0]);

                            flowResults.ToArray(out sumTimes, out sumFlows);

                            // When the first catchment has local inflow, the trapezoidal arrays
                            // just read are replaced by its stored series on the hours time base.
                            if (HasLocalInflow(catchmentIDs[0]))
                            {
                                sumTimes = timesInHours;
                                sumFlows = GetFlowsFor(catchmentIDs[0], scenarioId);
                            }

                            for (int i = 1; i < catchmentIDs.Count; i++)
                            {
                                if (!HasLocalInflow(catchmentIDs[i]))
                                {
                                    double[] flowTimes;
                                    double[] flowFlows;
                                    ITimeSeries flowResults2 = modRational.GetTrapezoidalHydrograph(catchmentIDs[i]);

                                    flowResults2.ToArray(out flowTimes, out flowFlows);

                                    // Each addition returns a new pair of time and flow arrays
                                    // that becomes the running sum for the next catchment.
                                    HydrographAdditionLibrary.AddTwoHydrographs(sumTimes, sumFlows, flowTimes, flowFlows, out sumTimes, out sumFlows);
                                }
                                else
                                {
                                    // For a catchment with local inflow, that catchment's own stored
                                    // flow series, which includes the inflow, is added instead of its
                                    // trapezoidal hydrograph.
                                    double[] flowsOverTime = GetFlowsFor(catchmentIDs[i], scenarioId);

                                    HydrographAdditionLibrary.AddTwoHydrographs(sumTimes, sumFlows, timesInHours, flowsOverTime, out sumTimes, out sumFlows);
                                }
                                
                            }

                            // The summed hydrograph is returned without trimming, unlike the
                            // stored-series path below.
                            return new object[] { sumTimes, sumFlows };
                        }
                    }
                    
                }
            }

            
            // Fallback for all other cases: not loading, not FRMHYDRAT, or a rational branch that
            // found nothing to return.
            double[] flowsOverTime1 = GetFlowsFor(elementId, scenarioId);

            if (isLoading)
            {
                // The trimming threshold depends on the catchment's data type: 1e-15 for
                // CurveNumber_UnitHG or Rl_Rs_TC_UnitHG, 1e-5 for any other type.
                if (!IsEpaCatchment(GetCatchmentID(elementId), scenarioId))
                {
                    TrimHydrograph(ref timesInHours, ref flowsOverTime1, 1e-5);
                }
                else
                {
                    TrimHydrograph(ref timesInHours, ref flowsOverTime1, 1e-15);
                }    
            }
            
            
            // Without loading, the full stored series is returned on the full list of time steps.
            return new object[] { timesInHours, flowsOverTime1 };
        }

        /// <summary>
        /// Gets the times.
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        public double[] GetTimes(int scenarioID)
        {
            // Time steps come from the result data connection in seconds and are converted to
            // hours in the same array, which is then returned.
            var timesInSeconds = HHResultDataConnection.TimeStepsInSeconds(scenarioID);

            for (int i = 0; i < timesInSeconds.Length; ++i)
            {
                // For example, a step of 5400 seconds becomes 1.5 hours.
                timesInSeconds[i] = Unit.Hours.ConvertFrom(timesInSeconds[i], Unit.Seconds);
            }

            return timesInSeconds;
        }

        /// <summary>
        /// Gets the times in seconds.
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        public double[] GetTimesInSeconds(int scenarioID)
        {
            // Returns the steps in seconds as HHResultDataConnection gives them, with no
            // conversion.
            return HHResultDataConnection.TimeStepsInSeconds(scenarioID);
        }

        public double GetFlowAt(int id, int scenarioId, int timeStepIndex)
        {
            if (HasResults(id, scenarioId))
            {
                // Same element-type choice as GetSummedHydrographPeakFlow and GetFlowsFor, but
                // reading a single time step instead of the whole series.
                switch (DomainDataSet.DomainElementTypeID(id))
                {
                    case (int)DomainElementType.OutfallElementManager:
                        return (double)OutfallFlowField.GetValue(id, scenarioId, timeStepIndex);
                    case (int)DomainElementType.StormInflow:
                        return (double)InflowFlowField.GetValue(id, scenarioId, timeStepIndex);
                    default:
                        return (double)FlowField.GetValue(id, scenarioId, timeStepIndex);
                }
            }

            return Double.NaN;
        }

        /// <summary>
        /// Query for incremental rainfall, indicating the type of rain fall.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scenarioId"></param>
        public bool HasIncrementalRainfall(int id, int scenarioId)
        {
            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioId);

            if (outputReader != null)
            {
                var rainsfallSection = outputReader.GetSectionOfType(OutputSectionType.StormEvents) as IStormEventFileSectionReader;

                if (rainsfallSection != null)
                {
                    // The scenario-wide storm event is used unless the element has its own local
                    // storm event, in which case the element ID itself serves as the storm event
                    // ID.
                    var globalStromEventId = rainsfallSection.GlobalStormEventID();

                    if (rainsfallSection.IsLocal(id))
                    {
                        globalStromEventId = id;
                    }

                    // True only for the Incremental depth type; a missing reader or StormEvents
                    // section gives false.
                    return rainsfallSection.GetStormEventDepthType(globalStromEventId) == StormEventDepthTypeEnum.Incremental;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the time series of incremental precip values for a 
        /// catchment at a specific scenario.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scenarioId"></param>
        public object[] GetIncrementalRainfall(int id, int scenarioId)
        {
            // Default result is a pair of empty arrays, returned when no reader, no StormEvents
            // section or no usable storm event exists.
            object[] res = new object[] { new double[0], new double[0] };

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioId);

            if (outputReader != null)
            {
                var rainsfallSection = outputReader.GetSectionOfType(OutputSectionType.StormEvents) as IStormEventFileSectionReader;

                if (rainsfallSection != null)
                {
                    int globalStormEventId = rainsfallSection.GlobalStormEventID();

                    if (rainsfallSection.IsLocal(id))
                    {
                        globalStormEventId = id;
                    }

                    // A storm event ID of 0, or one the results header does not contain, yields
                    // the empty pair.
                    if (globalStormEventId == 0 || !outputReader.HeaderSection.ContainsElement(globalStormEventId))
                    {
                        return res;
                    }

                    var timeDepthCurve = rainsfallSection.GetTimeDepthCurve(globalStormEventId);
                    var zeroedTimeDepthCurve = false;

                    // A NaN first depth is replaced by the point (0, 0) so the incremental
                    // translation starts from a defined value; this writes into the curve that
                    // GetTimeDepthCurve returned.
                    if (Double.IsNaN(timeDepthCurve[0].Y))
                    {
                        timeDepthCurve[0] = new Point(0, 0);
                        zeroedTimeDepthCurve = true;
                    }

                    // Converts the time-depth curve into depths per interval.
                    var incrementalCurve = RainfallCurveLibrary.TranslateCurveToIncremental(timeDepthCurve);

                    double[] times;
                    double[] depths;

                    incrementalCurve.ToArray(out times, out depths);

                    if (zeroedTimeDepthCurve)
                    {
                        // The first depth is set back to NaN so callers still see that the
                        // original first value was undefined rather than a real zero.
                        depths[0] = Double.NaN;
                    }

                    res = new object[] { times, depths };
                }
            }

            return res;
        }

        /// <summary>
        /// Query for cumulative rainfall, indicating the type of rain fall.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scenarioId"></param>
        public bool HasCumulativeRainfall(int id, int scenarioId)
        {
            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioId);

            if (outputReader != null)
            {
                var rainsfallSection = outputReader.GetSectionOfType(OutputSectionType.StormEvents) as IStormEventFileSectionReader;

                if (rainsfallSection != null)
                {
                    var globalStromEventId = rainsfallSection.GlobalStormEventID();

                    if (rainsfallSection.IsLocal(id))
                    {
                        globalStromEventId = id;
                    }

                    return rainsfallSection.GetStormEventDepthType(globalStromEventId) == StormEventDepthTypeEnum.Cumulative;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the time series of cumulative precip values for a catchment at a specific scenario.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="scenarioId"></param>
        public object[] GetCumulativeRainfall(int id, int scenarioId)
        {
            object[] res = new object[] { new double[0], new double[0] };

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioId);

            if (outputReader != null)
            {
                var rainsfallSection = outputReader.GetSectionOfType(OutputSectionType.StormEvents) as IStormEventFileSectionReader;

                if (rainsfallSection != null)
                {
                    // Local storm event takes precedence over the scenario-wide one, as in the
                    // incremental methods.
                    var globalStormEventId = rainsfallSection.GlobalStormEventID();

                    if (rainsfallSection.IsLocal(id))
                    {
                        globalStormEventId = id;
                    }

                    // Unlike GetIncrementalRainfall, the header check here is scoped to the
                    // StormEvents section, and the curve is returned as stored, with no NaN
                    // handling.
                    if (outputReader.HeaderSection.ContainsElement(OutputSectionType.StormEvents, globalStormEventId))
                    {
                        var timeDepthCurve = rainsfallSection.GetTimeDepthCurve(globalStormEventId);

                        double[] times;
                        double[] depths;

                        timeDepthCurve.ToArray(out times, out depths);

                        return new object[] { times, depths };
                    }
                    else
                    {
                        res = new object[] { new double[0], new double[0] };
                    }
                }
            }

            return res;
        }

        public double GetLIDResultValue(TimeVariantFieldType lidFieldType, int elementID, int scenarioID, int timeStepIndex)
        {
            // NaN stays the result when no reader or LID results section is available.
            double result = Double.NaN;

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                var lidReader = outputReader.GetSectionOfType(OutputSectionType.LIDResults) as ITimeVariantFileSectionReader;

                if (lidReader != null)
                {
                    // All LID queries in this class pass LidElementTypeID as the element type to
                    // the section reader.
                    result = lidReader.GetValueAt(elementID, LidElementTypeID, timeStepIndex, lidFieldType);
                }
            }

            return result;
        }

        public double[] GetLIDResultValuesOverTime(TimeVariantFieldType lidFieldType, int elementID, int scenarioID)
        {
            double[] result = null;

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                var lidReader = outputReader.GetSectionOfType(OutputSectionType.LIDResults) as ITimeVariantFileSectionReader;

                // This overload also requires the reader to be open; otherwise null is returned.
                if (lidReader != null && outputReader.IsOpen)
                {
                    result = lidReader.GetValuesOverTime(elementID, LidElementTypeID, lidFieldType);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns timesteps in seconds
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="scenarioID"></param>
        public double[] GetTimeStepsInSeconds(int elementID, int scenarioID)
        {
            double[] result = null;

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                var lidReader = outputReader.GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;

                if (lidReader != null)
                {
                    // Time steps are read from the time-variant header of the results file, not
                    // from HHResultDataConnection as in GetTimesInSeconds.
                    result = lidReader.Header.TimeStepsInSeconds;
                }
            }

            return result;
        }

        public IDictionary GetLIDResultValues(TimeVariantFieldType lidFieldType, int scenarioID, int timeStepIndex)
        {
            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                var lidReader = outputReader.GetSectionOfType(OutputSectionType.LIDResults) as ITimeVariantFileSectionReader;

                if (lidReader != null)
                {
                    // Returns values for all elements of the LID element type at the given time
                    // step.
                    return lidReader.GetValuesAt(new HmIDCollection(new[] { LidElementTypeID }), timeStepIndex, lidFieldType);
                }
            }

            // An empty table is returned instead of null when no reader or LID section is
            // available.
            return new HmIDToDoubleHashtable();
        }

        public IDictionary GetLIDResultValuesForElementIDs(TimeVariantFieldType lidFieldType, HmIDCollection elementIDs, int scenarioID, int timeStepIndex)
        {
            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                var lidReader = outputReader.GetSectionOfType(OutputSectionType.LIDResults) as ITimeVariantFileSectionReader;

                if (lidReader != null)
                {
                    return lidReader.GetValuesForElementIds(elementIDs, timeStepIndex, lidFieldType);
                }
            }

            return new HmIDToDoubleHashtable();
        }

        public bool GetLIDMinMaxValues(int scenarioID, int elementTypeID, TimeVariantFieldType lidFieldType, ref double max, ref double min)
        {
            // Both outputs start at 0, and a NaN statistic leaves its output at 0.
            max = 0;
            min = 0;

            bool result = false;

            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioID);

            if (outputReader != null)
            {
                ITimeVariantHeaderFileSectionReader headerSection = outputReader.GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;

                // Minimum and maximum come from the statistics stored in the time-variant header
                // for the given element type and field.
                double minTemp = headerSection.Header.StatisticFor(elementTypeID, StatisticType.Minimum, lidFieldType);
                double maxTemp = headerSection.Header.StatisticFor(elementTypeID, StatisticType.Maximum, lidFieldType);

                if (!Double.IsNaN(minTemp))
                {
                    min = minTemp;
                }

                if (!Double.IsNaN(maxTemp))
                {
                    max = maxTemp;
                }

                // True whenever a reader was obtained, even if both statistics were NaN and the
                // outputs stayed 0.
                result = true;
            }

            return result;
        }

        #endregion

        #region private

        /// <summary>
        /// Element type ID passed to the LID results section by every LID query in this class.
        /// </summary>
        private const int LidElementTypeID = 701;

        /// <summary>
        /// Sets some variables to avoid calling separate UnitConversionManager.Instance.UnitFor(int fieldtype)
        /// </summary>
        private void InitializeFields()
        {
            // Each field is looked up by name, engine and group, then given a fixed working unit,
            // so every value read through it comes back in that unit.
            RunoffDischargeField = DomainDataSet.FieldManager.ResultField("HydrographResults_RunoffPeakDischarge",
                                                                          "PondPackNumericalEngine",
                                                                          "HydrographResults") as IResultNonTimeVariantField;

            ((IUnitizedField)RunoffDischargeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;


            RunoffVolumeField = DomainDataSet.FieldManager.ResultField("HydrographResults_RunoffVolume", 
                                                                       "PondPackNumericalEngine",
                                                                       "HydrographResults") as IResultNonTimeVariantField;

            ((IUnitizedField)RunoffVolumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;


            TimeToPeakField = DomainDataSet.FieldManager.ResultField("HydrographResults_TimeToPeak",
                                                                      "PondPackNumericalEngine",
                                                                      "HydrographResults") as IResultNonTimeVariantField;

            ((IUnitizedField)TimeToPeakField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;


            FlowField = DomainDataSet.FieldManager.ResultField("HydrographResults_Flow",
                                                                "PondPackNumericalEngine",
                                                                "HydrographResults") as IResultTimeVariantField;

            ((IUnitizedField)FlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;


            InflowFlowField = DomainDataSet.FieldManager.ResultField("StandardInflowNodeResults_TotalInflowResult",
                                                                     "PondPackNumericalEngine",
                                                                     "StandardInflowNodeResults") as IResultTimeVariantField;

            ((IUnitizedField)InflowFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;


            OutfallFlowField = DomainDataSet.FieldManager.ResultField("OutfallResults_Flow",
                                                                       "PondPackNumericalEngine",
                                                                       "OutfallResults") as IResultTimeVariantField;

            ((IUnitizedField)OutfallFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        private IHHResultsFileReader OpenResultsIfNeeded(int scenarioId)
        {
            // The scenario is opened in the base class first if it is not active yet.
            if (!IsActive(scenarioId))
            {
                Open(scenarioId);
            }

            IHHResultsFileReader outputReader = null;

            // A cached reader is reused; otherwise one is requested from HHResultDataConnection
            // and cached.
            if (!OutputReaders.TryGetValue(-scenarioId, out outputReader))
            {
                outputReader = HHResultDataConnection.OutputReader(scenarioId);

                // A null reader is returned as null and not cached, so the next call asks the
                // connection again.
                if (outputReader == null)
                {
                    return null;
                }
                else
                {
                    OutputReaders.Add(-scenarioId, outputReader);
                }
            }

            // A cached reader may have been closed, so it is reopened before being handed out.
            if (!OutputReaders[-scenarioId].IsOpen)
            {
                OutputReaders[-scenarioId].Open();
            }

            return OutputReaders[-scenarioId];
        }

        /// <summary>
        /// Filled and read only through OpenResultsIfNeeded, and emptied per scenario by Close and
        /// Deactivate.
        /// </summary>
        IDictionary<int, IHHResultsFileReader> OutputReaders { get; set; }

        //Cached fields
        IResultNonTimeVariantField RunoffDischargeField { get; set; }
        IResultNonTimeVariantField RunoffVolumeField { get; set; }
        IResultNonTimeVariantField TimeToPeakField { get; set; }
        /// <summary>
        /// Time-variant flow fields for generic elements, storm inflows and outfalls; the choice
        /// among them is made by element type in GetFlowsFor, GetFlowAt and
        /// GetSummedHydrographPeakFlow.
        /// </summary>
        IResultTimeVariantField FlowField { get; set; }
        IResultTimeVariantField InflowFlowField { get; set; }
        IResultTimeVariantField OutfallFlowField { get; set; }

        /// <summary>
        /// Determines whether the specified output reader is RationalMethod.
        /// </summary>
        /// <param name="outputReader">The output reader.</param>
        /// <param name="elementId"></param>
        /// <returns>
        /// 	<c>true</c> if the specified output reader is rational method; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRationalMethod(IHHResultsFileReader outputReader, int elementId)
        {
            // Without a Catchments section the element is never treated as rational method.
            var catchmentSection = outputReader.GetSectionOfType(OutputSectionType.Catchments) as ICatchmentsFileSectionReader;

            if (catchmentSection != null)
            {
                int catchmentID = GetCatchmentID(elementId);


                // The data type is read for the catchment found by GetCatchmentID, so a node is
                // judged by the first active catchment draining to it.
                return catchmentSection.GetDataTypeFor(catchmentID) == DataType.FRMHYDRAT;
            }

            return false;
        }

        private bool HasMultipleCatchments(int elementId)
        {
            bool multipleCatchments;

            // A catchment element always counts as a single catchment; for any other element, the
            // active catchments whose outflow node is that element are counted.
            if (DomainDataSet.DomainElementTypeID(elementId) != (int)DomainElementType.CatchmentElementManager)
            {
                IDomainElementManager dem = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

                FilterContextCollection filterContext = new FilterContextCollection();

                IField isActiveTopologyField = dem.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

                IField outflowNodeField = dem.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

                filterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);

                filterContext.Add(outflowNodeField, ComparisonOperator.EqualTo, elementId);

                // The ID collection is disposed when the block ends, so only its count is used
                // inside.
                using (IHmIDDelayedCollection catchmentIDs = dem.SelectElementIDs(new SortContextCollection(), filterContext))
                {
                    // Zero or one draining catchment gives false; only two or more give true.
                    if (catchmentIDs.Count == 1)
                    {
                        multipleCatchments = false;
                    }
                    else if(catchmentIDs.Count > 1)
                    {
                        multipleCatchments = true;
                    }
                    else
                    {
                        multipleCatchments = false;
                    }
                }
            }
            else
            {
                multipleCatchments = false;
            }

            return multipleCatchments;
        }

        private int GetCatchmentID(int elementId)
        {
            // Same active-topology and outflow-node filter as HasMultipleCatchments.
            if (DomainDataSet.DomainElementTypeID(elementId) != (int) DomainElementType.CatchmentElementManager)
            {
                IDomainElementManager dem = DomainDataSet.DomainElementManager((int) DomainElementType.CatchmentElementManager);

                IField isActiveTopologyField = dem.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

                IField outflowNodeField = dem.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

                FilterContextCollection filterContext = new FilterContextCollection();

                filterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);

                filterContext.Add(outflowNodeField, ComparisonOperator.EqualTo, elementId);

                using (IHmIDDelayedCollection catchmentIDs = dem.SelectElementIDs(new SortContextCollection(), filterContext))
                {
                    if (catchmentIDs.Count > 0)
                    {
                        // Takes the first ID in the order SelectElementIDs returns them; 0 is
                        // returned when no active catchment drains to the element.
                        return catchmentIDs[0];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            // A catchment element is returned as its own catchment ID.
            return elementId;
        }

        private HmIDCollection GetCatchmentIDs(int elementID)
        {
            // Selects every active catchment whose outflow node is the given element, with no
            // check of the element's own type.
            IDomainElementManager demCatchment = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField isActiveTopologyField = demCatchment.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField outflowNodeField = demCatchment.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
            var catchmentFilterContext = new FilterContextCollection();
            catchmentFilterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);
            catchmentFilterContext.Add(outflowNodeField, ComparisonOperator.EqualTo, elementID);

            using (IHmIDDelayedCollection catchmentIDs = demCatchment.SelectElementIDs(new SortContextCollection(), catchmentFilterContext))
            {
                // A new collection is built from the selection inside the using block, so the
                // returned IDs stay usable after the delayed collection is disposed.
                return new HmIDCollection((HmIDCollection)catchmentIDs);
            }
        }

        private bool HasLocalInflow(int catchmentID)
        {
            // Reads the number of inflow entries for the catchment from the engine input of the
            // active scenario.
            var countObj = EngineInput.GetDomainElementValue("InfiltrationAndInflow", "Catchment", "InflowListCount", catchmentID);

            // The stored value is unboxed as int; any count above zero means local inflow.
            return (int)countObj > 0;
        }

        private double[] GetFlowsFor(int elementId, int scenarioId)
        {
            // Element-type choice of the flow field, shared by GetSummedHydrograph for single
            // elements and for each catchment in a sum.
            switch (DomainDataSet.DomainElementTypeID(elementId))
            {
                case (int)DomainElementType.OutfallElementManager:
                        return (double[])OutfallFlowField.GetValuesOverTime(elementId, scenarioId);

                case (int)DomainElementType.StormInflow:
                        return (double[])InflowFlowField.GetValuesOverTime(elementId, scenarioId);

                default:    
                        return (double[])FlowField.GetValuesOverTime(elementId, scenarioId);
            }
        }

        private void TrimHydrograph(ref double[] timesInHours, ref double[] flowsOverTime)
        {
            // Delegates with a threshold of 1e-3.
            TrimHydrograph(ref timesInHours, ref flowsOverTime, 1e-3);
        }

        private void TrimHydrograph(ref double[] timesInHours, ref double[] flowsOverTime, double eps)
        {
            // Arrays of different lengths, or with two or fewer steps, are left untouched.
            if (timesInHours.Length == flowsOverTime.Length && timesInHours.Length > 2)
            {
                int startPos = -1;
                double min = eps;

                // Scans forward for the first step whose flow, rounded to four places, exceeds
                // eps; with the eps values passed in this class that means a rounded flow of at
                // least 0.0001.
                for (int i = 1; i < timesInHours.Length; i++)
                {
                    // A NaN flow just before the scanned step takes the next step's value, so a
                    // NaN before the rise is overwritten in the caller's array.
                    if (double.IsNaN(flowsOverTime[i-1]))
                    {
                        flowsOverTime[i-1] = flowsOverTime[i];
                    }

                    // startPos is set to the step before the first flowing one, keeping the last
                    // dry step in the result.
                    if (Math.Round(flowsOverTime[i], 4) > min)
                    {
                        startPos = i - 1;

                        break;
                    }
                }

                int endPos = startPos;

                // When no step exceeds eps, both arrays become empty.
                if (endPos == -1)
                {
                    timesInHours = new double[0];
                    flowsOverTime = new double[0];

                    return;
                }

                // Scans backward for the last flowing step, rounding to six places, so here eps
                // does change the result: 1e-5 needs a rounded flow of at least 0.000011, while
                // 1e-15 needs 0.000001.
                for (int i = timesInHours.Length - 1; i > startPos; i--)
                {
                    if (Math.Round(flowsOverTime[i], 6) > min)
                    {
                        endPos = i + 1;

                        break;
                    }
                }

                // One more step is kept before startPos and after endPos, each clamped to the
                // array bounds.
                int temp = startPos - 1;

                if (temp < 0)
                {
                    temp = 0;
                }

                int temp2 = endPos + 1;

                if (temp2 > timesInHours.Length - 1)
                {
                    temp2 = timesInHours.Length - 1;
                }

                // Example: times 0..6 with flows [0, 0, 0, 5, 3, 0, 0] give startPos 2 and endPos
                // 5, so temp is 1, temp2 is 6 and n is 6; the result keeps times 1..6 and flows
                // [0, 0, 5, 3, 0, 0].
                int n = temp2 - temp + 1;

                var tmpFlows = new double[n];
                Array.Copy(flowsOverTime, temp, tmpFlows, 0, n);
                flowsOverTime = tmpFlows;

                var tmpTimes = new double[n];
                
                Array.Copy(timesInHours, temp, tmpTimes, 0, n);
                timesInHours = tmpTimes;
            }
        }

        private bool IsEpaCatchment(int catchmentID, int scenarioId)
        {
            // Reads the catchment's data type from the Catchments section of the scenario's
            // results file.
            IHHResultsFileReader outputReader = OpenResultsIfNeeded(scenarioId);

            var catchmentSection = outputReader.GetSectionOfType(OutputSectionType.Catchments) as ICatchmentsFileSectionReader;

            DataType dataTypeFor = catchmentSection.GetDataTypeFor(catchmentID);

            // True only for the CurveNumber_UnitHG and Rl_Rs_TC_UnitHG data types;
            // GetSummedHydrograph uses this to pick the smaller trimming threshold.
            return dataTypeFor == DataType.CurveNumber_UnitHG || dataTypeFor == DataType.Rl_Rs_TC_UnitHG;
        }
        #endregion
    }

}
