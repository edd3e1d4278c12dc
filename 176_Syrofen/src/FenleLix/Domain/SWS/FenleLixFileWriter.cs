// The SWS file writer that the SWS export (FenleLixSWSFileExporter) calls. It writes the file as
// FenleLixFileReader reads it:
//   the calculation option lines (FenleLixCalcOptions, space-separated values), one after another;
//   a line naming the SEC cross-section file (quoted, beside the SWS file; empty when there is none);
//   one line per pipe: its columns in FenleLixPipeFieldType order, comma-separated (a column that no
//   pipe field holds is left empty).
using System.IO;
using System.Text;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Domain.SWS
{
    public class FenleLixFileWriter
    {
        public const char ColumnSeparator = ',';

        /// <summary>The number of pipe columns (the highest FenleLixPipeFieldType plus one).</summary>
        public const int PipeColumnCount = (int)FenleLixPipeFieldType.ProportionalVelocity_1_3 + 1;

        public void WriteFile(FenleLixSWSFile file, string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false))
            {
                for (int line = 0; line < file.CalcOptions.LineCount; line++)
                {
                    writer.WriteLine(file.CalcOptions.GetCalcOptionLine(line));
                }

                // The exporter writes the SEC file beside the SWS file under the same name.
                writer.WriteLine(file.HasReferencedSECFile ? "\"" + Path.GetFileName(Path.ChangeExtension(filePath, ".sec")) + "\"" : string.Empty);

                foreach (FenleLixPipe pipe in file.Pipes)
                {
                    writer.WriteLine(GetPipeLine(pipe));
                }
            }
        }

        private string GetPipeLine(FenleLixPipe pipe)
        {
            StringBuilder line = new StringBuilder();
            for (int column = 0; column < PipeColumnCount; column++)
            {
                if (column > 0)
                {
                    line.Append(ColumnSeparator);
                }

                IFenleLixField field = pipe.GetField((FenleLixPipeFieldType)column);
                if (field != null)
                {
                    line.Append(field.ToString());
                }
            }
            return line.ToString();
        }
    }
}
