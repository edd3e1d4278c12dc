using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// One minimum drain time worksheet, always the same size: version, elevation, start,
    /// increment and end time, the pond's and the outlet structure's ids (zeros with no
    /// worksheet).
    /// </summary>
    public class MinimumDrainTimeFileSectionWriter : FileSectionWriterBase
    {
        public MinimumDrainTimeFileSectionWriter()
            : base(OutputSectionType.Worksheets)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Version);
            MinimumDrainTimeOutput output = Output.Count > 0 ? Output[0] as MinimumDrainTimeOutput : null;
            writer.Write(output == null ? 0.0 : output.Elevation);
            writer.Write(output == null ? 0.0 : output.StartTime);
            writer.Write(output == null ? 0.0 : output.Increment);
            writer.Write(output == null ? 0.0 : output.EndTime);
            writer.Write(output == null ? 0 : output.PondID);
            writer.Write(output == null ? 0 : output.OutletStructureID);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
