using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Represents time series data used to describe dry and wet weather flow.
    /// </summary>
    public class SwmmTimeSeriesInputSection : SwmmInputTableSectionRegular
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmTimeSeriesInputSection" /> class.
        /// </summary>
        public SwmmTimeSeriesInputSection()
            : base("TIMESERIES")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string NAME = "Name";  //Time series name [link to inflow, floodplain block and tidal boundry]
        public const string DATE = "Date";  //Date calendar date for time series value expressed as month/day/year
        public const string TIME = "Time";  //Time of day for time series value expressed as hours : minutes
        public const string VALUE = "Value";  //Value

        #endregion Field properties

        #region Protected/Private Methods
        protected override void InitializeHeader()
        {
            // The header widths follow the field order Name, Date, Time, Value set in
            // InitializeFields; reorder both together.
            SectionHeader = ";;Name             Date       Time       Value     \n";
            SectionHeader += ";;-------------------------------------------------\n";
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(NAME);
            // The date column defaults to a blank of eight spaces, so a row with no date still
            // keeps the fixed columns in line under the header.
            AddField(DATE, "        ");
            AddField(TIME);
            // Values are stored in liters per second and written out in cubic feet per second, so
            // a time series feeding a length or depth input still gets a flow conversion here.
            AddField(VALUE, string.Empty, Unit.LitersPerSecond, Unit.CFS);
        }

        #endregion Protected/Private Methods
    }
}
