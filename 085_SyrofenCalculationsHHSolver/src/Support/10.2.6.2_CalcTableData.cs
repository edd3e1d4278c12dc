/*
 * Builds, stores and reads hydraulic lookup tables in a binary calc-table stream, indexed by the
 * shared Engine.Current.CALCpointer array. Element 0 of that array holds the record count in
 * nArrayElements, and elements 1..n each describe one table: its owner, type, labels, column
 * layout, Offset and Size. Writers add a pointer record with AddCalcPointer, then write an 8-byte
 * group value followed by nRows×nCols doubles in row-major order, growing that record's Size. Each
 * new record starts at the previous record's Offset plus Size, so records lie back to back.
 * Readers find group g at Offset + (g-1)·(8 + nRows·nCols·8) and interpolate linearly between
 * bracketing rows and groups.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// Owns the calc-table data stream and the calc-pointer stream and works against the
    /// engine-wide CALCpointer index. Every write either appends to the newest record or overwrites
    /// a record in place, so records must be filled in the order they were added.
    /// </summary>
    public sealed class CalcTableData : IDisposable
    {
        /// <summary>
        /// Uses physical files in workDir, named by the engine's ppk settings, when
        /// usePhysicalWorkingFiles is true; otherwise both streams live in memory. Either way both
        /// streams are opened before any other member uses them.
        /// </summary>
        public CalcTableData(bool usePhysicalWorkingFiles, string workDir)
        {
            // Initialize CALCpointer File
            //============================
            if (usePhysicalWorkingFiles)
            {
                string fileName = Engine.Current.ppk.CALCpoint;
                string workingPath = workDir;
                this.CalcPointerFile = new WorkingFileStream(System.IO.Path.Combine(workingPath, fileName));

                // Initialize CalcTable File
                //==========================
                fileName = Engine.Current.ppk.CalcTable;
                this.CalcTableFile = new WorkingFileStream(System.IO.Path.Combine(workingPath, fileName));
            }
            else
            {
                this.CalcPointerFile = new WorkingFileMemoryStream();
                this.CalcTableFile = new WorkingFileMemoryStream();
            }

            // Initialize Files
            this.CalcPointerFile.Open(WorkingFileMode.OpenOrCreate);
            this.CalcTableFile.Open(WorkingFileMode.OpenOrCreate);
        }

        /// <summary>
        /// Finalization is suppressed before the streams are closed; a second call does nothing
        /// more because Dispose(bool) nulls both streams.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        /// <summary>
        /// Returns true when no pointer record has the header's FormType as OwnerType together with
        /// the same ID and OwnerID. Labels and sublabels play no part in the match.
        /// </summary>
        public bool NotInCalcPointer(IDataHeader header)
        {
            bool result = true;

            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            string name = header.FormType.ToString() + header.Label + header.Sublabel;
            // Element 0 only carries the record count, so the scan starts at index 1.
            for (int i = 1; i < CalcPointer[0].nArrayElements; i++)
            {
                if (header.FormType == CalcPointer[i].OwnerType &&
                    header.ID == CalcPointer[i].ID &&
                    header.OwnerID == CalcPointer[i].OwnerID)
                {
                    result = false;
                    break;
                }
            }
            return (result);
        }

        /// <summary>
        /// Reads the next 8 bytes at the stream's current position and advances it, so consecutive
        /// calls walk along a row.
        /// </summary>
        public double ReadDouble()
        {
            return this.CalcTableFile.ReadDouble();
        }

        /// <summary>
        /// The offset is an absolute byte position from the start of the calc-table stream, as
        /// stored in a record's Offset.
        /// </summary>
        public double ReadDoubleAt(long offset)
        {
            this.Seek(offset);
            return this.ReadDouble();
        }

        public void Seek(long offset)
        {
            this.CalcTableFile.Seek(offset, SeekOrigin.Begin);
        }

        /// <summary>
        /// Turns each DataTable whose name starts with "LIDResults_" into one two-column
        /// time-series record per recognised result column. Column 1 of each record holds elapsed
        /// time and column 2 holds the result value.
        /// </summary>
        public void AddLIDResultsToCalcTable(DataSet results, bool showStatus)
        {
            for (int k = 0; k < results.Tables.Count; k++)
            {
                // Tables with other names in the same DataSet are skipped, but they still count
                // toward the progress total passed to UpdateStatus.
                if (!results.Tables[k].TableName.StartsWith("LIDResults_"))
                    continue;

                Engine.Current.UpdateStatus(showStatus, k, results.Tables.Count);
                // The three extended properties must be present and boxed as int, string and int.
                // Unboxing a missing or differently typed value throws, which aborts the whole
                // loop.
                int element_id = (int)results.Tables[k].ExtendedProperties["ElementID"];
                string element_label = (string)results.Tables[k].ExtendedProperties["Label"];
                int parent_catchment = (int)results.Tables[k].ExtendedProperties["LID_ParentCatchment"];

                // Column 0 is never read as data. The elapsed-time column maps to
                // FieldType.TimeElapsed but to DataType.Blank, so the second check below skips it
                // as a data series.
                for (int i = 1; i < results.Tables[k].Columns.Count; i++)
                {
                    FieldType fieldType = this.GetFieldTypeFor(results.Tables[k].Columns[i].ColumnName);
                    if (fieldType == FieldType.Blank)
                        continue;

                    DataType dataType = this.GetDataTypeFor(results.Tables[k].Columns[i].ColumnName);
                    if (dataType == DataType.Blank)
                        continue;

                    // One record is created per data column, so a table with three recognised
                    // result columns produces three records sharing the same label, ID and
                    // OwnerID.
                    CalcTableType CalcTable = CalcTableType.New();

                    CalcTable.GroupType = FieldType.Blank;
                    CalcTable.GraphOutput = GraphOutputType.Curve;
                    CalcTable.nRows = results.Tables[k].Rows.Count;
                    CalcTable.OwnerType = DataType.LIDResults;
                    CalcTable.OwnerLabel = element_label;
                    CalcTable.OwnerTag = string.Empty;

                    // nCols is 2, but the column arrays have 3 slots because this code indexes
                    // columns from 1 and leaves slot 0 blank.
                    CalcTable.nCols = 2;
                    CalcTable.ColType = new FieldType[3] { FieldType.Blank, FieldType.TimeElapsed, fieldType };
                    CalcTable.ColLabel = new string[3] { "", "", "" };
                    CalcTable.ColConvert = new double[3] { 0.0, 1.0, 1.0 };

                    // Rows and columns are 1-based, so a 24-row table needs a 25×3 array whose row
                    // 0 and column 0 stay at zero.
                    double[,] TbldatTemp = new double[CalcTable.nRows + 1, CalcTable.nCols + 1];

                    CalcTable.Type = dataType;
                    CalcTable.Label = element_label;
                    CalcTable.Tag = string.Empty;

                    CalcTable.OwnerID = parent_catchment;
                    CalcTable.ID = element_id;

                    CalcTable.RowStart = 0.0;
                    CalcTable.RowStep = 0.0;
                    CalcTable.RowEnd = 0.0;
                    CalcTable.RowType = FieldType.TimeElapsed;

                    bool saveIt = false;
                    bool plotIt = true;
                    bool printIt = false;

                    // Row j of the temporary table comes from DataRow j-1. Both cells must be
                    // boxed doubles; a DBNull or an integer value throws on the cast.
                    for (int j = 1; j <= CalcTable.nRows; j++)
                    {
                        TbldatTemp[j, 1] = (Double)results.Tables[k].Rows[j - 1]["HmiScenarioResultRecord_ElapsedTime"];
                        TbldatTemp[j, 2] = (Double)results.Tables[k].Rows[j - 1][i];
                    }

                    // Written as a single group with group value 0.0. AddToCalcTable only stores
                    // it if it differs from the newest record, as decided by IsRequestingNewFile.
                    this.AddToCalcTable(CalcTable, 0.0, TbldatTemp, saveIt, plotIt, printIt);
                }
            }
        }

        /// <summary>
        /// Same as the full overload with specialCase false, so a table that matches the newest
        /// record is not written again.
        /// </summary>
        public void AddToCalcTable(CalcTableType CalcTable, double GroupVal, double[,] GroupTable, bool saveIt, bool plotIt, bool printIt)
        {
            this.AddToCalcTable(CalcTable, GroupVal, GroupTable, saveIt, plotIt, printIt, false);
        }
        /// <summary>
        /// Adds a pointer record plus its data when the pointer list is empty or the table differs
        /// from the newest record. With specialCase true, a matching table is appended to the
        /// newest record as an extra group instead. A matching table with specialCase false is
        /// dropped without writing anything.
        /// </summary>
        public void AddToCalcTable(CalcTableType CalcTable, double GroupVal, double[,] GroupTable, bool saveIt, bool plotIt, bool printIt, bool specialCase)
        {
            // Add Group Table to Calc Table.
            //------------------------------------------------------------
            int nArrayElements;
            bool AddCalcArray;

            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            AddCalcArray = false;
            // Evaluated unconditionally, and with the non-short-circuit | below, even when the
            // list is empty. In that case it compares against element 0.
            bool requestingNewFile = this.IsRequestingNewFile(CalcTable);
            if (CalcPointer[0].nArrayElements == 0 | requestingNewFile)
            {
                // AddCalcPointer replaces the engine array, so the local reference is refreshed
                // before the new count is read.
                this.AddCalcPointer(CalcTable, saveIt, plotIt, printIt);    // Calc Pointer
                CalcPointer = Engine.Current.CALCpointer;
                AddCalcArray = true;
            }

            // A new record always receives its first group here. For a matching table only
            // specialCase adds a group, and that group is written at the end of the newest record.
            if (AddCalcArray || (!requestingNewFile & specialCase))
            {                       // Calc Array
                nArrayElements = CalcPointer[0].nArrayElements;
                // Passing -1 makes AddCalcArrayToTable append directly after the newest record's
                // current data.
                this.AddCalcArrayToTable(nArrayElements, -1, GroupVal, GroupTable);
                CalcPointer = Engine.Current.CALCpointer;
            }
        }

        //Add Pointer Record
        public void AddCalcPointer(CalcTableType CalcTable, bool saveIt, bool plotIt, bool printIt)
        {
            // Appends one pointer record whose data starts where the previous record's data ends,
            // with Size 0, then copies the header and flags from CalcTable.
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            try
            {
                // The count in element 0 is raised first, so nArrayElements is the index of the
                // new record.
                CalcPointer[0].nArrayElements++;
                int nArrayElements = CalcPointer[0].nArrayElements;

                // Resizes to count + 2: index count holds the new record and one spare slot
                // follows. Example: when the count goes from 3 to 4, the array length becomes 6.
                Array.Resize(ref CalcPointer, nArrayElements + 1 + 1);
                CalcPointer[nArrayElements].ArrayN = nArrayElements;
                if (nArrayElements > 1)
                {
                    // Records are contiguous. Example: if record 3 has Offset 104 and Size 56,
                    // record 4 starts at 160.
                    CalcPointer[nArrayElements].Offset = CalcPointer[nArrayElements - 1].Offset + CalcPointer[nArrayElements - 1].Size;
                }
                else
                {
                    CalcPointer[nArrayElements].Offset = 0;
                }
                CalcPointer[nArrayElements].Size = 0;
                CalcPointer[nArrayElements].InitializeFrom(CalcTable, saveIt, plotIt, printIt);
            }
            finally
            {
                // Array.Resize creates a new array, so it is always stored back to the engine,
                // even if InitializeFrom throws.
                Engine.Current.CALCpointer = CalcPointer;
            }
        }

        //Save calc table array onto calc table file
        public void AddCalcArrayToTable(int nCalcPointer,
                                     int offsetInsert,
                                     double GroupVal,
                                     double[,] GroupTable)
        {

            // Writes one group (group value, then nRows×nCols doubles) for record nCalcPointer and
            // adds its byte count to that record's Size. The table must be at least [nRows+1,
            // nCols+1] because indices start at 1.
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            try
            {
                int nArrayElements = 0;
                long fileOffsetValue = 0;
                // With -1, the write position is the end of the newest record's data; this matches
                // nCalcPointer only when nCalcPointer is the newest record. Any other value is
                // taken as an absolute byte offset.
                if (offsetInsert == -1)
                {
                    nArrayElements = CalcPointer[0].nArrayElements;
                    fileOffsetValue = CalcPointer[nArrayElements].Offset + CalcPointer[nArrayElements].Size;
                }
                else
                {
                    fileOffsetValue = offsetInsert;
                }
                // nGroups is raised before the data is written, so a failed write still leaves the
                // group counted.
                CalcPointer[nCalcPointer].nGroups++;

                try
                {
                    // ColMin and ColMax are restarted on every call, so after writing they
                    // describe the group just written. Double.MinValue is the most negative
                    // double, so any value replaces it.
                    for (int j = 1; j <= CalcPointer[nCalcPointer].nCols; j++)
                    {
                        CalcPointer[nCalcPointer].ColMin[j] = Double.MaxValue;
                        CalcPointer[nCalcPointer].ColMax[j] = Double.MinValue;
                    }

                    // Write Group Value
                    CalcTableFile.Seek(fileOffsetValue, SeekOrigin.Begin);
                    CalcTableFile.Writer.Write(GroupVal);
                    // Each double adds 8 bytes to Size. Example: 3 rows × 2 columns give 8 + 48 =
                    // 56 bytes for the group.
                    CalcPointer[nCalcPointer].Size = CalcPointer[nCalcPointer].Size + 8;


                    // Write columns and rows of group table
                    for (int i = 1; i <= CalcPointer[nCalcPointer].nRows; i++)
                    {
                        for (int j = 1; j <= CalcPointer[nCalcPointer].nCols; j++)
                        {
                            if (GroupTable[i, j] < CalcPointer[nCalcPointer].ColMin[j])
                            {
                                CalcPointer[nCalcPointer].ColMin[j] = GroupTable[i, j];
                            }

                            if (GroupTable[i, j] > CalcPointer[nCalcPointer].ColMax[j])
                            {
                                CalcPointer[nCalcPointer].ColMax[j] = GroupTable[i, j];
                            }
                            CalcTableFile.Writer.Write(GroupTable[i, j]);
                            CalcPointer[nCalcPointer].Size = CalcPointer[nCalcPointer].Size + 8;
                        }
                    }
                }
                finally
                {
                    // Flushing in finally pushes the written bytes to the stream even when a write
                    // fails partway.
                    CalcTableFile.Flush();
                }
            }
            finally
            {
                // Stores the updated counts, sizes and extremes back to the engine on success and
                // on failure.
                Engine.Current.CALCpointer = CalcPointer;
            }
        }

        /// <summary>
        /// Stores a two-column curve of elevation (column 1) against infiltration rate (column 2)
        /// for the header INFname. It is written as one group with group value 0.
        /// </summary>
        public void AddINFiltrationCurveToCalcTable(int nRows, LevelPoolType[] LevelPool, IDataHeader INFname)
        {
            CalcTableType CalcTable = CalcTableType.New();

            CalcTable.GroupType = FieldType.Blank;
            CalcTable.nRows = nRows;
            // Three columns so that columns 1 and 2 can be addressed 1-based.
            double[,] TbldatTemp = new double[CalcTable.nRows + 1, 3];

            // The owner fields and the table's own Type, Label and Tag are all taken from the same
            // header, so IsRequestingNewFile compares the same identity twice.
            CalcTable.OwnerType = INFname.FormType;
            CalcTable.OwnerLabel = INFname.Label;
            CalcTable.OwnerTag = INFname.Sublabel;
            CalcTable.OwnerID = INFname.OwnerID;

            CalcTable.ID = INFname.ID;

            // General calc table settings
            //============================
            CalcTable.nCols = 2;
            CalcTable.Type = CalcTable.OwnerType;
            CalcTable.Label = CalcTable.OwnerLabel;
            CalcTable.Tag = CalcTable.OwnerTag;

            CalcTable.RowStart = 0.0;
            CalcTable.RowStart = 0.0;
            CalcTable.RowEnd = 0.0;
            CalcTable.RowType = FieldType.Length;
            CalcTable.ColType[1] = FieldType.Length;
            CalcTable.ColType[2] = FieldType.Velocity;

            bool saveIt = false;
            bool plotIt = true;
            bool printIt = false;

            // LevelPool is read from index 1 to nRows, so the caller's array needs at least
            // nRows+1 elements.
            for (int k = 1; k <= CalcTable.nRows; k++)
            {
                TbldatTemp[k, 1] = LevelPool[k].Elevation;
                TbldatTemp[k, 2] = LevelPool[k].Infiltrate;
            }

            CalcTable.GraphOutput = GraphOutputType.Curve;
            this.AddToCalcTable(CalcTable, 0.0, TbldatTemp, saveIt, plotIt, printIt);
        }

        /// <summary>
        /// Stores a pond's volumetric rating curve: elevation and cumulative volume, plus area and
        /// void-space factor, or void-space factor alone.
        /// </summary>
        public void AddVOLCurveToCalcTable(int nRows, PondVolumeType[] ElevTable, CalcDataType HWdata)
        {
            // Build Calc Table Record to initialize calc Table array.
            //--------------------------------------------------------
            CalcTableType CalcTable = CalcTableType.New();

            CalcTable.GroupType = FieldType.Blank;
            CalcTable.GraphOutput = GraphOutputType.Curve;
            CalcTable.nRows = nRows;
            CalcTable.OwnerType = HWdata.FormPondVolume.FormType;
            CalcTable.OwnerLabel = HWdata.FormPondVolume.Label;
            CalcTable.OwnerTag = HWdata.FormPondVolume.Sublabel;

            // The three manhole detention types get 3 columns when InfiltType is below 2 and 4
            // otherwise. Every other owner type gets 4 columns.
            switch (CalcTable.OwnerType)
            {
                case DataType.VRmanImpDetention:
                case DataType.VRmanNatDetention:
                case DataType.VRmanPitDetention:
                    {
                        if (HWdata.InfiltType < 2)
                            CalcTable.nCols = 3;
                        else
                            CalcTable.nCols = 4;
                    }
                    break;
                default:
                    {
                        CalcTable.nCols = 4;
                    }
                    break;
            }

            // Always 5 columns wide so that both the 3- and 4-column layouts fit with 1-based
            // indexing.
            double[,] TbldatTemp = new double[CalcTable.nRows + 1, 5];

            CalcTable.Type = HWdata.FormPondVolume.FormType;
            CalcTable.Label = HWdata.FormPondVolume.Label;
            CalcTable.Tag = HWdata.FormPondVolume.Sublabel;

            CalcTable.OwnerID = HWdata.FormPondVolume.OwnerID;
            CalcTable.ID = HWdata.FormPondVolume.ID;

            CalcTable.RowStart = 0.0;
            CalcTable.RowStep = 0.0;
            CalcTable.RowEnd = 0.0;
            CalcTable.RowType = FieldType.Length;
            CalcTable.ColType[1] = FieldType.Length;
            CalcTable.ColType[2] = FieldType.Volume;
            // Column 3 holds area in the 4-column layout and the void-space factor in the 3-column
            // layout. ColType[4] is filled either way but only read when nCols is 4.
            CalcTable.ColType[3] = CalcTable.nCols == 4 ? FieldType.Area : FieldType.VoidSpaceFactor;
            CalcTable.ColType[4] = FieldType.VoidSpaceFactor;

            bool saveIt = false;
            bool plotIt = true;
            bool printIt = false;

            for (int k = 1; k <= CalcTable.nRows; k++)
            {
                TbldatTemp[k, 1] = ElevTable[k].Elev;
                TbldatTemp[k, 2] = ElevTable[k].VolumeSum;
                // A zero void-space factor is written back as 1 into the caller's ElevTable, so
                // the caller sees the change after this call.
                if (ElevTable[k].VoidSpace == 0) ElevTable[k].VoidSpace = 1;

                if (CalcTable.nCols == 4)
                {
                    TbldatTemp[k, 3] = ElevTable[k].Area;
                    TbldatTemp[k, 4] = ElevTable[k].VoidSpace;
                }
                else
                {
                    TbldatTemp[k, 3] = ElevTable[k].VoidSpace;
                }
            }

            this.AddToCalcTable(CalcTable, 0.0, TbldatTemp, saveIt, plotIt, printIt, false);     // Add Volumetric Rating table to CALC table
        }

        /// <summary>
        /// Opens a new channel-rating record with six columns and no rows, and writes its single
        /// group value. PrintPlotVar then appends rows to this record one at a time.
        /// </summary>
        public void PrintPlotHead(CalcDataType Qp)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            try
            {
                CalcTableType CalcTable = CalcTableType.New();            // Table

                CalcTable.OwnerType = Qp.OTL.FormChan.FormType;
                CalcTable.OwnerLabel = Qp.OTL.FormChan.Label;
                CalcTable.OwnerTag = Qp.OTL.FormChan.Sublabel;
                CalcTable.OwnerID = Qp.OTL.FormChan.OwnerID;
                CalcTable.ID = Qp.OTL.FormChan.ID;

                CalcTable.Type = Qp.FormXsection.FormType;
                CalcTable.Label = Qp.FormXsection.Label;
                CalcTable.Tag = Qp.FormXsection.Sublabel;

                CalcTable.nRows = 0;
                CalcTable.RowStart = 0;
                CalcTable.RowStep = 0;
                CalcTable.RowEnd = 0;
                CalcTable.nCols = 6;

                // Channel type 5 with more than one sub-section uses the Total field types,
                // matching the totals PrintPlotVar writes in that case.
                if (Qp.mChanType == 5 && Qp.mnSubSec > 1)
                {
                    CalcTable.ColType[1] = FieldType.ElevOfWaterSurface;
                    CalcTable.ColType[2] = FieldType.Discharge;
                    CalcTable.ColType[3] = FieldType.AreaOfSectionTotal;
                    CalcTable.ColType[4] = FieldType.TopWidthTotal;
                    CalcTable.ColType[5] = FieldType.ChannelVelocityTotal;
                    CalcTable.ColType[6] = FieldType.WettedPerimeterTotal;
                }
                else
                {
                    CalcTable.ColType[1] = FieldType.ElevOfWaterSurface;
                    CalcTable.ColType[2] = FieldType.Discharge;
                    CalcTable.ColType[3] = FieldType.AreaOfSection;
                    CalcTable.ColType[4] = FieldType.TopWidth;
                    CalcTable.ColType[5] = FieldType.ChannelVelocity;
                    CalcTable.ColType[6] = FieldType.WettedPerimeter;
                }
                // Rows are keyed by water-surface elevation, the first column.
                CalcTable.RowType = CalcTable.ColType[1];
                CalcTable.GraphOutput = GraphOutputType.Curve;

                bool saveIt = false;
                bool plotIt = true;
                bool printIt = false;

                // Calls AddCalcPointer directly rather than AddToCalcTable, so a new record is
                // created even when an identical one is already the newest.
                this.AddCalcPointer(CalcTable, saveIt, plotIt, printIt);                        // Pointer
                CalcPointer = Engine.Current.CALCpointer;

                int nArrayElements = CalcPointer[0].nArrayElements;
                // Group count and Size are updated by hand for the one group: 8 bytes for its
                // group value.
                CalcPointer[nArrayElements].nGroups = CalcPointer[nArrayElements].nGroups + 1;
                long fileOffsetValue = CalcPointer[nArrayElements].Offset + CalcPointer[nArrayElements].Size;
                double GroupVal = 0;

                // Write Group Value
                CalcTableFile.Seek(fileOffsetValue, SeekOrigin.Begin);
                // This write leaves the stream at the end of the record. PrintPlotVar writes rows
                // without seeking, so nothing else may move the stream between these calls.
                CalcTableFile.Writer.Write(GroupVal);
                CalcPointer[nArrayElements].Size = CalcPointer[nArrayElements].Size + 8;
            }
            finally
            {
                Engine.Current.CALCpointer = CalcPointer;
            }
        }

        /// <summary>
        /// Appends one row of rating values to the newest record and increments nTotalCalcs. Rows
        /// outside the channel's elevation range are dropped without counting.
        /// </summary>
        public void PrintPlotVar(int Flg, CalcDataType Qp, ref int nTotalCalcs)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            try
            {
                int nArrayElements = CalcPointer[0].nArrayElements;
                int nCols = CalcPointer[nArrayElements].nCols;
                // Two extra slots so columns can be addressed from 1; this code fills indices 1 to
                // 6 only.
                double[] ValueArray = new double[nCols + 1 + 1];

                // A row is skipped when Flg is -1 and the elevation is more than 0.001 below the
                // invert, or, for any Flg, more than 0.001 above the channel top. Example: with
                // mIE 100.0 and Flg -1, 99.998 is skipped and 99.9995 is kept.
                if ((Flg == -1 && Qp.mElev < Qp.mIE - 0.001) || Qp.mElev > Qp.mTopChn + 0.001) return;
                nTotalCalcs = nTotalCalcs + 1;
                // nRows follows the running count, so the group's size matches the rows actually
                // written.
                CalcPointer[nArrayElements].nRows = nTotalCalcs;


                if (Qp.mChanType == 5 && Qp.mnSubSec > 1)
                {
                    double yValue = (Qp.mElev - Qp.mMinY);
                    ValueArray[1] = Qp.mElev;
                    ValueArray[2] = Qp.mQchn;
                    ValueArray[3] = Qp.mATotal;
                    ValueArray[4] = Qp.mTopWidthTotal;
                    ValueArray[5] = Qp.OTL.mVchnl;
                    ValueArray[6] = Qp.mWPTotal;
                }
                else
                {
                    ValueArray[1] = Qp.mElev;
                    ValueArray[2] = Qp.mQchn;
                    ValueArray[3] = Qp.mA;
                    ValueArray[4] = Qp.mTopWidth;
                    ValueArray[5] = Qp.mV;
                    ValueArray[6] = Qp.mWP;
                }

                for (int i = 1; i <= nCols; i++)
                {
                    // RowStart is the first row's elevation. RowEnd is overwritten on every row,
                    // so it ends up holding the last elevation written.
                    if (i == 1 && nTotalCalcs == 1)
                    {
                        CalcPointer[nArrayElements].RowStart = ValueArray[i];
                    }
                    CalcPointer[nArrayElements].RowEnd = ValueArray[1];

                    if (ValueArray[i] < CalcPointer[nArrayElements].ColMin[i])
                    {
                        CalcPointer[nArrayElements].ColMin[i] = ValueArray[i];
                    }

                    if (ValueArray[i] > CalcPointer[nArrayElements].ColMax[i])
                    {
                        CalcPointer[nArrayElements].ColMax[i] = ValueArray[i];
                    }

                    // Written at the current stream position, directly after the group value or
                    // the previous row; 6 columns add 48 bytes per row.
                    CalcTableFile.Writer.Write(ValueArray[i]);
                    CalcPointer[nArrayElements].Size = CalcPointer[nArrayElements].Size + 8;
                }
            }
            finally
            {
                Engine.Current.CALCpointer = CalcPointer;
            }
        }


        /// <summary>
        /// Writes the weir's X-Y ground section, taken from Txy at table index
        /// Engine.Current.Outfall.TblCount, as a cross-section record unless the weir's header is
        /// already indexed.
        /// </summary>
        public void StoreWeirXYsection(ReadOnlyType ReadData, double[,,] Txy, GroundType[] GRND)
        {
            int i;
            int nGpunt = 0;

            CalcDataType Qp = CalcDataType.New();
            qType xSection = new qType();

            // Marks the section as channel type 5, which StoreXsectionConstants records in the
            // constants block.
            Qp.mChanType = 5;
            Qp.OTL.FormChan = ReadData.ToHeader();
            Qp.FormXsection = Qp.OTL.FormChan.Clone();
            xSection.mnSubSec = 0;
            xSection.mnOthers = 0;
            // Convert.ToInt16 throws OverflowException when nTblItems exceeds 32767.
            Qp.mnXY = Convert.ToInt16(ReadData.nTblItems);
            xSection.mnXY = Qp.mnXY;

            // GRND[0].x holds the number of ground points that follow it.
            int nTables = Convert.ToInt32(GRND[0].x);
            GroundType[] GroundPnts = new GroundType[nTables + 3 + 1];      // Store GRND array
            for (i = 0; i <= nTables; ++i)
            {
                GroundPnts[i].x = GRND[i].x;
                GroundPnts[i].y = GRND[i].y;
            }

            // Points are read from indices 1 to mnXY, with column 1 as x and column 2 as y. Index
            // 0 stays unused.
            GRND = new GroundType[xSection.mnXY + 2 + 1];
            for (i = 1; i <= xSection.mnXY; ++i)
            {
                GRND[i].x = Txy[Engine.Current.Outfall.TblCount, i, 1];
                GRND[i].y = Txy[Engine.Current.Outfall.TblCount, i, 2];
            }


            // Write out the X-Y section to calc file
            if (this.NotInCalcPointer(Qp.OTL.FormChan))
            {
                // Sections whose FormType, ID and OwnerID already appear in the pointer list are
                // not written a second time.
                this.WriteXsectionData(Qp, GRND, new SubSectionType[0], new OthernType[0]);
            }

            // Restore GRND array
            GRND = new GroundType[nTables + 2 + 1];
            for (i = 0; i <= nTables; ++i)
            {
                GRND[i].x = GroundPnts[i].x;
                GRND[i].y = GroundPnts[i].y;
            }
        }


        /// <summary>
        /// Adds a cross-section pointer record with its constants block, then writes ground points
        /// 1 to mnXY after it. SubSec and Othern are not read here.
        /// </summary>
        public void WriteXsectionData(CalcDataType Qp, GroundType[] GRND, SubSectionType[] SubSec, OthernType[] Othern)
        {
            int i = 0;
            long offset = 0;
            int nArrayElements = 0;
            qType xSection = new qType();


            // Creates the pointer record and writes the constants at its Offset, then moves that
            // Offset past the constants.
            this.StoreXsectionConstants(Qp, xSection);

            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;
            nArrayElements = CalcPointer[0].nArrayElements;

            // With no points, the pointer record and constants stay in place but no point data is
            // written.
            if (xSection.mnXY <= 0)
                return;

            // Points start 64 bytes past the adjusted Offset, and those 64 bytes are counted in
            // Size, so the next record starts after them and after the points.
            offset = CalcPointer[nArrayElements].Offset + 64;
            CalcPointer[nArrayElements].Size = CalcPointer[nArrayElements].Size + 64;
            for (i = 1; i <= xSection.mnXY; ++i)
            {
                // Each point is written at an explicit offset, not at the stream's current
                // position. Size and the offset both grow by the struct's unmanaged size from
                // Marshal.SizeOf.
                GRND[i].Write(this.CalcTableFile.Writer, offset);
                CalcPointer[nArrayElements].Size = CalcPointer[nArrayElements].Size + Marshal.SizeOf(GRND[1]);
                offset += Marshal.SizeOf(GRND[1]);
            }
        }


        /// <summary>
        /// Reads a record's first and last group values and tests GroupValueIn against them with
        /// tolerance EpsCheck. A value below the range is raised to the first group value with a
        /// warning; a value above it only adds a fatal error message.
        /// </summary>
        public void CheckGroupBounds(int CalcPointerNum, ref double GroupValueIn, double EpsCheck, double LowGroupValue)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            // Check Group Bounds*******************
            //**************************************

            // Get Low-Bound Group Value
            long offsetValue = CalcPointer[CalcPointerNum].Offset;
            this.CalcTableFile.Seek(offsetValue, SeekOrigin.Begin);
            // The first group's value sits at the record's Offset.
            double LowBoundGroupValue = this.CalcTableFile.ReadDouble() + 0;

            // Get High-Bound Group Value
            int nGroups = CalcPointer[CalcPointerNum].nGroups;
            // Each group takes 8 + nRows·nCols·8 bytes. Example: with 10 rows, 2 columns and 3
            // groups, a group takes 168 bytes and the last one starts at Offset + 336.
            offsetValue = CalcPointer[CalcPointerNum].Offset + (nGroups - 1) * 8 + (nGroups - 1) * CalcPointer[CalcPointerNum].nRows * (CalcPointer[CalcPointerNum].nCols * 8);

            this.CalcTableFile.Seek(offsetValue, SeekOrigin.Begin);
            double HighBoundGroupValue = this.CalcTableFile.ReadDouble();

            // The warning fires at or below low − EpsCheck. The value is then clamped to the first
            // group value, and the caller sees the clamped value through ref.
            if (GroupValueIn <= LowBoundGroupValue - EpsCheck)
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.CalcTable_HWM_Low, new object[]{
                                GroupValueIn, LowBoundGroupValue, HighBoundGroupValue, CalcPointer[CalcPointerNum] });
                GroupValueIn = LowBoundGroupValue;
            }

            // Above the range the value is left unclamped; only the fatal error message is added.
            if (GroupValueIn >= HighBoundGroupValue + EpsCheck)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CalcTable_HWM_High, new object[]{
                            Engine.Current.CurrentHeader,
                            GroupValueIn, HighBoundGroupValue, CalcPointer[CalcPointerNum] });
            }

        }

        /// <summary>
        /// Reads the first-row and last-row column-1 values of one group, returned as RowBoundaryLo
        /// and RowBoundaryHi, and tests YvalueIn against them with EpsCheck. LowFlag is -1 only
        /// when a Q-type table accepts a low value.
        /// </summary>
        public void CheckRowBounds(bool bCheck, int CalcPointerNum, int Group, double YvalueIn, double EpsCheck, int DataCol,
                                   out double LowRowValue, out int LowFlag, out double RowBoundaryLo, out double RowBoundaryHi)
        {
            // returns LowFlag
            // Check Row Bounds*******************
            //************************************

            LowRowValue = Double.NaN;
            LowFlag = 0;
            RowBoundaryLo = Double.NaN;
            RowBoundaryHi = Double.NaN;
            long currentOffsetValue;
            long EnteredWLoffset;

            long TestOffsetValue;
            LowFlag = 0;
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;
            // Start of the requested group's block: Offset plus (Group − 1) blocks of 8 +
            // nRows·nCols·8 bytes each.
            TestOffsetValue = CalcPointer[CalcPointerNum].Offset + (Group - 1) * 8 + (Group - 1) * (CalcPointer[CalcPointerNum].nRows) *
                (CalcPointer[CalcPointerNum].nCols) * 8;
            EnteredWLoffset = TestOffsetValue + 8;
            // Group start + DataCol·8 equals group start + 8 + (DataCol − 1)·8, which is column
            // DataCol of row 1.
            currentOffsetValue = TestOffsetValue + (DataCol) * 8;

            this.CalcTableFile.Reader.BaseStream.Seek(EnteredWLoffset, SeekOrigin.Begin);
            RowBoundaryLo = this.CalcTableFile.Reader.ReadDouble();

            // The last row's column 1 lies (nRows − 1)·nCols·8 bytes after the first row. Example:
            // for 5 rows and 3 columns this is 96 bytes after it.
            EnteredWLoffset = TestOffsetValue + 8 + (CalcPointer[CalcPointerNum].nRows - 1) * 8 * CalcPointer[CalcPointerNum].nCols;
            this.CalcTableFile.Reader.BaseStream.Seek(EnteredWLoffset, SeekOrigin.Begin);

            RowBoundaryHi = this.CalcTableFile.Reader.ReadDouble();
            // bCheck true skips the low-side test entirely; the high-side test always runs.
            if (!bCheck && (YvalueIn <= RowBoundaryLo - EpsCheck))
            {
                // For Q tables a low input is only warned about. The first row's DataCol value is
                // returned in LowRowValue for the caller to use as the result.
                if (CalcPointer[CalcPointerNum].Type == DataType.Q)
                {
                    this.CalcTableFile.Reader.BaseStream.Seek(currentOffsetValue, SeekOrigin.Begin);
                    LowRowValue = this.CalcTableFile.Reader.ReadDouble();
                    Engine.Current.AddWarningMessage(WarningMessageKeys.CalcTableLookup_LowRow, new object[]{
                            YvalueIn, RowBoundaryLo, LowRowValue, CalcPointer[CalcPointerNum] });
                    LowFlag = -1;
                }
                else
                {
                    // Any other table type sets DataOK to -1, adds a fatal message and returns
                    // before the high-side test.
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CalcTableLookup_LowRow, new object[]{
                                Engine.Current.CurrentHeader, YvalueIn, RowBoundaryLo, CalcPointer[CalcPointerNum].ColLabel});
                    return;
                }
            }

            // Reached even after a Q-type low warning; an input at or above the last row value +
            // EpsCheck is fatal.
            if ((YvalueIn >= RowBoundaryHi + EpsCheck))
            {
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.CalcTableLookup_HighRow, new object[]{
                            Engine.Current.CurrentHeader, YvalueIn, RowBoundaryHi, CalcPointer[CalcPointerNum].ColLabel[1]});
                return;
            }
        }

        /// <summary>
        /// Finds the pair of adjacent groups that brackets GroupValueIn, assuming group values rise
        /// from group 1 upward. A record with zero groups leaves both outputs at 0.
        /// </summary>
        public void GetTwoClosestGroups(int CalcPointerNum, double GroupValueIn, double EpsCheck, out int Group1, out int Group2)
        {
            double CheckGroupVal = 0;
            long offsetValue = 0;
            int n = 0;
            Group1 = 0;
            Group2 = 0;
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            for (n = 1; n <= CalcPointer[CalcPointerNum].nGroups; ++n)
            {
                // At the last group the pair is (nGroups − 1, nGroups), collapsed to (1, 1) when
                // there is only one group. Example: with values 10, 20 and 30, an input of 25 gets
                // (2, 3).
                if (n > CalcPointer[CalcPointerNum].nGroups - 1)
                {
                    Group1 = CalcPointer[CalcPointerNum].nGroups - 1;
                    Group2 = CalcPointer[CalcPointerNum].nGroups;
                    if (Group1 <= 0)
                    {
                        Group1 = 1;
                        Group2 = 1;
                    }
                    return;
                }
                // Start of group n, which is where its group value is stored.
                offsetValue = CalcPointer[CalcPointerNum].Offset + Convert.ToInt32((n - 1) * 8) + Convert.ToInt32((n - 1)) * Convert.ToInt32(CalcPointer[CalcPointerNum].nRows) * Convert.ToInt32(CalcPointer[CalcPointerNum].nCols) * 8;

                this.CalcTableFile.Reader.BaseStream.Seek(offsetValue, SeekOrigin.Begin);
                CheckGroupVal = this.CalcTableFile.Reader.ReadDouble() + 0;

                // The first group value that exceeds the input by more than EpsCheck closes the
                // pair. Example: input 15 against 10, 20 and 30 gets (1, 2); input 5 stops at n =
                // 1 and is moved up to (1, 2).
                if (GroupValueIn < CheckGroupVal - EpsCheck)
                {
                    Group1 = n - 1;
                    Group2 = n;
                    if (Group1 < 1)
                    {
                        Group1 = 1;
                        Group2 = 2;
                    }
                    return;
                }
            }
        }


        /// <summary>
        /// Interpolates the DataCol value at YvalueIn within one group, using column 1 as the key
        /// and the two rows GetTwoClosestRows brackets. Inputs outside the key range are
        /// extrapolated along the nearest pair of rows.
        /// </summary>
        public void InterpolateXfromGroup(int CalcPointerNum, int Group, double YvalueIn, int DataCol, double EpsCheck, out double Xvalue)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            Xvalue = YvalueIn;
            double BoundYBig = 0;
            double BoundYLittle = 0;
            double XvalueBig = 0;
            double XvalueLittle = 0;
            long testOffsetValue = 0;
            long currentOffsetValue = 0;
            int TwoClosestRowB = 0;
            int TwoClosestRowL = 0;

            this.GetTwoClosestRows(CalcPointerNum, Group, YvalueIn, EpsCheck, out TwoClosestRowL, out TwoClosestRowB);
            testOffsetValue = CalcPointer[CalcPointerNum].Offset + (Group - 1) * 8 + (Group - 1) * (CalcPointer[CalcPointerNum].nRows) *
                (CalcPointer[CalcPointerNum].nCols * 8);

            // Row r starts 8 + (r − 1)·nCols·8 bytes after the group start. Its column 1 is the
            // key and column DataCol the value to interpolate.
            currentOffsetValue = testOffsetValue + 8 + (TwoClosestRowL - 1) * CalcPointer[CalcPointerNum].nCols * 8;                //get boundary data for first variable
            this.CalcTableFile.Reader.BaseStream.Seek(currentOffsetValue, SeekOrigin.Begin);
            BoundYLittle = this.CalcTableFile.Reader.ReadDouble();
            this.CalcTableFile.Seek(currentOffsetValue + (DataCol - 1) * 8, SeekOrigin.Begin);
            XvalueLittle = this.CalcTableFile.ReadDouble();

            currentOffsetValue = testOffsetValue + 8 + (TwoClosestRowB - 1) * CalcPointer[CalcPointerNum].nCols * 8;    // next line after
            this.CalcTableFile.Reader.BaseStream.Seek(currentOffsetValue, SeekOrigin.Begin);    // first variable
            BoundYBig = this.CalcTableFile.ReadDouble();

            this.CalcTableFile.Seek(currentOffsetValue + (DataCol - 1) * 8, SeekOrigin.Begin);
            XvalueBig = this.CalcTableFile.ReadDouble();

            // Example: keys 2.0 and 4.0 with values 10 and 30 give 20 for an input of 3.0. Equal
            // keys, as with a single-row group, return the lower row's value.
            if (Math.Abs(BoundYBig - BoundYLittle) > 0.0)
            {
                Xvalue = XvalueLittle + ((YvalueIn - BoundYLittle) / (BoundYBig - BoundYLittle) * (XvalueBig - XvalueLittle));
            }
            else
            {
                Xvalue = XvalueLittle;
            }
        }


        /// <summary>
        /// In-memory form of the row lookup: interpolates column ColSolve at DataGiven, keyed on
        /// column ColGiven, within group GroupNum of a table loaded by ReadCalcTable.
        /// </summary>
        public void InterpolateFromGroupTable(ref int CalcTblNum, ref double[,,] GroupTable, int GroupNum,
                                                   ref int ColGiven, ref int ColSolve, ref double DataGiven,
                                                   ref double DataSolve, ref double EpsCheck)
        {
            double Yup = 0;
            double Ydown = 0;
            double Xup = 0;
            double Xdown = 0;
            int RowUp = 0;
            int RowDown = 0;
            DataSolve = 0;
            // A failed bounds check leaves DataSolve at 0 and skips the interpolation.
            CheckGroupTableBoundaries(ref CalcTblNum, ref GroupTable, ref GroupNum, ref ColGiven, ref DataGiven, ref EpsCheck);
            if (Engine.Current.DataOK == -1) return;

            FindTwoClosestGroupTableRows(ref CalcTblNum, ref GroupTable, ref GroupNum, ref ColGiven, ref DataGiven, ref EpsCheck, ref RowDown, ref RowUp);
            Xdown = GroupTable[GroupNum, RowDown, ColGiven];
            Xup = GroupTable[GroupNum, RowUp, ColGiven];
            Ydown = GroupTable[GroupNum, RowDown, ColSolve];
            Yup = GroupTable[GroupNum, RowUp, ColSolve];
            // Equal keys in both rows return the lower row's value instead of dividing by zero.
            if ((Xup - Xdown) == 0)
            {
                DataSolve = Ydown;
                return;
            }
            // Example: keys 1.0 and 3.0 with values 5 and 9 give 7 for DataGiven 2.0.
            DataSolve = Ydown + ((Yup - Ydown) * ((DataGiven - Xdown) / (Xup - Xdown)));
        }

        /// <summary>
        /// Checks DataGiven against the first and last rows of column ColGiven in one group. Each
        /// failure adds a fatal message and sets DataOK to -1.
        /// </summary>
        public void CheckGroupTableBoundaries(ref int CalcTblNum, ref double[,,] GroupTable, ref int GroupNum,
                                                      ref int ColGiven, ref double DataGiven, ref double EpsCheck)
        {
            // Checks to see if value is within bounds of 1st group
            //------------------------------------------------------
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;
            double Hidata = 0;
            double Lowdata = 0;

            // A record with no rows is fatal before any array access.
            if (CalcPointer[CalcTblNum].nRows <= 0)
            {
                Engine.Current.DataOK = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.MultiCross_NoData, new object[]{
                                Engine.Current.CurrentHeader.Clone()});
                return;
            }

            // The range checks run only while DataOK is 0, so an earlier failure stops further
            // messages.
            if (Engine.Current.DataOK == 0)
            {
                Lowdata = GroupTable[GroupNum, 1, ColGiven];
                if (DataGiven < Lowdata - EpsCheck)
                {
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.MultiCross_OutBoundsLow, new object[]{
                            Engine.Current.CurrentHeader.Clone(), DataGiven, Lowdata});
                    Engine.Current.DataOK = -1;
                }
            }

            if (Engine.Current.DataOK == 0)
            {
                Hidata = GroupTable[GroupNum, CalcPointer[CalcTblNum].nRows, ColGiven];
                if (DataGiven > Hidata + EpsCheck)
                {
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.MultiCross_OutBoundsHigh, new object[]{
                            Engine.Current.CurrentHeader.Clone(), DataGiven, Hidata});
                    Engine.Current.DataOK = -1;
                }
            }
        }

        /// <summary>
        /// Same bracketing search as GetTwoClosestRows but over the in-memory table. With no rows,
        /// Row1 and Row2 keep the values the caller passed in.
        /// </summary>
        public void FindTwoClosestGroupTableRows(ref int CalcTblNum, ref double[,,] GroupTable, ref int GroupNum,
                                                         ref int ColGiven, ref double DataGiven, ref double EpsCheck,
                                                         ref int Row1, ref int Row2)
        {
            //  estimate and re-remember
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;
            int n = 0;

            for (n = 1; n <= CalcPointer[CalcTblNum].nRows; ++n)
            {
                if (n > CalcPointer[CalcTblNum].nRows - 1)
                {
                    Row1 = CalcPointer[CalcTblNum].nRows - 1;
                    Row2 = CalcPointer[CalcTblNum].nRows;
                    if (Row1 <= 0)
                    {
                        Row1 = 1;
                        Row2 = 1;
                    }
                    return;
                }
                if (DataGiven < GroupTable[GroupNum, n, ColGiven] - EpsCheck)
                {
                    Row1 = n - 1;
                    Row2 = n;
                    if (Row1 < 1)
                    {
                        Row1 = 1;
                        Row2 = 2;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Finds adjacent rows 1-based in one group of the file whose column-1 keys bracket
        /// YvalueIn, assuming keys rise down the rows. Beyond the last row it returns the final
        /// pair; below the first, rows (1, 2).
        /// </summary>
        public void GetTwoClosestRows(int CalcPointerNum, int Group, double YvalueIn, double EpsCheck, out int Row1, out int Row2)
        {
            double CheckRowVal = 0;
            long offsetValue = 0;
            long testOffsetValue = 0;
            int n = 0;
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            Row1 = 0;
            Row2 = 0;

            // estimate and re-remember
            for (n = 1; n <= CalcPointer[CalcPointerNum].nRows; ++n)
            {

                if (n > CalcPointer[CalcPointerNum].nRows - 1)
                {
                    Row1 = CalcPointer[CalcPointerNum].nRows - 1;
                    Row2 = CalcPointer[CalcPointerNum].nRows;
                    if (Row1 <= 0)
                    {
                        Row1 = 1;
                        Row2 = 1;
                    }
                    return;
                }

                // The group start is recomputed on every pass, though it does not depend on n.
                testOffsetValue = CalcPointer[CalcPointerNum].Offset + Convert.ToInt32((Group - 1) * 8) + System.Convert.ToInt32((Group - 1)) * Convert.ToInt32(CalcPointer[CalcPointerNum].nRows) * Convert.ToInt32(CalcPointer[CalcPointerNum].nCols) * 8;

                offsetValue = testOffsetValue + 8 + Convert.ToInt32((n - 1)) * Convert.ToInt32(CalcPointer[CalcPointerNum].nCols) * 8;
                this.CalcTableFile.Reader.BaseStream.Seek(offsetValue, SeekOrigin.Begin);
                CheckRowVal = this.CalcTableFile.Reader.ReadDouble() + 0;

                // The first key that exceeds the input by more than EpsCheck closes the pair.
                // Example: keys 1, 2 and 3 with input 2.5 give rows (2, 3).
                if (YvalueIn < CheckRowVal - EpsCheck)
                {
                    Row1 = n - 1;
                    Row2 = n;
                    if (Row1 < 1)
                    {
                        Row1 = 1;
                        Row2 = 2;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Looks up the DataCol value at YvalueIn from a stored record. HWtableType 1 treats the
        /// record as a grouped table and blends between the two groups bracketing GroupValueIn. Any
        /// other type reads group 1 only.
        /// </summary>
        public void icprHWinterpolation(int CalcPointerNum, int HWtableType, double YvalueIn, double GroupValueIn, int DataCol, out double XvalueOut)
        {
            double BoundYBig = 0;
            double BoundYbig2 = 0;
            double BoundYLittle = 0;
            double BoundYLittle2 = 0;
            double XvalueBig = 0;
            double XvalueLittle = 0;
            int TwoClosestRowB = 0;
            int TwoClosestRowL = 0;
            long offsetValue = 0;

            double YvalueSave = 0;
            double EpsCheck;
            double LowGroupValue;
            int Group1;
            int Group2;

            // Until a lookup succeeds, the output equals the group value passed in.
            XvalueOut = GroupValueIn;
            // Every bounds and bracketing test in this lookup uses a tolerance of 0.001.
            EpsCheck = 1e-03;   // Tolerance allowed for table

            //  search  |  save for re-remember
            if (HWtableType == 1)
            {
                YvalueSave = GroupValueIn;

                LowGroupValue = 0.0;
                // This may clamp the local GroupValueIn up to the first group value. The clamped
                // value is what the group search and the blend below use.
                this.CheckGroupBounds(CalcPointerNum, ref GroupValueIn, EpsCheck, LowGroupValue);                 // Check group bounds before you interpolate
                // If the engine no longer reports IsDataOK after the group check, the method
                // returns with XvalueOut still at GroupValueIn.
                if (!Engine.Current.IsDataOK)
                {
                    GroupValueIn = YvalueSave;
                    return;
                }
            }

            //  lookup table near desired  |  search
            if (HWtableType == 1)
            {
                // Picks the bracketing pair of groups; single-group tables fall back to (1, 1).
                this.GetTwoClosestGroups(CalcPointerNum, GroupValueIn, EpsCheck, out Group1, out Group2);              // Set the 2 closest tables
            }
            else
            {
                // Non-grouped tables always read group 1.
                Group1 = 1;
                Group2 = Group1;
            }

            // Group1's group value is read into BoundYbig2 and Group2's into BoundYLittle2. These
            // are the two ends of the blend below.
            offsetValue = Engine.Current.CALCpointer[CalcPointerNum].Offset + (Group1 - 1) * 8 + (Group1 - 1) * (Engine.Current.CALCpointer[CalcPointerNum].nRows) * (Engine.Current.CALCpointer[CalcPointerNum].nCols) * 8;
            this.CalcTableFile.Reader.BaseStream.Seek(offsetValue, SeekOrigin.Begin);
            BoundYbig2 = this.CalcTableFile.Reader.ReadDouble();
            if (HWtableType == 1)
            {
                offsetValue = Engine.Current.CALCpointer[CalcPointerNum].Offset + (Group2 - 1) * 8 + (Group2 - 1) * (Engine.Current.CALCpointer[CalcPointerNum].nRows) * (Engine.Current.CALCpointer[CalcPointerNum].nCols) * 8;
                this.CalcTableFile.Reader.BaseStream.Seek(offsetValue, SeekOrigin.Begin);
                BoundYLittle2 = this.CalcTableFile.Reader.ReadDouble();
            }
            else
            {
                BoundYLittle2 = BoundYbig2;
            }

            LowGroupValue = 0;
            int LowFlag;
            double RowBoundaryLo;
            double RowBoundaryHi;

            // Row bounds are checked on Group1 first. For Q tables a low YvalueIn yields LowFlag
            // −1 and that group's first-row value.
            this.CheckRowBounds(false, CalcPointerNum, Group1, YvalueIn, EpsCheck, DataCol, out LowGroupValue, out LowFlag,
                                out RowBoundaryLo, out RowBoundaryHi);                                                       //Check boundaries for first variable
            // For a Q table below its first row, the result is that first-row value with no
            // interpolation.
            if (LowFlag == -1)
            {
                XvalueOut = LowGroupValue;
            }
            else
            {
                if (HWtableType == 1)
                {
                    LowGroupValue = 0;

                    // Grouped tables check Group2's rows as well before interpolating.
                    this.CheckRowBounds(false, CalcPointerNum, Group2, YvalueIn, EpsCheck, DataCol, out LowGroupValue, out LowFlag,
                                out RowBoundaryLo, out RowBoundaryHi);
                }
                if (Engine.Current.IsDataOK)
                {
                    this.InterpolateXfromGroup(CalcPointerNum, Group1, YvalueIn, DataCol, EpsCheck, out XvalueLittle);
                    // When both groups carry the same value, as with a single group, Group1's
                    // result is used directly.
                    if (HWtableType == 1 && Math.Abs(BoundYLittle2 - BoundYbig2) > 0.0)
                    {
                        this.InterpolateXfromGroup(CalcPointerNum, Group2, YvalueIn, DataCol, EpsCheck, out XvalueBig);
                        // Linear blend by group value. Example: group values 100 and 200 with
                        // results 2 and 4 give 3 for GroupValueIn 150.
                        XvalueOut = XvalueLittle + ((GroupValueIn - BoundYbig2) / (BoundYLittle2 - BoundYbig2) * (XvalueBig - XvalueLittle));
                    }
                    else
                    {
                        XvalueOut = XvalueLittle;
                    }
                }
            }

            //  re-remember
            GroupValueIn = YvalueSave;
        }


        /// <summary>
        /// Returns the index of the first non-cross-section record whose OwnerType name matches the
        /// header's FormType name (ignoring case) and whose ID matches. It returns −1 when nothing
        /// matches.
        /// </summary>
        public int FindCalcTableMatch(IDataHeader MatchPointer)
        {
            // Find Calc Table match
            //---------------------------------------------
            int n = -1;

            string FormClass = MatchPointer.FormType.ToString().ToUpper();      // replace of 'ucase()'
            string OwnerLabel = MatchPointer.Label.Trim().ToUpper();
            string OwnerTag = MatchPointer.Sublabel.Trim().ToUpper();

            // A header with both ID and OwnerID at 0 never matches anything.
            if (MatchPointer.ID == 0 && MatchPointer.OwnerID == 0)
                return -1;

            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            for (int i = 1; i <= CalcPointer[0].nArrayElements; i++)
            {
                // Cross-section records share IDs with their channels, so they are skipped here.
                if (CalcPointer[i].GraphOutput != GraphOutputType.CrossSection)
                {
                    if (FormClass == CalcPointer[i].OwnerType.ToString().ToUpper() &&
                          MatchPointer.ID == CalcPointer[i].ID)
                    {

                        // Channel types match on type and ID alone; all other types also need the
                        // same OwnerID.
                        if (this.IsChannelType(CalcPointer[i].OwnerType))
                        {
                            n = i;
                            break;
                        }
                        else if (MatchPointer.OwnerID == CalcPointer[i].OwnerID)
                        {
                            n = i;
                            break;
                        }
                    }
                }
            }

            return n;
        }

        /// <summary>
        /// Loads every group of record MatchNum into GroupTable. Slot [g, 0, 0] holds group g's
        /// value and [g, r, c] the cells. The array must be at least [nGroups + 1, nRows + 1, nCols
        /// + 1].
        /// </summary>
        public void ReadCalcTable(int MatchNum, double[,,] GroupTable)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            long offsetValue;
            offsetValue = CalcPointer[MatchNum].Offset;
            this.CalcTableFile.Seek(offsetValue, SeekOrigin.Begin);

            for (int i = 1; i <= CalcPointer[MatchNum].nGroups; i++)
            {
                // Reads sequentially from Offset, which works because each group's value is
                // followed directly by its cells.
                GroupTable[i, 0, 0] = this.CalcTableFile.ReadDouble();

                for (int j = 1; j <= CalcPointer[MatchNum].nRows; j++)
                {
                    for (int k = 1; k <= CalcPointer[MatchNum].nCols; k++)
                    {
                        // Cells are rounded to 6 decimals with midpoints away from zero, so
                        // 0.0000005 becomes 0.000001.
                        GroupTable[i, j, k] = Math.Round(this.CalcTableFile.ReadDouble(), 6, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        /// <summary>
        /// Writes GroupTable back over record MatchNum in the layout ReadCalcTable reads, without
        /// rounding and without changing Size, nGroups or the extremes. It does not flush.
        /// </summary>
        public void WriteCalcTable(int MatchNum, double[,,] GroupTable)
        {
            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;

            long offsetValue;
            offsetValue = CalcPointer[MatchNum].Offset;
            this.CalcTableFile.Seek(offsetValue, SeekOrigin.Begin);

            for (int i = 1; i <= CalcPointer[MatchNum].nGroups; i++)
            {
                this.CalcTableFile.Writer.Write(GroupTable[i, 0, 0]);

                for (int j = 1; j <= CalcPointer[MatchNum].nRows; j++)
                {
                    for (int k = 1; k <= CalcPointer[MatchNum].nCols; k++)
                    {
                        this.CalcTableFile.Writer.Write(GroupTable[i, j, k]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a cross-section pointer record, copies the section constants from Qp into xSection,
        /// and writes them at the record's Offset.
        /// </summary>
        public void StoreXsectionConstants(CalcDataType Qp, qType xSection)
        {
            // Store cross section constants into write file.
            //-----------------------------------------------
            int nArrayElements;
            CalcTableType CalcTable = CalcTableType.New();    // Records

            CalcTable.OwnerType = Qp.OTL.FormChan.FormType;
            CalcTable.OwnerLabel = Qp.OTL.FormChan.Label;
            CalcTable.OwnerTag = Qp.OTL.FormChan.Sublabel;
            CalcTable.GraphOutput = GraphOutputType.CrossSection;
            CalcTable.Type = Qp.FormXsection.FormType;
            CalcTable.Label = Qp.FormXsection.Label;
            CalcTable.Tag = Qp.FormXsection.Sublabel;
            CalcTable.nGroups = 1;
            CalcTable.GroupType = FieldType.Blank;
            CalcTable.GroupLabel = string.Empty;
            CalcTable.nRows = 0;
            CalcTable.RowType = FieldType.Length;
            CalcTable.RowConvert = 0;
            CalcTable.RowStart = 0;
            CalcTable.RowStep = 0;
            CalcTable.RowEnd = 0;
            CalcTable.nCols = 2;
            CalcTable.ColType[1] = FieldType.Length;
            CalcTable.ColLabel[1] = string.Empty;
            CalcTable.ColConvert[1] = 0;
            CalcTable.ColMin[1] = 0;
            CalcTable.ColMax[1] = 0;

            // Channel type 1 labels its second column as a diameter; every other type uses a
            // length.
            switch (Qp.mChanType)
            {
                case 1:
                    CalcTable.ColType[2] = FieldType.Diameter;
                    CalcTable.ColLabel[2] = string.Empty;
                    break;
                default:
                    CalcTable.ColType[2] = FieldType.Length;
                    CalcTable.ColLabel[2] = string.Empty;
                    break;
            }
            CalcTable.ColConvert[2] = 0;
            CalcTable.ColMin[2] = 0;
            CalcTable.ColMax[2] = 0;
            CalcTable.SaveIt = false;
            CalcTable.PlotIt = false;
            CalcTable.PrintIt = false;
            // synchronize the labels and sequential IDs so they can be used with the RENDATIA tables so they don't get deleted.
            // updated RENDATIA tables
            CalcTable.ID = Qp.OTL.FormChan.ID;
            CalcTable.OwnerID = Qp.OTL.FormChan.OwnerID;

            // No flags are set, so this record is neither saved, plotted nor printed.
            this.AddCalcPointer(CalcTable, CalcTable.SaveIt, CalcTable.PlotIt, CalcTable.PrintIt);                              // Calc Pointer

            CalcTableType[] CalcPointer = Engine.Current.CALCpointer;
            try
            {
                nArrayElements = CalcPointer[0].nArrayElements;

                xSection.mChanType = Qp.mChanType;
                xSection.mIE = Qp.mIE;
                xSection.mTblMin = Qp.OTL.mTblMin;
                xSection.mTblMax = Qp.OTL.mTblMax;
                xSection.mTblIncr = Qp.OTL.mTblIncr;
                xSection.mnXY = Qp.mnXY;
                xSection.mnSubSec = Qp.mnSubSec;
                xSection.mnOthers = Qp.mnOthers;
                xSection.mMinY = Qp.mMinY;
                xSection.mMaxY = Qp.mMaxY;
                xSection.mBaseWidth = Qp.mBaseWidth;
                xSection.mRss = Qp.mRss;
                xSection.mLss = Qp.mLss;
                xSection.mN = Qp.mN;
                xSection.mS = Qp.mS;
                xSection.mDiam = Qp.MDiam;
                xSection.mP = Qp.mP;
                xSection.mTopChn = Qp.mTopChn;

                // Written at an explicit offset, which is where AddCalcPointer placed the new
                // record.
                xSection.Write(this.CalcTableFile.Writer, CalcPointer[nArrayElements].Offset);
                // The Offset, not the Size, is moved past the constants block. The record's data,
                // and the next record's Offset, therefore begin after the constants.
                CalcPointer[nArrayElements].Offset += Marshal.SizeOf(xSection);
            }
            finally
            {
                Engine.Current.CALCpointer = CalcPointer;
            }
        }

        /// <summary>
        /// Maps an LID result column name to the record type for its series; unknown names,
        /// including the elapsed-time column, give Blank.
        /// </summary>
        private DataType GetDataTypeFor(string name)
        {
            switch (name)
            {
                case "LIDResults_Inflow": return DataType.BMP_Inflow;
                case "LIDResults_Evaporation": return DataType.BMP_Evaporation;
                case "LIDResults_SurfaceInfiltration": return DataType.BMP_SurfaceInfiltration;
                case "LIDResults_PavementPerc": return DataType.BMP_PavementPerc;
                case "LIDResults_SoilPerc": return DataType.BMPSoilPerc;
                case "LIDResults_BottomInfiltration": return DataType.BMP_BottomInfiltration;
                case "LIDResults_SurfaceRunoff": return DataType.BMPSurfaceRunoff;
                case "LIDResults_DrainOutflow": return DataType.LIDResults_DrainOutflow;
                case "LIDResults_SurfaceDepth": return DataType.SurfaceLayerDepth;
                case "LIDResults_PavementLevel": return DataType.PavementLayerWLEV;
                case "LIDResults_SoilPavementMoisture": return DataType.SoilPavementMoisture;
                case "LIDResults_StorageDepth": return DataType.StorageLayerDepth;
            }

            return DataType.Blank;
        }
        /// <summary>
        /// Maps an LID result column name to its column field type; unknown names give Blank.
        /// </summary>
        private FieldType GetFieldTypeFor(string name)
        {
            switch (name)
            {
                case "HmiScenarioResultRecord_ElapsedTime": return FieldType.TimeElapsed;
                case "LIDResults_Inflow": return FieldType.Inflow;
                case "LIDResults_Evaporation": return FieldType.Evaporation;
                case "LIDResults_SurfaceInfiltration": return FieldType.SurfaceInfiltration;
                case "LIDResults_PavementPerc": return FieldType.PavementPercolation;
                case "LIDResults_SoilPerc": return FieldType.SoilPercolation;
                case "LIDResults_BottomInfiltration": return FieldType.BottomInfiltration;
                case "LIDResults_SurfaceRunoff": return FieldType.SurfaceRunoff;
                case "LIDResults_DrainOutflow": return FieldType.DrainOutflow;
                case "LIDResults_SurfaceDepth": return FieldType.SurfaceDepth;
                case "LIDResults_PavementLevel": return FieldType.PavementLevel;
                case "LIDResults_SoilPavementMoisture": return FieldType.SoilPavementMoisture;
                case "LIDResults_StorageDepth": return FieldType.StorageDepth;
                // The hydrograph column is mapped explicitly to Blank, so AddLIDResultsToCalcTable
                // never stores it.
                case "LIDResults_SurfaceRunoffHydrograph": return FieldType.Blank;
            }

            return FieldType.Blank;
        }
        /// <summary>
        /// Only the disposing path closes anything. The stream fields are nulled so that a repeated
        /// call skips the Close calls.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.CalcPointerFile != null)
                    this.CalcPointerFile.Close();
                if (this.CalcTableFile != null)
                    this.CalcTableFile.Close();
                this.CalcPointerFile = null;
                this.CalcTableFile = null;
            }
        }
        /// <summary>
        /// Reports whether CalcTable needs a new record rather than the newest existing one. It
        /// answers yes when any of Type, Label, Tag, OwnerType, OwnerLabel or OwnerTag differ, or
        /// when ID and OwnerID both differ.
        /// </summary>
        private bool IsRequestingNewFile(CalcTableType CalcTable)
        {
            // This subroutine determines if a new file can be added to the calc tables.
            //---------------------------------------------------------------------------
            bool IsRequestingNewFile = false;

            CalcTableType[] CALCpointer = Engine.Current.CALCpointer;
            // With an empty list, nArrayElements is 0, so the comparison is made against element
            // 0.
            int nArrayElements = CALCpointer[0].nArrayElements;

            if (CALCpointer[nArrayElements].Type != CalcTable.Type)
            {
                IsRequestingNewFile = true;
            }
            if (CALCpointer[nArrayElements].Label != CalcTable.Label)
            {
                IsRequestingNewFile = true;
            }
            // If only one of ID or OwnerID differs and all labels and types match, the record is
            // not treated as new.
            if (CALCpointer[nArrayElements].Label == CalcTable.Label && CALCpointer[nArrayElements].ID != CalcTable.ID && CALCpointer[nArrayElements].OwnerID != CalcTable.OwnerID)
            {                        //  multiple storm inlets in the same pond.
                IsRequestingNewFile = true;
            }
            else if (CALCpointer[nArrayElements].Tag != CalcTable.Tag)
            {
                IsRequestingNewFile = true;
            }
            else if (CALCpointer[nArrayElements].OwnerType != CalcTable.OwnerType)
            {
                IsRequestingNewFile = true;
            }
            else if (CALCpointer[nArrayElements].OwnerLabel != CalcTable.OwnerLabel)
            {
                IsRequestingNewFile = true;
            }
            else if (CALCpointer[nArrayElements].OwnerTag != CalcTable.OwnerTag)
            {
                IsRequestingNewFile = true;
            }
            return IsRequestingNewFile;
        }
        /// <summary>
        /// Compares the enum member's name, upper-cased, against the prefix, so any DataType whose
        /// name starts with it counts.
        /// </summary>
        private bool IsChannelType(DataType dataType)
        {
            return (dataType.ToString().ToUpper().StartsWith("FRMCHN"));
        }

        /// <summary>
        /// Created from the ppk CALCpoint name or in memory, opened in the constructor and closed
        /// in Dispose.
        /// </summary>
        private IWorkingFileStream CalcPointerFile { get; set; }
        /// <summary>
        /// Holds every table's bytes. All offsets in CALCpointer records are byte positions in this
        /// stream.
        /// </summary>
        private IWorkingFileStream CalcTableFile { get; set; }
    }
}
