/*
 * Defines the EVENTS table section: a use marker, then start and end date and time. It has no
 * header text, and the dates are empty by default.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// SWMM Event Section
    /// </summary>
    public class SWMMEventsInputSection : SwmmInputTableSectionRegular
    {
        public const string USE = "Use";
        /// <summary>
        /// USE_YES is an empty string and USE_NO is a semicolon; the Use field is registered with
        /// USE_YES as its default.
        /// </summary>
        public const string USE_YES = "";
        public const string USE_NO = ";";
        public const string START_DATE = "StartDate";
        public const string START_TIME = "StartTime";
        public const string END_DATE = "EndDate";
        public const string END_TIME = "EndTime";

        public SWMMEventsInputSection()
            : base(SwmmSectionNames.EVENTS.ToString())
        {
        }

        protected override void InitializeFields()
        {
            AddField(USE, USE_YES);
            AddField(START_DATE, String.Empty);
            AddField(START_TIME, String.Empty);
            AddField(END_DATE, String.Empty);
            AddField(END_TIME, String.Empty);
        }

        protected override void InitializeHeader()
        { }
    } 
}
