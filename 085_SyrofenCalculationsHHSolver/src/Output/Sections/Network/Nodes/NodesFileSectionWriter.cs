/*
 * Serializes node addition results into one binary section on a seekable stream. The section
 * header is patched at the end with the length, owner IDs and record offsets. Each entry's record
 * has two leading longs, patched with the offsets of its upstream list and its inflow list. All
 * offsets are measured from the section start.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network.Nodes
{
    #region NodesFileSectionWriter

    public class NodesFileSectionWriter : FileSectionWriterBase
    {
        public NodesFileSectionWriter() : base(OutputSectionType.Nodes) { }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(this.Version);
            writer.Write((long)0);//SectionLength
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write((long)0);//DataPosition
            }

            long[] dataPositions = new long[Output.Count];
            for (int i = 0; i < this.Output.Count; i++)
            {
                // store the marker position, and write the length as 0 until computed
                dataPositions[i] = writer.BaseStream.Position - start;
                // pos equals start + dataPositions[i]; the patch below writes upstreamIndex into
                // the first long here and nodeIndex into the second.
                long pos = writer.BaseStream.Position;
                writer.Write((long)0);//Section Length
                writer.Write((long)0);

                // Entries must implement INodeAdditionSummaryOutput; otherwise the cast yields
                // null and the first member read throws NullReferenceException.
                INodeAdditionSummaryOutput output = Output[i] as INodeAdditionSummaryOutput;

                // Write sub indices of upstream summary
                long upstreamIndex = writer.BaseStream.Position - start;
                // upstreamIndex always equals dataPositions[i] + 16, since only the two 8-byte
                // placeholders precede this count.
                writer.Write(output.NodeAdditionSummary.Count);
                for (int j = 0; j < output.NodeAdditionSummary.Count; j++)
                {
                    writer.Write(output.NodeAdditionSummary[j].UpstreamLinkId);
                    writer.Write(output.NodeAdditionSummary[j].UpstreamNodeId);
                }

                // Write sub indices of node summary
                long nodeIndex = writer.BaseStream.Position - start;
                writer.Write(output.NodeFlowSummary.Count);
                for (int j = 0; j < output.NodeFlowSummary.Count; j++)
                {
                    // BinaryWriter has no enum overload, so InflowType is cast and stored as a
                    // 4-byte int.
                    writer.Write((int)output.NodeFlowSummary[j].InflowType);
                    writer.Write(output.NodeFlowSummary[j].ElementId);
                    writer.Write(output.NodeFlowSummary[j].Volume);
                    writer.Write(output.NodeFlowSummary[j].PeakTime);
                    writer.Write(output.NodeFlowSummary[j].PeakFlow);
                }

                // Store current position
                long oldLoc = writer.BaseStream.Position;

                // Rewrite offsets
                writer.BaseStream.Seek(pos, SeekOrigin.Begin);
                // The two writes exactly cover the two placeholders at pos, so the lists after
                // them stay intact.
                writer.Write(upstreamIndex);
                writer.Write(nodeIndex);

                // Return to end
                writer.BaseStream.Seek(oldLoc, SeekOrigin.Begin);
            }

            // We've written all the data, so get the length.
            long end = writer.BaseStream.Position;
            long length = end - start;

            writer.BaseStream.Seek(start, SeekOrigin.Begin);
            writer.Write(this.Version);
            writer.Write(length);
            writer.Write(Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                // Each header offset points at its record's first placeholder, relative to start.
                writer.Write(dataPositions[i]);
            }

            // Return to end
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }
        public override int Version { get { return 1; } }
    }

    #endregion NodesFileSectionWriter
}
