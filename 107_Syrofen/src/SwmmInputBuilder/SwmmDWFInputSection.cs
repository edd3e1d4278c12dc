/*
 * Defines the DWF table section: a node, a parameter defaulting to FLOW, an average value of "0"
 * with a liters-per-second and CFS unit pair, and three time pattern slots, with no header text.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// DryWeather Flow Input Section
    /// </summary>
    public class SwmmDWFInputSection : SwmmInputTableSectionRegular
    {
        public const string NODE = "Node";
        public const string PARAMETER = "Parameter";
        public const string FLOW = "FLOW";
        public const string AVERAGEVALUE = "AverageValue";

        public const string TIMEPATTERN_1 = "TimePattern1";
        public const string TIMEPATTERN_2 = "TimePattern2";
        public const string TIMEPATTERN_3 = "TimePattern3";

        /// <summary>
        /// Two double-quote characters, used as the default for all three pattern slots, so an
        /// unset slot holds a quoted blank rather than nothing.
        /// </summary>
        public const string TIMEPATTERN_BLANK = "\"\"";

        public SwmmDWFInputSection()
            : base(SwmmSectionNames.DWF.ToString())
        { }

        protected override void InitializeHeader()
        { }

        protected override void InitializeFields()
        {
            AddField(NODE, String.Empty);
            AddField(PARAMETER, FLOW);
            AddField(AVERAGEVALUE, "0", Unit.LitersPerSecond, Unit.CFS);
            AddField(TIMEPATTERN_1, TIMEPATTERN_BLANK);
            AddField(TIMEPATTERN_2, TIMEPATTERN_BLANK);
            AddField(TIMEPATTERN_3, TIMEPATTERN_BLANK);
        }
    }
}
