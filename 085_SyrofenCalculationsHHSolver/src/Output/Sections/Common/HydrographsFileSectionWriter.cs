using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// Every hydrograph of the run: version, count, section size, an index of (owner id, id,
    /// offset from the section start), then per hydrograph its start, increment and end times,
    /// peak flow, time to peak in seconds and volume, and its flows as a count and the values.
    /// </summary>
    public class HydrographsFileSectionWriter : FileSectionWriterBase
    {
        public HydrographsFileSectionWriter()
            : base(OutputSectionType.Hydrographs)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(Version);
            writer.Write(Output.Count);
            writer.Write(0L);

            long index = writer.BaseStream.Position;
            for (int i = 0; i < Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write(Output[i].ID);
                writer.Write(0L);
            }

            long[] offsets = new long[Output.Count];
            for (int i = 0; i < Output.Count; i++)
            {
                HydrographOutput hydrograph = (HydrographOutput)Output[i];
                offsets[i] = writer.BaseStream.Position - start;
                writer.Write(hydrograph.StartTime);
                writer.Write(hydrograph.Increment);
                writer.Write(hydrograph.EndTime);
                writer.Write(hydrograph.Qp);
                writer.Write(hydrograph.TpH);
                writer.Write(hydrograph.Vh);
                double[] flows = hydrograph.Flows ?? new double[0];
                writer.Write(flows.Length);
                for (int j = 0; j < flows.Length; j++)
                    writer.Write(flows[j]);
            }

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 8, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(index, SeekOrigin.Begin);
            for (int i = 0; i < Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write(Output[i].ID);
                writer.Write(offsets[i]);
            }
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
