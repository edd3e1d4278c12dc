/*
 * Serializes pond results into one binary section on a seekable stream. A header holds the
 * version, length, count, and an owner ID and offset for each entry. It is written with
 * placeholders and patched after all records are written. Each record starts with four reserved
 * longs, later patched with the offsets of its EVQ, average infiltration, head-depth infiltration
 * and diversion rating tables. A fixed scalar block follows, then the four tables, written by
 * private helpers in that order. Offsets are relative to the section start.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Network.Nodes;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network.Nodes
{
    #region PondFileSectionWriter

    public class PondFileSectionWriter : FileSectionWriterBase
    {
        public PondFileSectionWriter() : base(OutputSectionType.Ponds) { }

        public override void Write(BinaryWriter writer)
        {
            // All stored offsets subtract this value, so they are relative to the section start
            // rather than the file.
            long start = writer.BaseStream.Position;
            writer.Write(this.Version);
            writer.Write((long)0);//SectionLength
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The real OwnerID goes in directly; the final pass writes it again alongside the
                // offset.
                writer.Write(Output[i].OwnerID);
                writer.Write((long)0);//DataPosition
            }

            long[] dataPositions = new long[Output.Count];
            for (int i = 0; i < this.Output.Count; i++)
            {
                // store the marker position, and write the length as 0 until computed
                dataPositions[i] = writer.BaseStream.Position - start;
                // pos equals start + dataPositions[i]; the four placeholders written below sit at
                // it and are overwritten by the patch.
                long pos = writer.BaseStream.Position;

                // Write sub indices (the fix-up below fills them in)
                writer.Write((long)0);//evqTable
                writer.Write((long)0);//averageInf
                writer.Write((long)0);//hdInfTable
                writer.Write((long)0);//Diversion table

                // These hold offsets from start; each is taken just before its table, so it marks
                // the table's first byte, which for the first three tables is the row count.
                long evqTable = 0, averageInf = 0, hdInfTable = 0, diversionTable = 0;

                // Write data
                PondOutput output = Output[i] as PondOutput;
                // Every entry must be a PondOutput; otherwise the cast yields null and this first
                // read throws NullReferenceException. The scalar block starts 32 bytes into the
                // record, after the four reserved longs.
                writer.Write(output.IsICPMPond);
                writer.Write(output.TotalPeakFlow);
                writer.Write(output.TotalTimeToPeak);
                writer.Write(output.TotalVolume);
                // Math.Round with only a digit count rounds ties to even, so 2.5 becomes 2 and 3.5
                // becomes 4; the EVQ storage column instead rounds ties away from zero.
                writer.Write(Math.Round(output.StartingVolume, 0));


                // ICPM Starting values
                writer.Write(Math.Round(output.ICPM_StartingVolume, 0));
                writer.Write(output.ICPM_StartingWaterSurfaceElevation);
                writer.Write(output.ICPM_StartingOutflow);
                writer.Write(output.ICPM_StartingInfiltration);
                writer.Write(output.TimeToMaximumStorage);
                writer.Write(output.MaximumElevation);
                writer.Write(Math.Round(output.MaximumVolume, 0));
                writer.Write(output.TimeToForwardInflowPeak);
                writer.Write(output.ForwardInflowPeak);
                writer.Write(output.TimeToReverseInflowPeak);
                writer.Write(output.ReverseInflowPeak);
                writer.Write(output.TimeToForwardOutflowPeak);
                writer.Write(output.ForwardOutflowPeak);
                writer.Write(output.TimeToReverseOutflowPeak);
                writer.Write(output.ReverseOutflowPeak);
                writer.Write(output.TimeToForwardInfiltrationPeak);
                writer.Write(output.ForwardInfiltrationPeak);
                writer.Write(output.TimeToReverseInfiltrationPeak);
                writer.Write(output.ReverseInfiltrationPeak);

                // More ICPM values
                writer.Write(Math.Round(output.ICPM_InitialVolume, 0));
                writer.Write(Math.Round(output.ICPM_TotalVolumeIn, 0));
                writer.Write(Math.Round(output.ICPM_TotalVolumeOut, 0));
                writer.Write(Math.Round(output.ICPM_EndingPondVolume, 0));
                writer.Write(Math.Round(output.ICPM_Difference, 0));
                writer.Write(output.ICPM_PercentOfVolume);
                writer.Write(output.ICPM_EndingPondElevation);
                writer.Write(output.StartingWSElevation);
                writer.Write(output.StartingOutflow);
                writer.Write(output.StartingInfiltration);
                writer.Write(output.StartingTotalQOut);
                writer.Write(output.TimeIncrement);
                writer.Write(Math.Round(output.InitialVolume, 0));
                writer.Write(Math.Round(output.HYGVolumeIn, 0));
                writer.Write(Math.Round(output.InfiltrationVolume, 0));
                writer.Write(Math.Round(output.HydrographVolumeOut, 0));
                writer.Write(Math.Round(output.RetainedVolume, 0));
                writer.Write(Math.Round(output.UnroutedVolume, 0));
                writer.Write(output.PercentOfInflowVolume);
                writer.Write(output.PeakInflow);
                writer.Write(output.PeakInflowTime);
                writer.Write(output.PeakOutflow);
                writer.Write(output.PeakOutflowTime);
                writer.Write(output.PeakInfiltration);
                writer.Write(output.PeakInfiltrationTime);
                writer.Write(output.PeakElevation);
                writer.Write(output.PeakStorage);
                writer.Write(Math.Round(output.ForwardTotalVolumeIn, 0));
                writer.Write(Math.Round(output.ForwardTotalVolumeOut, 0));
                writer.Write(Math.Round(output.ReverseTotalVolumeIn, 0));
                writer.Write(Math.Round(output.ReverseTotalVolumeOut, 0));
                writer.Write(Math.Round(output.ForwardInfTotalVolumeIn, 0));
                writer.Write(Math.Round(output.ReverseInfTotalVolumeOut, 0));
                // Infiltration settings follow in the same order as in the Modified Puls reach
                // record.
                writer.Write(output.InfiltrationMethod);
                writer.Write(output.ConstantFlowRate);
                writer.Write(output.AverageFlowRate);
                writer.Write(output.InfiltrationRate);
                writer.Write(output.Kexp);
                writer.Write(output.PeakTimeOut);
                writer.Write(output.PeakTimeIn);
                writer.Write(output.PeakToPeak);
                writer.Write(output.CentOutflow);
                writer.Write(output.CentInflow);
                writer.Write(output.CentToCent);
                writer.Write(output.IncrPlugFlow);
                writer.Write(output.LargePlugTime);
                writer.Write(output.LargePlugVol);
                writer.Write(output.LargePlugT1);
                writer.Write(output.LargePlugT2);

                // Write ev table
                evqTable = writer.BaseStream.Position - start;
                // Tables follow the scalars in a fixed order, and each offset is captured first so
                // a reader can seek straight to any table.
                this.WriteEVQTable(writer, output);

                // Write avg infil table
                averageInf = writer.BaseStream.Position - start;
                WriteAverageInfiltrationTable(writer, output);

                // Write hdInfilTable
                hdInfTable = writer.BaseStream.Position - start;
                WriteHeadDepthInfiltrationTable(writer, output);

                diversionTable = writer.BaseStream.Position - start;
                // The diversion table is the last block, so oldLoc below marks the end of this
                // record.
                WriteDiversionRatingTable(writer, output);

                // Store current position
                long oldLoc = writer.BaseStream.Position;

                // Rewrite offsets
                writer.BaseStream.Seek(pos, SeekOrigin.Begin);
                // The four writes exactly cover the four placeholders at pos, leaving the scalar
                // block untouched; the later seek back to oldLoc is needed before the next record
                // is appended.
                writer.Write(evqTable);
                writer.Write(averageInf);
                writer.Write(hdInfTable);
                writer.Write(diversionTable);

                // Return to end
                writer.BaseStream.Seek(oldLoc, SeekOrigin.Begin);
            }

            // We've written all the data, so get the length.
            long end = writer.BaseStream.Position;
            long length = end - start;

            // Only now are the length and every record offset known, so the header is rewritten in
            // place over its placeholders.
            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            writer.Write(this.Version);
            writer.Write(length);
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write(dataPositions[i]);
            }

            // Return to end
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }
        public override int Version { get { return 1; } }

        /// <summary>
        /// Writes nElevations and then rows 1 through nElevations of EVQTable, eight fields each;
        /// index 0 is skipped, and a zero count writes only the count.
        /// </summary>
        private void WriteEVQTable(BinaryWriter writer, PondOutput output)
        {
            writer.Write(output.nElevations);
            for (int i = 1; i <= output.nElevations; i++)
            {
                writer.Write(output.EVQTable[i].Elevation);
                writer.Write(output.EVQTable[i].Discharge);
                // Storage rounds ties away from zero, so 2.5 becomes 3, unlike the ties-to-even
                // rounding of the scalar volumes.
                writer.Write(Math.Round(output.EVQTable[i].Storage, 0, MidpointRounding.AwayFromZero));
                writer.Write(output.EVQTable[i].Area);
                writer.Write(output.EVQTable[i].Infiltrate);
                writer.Write(output.EVQTable[i].QTotal);
                writer.Write(output.EVQTable[i].St);
                writer.Write(output.EVQTable[i].St2O);
            }
        }

        /// <summary>
        /// Writes the row count followed by three fields per row; an empty table leaves just the
        /// count.
        /// </summary>
        private void WriteAverageInfiltrationTable(BinaryWriter writer, PondOutput output)
        {
            writer.Write(output.AverageInfiltrationTable.Count);
            for (int i = 0; i < output.AverageInfiltrationTable.Count; i++)
            {
                writer.Write(output.AverageInfiltrationTable[i].Elevation);
                writer.Write(output.AverageInfiltrationTable[i].Infiltration);
                writer.Write(output.AverageInfiltrationTable[i].TotalArea);
            }
        }

        /// <summary>
        /// Writes the row count followed by seven fields per row in list order, the same row layout
        /// as the Modified Puls reach record.
        /// </summary>
        private void WriteHeadDepthInfiltrationTable(BinaryWriter writer, PondOutput output)
        {
            writer.Write(output.HeadDepthInfiltrationTable.Count);
            for (int i = 0; i < output.HeadDepthInfiltrationTable.Count; i++)
            {
                writer.Write(output.HeadDepthInfiltrationTable[i].Elevation);
                writer.Write(output.HeadDepthInfiltrationTable[i].LowElevation);
                writer.Write(output.HeadDepthInfiltrationTable[i].Head);
                writer.Write(output.HeadDepthInfiltrationTable[i].TotalArea);
                writer.Write(output.HeadDepthInfiltrationTable[i].EdgeArea);
                writer.Write(output.HeadDepthInfiltrationTable[i].Infiltration);
                writer.Write(output.HeadDepthInfiltrationTable[i].TotalFlow);
            }
        }


        /// <summary>
        /// Passes the writer and the current absolute stream position, not an offset from the
        /// section start, to the diversion table's own Write method, which sets that table's
        /// layout.
        /// </summary>
        private void WriteDiversionRatingTable(BinaryWriter writer, PondOutput output)
        {
            output.DiversionRatingTable.Write(writer, writer.BaseStream.Position);
        }
    }

    #endregion PondFileSectionWriter
}
