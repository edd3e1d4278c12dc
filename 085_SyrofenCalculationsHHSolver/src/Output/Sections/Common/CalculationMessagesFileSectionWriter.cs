using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// The calculation messages section: version, section size, then the offsets (from the section
    /// start) of the fatal error, warning and information lists, each an int count followed by its
    /// messages. The solver hands every message to the data reader's message manager, which
    /// reports them itself, so the lists written here hold no messages.
    /// </summary>
    public class CalculationMessagesFileSectionWriter : FileSectionWriterBase
    {
        public CalculationMessagesFileSectionWriter()
            : base(OutputSectionType.CalculationMessages)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(Version);
            writer.Write(0L);
            long offsets = writer.BaseStream.Position;
            writer.Write(0L);
            writer.Write(0L);
            writer.Write(0L);

            long[] listOffsets = new long[3];
            for (int i = 0; i < listOffsets.Length; i++)
            {
                listOffsets[i] = writer.BaseStream.Position - start;
                writer.Write(0);
            }

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 4, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(offsets, SeekOrigin.Begin);
            for (int i = 0; i < listOffsets.Length; i++)
                writer.Write(listOffsets[i]);
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
