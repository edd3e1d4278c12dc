// The SWS file reader that the SWS import (FenleLixFileImporter) calls. It reads the file as
// FenleLixFileWriter writes it (see there), and the SEC cross-section file it names through
// FenleLixSECFileReader.
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.FenleLix.Maps.SWSToBentley;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Import;

namespace Syrofen.FenleLix.Domain.SWS
{
    public class FenleLixFileReader
    {
        private readonly FenleLixImportValidationManager _ValidationManager;

        public FenleLixFileReader(FenleLixImportValidationManager validationManager)
        {
            _ValidationManager = validationManager;
        }

        /// <summary>
        /// Throws FenleLixImportInvalidFileFormat when the file is too short to hold its calculation
        /// options and SEC line, or when a pipe line has another number of columns or a value that is
        /// no number where the column holds one.
        /// </summary>
        public FenleLixSWSFile ReadFile(string filePath)
        {
            FenleLixSWSFile file = new FenleLixSWSFile();
            string[] lines = System.IO.File.ReadAllLines(filePath);
            int optionLines = file.CalcOptions.LineCount;
            if (lines.Length < optionLines + 1)
            {
                throw new FenleLixImportInvalidFileFormat();
            }

            for (int line = 0; line < optionLines; line++)
            {
                file.CalcOptions.CacheCalcOptionLine(line, lines[line]);
            }

            string secFilePath = lines[optionLines].Trim();
            if (secFilePath.Length > 0)
            {
                // A relative name is looked for beside the SWS file; a missing SEC file leaves the
                // file without one.
                file.SECFile = FenleLixSECFileReader.Instance.OpenFile(secFilePath, filePath);
            }

            for (int line = optionLines + 1; line < lines.Length; line++)
            {
                if (lines[line].Trim().Length > 0)
                {
                    file.AddPipe(ReadPipe(lines[line]));
                }
            }
            return file;
        }

        private FenleLixPipe ReadPipe(string line)
        {
            string[] columns = line.Split(FenleLixFileWriter.ColumnSeparator);
            if (columns.Length != FenleLixFileWriter.PipeColumnCount)
            {
                throw new FenleLixImportInvalidFileFormat();
            }

            FenleLixPipe pipe = new FenleLixPipe();
            try
            {
                for (int column = 0; column < columns.Length; column++)
                {
                    if (pipe.GetField((FenleLixPipeFieldType)column) != null)
                    {
                        pipe.SetValue((FenleLixPipeFieldType)column, columns[column]);
                    }
                }
            }
            catch (FormatException formatException)
            {
                throw new FenleLixImportInvalidFileFormat(formatException.Message);
            }
            return pipe;
        }
    }
}
