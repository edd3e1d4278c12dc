/*
 * Builds a binary results file of LID time series for the active scenario. The constructor creates
 * the five section writers. StoreGraphs reads the engine's first time step and the calculation
 * options to fill a time-variant header. It then turns each column after the first of every
 * LIDResults_ table into a two-column curve of elapsed time against value and saves it on the
 * results output. Outputs are looked up by header key, or are created and registered on first use,
 * which also adds their definition to the header section. WriteResults, called after StoreGraphs,
 * writes the sections in a fixed order to a temporary file and copies that file over the target.
 */
namespace Syrofen.Calculations.SWMM5.Output
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Support.Common;
    using Syrofen.Calculations.HHSolver.Output;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Calculations.StormSewer.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    #endregion //Using Directives

    /// <summary>
    /// All data enters through StoreGraphs, since StoreHydrographs does nothing.
    /// </summary>
    public class LIDResultsFileWriter : IHHResultsFileWriter
    {
        /// <summary>
        /// Sections are created here, so later lookups in AddResults, GetOutput and WriteSection
        /// find all five section types. lidResults may be null, in which case StoreGraphs does
        /// nothing.
        /// </summary>
        public LIDResultsFileWriter(string filename, Syrofen.Domain.IDomainDataSet domainDataSet, DataSet lidResults)
        {
            Filename = filename;
            Sections = new Dictionary<OutputSectionType, IFileSectionWriter>();
            LIDResults = lidResults;
            DomainDataSet = domainDataSet;
            CreateFileSections();
        }

        /// <summary>
        /// Does nothing; this writer produces no hydrograph data.
        /// </summary>
        public void StoreHydrographs()
        {
        }

        public void StoreGraphs()
        {
            // Only the first table's row count gates the whole run; later tables are still
            // processed even when empty. A null DataSet skips everything, including opening the
            // engine connection.
            if (LIDResults != null && LIDResults.Tables[0].Rows.Count > 0)
            {
                int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                Syrofen.Domain.IModelingElementManager scenarioManager = DomainDataSet.ScenarioManager;

                // One header keyed on the active scenario serves both outputs, so repeated calls
                // find the same header and results elements through its key instead of creating
                // new ones.
                IDataHeader header = new DataHeader(DataType.FRMNONE, 2, 2, scenarioID, scenarioID);
                header.Label = scenarioManager.Element(scenarioID).Label;

                // GetOutputElement creates and registers these on first use. The results output is
                // constructed with the same TimeVariantHeader object that is filled in below.
                LIDTimeVariantHeaderOutput headerOutput = GetOutputElement(OutputSectionType.TimeVariantHeader, header) as LIDTimeVariantHeaderOutput;
                LIDTimeVariantOutput graphOutput = GetOutputElement(OutputSectionType.TimeVariantResults, header) as LIDTimeVariantOutput;

                Syrofen.Domain.INumericalEngine engine = DomainDataSet.NumericalEngine("SwmmEngine");
                Syrofen.Domain.IResultDataConnection connection = engine.ResultDataConnection;
                // Records whether this method opened the connection, so the finally block closes
                // only a connection it opened itself.
                bool openedConnection = false;
                if (!connection.IsActive(scenarioID))
                {
                    openedConnection = true;
                    connection.Open(scenarioID);
                }

                try
                {
                    // Only timeSteps[0] is used, as the start time; the step count comes from the
                    // increment and the duration instead.
                    double[] timeSteps = connection.TimeStepsInSeconds(scenarioID);
                    Syrofen.Domain.IScenario scenario = scenarioManager.Element(scenarioID) as Syrofen.Domain.IScenario;
                    int calculationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
                    Syrofen.Domain.ICalculationOptionsManager optionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");

                    // The options give increment and duration in hours; both are converted to
                    // seconds and rounded to whole seconds. For example, 0.25 h becomes 900 s and
                    // 6 h becomes 21600 s.
                    double increment = Math.Round(
                        Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(optionsManager, calculationOptionsID), Unit.Hours),
                        0, MidpointRounding.AwayFromZero);
                    double duration = Math.Round(
                        Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(optionsManager, calculationOptionsID), Unit.Hours),
                        0, MidpointRounding.AwayFromZero);

                    TimeVariantHeader timeVariantHeader = (TimeVariantHeader)headerOutput.TimeVariantHeader;
                    // Convert.ToInt64 rounds the start time to the nearest second. Increment and
                    // duration are already whole, so 900 and 21600 pass through as they are.
                    timeVariantHeader.StartTime = Convert.ToInt64(timeSteps[0]);
                    timeVariantHeader.Increment = Convert.ToInt64(increment);
                    timeVariantHeader.EndTime = Convert.ToInt64(duration);
                    // The step count comes from MathLibrary.GetRowCount over start, increment and
                    // end, not from the length of timeSteps.
                    timeVariantHeader.NumberOfTimeSteps = MathLibrary.GetRowCount(timeSteps[0], increment, duration, 0);

                    for (int tableIndex = 0; tableIndex < LIDResults.Tables.Count; tableIndex++)
                    {
                        DataTable table = LIDResults.Tables[tableIndex];
                        // Tables without the LIDResults_ prefix are skipped, so the DataSet may
                        // carry other tables.
                        if (!table.TableName.StartsWith("LIDResults_"))
                            continue;

                        // Each LID table must carry ElementID and LID_ParentCatchment as int
                        // extended properties; the casts throw if either is missing or of another
                        // type.
                        int elementID = (int)table.ExtendedProperties["ElementID"];
                        string label = (string)table.ExtendedProperties["Label"];
                        int catchmentID = (int)table.ExtendedProperties["LID_ParentCatchment"];

                        // Column 0 is skipped and each later column becomes its own curve. A table
                        // whose columns after the first are Inflow and Evaporation therefore
                        // yields two SaveGraphData calls.
                        for (int column = 1; column < table.Columns.Count; column++)
                        {
                            string columnName = table.Columns[column].ColumnName;
                            // Unrecognised column names map to FieldType.Blank and
                            // DataType.FRMNONE instead of failing, and their curve is still saved.
                            FieldType fieldType = GetFieldTypeFor(columnName);
                            DataType dataType = GetDataTypeFor(columnName);

                            const int group = 1;
                            const int columnCount = 2;
                            int rowCount = table.Rows.Count;
                            // The array is indexed from 1: group 1, rows 1 to rowCount, column 1
                            // for elapsed time and column 2 for the value, so index 0 of each
                            // dimension stays 0. For 3 rows this allocates [2,4,3].
                            double[,,] groupTable = new double[group + 1, rowCount + 1, columnCount + 1];

                            CalcTableType calcTable = CalcTableType.New();
                            calcTable.GroupType = FieldType.Blank;
                            calcTable.GraphOutput = GraphOutputType.Curve;
                            calcTable.nRows = rowCount;
                            calcTable.OwnerType = DataType.LIDResults;
                            calcTable.OwnerLabel = string.Empty;
                            calcTable.OwnerTag = string.Empty;
                            calcTable.nCols = columnCount;
                            // ColType, ColLabel and ColConvert hold three entries to match the
                            // 1-based columns, with entry 0 as a placeholder.
                            calcTable.ColType = new FieldType[] { FieldType.Blank, FieldType.TimeElapsed, fieldType };
                            calcTable.ColLabel = new string[] { "", "", "" };
                            calcTable.ColConvert = new double[] { double.NaN, 1d, 1d };
                            calcTable.Type = dataType;
                            calcTable.Label = string.Empty;
                            calcTable.Tag = string.Empty;
                            // The curve is owned by the parent catchment and identified by the LID
                            // element's ID.
                            calcTable.OwnerID = catchmentID;
                            calcTable.ID = elementID;
                            // Row start, step and end are zero, while the elapsed time of each row
                            // is stored explicitly in column 1 of the array.
                            calcTable.RowStart = 0d;
                            calcTable.RowStep = 0d;
                            calcTable.RowEnd = 0d;
                            calcTable.RowType = FieldType.TimeElapsed;

                            for (int row = 1; row <= calcTable.nRows; row++)
                            {
                                // DataTable rows are 0-based, hence row - 1. Both cells are
                                // unboxed as double, so they must hold double values; a DBNull or
                                // another numeric type throws InvalidCastException.
                                DataRow dataRow = table.Rows[row - 1];
                                groupTable[group, row, 1] = (double)dataRow["HmiScenarioResultRecord_ElapsedTime"];
                                groupTable[group, row, 2] = (double)dataRow[column];
                            }

                            graphOutput.SaveGraphData(calcTable, groupTable);
                        }
                    }
                }
                finally
                {
                    // Runs even when reading fails, so a connection opened above is not left open.
                    if (openedConnection)
                        connection.Close(scenarioID);
                }
            }
        }

        /// <summary>
        /// Every added output also registers its FileSectionDefinition with the header section,
        /// which collects the definitions of all outputs. The header section writer must implement
        /// IHeaderFileSectionWriter, or the cast throws.
        /// </summary>
        public void AddResults(IHHOutputElement output)
        {
            ((IHeaderFileSectionWriter)Sections[OutputSectionType.Header]).AddSectionDefinition(output.FileSectionDefinition);
            Sections[output.SectionType].AddOutput(output);
        }

        /// <summary>
        /// Uses the header's key computed with no extra arguments, the same key GetOutputElement
        /// gives new outputs; GetOutputElement creates an output when this returns null.
        /// </summary>
        public IHHOutputElement GetOutput(OutputSectionType section, IDataHeader header)
        {
            return Sections[section].GetOutput(header.GetKey(new object[0]));
        }

        public bool WriteResults()
        {
            // Returns false without writing anything when the target directory does not exist.
            if (!Directory.Exists(Path.GetDirectoryName(Filename)))
                return false;

            BinaryWriter writer = null;
            bool succeeded;
            try
            {
                // Sections go to a temporary file first, and the target is overwritten by
                // File.Copy only after every section has been written, so a failure part way
                // leaves the existing file as it was.
                string tempFile = Path.GetTempFileName();
                FileStream stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.Write);
                writer = new BinaryWriter(stream);

                // Fixed write order, header first and footer last; the header section holds the
                // definitions gathered by AddResults.
                IList<OutputSectionType> sectionOrder = new List<OutputSectionType>
                {
                    OutputSectionType.Header,
                    OutputSectionType.CalculationMessages,
                    OutputSectionType.TimeVariantHeader,
                    OutputSectionType.TimeVariantResults,
                    OutputSectionType.Footer
                };
                foreach (OutputSectionType section in sectionOrder)
                    WriteSection(section, writer);

                // The writer is closed and set to null before copying so the temp file is flushed
                // and released, and the finally block does not close it again.
                writer.Close();
                writer = null;

                File.Copy(tempFile, Filename, true);
                File.Delete(tempFile);
                succeeded = true;
            }
            catch
            {
                // Any exception from creating, writing, copying or deleting ends here and is
                // reported only as false.
                succeeded = false;
            }
            finally
            {
                // Reached with a non-null writer only on the failure path, where it was not yet
                // closed.
                if (writer != null)
                    writer.Close();
            }
            return succeeded;
        }

        /// <summary>
        /// Registers one writer per section type. Dictionary.Add throws on a duplicate key, so this
        /// runs once, from the constructor.
        /// </summary>
        private void CreateFileSections()
        {
            Sections.Add(OutputSectionType.Header, SectionWriterFactory.NewSection(OutputSectionType.Header));
            Sections.Add(OutputSectionType.CalculationMessages, SectionWriterFactory.NewSection(OutputSectionType.CalculationMessages));
            Sections.Add(OutputSectionType.TimeVariantHeader, SectionWriterFactory.NewSection(OutputSectionType.TimeVariantHeader));
            Sections.Add(OutputSectionType.TimeVariantResults, SectionWriterFactory.NewSection(OutputSectionType.TimeVariantResults));
            Sections.Add(OutputSectionType.Footer, SectionWriterFactory.NewSection(OutputSectionType.Footer));
        }

        private void WriteSection(OutputSectionType sectionType, BinaryWriter writer)
        {
            Sections[sectionType].Write(writer);
        }

        /// <summary>
        /// Maps a column name to the curve's data type; names not listed, including the elapsed
        /// time column, give DataType.FRMNONE.
        /// </summary>
        private DataType GetDataTypeFor(string name)
        {
            switch (name)
            {
                case "LIDResults_Inflow":
                    return DataType.BMP_Inflow;
                case "LIDResults_Evaporation":
                    return DataType.BMP_Evaporation;
                case "LIDResults_SurfaceInfiltration":
                    return DataType.BMP_SurfaceInfiltration;
                case "LIDResults_PavementPerc":
                    return DataType.BMP_PavementPerc;
                case "LIDResults_SoilPerc":
                    return DataType.BMPSoilPerc;
                case "LIDResults_BottomInfiltration":
                    return DataType.BMP_BottomInfiltration;
                case "LIDResults_SurfaceRunoff":
                    return DataType.BMPSurfaceRunoff;
                case "LIDResults_DrainOutflow":
                    return DataType.LIDResults_DrainOutflow;
                case "LIDResults_SurfaceDepth":
                    return DataType.SurfaceLayerDepth;
                case "LIDResults_PavementLevel":
                    return DataType.PavementLayerWLEV;
                case "LIDResults_SoilPavementMoisture":
                    return DataType.SoilPavementMoisture;
                case "LIDResults_StorageDepth":
                    return DataType.StorageLayerDepth;
                default:
                    return DataType.FRMNONE;
            }
        }

        /// <summary>
        /// Maps a column name to the value column's field type, and unknown names give
        /// FieldType.Blank. StoreGraphs reaches the elapsed time entry only when that column sits
        /// after column 0.
        /// </summary>
        private FieldType GetFieldTypeFor(string name)
        {
            switch (name)
            {
                case "HmiScenarioResultRecord_ElapsedTime":
                    return FieldType.TimeElapsed;
                case "LIDResults_Inflow":
                    return FieldType.Inflow;
                case "LIDResults_Evaporation":
                    return FieldType.Evaporation;
                case "LIDResults_SurfaceInfiltration":
                    return FieldType.SurfaceInfiltration;
                case "LIDResults_PavementPerc":
                    return FieldType.PavementPercolation;
                case "LIDResults_SoilPerc":
                    return FieldType.SoilPercolation;
                case "LIDResults_BottomInfiltration":
                    return FieldType.BottomInfiltration;
                case "LIDResults_SurfaceRunoff":
                    return FieldType.SurfaceRunoff;
                case "LIDResults_DrainOutflow":
                    return FieldType.DrainOutflow;
                case "LIDResults_SurfaceDepth":
                    return FieldType.SurfaceDepth;
                case "LIDResults_PavementLevel":
                    return FieldType.PavementLevel;
                case "LIDResults_SoilPavementMoisture":
                    return FieldType.SoilPavementMoisture;
                case "LIDResults_StorageDepth":
                    return FieldType.StorageDepth;
                default:
                    return FieldType.Blank;
            }
        }

        /// <summary>
        /// Returns the existing output for this section and header key, or builds one, labels it
        /// and registers it through AddResults so later calls find it. Only the two time-variant
        /// sections are built here, and StoreGraphs calls it only with those.
        /// </summary>
        private IHHOutputElement GetOutputElement(OutputSectionType section, IDataHeader header)
        {
            IHHOutputElement output = GetOutput(section, header);
            if (output == null)
            {
                if (section == OutputSectionType.TimeVariantHeader)
                {
                    output = new LIDTimeVariantHeaderOutput(header.GetKey(new object[0]), header.ModelingElementType,
                        header.ElementTypeID, header.ID);
                }
                else if (section == OutputSectionType.TimeVariantResults)
                {
                    // The header output is fetched or created first so the results output is built
                    // around that same TimeVariantHeader. Asking for the results section alone
                    // therefore registers the header output too.
                    LIDTimeVariantHeaderOutput headerOutput = (LIDTimeVariantHeaderOutput)GetOutputElement(OutputSectionType.TimeVariantHeader, header);
                    output = new LIDTimeVariantOutput(header.GetKey(new object[0]), header.ID,
                        headerOutput.TimeVariantHeader, DomainDataSet);
                }
                output.Label = header.Label;
                AddResults(output);
            }
            return output;
        }

        private string Filename { get; set; }

        private DataSet LIDResults { get; set; }

        private Syrofen.Domain.IDomainDataSet DomainDataSet { get; set; }

        /// <summary>
        /// Keyed by section type and filled with all five types in the constructor.
        /// </summary>
        private IDictionary<OutputSectionType, IFileSectionWriter> Sections { get; set; }
    }
}
