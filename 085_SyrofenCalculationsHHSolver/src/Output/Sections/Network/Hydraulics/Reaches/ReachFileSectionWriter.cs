/*
 * Serializes reach routing results into one binary section with BinaryWriter, in two passes over a
 * seekable stream. Each writer first lays down a header of version, a zero length, the entry count
 * and a placeholder owner slot and offset per entry. It then writes each entry's record, saving
 * that record's offset from the section start. Finally it seeks back, overwrites the header with
 * the real length, owner IDs and offsets, and returns to the end. The rewrite must emit exactly as
 * many bytes as the placeholders, or it would run into record data.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network.Hydraulics.Reaches
{
    #region ModifiedPulsReachFileSectionWriter

    /// <summary>
    /// Writes Modified Puls reach records, each holding row counts, a scalar block, then an
    /// elevation table and two infiltration tables.
    /// </summary>
    public class ModifiedPulsReachFileSectionWriter : FileSectionWriterBase
    {
        public ModifiedPulsReachFileSectionWriter() : base(OutputSectionType.Reaches) { }

        public override void Write(BinaryWriter writer)
        {
            // Every offset stored later subtracts this absolute position, so offsets are relative
            // to the section start, not to the file.
            long start = writer.BaseStream.Position;
            writer.Write(this.Version);
            writer.Write((long)0);//SectionLength
            // The header is a 4-byte version, an 8-byte length and a 4-byte count, 16 bytes in
            // all, then 12 bytes per entry from the int and long placeholders below.
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The rewrite pass puts OwnerID into this 4-byte slot, so the two must stay the
                // same width or the header would spill into record data.
                writer.Write(0);//6 digit OwnerID, no global type //Made 0 because of Reach length sizes
                writer.Write((long)0);//DataPosition
            }
            // With two entries the header spans 16 + 2 × 12 = 40 bytes, so the first record's
            // offset stored here is 40.
            long[] dataPositions = new long[Output.Count];
            for (int i = 0; i < this.Output.Count; i++)
            {
                // store the marker position
                dataPositions[i] = writer.BaseStream.Position - start;

                // Every entry must implement IModifiedPulsOutput; for any other type the as cast
                // yields null and the first property read throws NullReferenceException, leaving
                // the header still holding zeros.
                IModifiedPulsOutput output = Output[i] as IModifiedPulsOutput;
                // The three row counts lead the record so a reader knows how many elevation,
                // average infiltration and head-depth rows follow the scalar block.
                writer.Write(output.nElevations);
                writer.Write(output.AverageInfiltrationTable.Count);
                writer.Write(output.HeadDepthInfiltrationTable.Count);
                // Volumes are rounded to whole units with ties away from zero, so 12.5 becomes 13
                // and -12.5 becomes -13.
                writer.Write(Math.Round(output.StartingVolume, 0, MidpointRounding.AwayFromZero));
                writer.Write(output.StartingWSElevation);
                writer.Write(output.StartingOutflow);
                writer.Write(output.StartingInfiltration);
                writer.Write(output.StartingTotalQOut);
                writer.Write(output.TimeIncrement);
                writer.Write(Math.Round(output.InitialVolume, 0, MidpointRounding.AwayFromZero));
                writer.Write(Math.Round(output.HYGVolumeIn, 0, MidpointRounding.AwayFromZero));
                writer.Write(Math.Round(output.InfiltrationVolume, 0, MidpointRounding.AwayFromZero));
                writer.Write(Math.Round(output.HydrographVolumeOut, 0, MidpointRounding.AwayFromZero));
                writer.Write(Math.Round(output.RetainedVolume, 0, MidpointRounding.AwayFromZero));
                writer.Write(Math.Round(output.UnroutedVolume, 0, MidpointRounding.AwayFromZero));
                writer.Write(output.PercentOfInflowVolume);
                writer.Write(output.ChannelLength);
                writer.Write(output.SectionCount);
                writer.Write(output.SectionLength);
                writer.Write(output.TravelTime);
                writer.Write(output.WeightedFlow);
                writer.Write(output.OverflowElevation);
                writer.Write(output.PeakInflow);
                writer.Write(output.PeakInflowTime);
                writer.Write(output.PeakOutflow);
                writer.Write(output.PeakOutflowTime);
                writer.Write(output.PeakInfiltration);
                writer.Write(output.PeakInfiltrationTime);
                writer.Write(output.InfiltrationMethod);
                writer.Write(output.ConstantFlowRate);
                writer.Write(output.AverageFlowRate);
                writer.Write(output.InfiltrationRate);
                writer.Write(output.Kexp);

                // Write ev table
                for (int j = 1; j <= output.nElevations; j++)
                {
                    // EVQTable is read from index 1 through nElevations inclusive, so index 0 is
                    // never written; with nElevations of 3 rows 1, 2 and 3 are emitted, and with 0
                    // none.
                    writer.Write(output.EVQTable[j].Elevation);
                    writer.Write(output.EVQTable[j].Discharge);
                    writer.Write(Math.Round(output.EVQTable[j].Storage, 0, MidpointRounding.AwayFromZero));
                    writer.Write(output.EVQTable[j].Area);
                    writer.Write(output.EVQTable[j].Infiltrate);
                    writer.Write(output.EVQTable[j].QTotal);
                    writer.Write(output.EVQTable[j].St);
                    writer.Write(output.EVQTable[j].St2O);
                }

                // Write avg infil table
                for (int j = 0; j < output.AverageInfiltrationTable.Count; j++)
                {
                    // Three fields per row in list order; the row count was written at the head of
                    // the record.
                    writer.Write(output.AverageInfiltrationTable[j].Elevation);
                    writer.Write(output.AverageInfiltrationTable[j].Infiltration);
                    writer.Write(output.AverageInfiltrationTable[j].TotalArea);
                }

                // Write hdInfilTable
                for (int j = 0; j < output.HeadDepthInfiltrationTable.Count; j++)
                {
                    writer.Write(output.HeadDepthInfiltrationTable[j].Elevation);
                    writer.Write(output.HeadDepthInfiltrationTable[j].LowElevation);
                    writer.Write(output.HeadDepthInfiltrationTable[j].Head);
                    writer.Write(output.HeadDepthInfiltrationTable[j].TotalArea);
                    writer.Write(output.HeadDepthInfiltrationTable[j].EdgeArea);
                    writer.Write(output.HeadDepthInfiltrationTable[j].Infiltration);
                    writer.Write(output.HeadDepthInfiltrationTable[j].TotalFlow);
                }
            }
            // We've written all the data, so get the length.
            long end = writer.BaseStream.Position;
            // The length and offsets are known only now, after every record is written, so the
            // header is rewritten in place over its placeholders.
            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            // The length covers the header too, since it runs from the section start to the last
            // byte written.
            long length = end - start;
            writer.Write(this.Version);
            writer.Write(length);
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                //These are both now defunct.  We are keeping them in case a future construct would want to use them.
                writer.Write(Output[i].OwnerID);
                // A reader adds each offset to the section's own start position to reach that
                // record.
                writer.Write(dataPositions[i]);
            }
            // Leaving the stream after the section lets the next writer append instead of
            // overwriting this data.
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
      }
        public override int Version { get { return 1; } }
    }

    #endregion ModifiedPulsReachFileSectionWriter

    #region MuskingumReachFileSectionWriter

    /// <summary>
    /// Writes Muskingum reach routing records as fixed fields with no nested tables. The section
    /// type passed to the base is Reaches, the same as the Modified Puls writer.
    /// </summary>
    public class MuskingumReachFileSectionWriter : FileSectionWriterBase
    {
        public MuskingumReachFileSectionWriter() : base(OutputSectionType.Reaches) { }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(this.Version);
            writer.Write((long)0);//SectionLength
            writer.Write(Output.Count);

            for (int i = 0; i < this.Output.Count; i++)
            {
                // The owner slot starts as a 4-byte zero and is overwritten with OwnerID in the
                // final pass, as in the Modified Puls writer.
                writer.Write(0);//6 digit link ID everything
                writer.Write((long)0);//DataPosition
            }
            long[] dataPositions = new long[Output.Count];
            for (int i = 0; i < this.Output.Count; i++)
            {
                // Entries must be MuskingumReachOutput instances; any other type gives null here
                // and the next property read throws.
                MuskingumReachOutput output = Output[i] as MuskingumReachOutput;
                // The offset is taken before any field is written, so it points at
                // InflowStartTime, the first field of the record.
                dataPositions[i] = writer.BaseStream.Position - start;

                // Five inflow fields are followed by the same five for outflow, in matching order.
                writer.Write(output.InflowStartTime);
                writer.Write(output.InflowIncrement);
                writer.Write(output.InflowEndTime);
                writer.Write(output.InflowTpH);
                writer.Write(output.InflowQp);
                writer.Write(output.OutflowStartTime);
                writer.Write(output.OutflowIncrement);
                writer.Write(output.OutflowEndTime);
                writer.Write(output.OutflowTpH);
                writer.Write(output.OutflowQp);

                // Volume fields are written as held, without the whole-unit rounding the Modified
                // Puls writer applies.
                writer.Write(output.InflowVh);
                writer.Write(output.UnroutedVh);
                writer.Write(output.BaseFlowVh);
                writer.Write(output.InfiltrationVh);
                writer.Write(output.OutflowVh);
                writer.Write(output.KPerSubreach);
                writer.Write(output.NumberOfSubreaches);
                writer.Write(output.UpperIncrement);
                writer.Write(output.LowerIncrement);
            }
            // We've written all the data, so get the length.
            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            long length = end - start;
            writer.Write(this.Version);
            writer.Write(length);
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                //These are both now defunct.  We are keeping them in case a future construct would want to use them.
                writer.Write(Output[i].OwnerID);
                writer.Write(dataPositions[i]);
            }
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }
        public override int Version { get { return 1; } }
    }

    #endregion MuskingumReachFileSectionWriter
}
