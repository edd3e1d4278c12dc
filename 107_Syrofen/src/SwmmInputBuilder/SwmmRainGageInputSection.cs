/*
 * Defines the RAINGAGES table section, with eight fields per gage, string defaults and no header
 * text, plus constants for rain units and data formats.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmRainGageInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string RAIN_TYPE = "RainType";
        public const string TIME_INTRVL = "TimeIntrvl";
        public const string SNOW_CATCH = "SnowCatch";
        /// <summary>
        /// SOURCE_TYPE's label is "TimeSeries", and the field defaults to the text "TIMESERIES".
        /// </summary>
        public const string SOURCE_TYPE = "TimeSeries";
        public const string SOURCE_NAME = "SourceName";
        public const string FILE = "FILE";
        public const string FILEPATH = "FilePath";
        public const string STATIONID = "StationID";
        public const string RAINUNITS = "RainUnits";
        public const string RAINUNITS_IN = "IN";
        public const string RAINUNITS_MM = "MM";
        public const string FORMAT_INTENSITY = "INTENSITY";
        public const string FORMAT_VOLUME = "VOLUME";
        public const string FORMAT_CUMULATIVE = "CUMULATIVE";
        #endregion Constants

        public SwmmRainGageInputSection()
            : base("RAINGAGES")
        {            
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            // Name, rain type and time interval get no default.
            AddField(RAIN_TYPE);
            AddField(TIME_INTRVL);
            // Snow catch defaults to "1.0", not "0".
            AddField(SNOW_CATCH, "1.0");
            AddField(SOURCE_TYPE, "TIMESERIES");
            // Source name defaults to eight spaces and station ID to a padded " * ", so neither is
            // an empty string.
            AddField(SOURCE_NAME, "        ");
            AddField(STATIONID, " * ");
            // Rain units default to IN; RAINUNITS_MM is the other value defined.
            AddField(RAINUNITS, RAINUNITS_IN);
        }
    }
}
