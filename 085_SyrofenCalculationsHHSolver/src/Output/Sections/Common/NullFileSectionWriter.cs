using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// Holds the outputs that have no place in the results file (validation-only elements); it
    /// writes nothing.
    /// </summary>
    public class NullFileSectionWriter : FileSectionWriterBase
    {
        public NullFileSectionWriter()
            : base(OutputSectionType.NullSection)
        {
        }

        public override void Write(BinaryWriter writer)
        {
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
