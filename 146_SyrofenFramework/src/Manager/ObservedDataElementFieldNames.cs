/*
 * Declares the time format choices, the field names of an observed data element, and the two
 * import layouts, tab or comma delimited. The fields describe a series by time from start, time
 * unit and format, and Y values with dimension, formatter and unit. They also carry flags for
 * showing the series and for plotting missing values.
 */
namespace Syrofen.Framework.Manager
{
    public enum TimeFormatType
    {
        hmmsstt,
        hhmmsstt,
        Hmmss,
        HHmmss
    }
    public struct ObservedDataFieldNames
    {
        public const string LabelField = "Label";
        public const string TimeFromStartField = "TimeFromStart";
        public const string TimeUnitField = "TimeUnit";
        public const string TimeFormatField = "TimeFormat";
        public const string YDimensionField = "YDimension";
        public const string YFormatterField = "YFormatter";
        public const string YFormatterIdField = "YFormatterId";
        public const string YUnitField = "YUnit";
        public const string YField = "Y";
        public const string TimeField = "Time";
        public const string ShowSeriesLineField = "ShowSeriesLine";
        /// <summary>
        /// A separate field from ShowSeriesLine, although the two names differ only by As.
        /// </summary>
        public const string ShowSeriesAsLineField = "ShowSeriesAsLine";
        public const string PlotMissingValuesField = "PlotMissingValues";
    }

    public enum ObservedDataImportType
    {
        TabDelimited,
        CommaDelimited
    }
}
