/*
 * Writes a cached pattern into the PATTERNS section of a SWMM input file as rows. WritePattern
 * keeps the pattern and writes hourly, then daily, then monthly rows for whichever of those kinds
 * it has; a pattern with none writes nothing. Each row carries the pattern label, a type keyword
 * and up to six multipliers keyed by hour, day or month name, formatted with the invariant
 * culture.
 */
using System.Globalization;

namespace Syrofen.SwmmInputBuilder
{
    public class PatternAdapter
    {
        private CachedPattern _CurrentPattern;
        private SwmmInputFile _InputFile;
        private SwmmPatternInputSection _PatternInputSection;

        /// <summary>
        /// Monthly column names, matched by index with the multiplier array, so January is index 0.
        /// </summary>
        private readonly string[] MONTHS = new string[]
        {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"
        };

        private readonly string[] DAYS = new string[]
        {
            "Sunday", "Monday", "Tuesday",
            "Wednesday", "Thursday", "Friday",
            "Saturday"
        };

        /// <summary>
        /// Hourly column names from midnight (index 0) to 11 PM (index 23), matched by index with
        /// the multipliers.
        /// </summary>
        private readonly string[] HOURS = new string[]
        {
            "Time12AM", "Time1AM", "Time2AM", 
            "Time3AM", "Time4AM", "Time5AM", 
            "Time6AM", "Time7AM", "Time8AM", 
            "Time9AM", "Time10AM", "Time11AM",
            "Time12PM", "Time1PM", "Time2PM",
            "Time3PM", "Time4PM", "Time5PM",
            "Time6PM", "Time7PM", "Time8PM",
            "Time9PM", "Time10PM", "Time11PM"
        };

        /// <summary>
        /// The section is looked up once; the cast requires the file to return a
        /// SwmmPatternInputSection for that label.
        /// </summary>
        public PatternAdapter(SwmmInputFile inputFile)
        {
            _InputFile = inputFile;
            _PatternInputSection = (SwmmPatternInputSection)_InputFile.GetSection("PATTERNS");
            
        }

        /// <summary>
        /// The pattern is kept in a field because the private writers read it from there rather
        /// than taking it as an argument.
        /// </summary>
        public void WritePattern(CachedPattern pattern)
        {
            _CurrentPattern = pattern;
            
            if (pattern.HasHourly)
            {
                WriteHourlyPattern();
            }
            
            if (pattern.HasDaily)
            {
                WriteDailyPattern();
            }

            if (pattern.HasMonthly)
            {
                WriteMonthlyPattern();
            }
        }


        /// <summary>
        /// Splits 24 multipliers into four rows of six, indices 0-5, 6-11, 12-17 and 18-23; only
        /// the first row carries HOURLY, later rows put spaces in the type column.
        /// </summary>
        private void WriteHourlyPattern()
        {
            double[] hourlyMultipliers = _CurrentPattern.GetHourlyMultipliers();
            WriteNewPatternRow(_CurrentPattern.Pattern_Hourly_Label, HOURS, hourlyMultipliers, "HOURLY", 0, 5);
            WriteNewPatternRow(_CurrentPattern.Pattern_Hourly_Label, HOURS, hourlyMultipliers, "     ", 6, 11);
            WriteNewPatternRow(_CurrentPattern.Pattern_Hourly_Label, HOURS, hourlyMultipliers, "     ", 12, 17);
            WriteNewPatternRow(_CurrentPattern.Pattern_Hourly_Label, HOURS, hourlyMultipliers, "     ", 18, 23);
        }

        /// <summary>
        /// Twelve months fit in two rows of six, January to June under MONTHLY and July to December
        /// with spaces as type.
        /// </summary>
        private void WriteMonthlyPattern()
        {
            double[] monthlyMultipliers = _CurrentPattern.GetMonthsMultipliers();
            WriteNewPatternRow(_CurrentPattern.Pattern_Monthly_Label, MONTHS, monthlyMultipliers, "MONTHLY", 0, 5);
            WriteNewPatternRow(_CurrentPattern.Pattern_Monthly_Label, MONTHS, monthlyMultipliers, "     ", 6, 11);
        }
        
        private void WriteDailyPattern()
        {
            double[] dayMultipliers = _CurrentPattern.GetDayMultipliers();
            WriteNewPatternRow(_CurrentPattern.Pattern_Daily_Label, DAYS, dayMultipliers, "DAILY", 0, 6);
        }

        /// <summary>
        /// stopIndex is inclusive, so 0 to 5 writes six values; the multiplier array needs at least
        /// stopIndex+1 entries or indexing throws.
        /// </summary>
        private void WriteNewPatternRow(string patternLabel, string[] labels, double[] multipliers, string patternType, int startIndex, int stopIndex)
        {
            SwmmInputRow newRow = _PatternInputSection.NewInputRow();

            newRow.SetValue("PatternLabel", patternLabel);
            newRow.SetValue("PatternType", patternType);

            for (int ki = startIndex; ki <= stopIndex; ki++)
            {
                newRow.SetValue(labels[ki], multipliers[ki].ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
