/*
 * Defines the PATTERNS table section. Each row has a pattern label and type followed by
 * forty-three slot fields: twelve months, seven weekdays and twenty-four hours. Every field
 * defaults to an empty string and none carries units, so all values are stored exactly as set. No
 * header text is set. The constants give each slot's label and the text values defined for the
 * pattern type.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmPatternInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string PATTERNLABEL = "PatternLabel";
        public const string PATTERNTYPE = "PatternType";
        /// <summary>
        /// These are the pattern type values. PATTERNTYPE itself defaults to an empty string rather
        /// than to any of them.
        /// </summary>
        public const string PATTERNTYPE_MONTHLY = "MONTHLY";
        public const string PATTERNTYPE_DAILY = "DAILY";
        public const string PATTERNTYPE_HOURLY = "HOURLY";
        /// <summary>
        /// The blank type is five spaces, not an empty string, so it is not the same text as the
        /// field's default.
        /// </summary>
        public const string PATTERNTYPE_BLANK = "     ";
        public const string WEEKEND = "WEEKEND";
        /// <summary>
        /// Month slot labels, in calendar order.
        /// </summary>
        public const string JANUARY = "January";
        public const string FEBRUARY = "February";
        public const string MARCH = "March";
        public const string APRIL = "April";
        public const string MAY = "May";
        public const string JUNE = "June";
        public const string JULY = "July";
        public const string AUGUST = "August";
        public const string SEPTEMBER = "September";
        public const string OCTOBER = "October";
        public const string NOVEMBER = "November";
        public const string DECEMBER = "December";
        /// <summary>
        /// Weekday slot labels, starting on Sunday.
        /// </summary>
        public const string SUNDAY = "Sunday";
        public const string MONDAY = "Monday";
        public const string TUESDAY = "Tuesday";
        public const string WEDNESDAY = "Wednesday";
        public const string THURSDAY = "Thursday";
        public const string FRIDAY = "Friday";
        public const string SATURDAY = "Saturday";
        /// <summary>
        /// Hour slot labels, from Time12AM for midnight through Time11PM, twenty-four in all.
        /// </summary>
        public const string TIME12AM = "Time12AM";
        public const string TIME1AM = "Time1AM";
        public const string TIME2AM = "Time2AM";
        public const string TIME3AM = "Time3AM";
        public const string TIME4AM = "Time4AM";
        public const string TIME5AM = "Time5AM";
        public const string TIME6AM = "Time6AM";
        public const string TIME7AM = "Time7AM";
        public const string TIME8AM = "Time8AM";
        public const string TIME9AM = "Time9AM";
        public const string TIME10AM = "Time10AM";
        public const string TIME11AM = "Time11AM";
        /// <summary>
        /// Time12PM is noon; the morning run ends at Time11AM just above.
        /// </summary>
        public const string TIME12PM = "Time12PM";
        public const string TIME1PM = "Time1PM";
        public const string TIME2PM = "Time2PM";
        public const string TIME3PM = "Time3PM";
        public const string TIME4PM = "Time4PM";
        public const string TIME5PM = "Time5PM";
        public const string TIME6PM = "Time6PM";
        public const string TIME7PM = "Time7PM";
        public const string TIME8PM = "Time8PM";
        public const string TIME9PM = "Time9PM";
        public const string TIME10PM = "Time10PM";
        public const string TIME11PM = "Time11PM";
        #endregion Constants

        public SwmmPatternInputSection()
            : base("PATTERNS")
        {
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            // Label and type are registered first, so the slot fields follow them in registration
            // order.
            AddField(PATTERNLABEL, string.Empty);
            AddField(PATTERNTYPE, string.Empty);
            // Monthly slots are registered January through December.
            AddField(JANUARY, string.Empty);
            AddField(FEBRUARY, string.Empty);
            AddField(MARCH, string.Empty);
            AddField(APRIL, string.Empty);
            AddField(MAY, string.Empty);
            AddField(JUNE, string.Empty);
            AddField(JULY, string.Empty);
            AddField(AUGUST, string.Empty);
            AddField(SEPTEMBER, string.Empty);
            AddField(OCTOBER, string.Empty);
            AddField(NOVEMBER, string.Empty);
            AddField(DECEMBER, string.Empty);
            // Weekday slots follow, Sunday through Saturday.
            AddField(SUNDAY, string.Empty);
            AddField(MONDAY, string.Empty);
            AddField(TUESDAY, string.Empty);
            AddField(WEDNESDAY, string.Empty);
            AddField(THURSDAY, string.Empty);
            AddField(FRIDAY, string.Empty);
            AddField(SATURDAY, string.Empty);
            // Hourly slots close the list, from midnight through 11 PM, each with an empty
            // default, so slots a pattern does not use stay blank.
            AddField(TIME12AM, string.Empty);
            AddField(TIME1AM, string.Empty);
            AddField(TIME2AM, string.Empty);
            AddField(TIME3AM, string.Empty);
            AddField(TIME4AM, string.Empty);
            AddField(TIME5AM, string.Empty);
            AddField(TIME6AM, string.Empty);
            AddField(TIME7AM, string.Empty);
            AddField(TIME8AM, string.Empty);
            AddField(TIME9AM, string.Empty);
            AddField(TIME10AM, string.Empty);
            AddField(TIME11AM, string.Empty);
            AddField(TIME12PM, string.Empty);
            AddField(TIME1PM, string.Empty);
            AddField(TIME2PM, string.Empty);
            AddField(TIME3PM, string.Empty);
            AddField(TIME4PM, string.Empty);
            AddField(TIME5PM, string.Empty);
            AddField(TIME6PM, string.Empty);
            AddField(TIME7PM, string.Empty);
            AddField(TIME8PM, string.Empty);
            AddField(TIME9PM, string.Empty);
            AddField(TIME10PM, string.Empty);
            AddField(TIME11PM, string.Empty);
        }        
    }
}
