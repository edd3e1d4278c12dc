/*
 * Defines the INFLOWS table section with a three-line column header and eight fields: node,
 * parameter, time series, parameter type, units and scale factors, and baseline value and pattern.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Inflows/Outflows Input Section
    /// </summary>
    public class SwmmInflowsInputSection : SwmmInputTableSectionRegular
    {
        public const string NODE = "Node";
        public const string PARAMETER = "Parameter";
        public const string PARAMETER_FLOW = "FLOW";
        public const string TIME_SERIES = "TimeSeries";
        /// <summary>
        /// Two double-quote characters, used as the TimeSeries default.
        /// </summary>
        public const string TIME_SERIES_BLANK = "\"\"";
        public const string PARAM_TYPE = "Param_Type";
        public const string PARAM_TYPE_FLOW = "FLOW";
        public const string PARAM_TYPE_CONCEN = "CONCEN";
        public const string PARAM_TYPE_MASS = "MASS";
        public const string UNITS_FACTOR = "UnitsFactor";
        public const string SCALE_FACTOR = "ScaleFactor";
        public const string BASELINE_VALUE = "BaselineValue";
        public const string BASELINE_PATTERN = "BaselinePattern";


        public SwmmInflowsInputSection()
            : base(SwmmSectionNames.INFLOWS.ToString())
        { }

        protected override void InitializeHeader()
        {
            SectionHeader = ";;                                                   Concen   Conversion\n";
            SectionHeader += ";;Node             Parameter        Time Series      /Mass    Factor \n";
            SectionHeader += ";;----------------------------------------------------------------------\n";
        }
        protected override void InitializeFields()
        {
            // Node and Parameter use the one-argument AddField, with no explicit default.
            AddField(NODE); 
            AddField(PARAMETER);
            AddField(TIME_SERIES, TIME_SERIES_BLANK);
            // Param_Type defaults to PARAMETER_FLOW, which has the same text as PARAM_TYPE_FLOW,
            // so both give FLOW.
            AddField(PARAM_TYPE, PARAMETER_FLOW);
            // Both factors default to "1.0" and the baseline value to "0", and only the baseline
            // carries flow units. BaselinePattern starts as an empty string, not the quoted blank
            // used for TimeSeries.
            AddField(UNITS_FACTOR, "1.0");
            AddField(SCALE_FACTOR, "1.0");
            AddField(BASELINE_VALUE, "0", Unit.LitersPerSecond, Unit.CubicFeetPerSecond);
            AddField(BASELINE_PATTERN, "");
        }
    } 
}
