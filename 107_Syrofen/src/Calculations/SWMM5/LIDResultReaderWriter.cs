/*
 * Turns the per-LID text reports left by a run into one DataSet with a table per LID control, and
 * hands that DataSet to LIDResultsFileWriter. ProcessLIDOutputFIles first asks the active
 * scenario's engine for its master time steps. For each report it then strips the header, parses
 * the tab-separated rows into a table tagged with the element's id, parent catchment and label,
 * and drops rows whose times repeat, are unknown to the engine or form a stray first row.
 * ProcessResults runs that without progress feedback and writes the file. All lookups go through
 * the domain data set given to the constructor and use the scenario that is active at call time.
 */
using System; 
using System.Collections.Generic;
using System.Data;
using System.Text;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.FileParser;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using HDSIO = System.IO;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5
{
    public class LIDResultReaderWriter : ILIDResultReaderWriter
    {
        /// <summary>
        /// The only state; each call re-reads the active scenario id through it, so one instance
        /// can serve successive scenarios.
        /// </summary>
        IDomainDataSet m_domainDataSet;
        const int OUT_OF_RANGE = -1;
        /// <summary>
        /// Serves as the column holding elapsed seconds once the date column is dropped, and, in
        /// MergeLIDTimeSteps, as the index of the first table.
        /// </summary>
        const int TIME_COLUMN_INDEX = 0;
        const int FIELD_OFFSET = 0;
        /// <summary>
        /// Element type id handed to the field manager for the LID parent-catchment and label
        /// lookups.
        /// </summary>
        const int LID_ELEMENT_TYPE = 701;
        //Table 0 is the time column
        //Table 1 is the first LID Control, 2 the second, and so on

        public LIDResultReaderWriter(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        /// <summary>
        /// Reads the LID result files into a single data set
        /// </summary>
        public DataSet ProcessLIDOutputFIles(IList<LIDResult> results, IEngineFeedback engineFeedback)
        {
            // Lookups keyed by LID element id, read once before the loop; each parsed table takes
            // its parent catchment id and label from them.
            IHmIDToObjectDictionary lidParentCatchments = 
                (IHmIDToObjectDictionary)DomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", 
                    LID_ELEMENT_TYPE).GetValues();
            IHmIDToObjectDictionary lidLabel =
                (IHmIDToObjectDictionary)DomainDataSet.FieldManager.ModelingElementField("Label",
                    Syrofen.Domain.ModelingElementType.DomainElement, LID_ELEMENT_TYPE).GetValues();

            string strProcessingLIDs = TextManager.Current["EpaSwmmCatchmentCalculator_ProcessingLIDs"];

            // The timer runs only when feedback is given; it throttles the message pumping in the
            // loop below.
            HmCodeTimer timer = new HmCodeTimer();
            if (engineFeedback != null)
            {
                engineFeedback.OnCalculationStepStarted();
                timer.Start();
            }

            try
            {
                // The composite engine resolves the engine used by the active scenario; its result
                // connection supplies the master time steps that LID rows are later matched
                // against.
                ICompositeNumericalEngine compositeNumericalEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
                INumericalEngine epaSwmmEngine = compositeNumericalEngine.GetActiveNumericalEngine(DomainDataSet.ScenarioManager.ActiveScenarioID);

                // Both stay null when the run has no results, and the map is also set back to null
                // when it has fewer than two steps; a null map skips the master-time filter below.
                IDictionary<double, int> masterTimeStepMap = null;
                double[] masterTimeStepInSeconds = null;

                // Set only when this method opened the connection, so the finally block closes
                // what it opened and leaves a connection opened elsewhere as it was.
                bool dataOpenedThisWay = false;

                try
                {
                    //Make sure the epaSwmmEngine result data connection is open - no error if it is already open
                    if (!epaSwmmEngine.ResultDataConnection.IsActive(DomainDataSet.ScenarioManager.ActiveScenarioID))
                    {
                        epaSwmmEngine.ResultDataConnection.Open(DomainDataSet.ScenarioManager.ActiveScenarioID);
                        dataOpenedThisWay = true;
                    }

                    if (epaSwmmEngine.ResultDataConnection.HasResults(DomainDataSet.ScenarioManager.ActiveScenarioID))
                    {
                        masterTimeStepInSeconds = epaSwmmEngine.ResultDataConnection.TimeStepsInSeconds(DomainDataSet.ScenarioManager.ActiveScenarioID);
                        // Maps time in seconds to step index; only the keys are used here, for
                        // exact membership tests.
                        masterTimeStepMap = DictionaryLibrary.NewDictionary<double, int>(masterTimeStepInSeconds.Length);
                        for (int i = 0; i < masterTimeStepInSeconds.Length; i++)
                        {
                            masterTimeStepMap.Add(masterTimeStepInSeconds[i], i);
                        }

                        // One step or none is treated as unusable: the map is dropped, so no rows
                        // get filtered against it.
                        if (masterTimeStepMap.Count < 2)
                        {
                            masterTimeStepMap = null;

                            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ProcessLIDOutputFiles", "There was a problem retrieving time steps for " + epaSwmmEngine.NumericalEngineTypeName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading time steps are only traced; the LID files are still
                    // processed.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ProcessLIDOutputFiles", ex);
                    masterTimeStepInSeconds = null;
                }
                finally
                {
                    if (dataOpenedThisWay)
                    {
                        epaSwmmEngine.ResultDataConnection.Close(DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                }

                // Holds one table per readable result file, each named LIDResults_ followed by the
                // element id.
                DataSet lidResults = new DataSet("LIDResults");

                for (int resultIndex = 0; resultIndex < results.Count; resultIndex++)
                {
                    if (engineFeedback != null)
                    {
                        bool abort = false;
                        // Reports the share of results handled so far, computed from the index of
                        // this file and the total count.
                        engineFeedback.OnCalculationProgress(
                            new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(resultIndex, results.Count), strProcessingLIDs, abort));
                        // Pumps the Windows message queue at most about every 125 ms of timer time
                        // and then restarts the timer, so the UI stays responsive during long
                        // runs.
                        if (timer.ElapsedMilliseconds > 125)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            timer.Start();
                        }

                        if (abort)
                        {
                            break;
                        }
                    }

                    //Create a data table from the CSL Results file
                    LIDResult result = results[resultIndex];

                    int lidId = result.ElementId;
                    string resultFilename = result.Filename;

                    // Missing reports are traced and skipped, so the DataSet can hold fewer tables
                    // than there are results.
                    if (!HDSIO.File.Exists(resultFilename))
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ProcessLIDOutputFiles", resultFilename + " not found.");
                        continue;
                    }
                    // The temp file receives only the data lines and is deleted in the finally
                    // block, whether parsing succeeds or throws.
                    string temporaryFileName = HDSIO.Path.GetTempFileName();
                    try
                    {
                        using (HDSIO.StreamReader reader = new HDSIO.StreamReader(resultFilename, Encoding.ASCII))
                        using (HDSIO.StreamWriter writer = new HDSIO.StreamWriter(temporaryFileName, false, Encoding.ASCII))
                        {
                            //Skip-parsing every line until we hit "------------"
                            string resultLine = reader.ReadLine();
                            // Header skip: stops on the first line that starts with the run of
                            // dashes and a space. If no such line is found, the reader reaches the
                            // end, nothing is copied and the parsed table is empty.
                            while (resultLine != null)
                            {
                                if (resultLine.StartsWith("----------- "))
                                {
                                    break;
                                }
                                resultLine = reader.ReadLine();
                            }
                            // Skips the separator line itself; copying starts with the line after
                            // it.
                            resultLine = reader.ReadLine();
                            while (resultLine != null)
                            {
                                // Blank and whitespace-only lines are dropped so they never reach
                                // the parser.
                                if (!string.IsNullOrEmpty(resultLine.Trim()))
                                {
                                    writer.WriteLine(resultLine);
                                }
                                resultLine = reader.ReadLine();
                            }
                        }

                        // Field order must match the report's tab-separated columns: a date, the
                        // elapsed time, then twelve result values, fourteen in all.
                        TextFieldCollection fieldCollection = new TextFieldCollection();
                        fieldCollection.Add(new TextField("BaseDate", System.TypeCode.DateTime));
                        fieldCollection.Add(new TextField("HmiScenarioResultRecord_ElapsedTime", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_Inflow", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_Evaporation", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_SurfaceInfiltration", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_PavementPerc", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_SoilPerc", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_BottomInfiltration", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_SurfaceRunoff", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_DrainOutflow", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_SurfaceDepth", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_PavementLevel", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_SoilPavementMoisture", System.TypeCode.Double));
                        fieldCollection.Add(new TextField("LIDResults_StorageDepth", System.TypeCode.Double));

                        // Parses the cleaned temp file as tab-delimited text with blanks removed,
                        // naming the result after the LID element id.
                        TextFieldParser parser = new TextFieldParser(temporaryFileName);
                        parser.TextFields = fieldCollection;
                        parser.RemoveBlanks = true;
                        parser.Delimeter = '\t';
                        parser.FileFormat = FileFormat.Delimited;
                        parser.FileName = temporaryFileName;
                        parser.TableName = "LIDResults_" + lidId;
                        // A line the parser cannot convert is traced with its file name, line
                        // number and text, and Continue is set so that later lines are still
                        // parsed.
                        parser.RecordFailed += delegate(ref int CurrentLineNumber, string LineText, string ErrorMessage, ref bool Continue)
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RecordFailed (" + HDSIO.Path.GetFileName(resultFilename) + ")", "At line " + CurrentLineNumber + ":  '" + LineText + "'  (" + ErrorMessage + ")");
                            Continue = true;
                        };

                        DataTable dataTable = parser.ParseToDataTable();
                        // The element id, parent catchment id and label go along as extended
                        // properties, since the table itself holds only times and values.
                        dataTable.ExtendedProperties.Add("ElementID", lidId);

                        // Unboxing casts: the values stored for this LID id must be an int and a
                        // string.
                        int parentID = (int)lidParentCatchments[lidId];
                        dataTable.ExtendedProperties.Add("LID_ParentCatchment", parentID);

                        string controlName = (string)lidLabel[lidId];
                        dataTable.ExtendedProperties.Add("Label", controlName);

                        // Removing the date column shifts the elapsed time into column 0, which
                        // every TIME_COLUMN_INDEX read below depends on.
                        dataTable.Columns.RemoveAt(TIME_COLUMN_INDEX); //Remove the little date column we don't need

                        // Note: this does not appear to ever happen, but left in for safetly.
                        HmIDCollection idsToRemove = new HmIDCollection(dataTable.Rows.Count);
                        // Each row is compared with the row just before it in the unfiltered
                        // table, and marked when the two times are within 1 second of each other.
                        // With times 300, 300.6 and 301.2, both later rows are marked, even though
                        // 301.2 is 1.2 from the row that is kept.
                        for (int i = 1; i < dataTable.Rows.Count; i++)
                        {
                            double value1 = (double)dataTable.Rows[i - 1][TIME_COLUMN_INDEX];
                            double value2 = (double)dataTable.Rows[i][TIME_COLUMN_INDEX];
                            if (MathLibrary.EqualsWithinAbsoluteTolerance(value1, value2, 1))
                            {
                                idsToRemove.Add(i);
                            }
                        }

                        if (idsToRemove.Count > 0)
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ProcessLIDOutputFiles", idsToRemove.Count + " duplicate time steps found in LID Output");
                            // Removing from the highest index down keeps the lower marked indices
                            // pointing at the same rows.
                            for (int i = idsToRemove.Count - 1; i > -1; i--)
                            {
                                double value1 = (double)dataTable.Rows[i][TIME_COLUMN_INDEX];
                                dataTable.Rows.RemoveAt(idsToRemove[i]);
                            }
                        }

                        // Note: this does happen and confuses the download process.  We're removing rows from the
                        // data here that the master time steps from the runoff calculator cannot coordinate with.
                        if (masterTimeStepMap != null)
                        {
                            // The collection is reused for a second pass over the rows that
                            // survived the duplicate pass.
                            idsToRemove.Clear();
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                double timeStepInSeconds = (double)dataTable.Rows[i][TIME_COLUMN_INDEX];
                                // Uses exact double equality against the master times: a row at
                                // 300.0000001 is dropped when the master holds 300.
                                if (!masterTimeStepMap.ContainsKey(timeStepInSeconds))
                                {
                                    idsToRemove.Add(i);
                                }
                            }

                            if (idsToRemove.Count > 0)
                            {
                                // Again works back to front, so earlier marked indices stay valid
                                // as rows are removed.
                                for (int i = idsToRemove.Count - 1; i > -1; i--)
                                {
                                    double timeStepInSeconds = (double)dataTable.Rows[idsToRemove[i]][TIME_COLUMN_INDEX];
                                    dataTable.Rows.RemoveAt(idsToRemove[i]);
                                }
                            }
                        }

                        // This the phantom first row - remove it.
                        if (dataTable.Rows.Count >= 2)
                        {
                            idsToRemove.Clear();

                            // Only the first two rows left after both filters are compared.
                            double time1 = (double)dataTable.Rows[0][TIME_COLUMN_INDEX];
                            double time2 = (double)dataTable.Rows[1][TIME_COLUMN_INDEX];

                            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                            int hydraulicCalcID = activeScenario.CalculationOptionsID("IxsalioProductEngine");
                            ICalculationOptionsManager swmmOptionManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                            // The output increment is converted from hours to seconds and rounded
                            // to whole seconds, with midpoints rounded away from zero; 0.25
                            // becomes 900.
                            double outputIncrementSeconds = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(swmmOptionManager, hydraulicCalcID), Unit.Hours), 0, MidpointRounding.AwayFromZero);

                            // Row 0 is removed only when its time is later than row 1's and also
                            // beyond one output increment. With an increment of 900, times 3600
                            // then 900 drop row 0, while 900 then 1800 keep it.
                            if (time1 > time2 && time1 > outputIncrementSeconds)
                            {
                                idsToRemove.Add(0);
                                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ProcessLIDOutputFiles", "The first time step " + time1 + " is greater than the second " + time2 + " and is greater than the output increment " + outputIncrementSeconds);
                                for (int i = idsToRemove.Count - 1; i > -1; i--)
                                {
                                    dataTable.Rows.RemoveAt(idsToRemove[i]);
                                }
                            }
                        }

                        // Reached only when parsing and filtering succeed; an exception leaves the
                        // loop, skips the remaining files and propagates after the temp file is
                        // deleted.
                        lidResults.Tables.Add(dataTable);
                    }
                    finally
                    {
                        HDSIO.File.Delete(temporaryFileName);
                    }
                }

                return lidResults;
            }
            finally
            {
                // Runs on return and on exception, so the step-finished notice pairs with the
                // step-started one and the timer is disposed.
                if (engineFeedback != null)
                {
                    engineFeedback.OnCalculationStepFinished();
                }
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Writes results to an EpaSwmmOutputFile and returns the filename created
        /// </summary>
        public string ProcessResults(IList<LIDResult> results)
        {
            // Null feedback means no progress events and no message pumping.
            DataSet processedResults = ProcessLIDOutputFIles(results, null);

            // Null comes back when no table was produced, for example when every result file is
            // missing; in that case nothing is written.
            if (processedResults != null && processedResults.Tables.Count > 0)
            {
                // The file name comes from OutputFileLibrary for the active scenario; the writer
                // gets the whole DataSet along with the extended properties of each table.
                string epaSwmmOutputFilename = OutputFileLibrary.GetLIDFilename(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);
                IHHResultsFileWriter fileWriter = new Output.LIDResultsFileWriter(epaSwmmOutputFilename, DomainDataSet, processedResults);

                fileWriter.StoreGraphs();
                fileWriter.WriteResults();
                return epaSwmmOutputFilename;
            }

            return null;
        }

        /// <summary>
        /// Builds a running time axis from the times in table 0 and folds each later table's times
        /// into it through HydrographAdditionLibrary.AddTwoHydrographs. It passes zero-filled value
        /// arrays, keeps the returned arrays as the new running pair, and returns only the merged
        /// times.
        /// </summary>
        private double[] MergeLIDTimeSteps(DataSet lidResults)
        {
            double[] overallTimeSteps = new double[lidResults.Tables[TIME_COLUMN_INDEX].Rows.Count];
            for (int i = 0; i < lidResults.Tables[TIME_COLUMN_INDEX].Rows.Count; i++)
            {
                overallTimeSteps[i] = (double)lidResults.Tables[TIME_COLUMN_INDEX].Rows[i][TIME_COLUMN_INDEX];
            }

            double[] overallValues = new double[overallTimeSteps.Length];
            for (int tableIndex = TIME_COLUMN_INDEX + 1; tableIndex < lidResults.Tables.Count; tableIndex++)
            {
                DataTable dataTable = lidResults.Tables[tableIndex];
                double[] partialTimeSteps = new double[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    partialTimeSteps[i] = (double)dataTable.Rows[i][TIME_COLUMN_INDEX];
                }
                double[] partialValues = new double[partialTimeSteps.Length];
                HydrographAdditionLibrary.AddTwoHydrographs(partialTimeSteps, partialValues, overallTimeSteps, overallValues, out overallTimeSteps, out overallValues);
            }

            return overallTimeSteps;
        }

        /// <summary>
        /// Builds the same time-to-index map as the inline loop in ProcessLIDOutputFIles;
        /// Dictionary.Add throws ArgumentException if two time steps are equal.
        /// </summary>
        private IDictionary<double, int> CreateMasterTimeStepMap(double[] masterTimeStepInSeconds)
        {
            IDictionary<double, int> dictionary = new Dictionary<double, int>(masterTimeStepInSeconds.Length);

            for (int i = 0; i < masterTimeStepInSeconds.Length; i++)
            {
                dictionary.Add(masterTimeStepInSeconds[i], i);
            }

            return dictionary;
        }

        /// <summary>
        /// Adds a LIDResults_SurfaceRunoffHydrograph column to a parsed table by scaling each row's
        /// surface runoff by the tributary area; catchments using the rational method get no
        /// column.
        /// </summary>
        void AddSurfaceRunoffHydrograph(DataTable dataTable, int elementID, int catchmentID)
        {
            if ((RunoffMethodTypeEnum)RunoffMethodTypeField.GetValue(catchmentID) == RunoffMethodTypeEnum.RationalMethodType)
            {
                return;
            }

            ((IUnitizedField)UnifiedAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            ((IUnitizedField)AreaOfEachUnitField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

            // Both area fields have just had their working unit set to acres. The area is the
            // catchment's unified area when the LID occupies the full catchment, and otherwise the
            // area per unit times the replicate count, e.g. 0.05 × 4 = 0.2.
            double tributaryAreaAcresField = 0;
            if ((bool)OccupiesFullCatchmentField.GetValue(elementID))
            {
                tributaryAreaAcresField = (double)UnifiedAreaField.GetValue(catchmentID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else
            {
                tributaryAreaAcresField = (double)AreaOfEachUnitField.GetValue(elementID) * (int)NumberOfReplicateUnitsField.GetValue(elementID);
            }

            if (tributaryAreaAcresField > 0) //Some controls don't include a fraction area so they won't have surface runoff at all.
            {
                // The column exists only when the area is positive, so code reading the table must
                // not assume it is there.
                DataColumn dataColumn = dataTable.Columns.Add("LIDResults_SurfaceRunoffHydrograph", typeof(double));

                try
                {
                    // BeginLoadData suspends notifications, index maintenance and constraints
                    // while values are set; EndLoadData in the finally restores them even if a
                    // row's cast throws.
                    dataTable.BeginLoadData();

                    for (int row = 0; row < dataTable.Rows.Count; row++)
                    {
                        DataRow dataRow = dataTable.Rows[row];

                        // Per row the value is runoff / 12 × area / 3600. With runoff 1.2 and area
                        // 0.2 that gives 0.1 × 0.2 / 3600, about 5.6e-6; a DBNull runoff makes the
                        // cast throw.
                        double runoffVolume = (double)dataRow["LIDResults_SurfaceRunoff"];
                        double averageIncrementalInchesForTributaryAreaField = runoffVolume / 12; //Convert into average feet
                        double averageIncrementalFeetForLID = averageIncrementalInchesForTributaryAreaField * tributaryAreaAcresField;
                        //divide the incremental feet by the seconds since the last time step to get the flowrate
                        double incrementalFeetPerSecond = averageIncrementalFeetForLID / 3600;
                        dataRow[dataColumn] = incrementalFeetPerSecond;
                    }
                }
                finally
                {
                    dataTable.EndLoadData();
                }
            }
        }

        IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Each of these field properties asks the field manager again on every access instead of
        /// keeping the field.
        /// </summary>
        IField RunoffMethodTypeField
        {
            get
            {
                return DomainDataSet.FieldManager.DomainElementField(
                    "RunoffMethodType",
                    "Hydrologic",
                    "Catchment");
            }
        }
        IField NumberOfReplicateUnitsField
        {
            get { return DomainDataSet.FieldManager.DomainElementField("Hydrologic_LIDControlNumber", "Hydrologic", "LID"); }
        }

        IField AreaOfEachUnitField
        {
            get { return DomainDataSet.FieldManager.DomainElementField("Hydrologic_LIDControlArea", "Hydrologic", "LID"); }
        }

        IField OccupiesFullCatchmentField
        {
            get { return DomainDataSet.FieldManager.DomainElementField("Hydrologic_OccupiesFullSubcatchment", "Hydrologic", "LID"); }
        }

        IResultNonTimeVariantField UnifiedAreaField
        {
            get { return DomainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IResultNonTimeVariantField; }
        }
    }
}
