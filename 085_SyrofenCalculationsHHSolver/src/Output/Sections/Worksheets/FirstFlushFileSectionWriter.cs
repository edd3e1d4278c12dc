using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// One first flush worksheet: version, its element id and its first flush volume; with no
    /// worksheet only the version and a zero id.
    /// </summary>
    public class FirstFlushFileSectionWriter : FileSectionWriterBase
    {
        public FirstFlushFileSectionWriter()
            : base(OutputSectionType.Worksheets)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Version);
            FirstFlushOutput output = Output.Count > 0 ? Output[0] as FirstFlushOutput : null;
            if (output == null || output.ID <= 0)
            {
                writer.Write(0);
                return;
            }
            writer.Write(output.ID);
            writer.Write(output.FirstFlushVolume);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
