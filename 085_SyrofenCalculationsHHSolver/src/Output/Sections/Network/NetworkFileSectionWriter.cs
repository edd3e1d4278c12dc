/*
 * Serializes network summary results into one binary section on a seekable stream. A placeholder
 * header comes first, then the per-entry records, then a seek back to fill in the section length,
 * owner IDs and record offsets. Each record starts with reserved longs. Once the record is
 * written, these are patched with the offsets of its link summary, node summary, grand summary and
 * tag blocks. A reader can then jump to any block without parsing the ones before it. All offsets
 * are relative to the section start.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network
{
    #region NetworkFileSectionWriter

    public class NetworkFileSectionWriter : FileSectionWriterBase
    {
        public NetworkFileSectionWriter() : base(OutputSectionType.Network) { }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(this.Version);
            writer.Write((long)0);//SectionLength
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                // Unlike the reach writers, the real OwnerID goes in now; the final pass writes
                // the same value again.
                writer.Write(Output[i].OwnerID);
                writer.Write((long)0);//DataPosition
            }

            long[] dataPositions = new long[Output.Count];
            for (int i = 0; i < this.Output.Count; i++)
            {
                // Entries must implement INetworkSummaryOutput; otherwise the cast yields null and
                // the first member read throws NullReferenceException.
                INetworkSummaryOutput output = Output[i] as INetworkSummaryOutput;

                // store the marker position, and write the length as 0 until computed
                dataPositions[i] = writer.BaseStream.Position - start;
                // Five longs are reserved here, this one and the four below; the patch seeks to
                // this record's first byte and writes four offsets, so they fill the first four
                // longs and the fifth stays zero.
                writer.Write((long)0); //Section Length

                // Write sub indices
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);

                // Run settings begin after the five reserved longs, 40 bytes into the record.
                writer.Write(output.RunCompleted);
                writer.Write(output.RunTime);
                writer.Write(output.NetworkType);
                writer.Write(output.TotalDepth);
                writer.Write(output.OutputIncrement);
                writer.Write(output.Duration);
                writer.Write(output.HasICPMResults);
                writer.Write(output.TargetConvergence);
                writer.Write(output.MaxIterations);
                writer.Write(output.ICPRMTimeStep);
                writer.Write(output.GlobalStormGroupID);

                // Write link executive summaries
                long linkIndex = writer.BaseStream.Position - start;
                // linkIndex points at this count, not the first row, so a reader seeks there,
                // reads the count, then that many rows.
                writer.Write(output.LinkExecutiveSummary.Count);
                for (int j = 0; j < output.LinkExecutiveSummary.Count; j++)
                {
                    writer.Write(output.LinkExecutiveSummary[j].ID);
                    // BinaryWriter has no overload for enums, so each enum is cast and stored as a
                    // 4-byte int.
                    writer.Write((int)output.LinkExecutiveSummary[j].LinkType);
                    writer.Write((int)output.LinkExecutiveSummary[j].LocationType);
                    writer.Write(output.LinkExecutiveSummary[j].HydrographVolume);//hmmm not trunc based
                    writer.Write((int)output.LinkExecutiveSummary[j].Truncation);
                    writer.Write(output.LinkExecutiveSummary[j].PeakTime);
                    writer.Write(output.LinkExecutiveSummary[j].PeakFlow);//hmmm not trunc based
                    writer.Write(output.LinkExecutiveSummary[j].EndPointID);
                    writer.Write((int)output.LinkExecutiveSummary[j].NodeDirection);
                }

                // Write node executive summaries
                long nodeIndex = writer.BaseStream.Position - start;
                // Node rows follow the last link row directly; nodeIndex likewise marks the count.
                writer.Write(output.NodeExecutiveSummary.Count);
                for (int j = 0; j < output.NodeExecutiveSummary.Count; j++)
                {
                    writer.Write(output.NodeExecutiveSummary[j].ID);
                    writer.Write((int)output.NodeExecutiveSummary[j].Direction);
                    writer.Write((int)output.NodeExecutiveSummary[j].NodeType);
                    writer.Write(output.NodeExecutiveSummary[j].ReturnEvent);
                    writer.Write(output.NodeExecutiveSummary[j].HydrographVolume);//hmmm not trunc based
                    writer.Write((int)output.NodeExecutiveSummary[j].Truncation);
                    writer.Write(output.NodeExecutiveSummary[j].PeakTime);
                    writer.Write(output.NodeExecutiveSummary[j].PeakFlow);//hmmm not trunc based
                    writer.Write(output.NodeExecutiveSummary[j].MaximumWaterSurfaceElevation);
                    writer.Write(output.NodeExecutiveSummary[j].MaximumPondStorage);
                }
                
                // Write Modified Rational Grand Summary
                long mrIndex = writer.BaseStream.Position - start;
                writer.Write(output.GrandSummary.Count);
                for (int j = 0; j < output.GrandSummary.Count; j++)
                {
                    writer.Write(output.GrandSummary[j].Frequency);
                    writer.Write(output.GrandSummary[j].Area);
                    writer.Write(output.GrandSummary[j].Tc);
                    writer.Write(output.GrandSummary[j].AdjustedC);
                    writer.Write(output.GrandSummary[j].Duration);
                    writer.Write(output.GrandSummary[j].Intensity);
                    writer.Write(output.GrandSummary[j].PeakFlow);
                    writer.Write(output.GrandSummary[j].Allowable);
                    writer.Write(output.GrandSummary[j].InflowVolume);
                    writer.Write(output.GrandSummary[j].StorageVolume);
                }

                // Write scenario, rainfall & storm info
                long tagLoc = writer.BaseStream.Position - start;
                // These four fields close the record, and tagLoc marks the first of them.
                writer.Write(output.ReturnEventTag);
                writer.Write(output.RainfallType);
                writer.Write(output.ScenarioLabel);
                writer.Write(output.StormEventLabel);


                // Store current position
                long oldLoc = writer.BaseStream.Position;

                // Rewrite offsets once solved
                writer.BaseStream.Seek(start + dataPositions[i], SeekOrigin.Begin);
                // Only reserved longs are overwritten, so record data is untouched; seeking back
                // to oldLoc afterwards is needed or the next record would be written over this
                // one.
                writer.Write(linkIndex);
                writer.Write(nodeIndex);
                writer.Write(mrIndex);
                writer.Write(tagLoc);

                // Return to end
                writer.BaseStream.Seek(oldLoc, SeekOrigin.Begin);
            }

            // We've written all the data, so get the length.
            long end = writer.BaseStream.Position;
            // The length covers the header and every record, measured from start.
            long length = end - start;

            // For each output
            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            writer.Write(this.Version);
            writer.Write(length);
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                // Each header offset points at its record's first reserved long, relative to
                // start.
                writer.Write(dataPositions[i]);
            }

            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version { get { return 1; } }
    }

    #endregion NetworkFileSectionWriter
}
