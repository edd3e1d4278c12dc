/*
 * Reads a comma-separated text file in which each line holds an element label, a time and a flow.
 * It groups the rows into one hydrograph per label, each tagged with the time and flow units given
 * at construction. Lines that fail to parse are kept with their line number instead of stopping
 * the read. Load succeeds only when at least one line parsed and none failed. Hydrographs are
 * built from the stored rows on request, so Load must run before GetHydrographs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using System.Text;
using System.IO;

namespace Syrofen.StormSewer.Support.HydrographImporter
{
    public class HydrographFile
    {
        string _OutputMessage;

        /// <summary>
        /// Each label is kept once, so one label gives one hydrograph. The enumeration order of the
        /// set is not promised to follow file order.
        /// </summary>
        HashSet<string> _Hydrographs = new HashSet<string>();
        List<HydrographFileRow> _Rows = new List<HydrographFileRow>();
        List<InvalidLine> _InvalidLines = new List<InvalidLine>();
        /// <summary>
        /// The counter starts at 1 for the first line and also counts blank lines, so reported
        /// numbers match the file.
        /// </summary>
        int _CurrentLineNumber;

        public HydrographFile(string filePath,UnitConversionManager.UnitIndex timeUnit, UnitConversionManager.UnitIndex flowUnit)
        {
            FilePath = filePath;
            TimeUnit = timeUnit;
            FlowUnit = flowUnit;            
        }

        public bool Load()
        {
            _CurrentLineNumber = 0;
            ContainsValidLines = false;

            try
            {
                // The true argument lets the reader pick the encoding from a byte order mark if
                // one is present.
                using (StreamReader reader = new StreamReader(FilePath, true))
                {
                    while (!reader.EndOfStream)
                    {
                        ParseLine(reader.ReadLine());
                    }
                }
                // The message is composed once reading ends and is cached, so later
                // GetOutputMessage calls return it unchanged.
                _OutputMessage = GetOutputMessage();
            }
            catch (Exception e)
            {
                // An exception such as an unreadable path replaces the message with its text and
                // makes Load fail.
                _OutputMessage = e.Message;
                return false;
            }

            // A single bad line fails the whole load. For example, 100 good lines and 1 bad line
            // return false.
            if (ContainsValidLines)
            {
                return InvalidLines.Count == 0;
            }
            return false;
        }

        void ParseLine(string line)
        {
            _CurrentLineNumber++;

            // Blank lines are skipped without being counted as invalid.
            if (string.IsNullOrEmpty(line))
            {
                return;
            }

            try
            {
                // Empty fields are removed before indexing. For example, "A,,5,6" gives label A,
                // time 5 and flow 6. Fields after the third are ignored, and fewer than three
                // fields throw inside the try.
                string[] parts = line.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                HydrographFileRow row = new HydrographFileRow();

                row.ElementLabel = parts[0];
                // Double.Parse uses the current culture, so the decimal separator the file needs
                // follows the machine settings.
                row.Time = Double.Parse(parts[1]);
                row.Flow = Double.Parse(parts[2]);

                AddRow(row);
                ContainsValidLines = true;
            }
            catch
            {
                // Any failure, whether too few fields or an unparsable number, records the line
                // with its number and keeps reading.
                AddInvalidLine(_CurrentLineNumber, line);
            }
        }

        public IEnumerable<IImporterHydrograph> GetHydrographs()
        {
            // The selection is lazy. Each enumeration builds new hydrographs and scans every row
            // once per label.
            return _Hydrographs.Select(elementLabel => GetHydrographForElement(elementLabel));
        }

        public IImporterHydrograph GetHydrographForElement(string elementLabel)
        {
            // Where keeps file order, so each hydrograph's points appear in the order their lines
            // were read.
            return new ImporterHydrograph(elementLabel, TimeUnit, FlowUnit,
                        _Rows.Where(item => item.ElementLabel == elementLabel).Cast<IImporterHydrographPoint>());
        }

        void AddRow(HydrographFileRow row)
        {
            _Hydrographs.Add(row.ElementLabel);
            _Rows.Add(row);
        }

        void AddInvalidLine(int lineNumber, string line)
        {
            _InvalidLines.Add(new InvalidLine(lineNumber, line));
        }



        public int RowCount
        {
            get { return _Rows.Count; }
        }

        public int HydrographCount
        {
            get { return _Hydrographs.Count; }
        }

        public string GetOutputMessage()
        {
            // A cached message, such as an exception text, takes precedence over the composed one.
            if (!string.IsNullOrEmpty(_OutputMessage))
            {
                return _OutputMessage;
            }

            const int maxToShow = 10;

            StringBuilder sb = new StringBuilder();

            // No valid and no invalid lines means the file is blank. Only invalid lines means the
            // format is wrong. A mix lists up to 10 bad lines, plus an etc line when there are
            // more.
            if (!ContainsValidLines && InvalidLines.Count == 0)
            {

                sb.AppendLine(TextManager.Current["HydrographImportMessageFileIsBlank"]);
            }
            else if (!ContainsValidLines && InvalidLines.Count > 0)
            {
                sb.AppendLine(TextManager.Current["HydrographImportMessageFileIsInWrongFormat"]);
            }
            else if (ContainsValidLines && InvalidLines.Count > 0)
            {
                sb.AppendLine(TextManager.Current["HydrographImportMessageFileContainsLinesWithFormattingIssues"]);
                sb.Append(string.Join("\n", InvalidLines.Take(maxToShow).Select(item => item.ToString()).ToArray()));
                if (InvalidLines.Count > maxToShow)
                {
                    sb.AppendLine(TextManager.Current["HydrographImportMessageEtc"]);
                }
                sb.AppendLine(" ");
            }

            // This closing line is appended in every case, so the message always ends by saying
            // nothing was imported.
            sb.AppendLine(TextManager.Current["HydrographImportMessageNoHydrographsImported"]);
            return sb.ToString();
        }

        public bool ContainsValidLines
        {
            get;
            private set;
        }

        public UnitConversionManager.UnitIndex TimeUnit
        {
            get;
            private set;
        }

        public UnitConversionManager.UnitIndex FlowUnit
        {
            get;
            private set;
        }

        public string FilePath
        {
            get;
            private set;
        }
        
        public List<InvalidLine> InvalidLines
        {
            get { return _InvalidLines; }
        }

        public class HydrographFileRow : IImporterHydrographPoint
        {
            public string ElementLabel
            {
                get;
                set;
            }

            public double Time
            {
                get;
                set;
            }

            public double Flow
            {
                get;
                set;
            }
        }

        public class InvalidLine
        {
            public InvalidLine(int lineNumber, string line)
            {
                LineNumber = lineNumber;
                Line = line;
            }

            public override string ToString()
            {
                return string.Format("Line {0}: \"{1}\"", LineNumber, Line);
            }

            public int LineNumber
            {
                get;
                private set;
            }

            public string Line
            {
                get;
                private set;
            }
        }
    }
}
