using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.Units;
using System.Linq;

namespace Syrofen.Domain.StormSewer.Library.ClimateFile
{
    /// <summary>
    /// Encapsulates an EPA SWMM 5 Climate File (.DAT)
    /// </summary>
    public class EpaSwmmClimateFile
    {
        #region Public static methods

        /// <summary>
        /// Determines if a file should be loaded as an EPA SWMM 5 Climate File (.DAT)
        /// </summary>
        /// <param name="filePath">The file path</param>
        /// <returns>true if the file should be loaded as this type..</returns>
        public static bool IsEpaSwmmClimateFile(string filePath)
        {
            // Only the first line is parsed, so a file is accepted when its first line has 4 to 8
            // space-separated tokens and every present token parses; later lines are not checked.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
            using (StreamReader reader = new StreamReader(stream))
            {
                // ReadLine returns null on an empty file; the row parses null as an empty line, so
                // an empty file is reported as not a climate file.
                EpaSwmmClimateRow row = new EpaSwmmClimateRow(reader.ReadLine());
                return row.IsValid;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of rows in the climate file
        /// </summary>
        public int Count
        {
            get
            {
                return Rows.Count;
            }
        }

        /// <summary>
        /// Gets the climate file rows.
        /// </summary>
        private List<EpaSwmmClimateRow> Rows
        {
            get
            {
                // Created on first use so Count and the indexer work on a file that was never
                // loaded, returning zero rows.
                if (_Rows == null)
                {
                    _Rows = new List<EpaSwmmClimateRow>();
                }
                return _Rows;
            }
        }
        private List<EpaSwmmClimateRow> _Rows = null;

        /// <summary>
        /// Gets one of the rows of the file
        /// </summary>
        /// <param name="index">The index of the row.</param>
        public EpaSwmmClimateRow this[int index]
        {
            get
            {
                return Rows[index];
            }
        }

        /// <summary>
        /// Gets the file path
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Gets the units system the data are in units system.
        /// </summary>
        /// <remarks>CFS=Customary, SI=Metric</remarks>
        public UnitConversionManager.UnitSystemIndex UnitSystem { get; private set; }

        /// <summary>
        /// Gets the temperature unit.
        /// </summary>
        private Unit TemperatureUnit
        {
            get
            {
                // Any unit system other than SI is treated as customary, so only SI selects the
                // metric units.
                return (UnitSystem != UnitConversionManager.UnitSystemIndex.Si ? Unit.Fahrenheit : Unit.Celsius);
            }
        }

        /// <summary>
        /// Gets the wind speed unit.
        /// </summary>
        private Unit WindspeedUnit
        {
            get
            {
                return (UnitSystem != UnitConversionManager.UnitSystemIndex.Si ? Unit.Miles : Unit.Kilometers);
            }
        }

        /// <summary>
        /// Gets the evaporation unit
        /// </summary>
        private Unit EvapUnit
        {
            get
            {
                return (UnitSystem != UnitConversionManager.UnitSystemIndex.Si ? Unit.InchesPerDay : Unit.MilliMetersPerDay);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Public constructor
        /// </summary>
        public EpaSwmmClimateFile(string filePath, UnitConversionManager.UnitSystemIndex unitSystem)
        {
            FilePath = filePath;
            UnitSystem = unitSystem;
        }

        /// <summary>
        /// Saves the Climate File to its current location
        /// </summary>
        public void Save()
        {
            // FileMode.Create truncates an existing file, so the previous contents are replaced
            // rather than appended to.
            using (FileStream stream = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite))
            using (StreamWriter writer = new StreamWriter(stream))
            {
                foreach (EpaSwmmClimateRow row in Rows)
                {
                    // Each row is written in its parsed token order, so a loaded and saved file
                    // keeps its column layout.
                    writer.WriteLine(row.ToString());
                }
            }
        }


        /// <summary>
        /// Loads the  EPA SWMM 5 Climate File (.DAT)
        /// </summary>
        public void Load()
        {
            using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.None))
            using (StreamReader reader = new StreamReader(stream))
            {
                // The list is replaced rather than cleared, so calling Load twice does not
                // duplicate rows.
                _Rows = new List<EpaSwmmClimateRow>();
                while (!reader.EndOfStream)
                {
                    string currentLine = reader.ReadLine();
                    // Blank lines are dropped, while non-blank invalid lines are kept with IsValid
                    // false and are still written back by Save.
                    if (!string.IsNullOrEmpty(currentLine))
                    {
                        Rows.Add(new EpaSwmmClimateRow(currentLine));
                    }
                }
            }
        }

        /// <summary>
        /// Converts to new unit system.
        /// </summary>
        /// <param name="newFilePath">The new file path.</param>
        /// <param name="toUnitSystem">The new  unit system</param>
        /// <param name="writeFile">if set to <c>true</c> save the file.</param>
        public EpaSwmmClimateFile ToUnitSystem(string newFilePath, UnitConversionManager.UnitSystemIndex toUnitSystem, bool writeFile = true)
        {
            EpaSwmmClimateFile retVal = new EpaSwmmClimateFile(newFilePath, toUnitSystem);
            // Station and date are copied unchanged; only the four measurements go through unit
            // conversion from this file's units to the target's.
            IEnumerable<EpaSwmmClimateRow> convertedRows = Rows.Cast<EpaSwmmClimateRow>().Select(row =>
            {
                EpaSwmmClimateRow converted = new EpaSwmmClimateRow();
                converted.Station = row.Station;
                converted.Year = row.Year;
                converted.Month = row.Month;
                converted.Day = row.Day;
                converted.MaxTemp = retVal.TemperatureUnit.ConvertFrom(row.MaxTemp, this.TemperatureUnit);
                converted.MinTemp = retVal.TemperatureUnit.ConvertFrom(row.MinTemp, this.TemperatureUnit);
                converted.EvapRate = retVal.EvapUnit.ConvertFrom(row.EvapRate, this.EvapUnit);
                converted.WindSpeed = retVal.WindspeedUnit.ConvertFrom(row.WindSpeed, this.WindspeedUnit);
                return converted;
            });
            // ToList forces the lazy Select to run now, before Save, so the rows are converted
            // once and stored.
            retVal._Rows = convertedRows.ToList();
            // With writeFile false the converted file exists only in memory until Save is called.
            if (writeFile) retVal.Save();
            return retVal;
        }
 

        #endregion

        /// <summary>
        /// Encapsulates a row in the EPA SWMM 5 Climate File (.DAT)
        /// </summary>
        public class EpaSwmmClimateRow
        {
            #region Constants 
            private const string STAR = "*";
            #endregion
            #region Constructor
            public EpaSwmmClimateRow()
            {
                IsValid = true;
            }
            public EpaSwmmClimateRow(string line) : this()
            {
                ParseLine(line); 
            }
            #endregion


            #region Methods
            private void ParseLine(string line)
            {
                // Splitting on spaces with empty entries removed lets columns be separated by any
                // run of spaces, but tabs are not treated as separators.
                string[] tokens = (line ?? string.Empty).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Station and the three date fields are required; the four measurements are
                // optional trailing columns, so 4 to 8 tokens are accepted.
                if (tokens.Length >= 4 && tokens.Length <= 8)
                {
                    Station = tokens[0];
                    Year = TryIntParse(tokens, 1);
                    Month = TryIntParse(tokens, 2);
                    Day = TryIntParse(tokens, 3);
                    // Token 4 is the maximum temperature and token 5 the minimum, matching the
                    // property declaration order; ToString writes them back in the same order.
                    MaxTemp = TryDoubleParse(tokens, 4);
                    MinTemp = TryDoubleParse(tokens, 5);
                    EvapRate = TryDoubleParse(tokens, 6);
                    WindSpeed = TryDoubleParse(tokens, 7);
                }
                else
                {
                    IsValid = false;
                }
            }
            public int TryIntParse(string[] tokens, int index)
            {
                // On a failed parse the field becomes 0, because TryParse overwrites the -1, and
                // the row is marked invalid.
                int tryVal = -1;
                IsValid &= int.TryParse(tokens[index], out tryVal);
                return tryVal;
            }
            public double TryDoubleParse(string[] tokens, int index)
            {
                // A missing trailing column yields NaN without invalidating the row, while a
                // present but unparsable token does invalidate it.
                if (index < tokens.Length)
                {
                    double tryVal;
                    // Invariant culture keeps the decimal point as '.' regardless of the machine
                    // locale.
                    bool ok = double.TryParse(tokens[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tryVal);
                    IsValid &= ok;
                    return (ok ? tryVal : Double.NaN);
                }
                return Double.NaN;
            }

            /// <summary>
            /// Returns a <see cref="System.String" /> that represents this instance.
            /// </summary>
            /// <returns>
            /// A <see cref="System.String" /> that represents this instance.
            /// </returns>
            public override string ToString()
            {
                return string.Format("{0} {1} {2} {3} {4} {5} {6} {7}",
                    Station,
                    Year,
                    Month,
                    Day,
                    StarIfNA(MaxTemp),
                    StarIfNA(MinTemp),
                    StarIfNA(EvapRate),
                    StarIfNA(WindSpeed));
            }
            private string StarIfNA(double val)
            {
                // NaN is written as "*" so missing values round-trip as a placeholder column and
                // the line keeps eight tokens.
                return (!double.IsNaN(val) ? val.ToString(System.Globalization.CultureInfo.InvariantCulture) : STAR);
            }
            #endregion

            #region Properties
            public bool IsValid { get; set; }
            public string Station { get; set; }
            public int Year { get; set; }
            public int Day { get; set; }
            public int Month { get; set;}
            public double MaxTemp { get; set; }
            public double MinTemp { get; set; }
            public double EvapRate{ get; set; }
            public double WindSpeed { get; set; }
            #endregion

        }
    }
}
