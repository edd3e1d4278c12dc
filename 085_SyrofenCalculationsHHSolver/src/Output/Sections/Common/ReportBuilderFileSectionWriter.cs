using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// The report section: version, section size, whether a report follows, then the report
    /// builder's sections (the run keeps one report, under the network's key).
    /// </summary>
    public class ReportBuilderFileSectionWriter : FileSectionWriterBase
    {
        public ReportBuilderFileSectionWriter()
            : base(OutputSectionType.ReportBuilder)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(Version);
            writer.Write(0L);

            ReportBuilderOutput output = Output.Count > 0 ? Output[0] as ReportBuilderOutput : null;
            writer.Write(output != null);
            if (output != null)
            {
                output.ReportBuilder.PrepareForWrite();
                output.ReportBuilder.Write(writer, writer.BaseStream.Position);
            }

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 4, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
