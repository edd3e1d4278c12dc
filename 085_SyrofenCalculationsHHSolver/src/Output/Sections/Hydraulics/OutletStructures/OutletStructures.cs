using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.OutletStructures
{
    /// <summary>
    /// File section writer for storing outlet structure output in a binary file format.
    /// </summary>
    public class OutletStructureFileSectionWriter : FileSectionWriterBase
    {
        #region Class Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the OutletStructureFileSectionWriter class.
        /// </summary>
        public OutletStructureFileSectionWriter()
            : base(OutputSectionType.Output_OutletStructures)
        {
        }

        #endregion Class Constructors & Destructor

        #region Instance Methods

        /// <summary>
        /// Stores the element's output data using the provided writer object.
        /// </summary>
        /// <param name="writer">Binary writer for the file.</param>
        /// <remarks>
        /// Ensures the stream remains at its current position once call completes.
        /// </remarks>
        public override void Write(BinaryWriter writer)
        {
            // Store position for writing length
            long sectionStartPosition = writer.BaseStream.Position;

            // Only the first added output is written, so this writer expects exactly one outlet
            // structure per instance. The composite writer creates a new instance for each
            // structure.
            IOutletStructureOutput output = Output[0] as IOutletStructureOutput;

            // Store where to move to for length
            writer.Write((long)0);

            // Store the structure output type.
            writer.Write((int)output.OutletOutputType);
            // Store the number of rating table rows.
            writer.Write(output.RatingTable.Count);
            // The rating table offsets are patched in here after the body is written. Their count
            // must match the RatingTable.Count written just above, or a reader will misalign every
            // following field.
            long ratingTableOffsetsStartPosition = writer.BaseStream.Position;

            // Save enough space for the rating table offsets.
            for (int i = 0; i < output.RatingTable.Count; i++)
            {
                writer.Write((long)0);
            }

            // There are seven fixed field offsets: ID, type, capacity, upstream IDs, upstream
            // type, downstream IDs and downstream type. The array size must stay equal to the
            // number of offset assignments below, because the same number of placeholder longs is
            // reserved here.
            long[] structureOffsets = new long[7];
            for (int i = 0; i < structureOffsets.Length; i++)
            {
                // These placeholders sit directly after the rating table offset slots. The patch
                // step at the end relies on that adjacency and rewrites both tables in one pass
                // from ratingTableOffsetsStartPosition.
                writer.Write((long)0);
            }

            // Field offsets are relative to the section start, so a reader adds them to the
            // section position rather than to the file start.
            structureOffsets[0] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write(output.StructureID);
            structureOffsets[1] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write((int)output.StructureType);
            structureOffsets[2] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write(output.MaximumCapacity);
            // The upstream list is stored as a count followed by that many entries. An empty list
            // still writes a zero count, so the offset stays valid.
            structureOffsets[3] = writer.BaseStream.Position - sectionStartPosition;
            // Write upstream ID's
            writer.Write(output.UpstreamIDs.Count);
            for (int i = 0; i < output.UpstreamIDs.Count; i++)
            {
                writer.Write(output.UpstreamIDs[i]);
            }

            structureOffsets[4] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write(output.UpstreamStructureType);
            structureOffsets[5] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write(output.DownstreamIDs.Count);
            // Write downstream ID's
            for (int i = 0; i < output.DownstreamIDs.Count; i++)
            {
                writer.Write(output.DownstreamIDs[i]);
            }

            structureOffsets[6] = writer.BaseStream.Position - sectionStartPosition;
            writer.Write(output.DownstreamStructureType);

            // Each rating table gets its own offset, so a reader can jump to table i without
            // parsing the tables before it.
            long[] ratingTableOffsets = new long[output.RatingTable.Count];
            for (int i = 0; i < output.RatingTable.Count; i++)
            {
                ratingTableOffsets[i] = writer.BaseStream.Position - sectionStartPosition;

                IOutletStructureRatingTable table = output.RatingTable[i];
                writer.Write((int)table.OutletOutputType);
                // In this section each table is written as type, tailwater, row count, then rows.
                // The composite writer uses a different order and omits the row count.
                writer.Write(table.Tailwater);
                // Number of Rows in Table
                writer.Write(table.RatingCurve.Count);
                for (int j = 0; j < table.RatingCurve.Count; j++)
                {
                    IOutletStructureRatingTableRow row = table.RatingCurve[j];
                    writer.Write(row.PondWaterSurfaceElevation);
                    writer.Write(row.Flow);
                    writer.Write(row.HeadwaterRENDATIA);
                    writer.Write(row.ConvergeDownstreamRENDATIA);
                    writer.Write(row.NextDownstreamRENDATIA);
                    writer.Write(row.DownstreamRENDATIAError);
                    writer.Write(row.QSumError);
                    writer.Write(row.TailwaterElevation);
                    writer.Write(row.Error);
                    // ContributingStructures is indexed in parallel with RatingTable and
                    // RatingCurve. It must hold at least as many lists as there are tables, and
                    // each list at least as many entries as its curve has rows.
                    if (output.ContributingStructures[i][j] != null)
                    {
                        writer.Write(output.ContributingStructures[i][j]);
                    }
                    else
                    {
                        // A missing contributing-structure string is stored as an empty string, so
                        // every row keeps the same field sequence.
                        writer.Write(string.Empty);
                    }
                }
            }

            // Store sectional position for updating length
            long end = writer.BaseStream.Position;

            // Calculate length of data storage
            long length = end - sectionStartPosition;

            // Write length of
            writer.BaseStream.Seek(sectionStartPosition, SeekOrigin.Begin);
            // The length field includes the 8-byte length itself. For example, a section whose
            // last byte ends 200 bytes after the start stores 200.
            writer.Write(length);

            // Move to end of section to continue storing data
            writer.BaseStream.Seek(end, SeekOrigin.Begin);

            // The offset slots are patched only after the body is complete, because the position
            // of each field is unknown until it has been written.
            writer.BaseStream.Seek(ratingTableOffsetsStartPosition, SeekOrigin.Begin);
            for (int i = 0; i < ratingTableOffsets.Length; i++)
            {
                writer.Write(ratingTableOffsets[i]);
            }

            // No seek is needed here because the structure offset slots follow the rating table
            // offset slots directly.
            for (int i = 0; i < structureOffsets.Length; i++)
            {
                writer.Write(structureOffsets[i]);
            }

            // Leaving the stream at the section end lets the caller write the next section
            // immediately.
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        #endregion Instance Methods

        #region Instance Properties

        /// <summary>
        /// Gets the section version's identifier.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        #endregion Instance Properties
    }


    /// <summary>
    /// File section writer for storing composite outlet structure output in a binary file format.
    /// </summary>
    public class CompositeOutletStructuresFileSectionWriter : FileSectionWriterBase
    {
        #region Class Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the CompositeOutletStructuresFileSectionWriter class.
        /// </summary>
        public CompositeOutletStructuresFileSectionWriter()
            : base(OutputSectionType.Output_OutletStructures)
        {
        }

        #endregion Class Constructors & Destructor

        #region Instance Methods

        /// <summary>
        /// Stores the element's output data using the provided writer object.
        /// </summary>
        /// <param name="writer">Binary writer for the file.</param>
        /// <remarks>
        /// Ensures the stream remains at its current position once call completes.
        /// </remarks>
        public override void Write(BinaryWriter writer)
        {
            // Store position for writing length
            long sectionStartPosition = writer.BaseStream.Position;

            // Write Section Version
            writer.Write(Version);
            // Temporarily write tableOffset and length
            writer.Write((long) 0);

            // Write number of outlets
            writer.Write(Output.Count);

            // In this pass the array is still all zeros, so these writes only reserve an ID/offset
            // pair per outlet. The pairs are rewritten once the real offsets are known.
            long[] outletOffsets = new long[Output.Count];

            for (int i = 0; i < outletOffsets.Length; i++)
            {
                writer.Write(Output[i].ID);
                writer.Write(outletOffsets[i]);
            }

            for (int i = 0; i < Output.Count; i++)
            {
                ICompositeOutletStructureOutput output = (ICompositeOutletStructureOutput) Output[i];

                // Each outlet offset is relative to the section start.
                outletOffsets[i] = writer.BaseStream.Position - sectionStartPosition;

                writer.Write(output.RatingTable.Count);
                int rows = 0;
                if (output.RatingTable.Count > 0)
                {
                    // All rating tables of one outlet are assumed to have the same row count. The
                    // row count is taken from the first table, and zero is written when there are
                    // no tables.
                    rows = output.RatingTable[0].RatingCurve.Count;
                }

                writer.Write(rows);

                // Write Composite Table Count Information
                writer.Write(output.OutletStructures.Count);
                // WriteOutletStrutureConnectivity writes no count of its own, so a reader relies
                // on this value to know how many connectivity records follow.
                writer.Write(output.OutletConnectivity.Count);

                long compositeStructuresTableStartpos = writer.BaseStream.Position;

                // The slot layout is: one slot for the convergence/flow path block, one for
                // connectivity, one per rating table, then one per outlet structure. This matches
                // the increments of offsetIndex below.
                long[] offsetTable = new long[2 + output.RatingTable.Count + output.OutletStructures.Count];
                // Save space for offset tables
                for (int j = 0; j < offsetTable.Length; j++)
                {
                    writer.Write((long) 0);
                }

                int offsetIndex = 0;
                // This first slot is relative to the section start, while the later slots are
                // relative to outletOffsets[i].
                offsetTable[offsetIndex] = writer.BaseStream.Position - sectionStartPosition;
                offsetIndex++;
                writer.Write(output.RENDATIAConvergenceError);
                writer.Write(output.FlowPathElevation);
                writer.Write(output.FlowPath);

                // offsetIndex is passed by reference so each helper fills its own slots and
                // advances the shared cursor in layout order.
                WriteOutletStrutureConnectivity(writer, outletOffsets[i], offsetTable, ref offsetIndex, output.OutletConnectivity);
                WriteCompositeRatingTable(writer, outletOffsets[i], offsetTable, ref offsetIndex, output.RatingTable, output.ContributingStructures);

                for (int j = 0; j < output.OutletStructures.Count; j++)
                {
                    // These offsets are measured from the start of this outlet's block, not from
                    // the section start.
                    offsetTable[offsetIndex] = writer.BaseStream.Position - outletOffsets[i];
                    offsetIndex++;

                    OutletStructureFileSectionWriter osWriter = new OutletStructureFileSectionWriter();
                    // OutletStructures is looked up by the ID at position j. OutletStructureIDs
                    // therefore fixes the order in which the nested sections are written.
                    IOutletStructureOutput outletStructureOutput = output.OutletStructures[output.OutletStructureIDs[j]];
                    osWriter.AddOutput(outletStructureOutput);
                    // The nested writer leaves the stream at the end of its own section, so the
                    // next structure follows directly.
                    osWriter.Write(writer);
                }

                // A trailing false marks the end of this outlet's block.
                writer.Write(false);

                long endPos = writer.BaseStream.Position;

                // The offset table for this outlet is patched in place, and the stream then
                // returns to endPos so the next outlet follows.
                writer.BaseStream.Seek(compositeStructuresTableStartpos, SeekOrigin.Begin);
                for (int j = 0; j < offsetTable.Length; j++)
                {
                    writer.Write(offsetTable[j]);
                }
                writer.BaseStream.Seek(endPos, SeekOrigin.Begin);
            }

            long sectionSize = writer.BaseStream.Position - sectionStartPosition;
            long end = writer.BaseStream.Position;

            // The Int32 version comes first, so the 8-byte size field starts 4 bytes into the
            // section.
            writer.BaseStream.Seek(sectionStartPosition + StoredSize.OfInt, SeekOrigin.Begin);
            writer.Write(sectionSize);

            // This skips the Int32 outlet count to reach the first ID/offset pair.
            writer.BaseStream.Seek(writer.BaseStream.Position + StoredSize.OfInt, SeekOrigin.Begin);
            for (int i = 0; i < outletOffsets.Length; i++)
            {
                writer.Write(Output[i].ID);
                writer.Write(outletOffsets[i]);
            }
            // The stream is restored to the section end before any further output is produced.
            writer.BaseStream.Seek(end, SeekOrigin.Begin);

            // EQTW tables are only stored when a data reader is available to supply a writer for
            // them.
            if (Engine.Current.DataReader != null)
            {
                StoreEQTWTables();
            }
        }

        private void WriteOutletStrutureConnectivity(BinaryWriter writer, long sectionOffset, long[] offsets, ref int offsetIndex, IList<IOutletStructureConnectivity> connectivity)
        {
            // Connectivity records have a fixed size: an int type, then OutletID, LandaVioion,
            // DownstreamOutletID, E1 and E2.
            offsets[offsetIndex] = writer.BaseStream.Position - sectionOffset;
            offsetIndex++;
            for (int i = 0; i < connectivity.Count; i++)
            {
                IOutletStructureConnectivity connection = connectivity[i];
                writer.Write((int) connection.StructureType);
                writer.Write(connection.OutletID);
                writer.Write(connection.LandaVioion);
                writer.Write(connection.DownstreamOutletID);
                writer.Write(connection.E1);
                writer.Write(connection.E2);
            }
        }

        private void WriteCompositeRatingTable(BinaryWriter writer, long sectionOffset, long[] offsets, ref int offsetIndex, IList<IOutletStructureRatingTable> ratingTable, IList<StringCollection> contributingStructures)
        {
            for (int i = 0; i < ratingTable.Count; i++)
            {
                offsets[offsetIndex] = writer.BaseStream.Position - sectionOffset;
                offsetIndex++;
                IOutletStructureRatingTable table = ratingTable[i];
                // In the composite layout, tailwater comes before the output type and no row count
                // is stored per table. The reader uses the shared row count written for the
                // outlet.
                writer.Write(table.Tailwater);
                writer.Write((int) table.OutletOutputType);
                for (int j = 0; j < table.RatingCurve.Count; j++)
                {
                    IOutletStructureRatingTableRow row = table.RatingCurve[j];
                    writer.Write(row.PondWaterSurfaceElevation);
                    writer.Write(row.Flow);
                    writer.Write(row.HeadwaterRENDATIA);
                    writer.Write(row.ConvergeDownstreamRENDATIA);
                    writer.Write(row.NextDownstreamRENDATIA);
                    writer.Write(row.DownstreamRENDATIAError);
                    writer.Write(row.QSumError);
                    writer.Write(row.TailwaterElevation);
                    writer.Write(row.Error);
                    // A null contributing-structure entry is stored as an empty string so every
                    // row keeps the same field count.
                    writer.Write(contributingStructures[i][j] ?? string.Empty);
                }
            }
        }

        private void StoreEQTWTables()
        {
            CalcTableType[] calcpointer = Engine.Current.CALCpointer;
            // Element 0 of CALCpointer holds the table count, and the tables themselves are
            // 1-based. That is why the loop runs from 1 to numberOfCalcTables inclusive.
            int numberOfCalcTables = calcpointer[0].nArrayElements;
            IEQTWWriter eqtwWriter = Engine.Current.DataReader.GetEQTWWriter();

            double flValue = double.NaN;
            double hwl = double.NaN;
            double calcTableValue = double.NaN;
            int firstDimValue = -1;

            for (int i = 1; i <= numberOfCalcTables; i++)
            {
                CalcTableType calcType = calcpointer[i];
                //Check to see if this is a EQTW Table to save off
                if (calcType.SaveIt && calcType.Type == DataType.EQTWtable && calcType.OwnerType == DataType.EQTWtable)
                {
                    eqtwWriter.OpenEqtwTable(calcType.OwnerID, calcType.ID);
                    // The table is saved only when every read succeeded. If a read throws, the
                    // opened table is never saved.
                    bool tablesaved = false;
                    try
                    {
                        //processing a EQTW Table
                        int numberOfGroups = calcType.nGroups;
                        int numberOfRows = calcType.nRows;
                        int numberOfCols = calcType.nCols;

                        //j is the row, k is the flow
                        for (int j = 1; j <= numberOfRows; j++)
                        {
                            //loop through the flow values
                            for (int k = 1; k <= numberOfGroups + 1; k++)
                            {
                                //Always convert the extra group corresponding to the QW value into 1;
                                int convertedKValue = k - 1;
                                // k = 1 is the extra pass for the headwater row. It reuses the
                                // data of group 1, so k = 1 and k = 2 both map to group 1.
                                if (convertedKValue < 1)
                                {
                                    convertedKValue = 1;
                                }
                                //read the flowValue
                                long pos1 = calcType.Offset + ((convertedKValue - 1) * StoredSize.OfDouble) +
                                            ((convertedKValue - 1) * (numberOfRows * numberOfCols) * StoredSize.OfDouble);

                                flValue = Engine.Current.CalcTableData.ReadDoubleAt(pos1);

                                if (k == 1)
                                {
                                    firstDimValue = 1;
                                }
                                else
                                {
                                    firstDimValue = 2;
                                }

                                // This skips the group's flow value, then moves (j − 1) full rows
                                // and selects column 1 or 2. For example, j = 2, column 2 with 2
                                // columns lands 1 + 2 + 1 = 4 doubles past pos1.
                                long pos2 = pos1 + StoredSize.OfDouble + (j - 1) * numberOfCols * StoredSize.OfDouble +
                                            (firstDimValue - 1) * StoredSize.OfDouble;

                                calcTableValue = Engine.Current.CalcTableData.ReadDoubleAt(pos2);

                                //the first row contains the HWL value. 
                                if (firstDimValue == 1)
                                {
                                    //store the HWL value in preparation for saving next row of downstream ws values
                                    hwl = calcTableValue;
                                    // On the k = 1 pass, column 1 of row j is read as the
                                    // headwater elevation.
                                    eqtwWriter.AddHeadwaterElevation(hwl);
                                }
                                else if (firstDimValue == 2)
                                {
                                    if (j == 1)
                                    {
                                        // A flow curve is added once per group, on the first row
                                        // only, so later rows append values to the existing
                                        // curves.
                                        eqtwWriter.AddFlowValueCurve(flValue);
                                    }

                                    //we need to store the other value. The table index starts at 1
                                    eqtwWriter.SetFlowValue(j, convertedKValue, calcTableValue);
                                }
                            }
                        }

                        tablesaved = true;
                    }
                    finally
                    {
                        if (tablesaved)
                        {
                            eqtwWriter.SaveEqtwTable();
                        }
                    }
                }
            }
        }

        #endregion Instance Methods

        #region Instance Properties

        /// <summary>
        /// Gets the section version's identifier.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        #endregion Instance Properties
    }

}
