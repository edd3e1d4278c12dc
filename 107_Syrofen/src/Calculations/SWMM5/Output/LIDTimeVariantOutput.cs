/*
 * Gathers low-impact-development time series from solver result tables into hydrographs grouped
 * for output. SaveGraphData filters tables by data type. AddGraphData picks the matching series
 * and field types, has ReadLIDTimeData turn the table into a one-based flow array on the header's
 * time grid, and files the result in TimeSeriesMap. ReadLIDTimeData also registers each table's ID
 * and value range with Header and builds the shared zero grid on its first call.
 * VerifyLIDTimeSeries and GetStatistics work on one map entry: padding missing series, forcing a
 * fixed order of twelve, and folding value ranges into a caller's dictionary.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.SWMM5.Output
{
    public class LIDTimeVariantOutput : HHOutputElementBase, ITimeVariantOutput
    {
        /// <summary>
        /// Header is used by nearly every method here (element mapping, statistics, time grid), so
        /// it must be non-null. TimeSeriesMap starts empty and is filled only through
        /// SaveGraphData.
        /// </summary>
        public LIDTimeVariantOutput(object uid, int id, ITimeVariantHeader header, IDomainDataSet domainDataSet)
            : base(DataType.LIDResults, uid, 2, 2, id)
        {
            Header = header;
            DomainDataSet = domainDataSet;
            TimeSeriesMap = new Dictionary<int, IDictionary<int, IList<OutputHydrograph>>>();
        }

        /// <summary>
        /// Only the twelve low-impact-development data types (the LID report's columns) are stored; a table of any other type
        /// is ignored without error.
        /// </summary>
        public void SaveGraphData(CalcTableType CALCpointer, double[,,] GroupTable)
        {
            // These twelve types match the cases in AddGraphData's switch one for one. A type
            // accepted here without a case there would leave the hydrograph null and store
            // nothing.
            if (CALCpointer.Type == DataType.BMP_Inflow ||
                CALCpointer.Type == DataType.BMP_Evaporation ||
                CALCpointer.Type == DataType.BMP_SurfaceInfiltration ||
                CALCpointer.Type == DataType.BMP_PavementPerc ||
                CALCpointer.Type == DataType.BMPSoilPerc ||
                CALCpointer.Type == DataType.BMP_BottomInfiltration ||
                CALCpointer.Type == DataType.BMPSurfaceRunoff ||
                CALCpointer.Type == DataType.LIDResults_DrainOutflow ||
                CALCpointer.Type == DataType.SurfaceLayerDepth ||
                CALCpointer.Type == DataType.PavementLayerWLEV ||
                CALCpointer.Type == DataType.SoilPavementMoisture ||
                CALCpointer.Type == DataType.StorageLayerDepth)
            {
                AddGraphData(CALCpointer, GroupTable);
            }
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.TimeVariantResults; }
        }

        /// <summary>
        /// The outer key is the element type ID mapped through the header, and the inner key is the
        /// result table ID. Each list holds at most one hydrograph per TimeSeriesType, because
        /// AddGraphData replaces a series instead of duplicating it.
        /// </summary>
        public IDictionary<int, IDictionary<int, IList<OutputHydrograph>>> TimeSeriesMap
        {
            get;
            private set;
        }

        public ITimeVariantHeader Header
        {
            get;
            private set;
        }

        private void AddGraphData(CalcTableType CALCpointer, double[,,] GroupTable)
        {
            // Stays null when no case matches, and then nothing below runs.
            OutputHydrograph ohydrograph = null;
            TimeVariantFieldType timeInt = TimeVariantFieldType.InvalidOrNotSet;

            // Each data type pairs a field type with a series type. ReadLIDTimeData records the
            // min/max in the header under the field type, and the series type tags the hydrograph.
            switch (CALCpointer.Type)
            {
                case DataType.BMP_Inflow:
                    timeInt = TimeVariantFieldType.LID_TOTAL_INFLOW;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_TOTAL_INFLOW, timeInt);
                    break;
                case DataType.BMP_Evaporation:
                    timeInt = TimeVariantFieldType.LID_TOTAL_EVAP;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_TOTAL_EVAP, timeInt);
                    break;
                case DataType.BMP_SurfaceInfiltration:
                    timeInt = TimeVariantFieldType.LID_SURF_INFIL;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_SURF_INFIL, timeInt);
                    break;
                case DataType.BMP_PavementPerc:
                    timeInt = TimeVariantFieldType.LID_PAVE_PERC;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_PAVE_PERC, timeInt);
                    break;
                case DataType.BMPSoilPerc:
                    timeInt = TimeVariantFieldType.LID_SOIL_PERC;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_SOIL_PERC, timeInt);
                    break;
                case DataType.BMP_BottomInfiltration:
                    timeInt = TimeVariantFieldType.LID_STOR_EXFIL;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_STOR_EXFIL, timeInt);
                    break;
                case DataType.BMPSurfaceRunoff:
                    timeInt = TimeVariantFieldType.LID_SURF_RUNOFF;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_SURF_RUNOFF, timeInt);
                    break;
                case DataType.LIDResults_DrainOutflow:
                    timeInt = TimeVariantFieldType.LID_DRAIN_OUTFLOW;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_DRAIN_OUTFLOW, timeInt);
                    break;
                case DataType.SurfaceLayerDepth:
                    timeInt = TimeVariantFieldType.LID_SURF_LEVEL;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_SURF_LEVEL, timeInt);
                    break;
                case DataType.PavementLayerWLEV:
                    timeInt = TimeVariantFieldType.LID_PAVE_LEVEL;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_PAVE_LEVEL, timeInt);
                    break;
                case DataType.SoilPavementMoisture:
                    timeInt = TimeVariantFieldType.LID_SOIL_MOIST;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_SOIL_MOIST, timeInt);
                    break;
                case DataType.StorageLayerDepth:
                    timeInt = TimeVariantFieldType.LID_STOR_LEVEL;
                    ohydrograph = ReadLIDTimeData(CALCpointer, GroupTable, TimeSeriesType.LID_STOR_LEVEL, timeInt);
                    break;
            }

            if (ohydrograph != null)
            {
                // The hydrograph's ID is the table ID. The header resolves it to a domain element
                // type and then to the mapped ID used as the outer key, and both dictionary levels
                // are created on first use.
                int elementTypeID = Header.GetMappedElementTypeID(Header.DomainElementTypeID(ohydrograph.ID));
                IDictionary<int, IList<OutputHydrograph>> elementTimeVariantOutput = null;
                if (!TimeSeriesMap.TryGetValue(elementTypeID, out elementTimeVariantOutput))
                {
                    elementTimeVariantOutput = new Dictionary<int, IList<OutputHydrograph>>();
                    TimeSeriesMap.Add(elementTypeID, elementTimeVariantOutput);
                }

                IList<OutputHydrograph> curves = null;
                // Tables are told apart by CALCpointer.ID within one element type.
                if (!elementTimeVariantOutput.TryGetValue(CALCpointer.ID, out curves))
                {
                    curves = new List<OutputHydrograph>();
                    elementTimeVariantOutput.Add(CALCpointer.ID, curves);
                }

                // The cast holds because every inner list is created as a List just above.
                // Example: two BMP_Inflow tables for table ID 5 leave a single LID_TOTAL_INFLOW
                // series, the later one.
                int index = ((List<OutputHydrograph>)curves).FindIndex(
                                delegate(OutputHydrograph h)
                                {
                                    return h.TimeSeriesType == ohydrograph.TimeSeriesType;
                                }
                            );

                if (index == -1)
                {
                    curves.Add(ohydrograph);
                }
                else
                {
                    curves[index] = ohydrograph;
                }
            }
        }

        /// <summary>
        /// Turns one result table into a hydrograph on the header's time grid, recording the
        /// table's ID and value range in the header along the way.
        /// </summary>
        private OutputHydrograph ReadLIDTimeData(CalcTableType CalcTable, double[,,] GroupTable, TimeSeriesType seriesType,
                                                 TimeVariantFieldType fieldType)
        {
            // Both start at the opposite extreme so the first non-NaN value sets both. If every
            // value is NaN or there are no rows, the recorded statistic stays {MaxValue,
            // MinValue}.
            double minQValue = double.MaxValue;
            double maxQValue = double.MinValue;
            // The raw arrays hold the table's own rows. seriesTimeReference maps each raw time to
            // its row, so the grid loop below can test which steps the table actually covers.
            double[] rawSeriesTime = new double[CalcTable.nRows];
            double[] rawSeriesFlow = new double[CalcTable.nRows];
            IDictionary<double, int> seriesTimeReference = new Dictionary<double, int>();
            double[] finalSeriesTime;
            double[] finalSeriesFlow;

            for (int i = 0; i < CalcTable.nRows; i++)
            {
                // Rows are read one-based along the second index, with time in column 1 and the
                // value in column 2, always from slice 1 of the first dimension.
                rawSeriesTime[i] = GroupTable[1, i + 1, 1];
                // Dictionary.Add throws ArgumentException on a repeated time, so each row of a
                // table must carry a distinct time.
                seriesTimeReference.Add(rawSeriesTime[i], i);
                rawSeriesFlow[i] = GroupTable[1, i + 1, 2];

                if (!double.IsNaN(rawSeriesFlow[i]))
                {
                    if (rawSeriesFlow[i] < minQValue)
                    {
                        minQValue = rawSeriesFlow[i];
                    }

                    if (rawSeriesFlow[i] > maxQValue)
                    {
                        maxQValue = rawSeriesFlow[i];
                    }
                }
            }

            // Every series is recorded under the LID units' element type that the results file
            // reader looks them up by, whatever its data type.
            Header.AddElementId(LIDResultsFileReader.LidUnitElementTypeID, CalcTable.ID);
            // The stored pair is {min, max} over this table's non-NaN values only.
            Header.AddStatistic(LIDResultsFileReader.LidUnitElementTypeID, fieldType, new double[] { minQValue, maxQValue });

            // The zero grid is built once, on the first table read, from the header's start time,
            // increment and step count at that moment. It is then reused for every later table.
            if (ZEROTIMES == null && ZEROFLOWS == null)
            {
                GetZeroTimesAndFlows();
            }

            // AddTwoHydrographs takes the zero grid and the raw series and returns times and flows
            // through out parameters; only the returned flows are used below.
            HydrographLibrary.AddTwoHydrographs(ZEROTIMES, ZEROFLOWS, rawSeriesTime, rawSeriesFlow,
                out finalSeriesTime, out finalSeriesFlow);

            // Flows are stored one-based: the first NumberOfTimeSteps returned values are shifted
            // into slots 1..N, leaving slot 0 for the marker set below.
            double[] seriesFlow = new double[(int)Header.NumberOfTimeSteps + 1];
            Array.Copy(finalSeriesFlow, 0, seriesFlow, 1, Header.NumberOfTimeSteps);

            // Step i stands for time StartTime + (i−1)·Increment, and a step whose time is not
            // exactly one of the table's times becomes NaN. Example: start 0, increment 5, three
            // steps and table times {0, 10}: slots 1 and 3 keep their values, and slot 2 (time 5)
            // is NaN.
            for (int i = 1; i < Header.NumberOfTimeSteps + 1; i++)
            {
                double time = Header.StartTime + ((i - 1) * Header.Increment);
                if (!seriesTimeReference.ContainsKey(time))
                {
                    seriesFlow[i] = double.NaN;
                }
            }

            DoubleCollection cleandedSeriesFlow = new DoubleCollection(seriesFlow);
            // Slot 0 holds the default 0 after the copy and is marked NaN so it is not read as a
            // value.
            cleandedSeriesFlow[0] = double.NaN;
            // Start time and increment come from the header, not the table, so every series shares
            // one grid. Owner and ID come from the table.
            return NewHydrograph(CalcTable.OwnerID, CalcTable.ID, Header.StartTime, OutputIncrement, cleandedSeriesFlow.ToArray(),
                                 seriesType);
        }

        private void GetZeroTimesAndFlows()
        {
            // Example: start 0, increment 5 and four steps give times 0, 5, 10 and 15, each paired
            // with a zero flow.
            ZEROTIMES = new double[Header.NumberOfTimeSteps];  //the already scaled output of times using incerement
            ZEROFLOWS = new double[Header.NumberOfTimeSteps];

            for (int t = 0; t < Header.NumberOfTimeSteps; t++)
            {
                ZEROTIMES[t] = Header.StartTime + t * Header.Increment;
                ZEROFLOWS[t] = 0;
            }
        }

        /// <summary>
        /// True only when the list holds exactly as many series as the header declares fields for
        /// that element type.
        /// </summary>
        private bool IsHydrographCountValid(IList<OutputHydrograph> timeSeries, int elementTypeID)
        {
            int curveCount = timeSeries.Count;
            return curveCount == Header.FieldCountFor(elementTypeID);
        }

        /// <summary>
        /// Only when the list's count differs from the header's field count, pads it with an empty
        /// series for each of the twelve LID types it lacks. In every case it then puts the list in
        /// the fixed order.
        /// </summary>
        private void VerifyLIDTimeSeries(int elementTypeID, KeyValuePair<int, IList<OutputHydrograph>> element)
        {
            if (!IsHydrographCountValid(element.Value, elementTypeID))
            {
                // The twelve are listed in the same order that VerifyLIDTimeSeriesOrder enforces.
                IList<TimeSeriesType> expectedLIDTimeSeries = new List<TimeSeriesType>();
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_TOTAL_INFLOW);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_TOTAL_EVAP);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_SURF_INFIL);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_PAVE_PERC);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_SOIL_PERC);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_STOR_EXFIL);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_SURF_RUNOFF);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_DRAIN_OUTFLOW);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_SURF_LEVEL);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_PAVE_LEVEL);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_SOIL_MOIST);
                expectedLIDTimeSeries.Add(TimeSeriesType.LID_STOR_LEVEL);

                foreach (TimeSeriesType lidType in expectedLIDTimeSeries)
                {
                    if (GetCurve(lidType, element.Value) == null)
                    {
                        // Filler series have owner, ID and start time 0 and no flows, so they add
                        // nothing to the ranges GetStatistics gathers.
                        double[] flows = new double[0];
                        element.Value.Add(NewHydrograph(0, 0, 0, OutputIncrement, flows, lidType));
                    }
                }
            }

            // Runs whether or not padding happened, so a correctly sized list in the wrong order
            // is still reordered.
            VerifyLIDTimeSeriesOrder(element);
        }

        /// <summary>
        /// Linear search returning the first series of the given type, or null when none matches.
        /// </summary>
        private OutputHydrograph GetCurve(TimeSeriesType timeSeriesType, IList<OutputHydrograph> curves)
        {
            for (int i = 0; i < curves.Count; i++)
            {
                if (curves[i].TimeSeriesType == timeSeriesType)
                {
                    return curves[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The list is compared position by position against the TimeVariantFieldType values, so
        /// position j must hold the series whose field type is the j-th LID member; the LID
        /// members run on from LID_TOTAL_INFLOW in the order listed here.
        /// </summary>
        private void VerifyLIDTimeSeriesOrder(KeyValuePair<int, IList<OutputHydrograph>> element)
        {
            // Stays true while every position checked so far holds its expected series. The first
            // mismatch sets it false and ends the scan.
            bool inIncorrectOrder = true;

            for (int j = 0; j < element.Value.Count; j++)
            {
                // Position j is turned into the field type j places after LID_TOTAL_INFLOW.
                // Positions whose field type is none of the twelve cases are not checked.
                switch ((TimeVariantFieldType)(j + (int)TimeVariantFieldType.LID_TOTAL_INFLOW))
                {
                    case TimeVariantFieldType.LID_TOTAL_INFLOW:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_TOTAL_INFLOW)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_TOTAL_EVAP:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_TOTAL_EVAP)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_SURF_INFIL:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_SURF_INFIL)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_PAVE_PERC:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_PAVE_PERC)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_SOIL_PERC:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_SOIL_PERC)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_STOR_EXFIL:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_STOR_EXFIL)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_SURF_RUNOFF:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_SURF_RUNOFF)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_DRAIN_OUTFLOW:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_DRAIN_OUTFLOW)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_SURF_LEVEL:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_SURF_LEVEL)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_PAVE_LEVEL:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_PAVE_LEVEL)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_SOIL_MOIST:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_SOIL_MOIST)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                    case TimeVariantFieldType.LID_STOR_LEVEL:
                        if (element.Value[j].TimeSeriesType != TimeSeriesType.LID_STOR_LEVEL)
                        {
                            inIncorrectOrder = false;
                        }
                        break;
                }

                if (!inIncorrectOrder)
                {
                    break;
                }
            }

            // Any single mismatch triggers a full rebuild rather than a local swap.
            if (!inIncorrectOrder)
            {
                // The rebuilt list always has exactly twelve entries in the fixed order, each the
                // first series of that type found. Series of any other type and later duplicates
                // are not carried over.
                IList<OutputHydrograph> reorderedTimeSeries = new List<OutputHydrograph>(element.Value.Count);
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_TOTAL_INFLOW, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_TOTAL_EVAP, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_SURF_INFIL, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_PAVE_PERC, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_SOIL_PERC, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_STOR_EXFIL, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_SURF_RUNOFF, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_DRAIN_OUTFLOW, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_SURF_LEVEL, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_PAVE_LEVEL, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_SOIL_MOIST, element.Value));
                reorderedTimeSeries.Add(GetCurve(TimeSeriesType.LID_STOR_LEVEL, element.Value));

                // The existing list is cleared and refilled rather than replaced, so the
                // dictionary entry and any other holder of this list see the new order.
                element.Value.Clear();

                for (int i = 0; i < reorderedTimeSeries.Count; i++)
                {
                    element.Value.Add(reorderedTimeSeries[i]);
                }
            }
        }

        /// <summary>
        /// End time is always the header's, whatever start time is passed, so filler series created
        /// with start 0 still end at the run's end time.
        /// </summary>
        private OutputHydrograph NewHydrograph(int ownerId, int id, double startTime, double increment,
                                               double[] flows, TimeSeriesType timeSeriesType)
        {
            LIDOutputHydrograph hydrograph = new LIDOutputHydrograph();
            hydrograph.OwnerID = ownerId;
            hydrograph.ID = id;
            hydrograph.TimeSeriesType = timeSeriesType;
            hydrograph.StartTime = startTime;
            hydrograph.Increment = increment;
            hydrograph.EndTime = Header.EndTime;
            hydrograph.Flows = flows;
            return hydrograph;
        }

        /// <summary>
        /// Folds each series' value range into minMax, keyed by field type. This happens only for
        /// lists whose count matches the header's field count; other lists leave minMax unchanged.
        /// </summary>
        private void GetStatistics(int elementTypeID, IDictionary<TimeVariantFieldType, double[]> minMax, KeyValuePair<int, IList<OutputHydrograph>> element)
        {
            if (IsHydrographCountValid(element.Value, elementTypeID))
            {
                for (int index = 0; index < element.Value.Count; index++)
                {
                    // Stays InvalidOrNotSet for a series outside the twelve LID types, and that
                    // series' range is then gathered under this key.
                    TimeVariantFieldType timeInt = TimeVariantFieldType.InvalidOrNotSet;

                    switch (element.Value[index].TimeSeriesType)
                    {
                        case TimeSeriesType.LID_TOTAL_INFLOW:
                            timeInt = TimeVariantFieldType.LID_TOTAL_INFLOW;
                            break;
                        case TimeSeriesType.LID_TOTAL_EVAP:
                            timeInt = TimeVariantFieldType.LID_TOTAL_EVAP;
                            break;
                        case TimeSeriesType.LID_SURF_INFIL:
                            timeInt = TimeVariantFieldType.LID_SURF_INFIL;
                            break;
                        case TimeSeriesType.LID_PAVE_PERC:
                            timeInt = TimeVariantFieldType.LID_PAVE_PERC;
                            break;
                        case TimeSeriesType.LID_SOIL_PERC:
                            timeInt = TimeVariantFieldType.LID_SOIL_PERC;
                            break;
                        case TimeSeriesType.LID_STOR_EXFIL:
                            timeInt = TimeVariantFieldType.LID_STOR_EXFIL;
                            break;
                        case TimeSeriesType.LID_SURF_RUNOFF:
                            timeInt = TimeVariantFieldType.LID_SURF_RUNOFF;
                            break;
                        case TimeSeriesType.LID_DRAIN_OUTFLOW:
                            timeInt = TimeVariantFieldType.LID_DRAIN_OUTFLOW;
                            break;
                        case TimeSeriesType.LID_SURF_LEVEL:
                            timeInt = TimeVariantFieldType.LID_SURF_LEVEL;
                            break;
                        case TimeSeriesType.LID_PAVE_LEVEL:
                            timeInt = TimeVariantFieldType.LID_PAVE_LEVEL;
                            break;
                        case TimeSeriesType.LID_SOIL_MOIST:
                            timeInt = TimeVariantFieldType.LID_SOIL_MOIST;
                            break;
                        case TimeSeriesType.LID_STOR_LEVEL:
                            timeInt = TimeVariantFieldType.LID_STOR_LEVEL;
                            break;
                    }

                    // A field type seen for the first time starts at {MaxValue, MinValue}, so the
                    // first nonempty series sets its range.
                    if (!minMax.ContainsKey(timeInt))
                        minMax.Add(timeInt, new double[] { double.MaxValue, double.MinValue });

                    // index1 is the array held in minMax, so the updates below change the stored
                    // range directly.
                    double[] index1 = minMax[timeInt];
                    OutputHydrograph outputHydrograph = element.Value[index];
                    // The flows are cloned before sorting so the hydrograph's stored order is left
                    // as it is; after sorting, the two ends give min and max. Example: an existing
                    // range {2, 9} and flows {4, 12, 1} sort to {1, 4, 12}, widening the range to
                    // {1, 12}.
                    double[] destinationArray = (double[])outputHydrograph.Flows.Clone();
                    Array.Sort<double>(destinationArray);
                    double min = double.MaxValue;
                    double max = double.MinValue;

                    // Empty series, such as the fillers from VerifyLIDTimeSeries, leave the
                    // accumulated range as it was.
                    if (destinationArray.Length != 0)
                    {
                        min = destinationArray[0];
                        max = destinationArray[destinationArray.Length - 1];
                        index1[0] = Math.Min(index1[0], min);
                        index1[1] = Math.Max(index1[1], max);
                    }
                    minMax[timeInt] = index1;
                }
            }
        }

        private IDomainDataSet DomainDataSet { get; set; }

        /// <summary>
        /// Every hydrograph built here uses the header's increment, so each series and the header
        /// grid agree.
        /// </summary>
        private double OutputIncrement
        {
            get
            {
                return Header.Increment;
            }
        }

        /// <summary>
        /// Both arrays stay null until the first ReadLIDTimeData call and are then shared by every
        /// table this object reads.
        /// </summary>
        private double[] ZEROFLOWS { get; set; }

        private double[] ZEROTIMES { get; set; }
    }
}
