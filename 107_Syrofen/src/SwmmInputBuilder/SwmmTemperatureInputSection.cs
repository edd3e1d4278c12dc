using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Describes TEMPERATURE rows, where the first field gives the row kind and later fields hold
    /// that kind's values.
    /// </summary>
    public class SwmmTemperatureInputSection : SwmmInputTableSectionRegular
    {
        public const string TEMPERATURETYPEOROTHERRELATEDTYPE = "TemperatureTypeOrOtherRelatedType";
        /// <summary>
        /// Data source types for air temperature; TIMESERIES uses TimeSeries, FILE uses FileName
        /// and StartDate.
        /// </summary>
        public const string TYPE_TIMESERIES = "TIMESERIES";
        public const string TYPE_FILE = "FILE";
        public const string TIME_SERIES = "TimeSeries";
        public const string FILENAME = "FileName";
        public const string STARTDATE = "StartDate";

        /// <summary>
        /// Row kind keywords; MONTHLY wind speed uses the twelve month fields.
        /// </summary>
        public const string WINDSPEED = "WINDSPEED";
        public const string WINDSPEED_TYPE = "WindSpeedType";
        public const string MONTHLY = "MONTHLY";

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
        /// SNOWMELT rows use the dividing temperature, ATI weight, negative melt ratio, elevation,
        /// latitude and longitude correction.
        /// </summary>
        public const string SNOWMELT = "SNOWMELT";
        public const string DIVIDINGTEMPERATURE = "DividingTemperature";
        public const string ATIWEIGHT = "ATIWeight";
        public const string NEGATIVEMELTRATIO = "NegativeMeltRatio";

        public const string ELEVATIONABOVEMSL = "ElevationAboveMSL";
        public const string LATITUDE = "Latitude";
        public const string LONGITUDECORRECTION = "LongitudeCorrection";

        /// <summary>
        /// ADC rows hold an area type, then ten areal depletion values for that area type.
        /// </summary>
        public const string ADC = "ADC";
        public const string AREATYPE = "AreaType";
        public const string IMPERVIOUS = "IMPERVIOUS";
        public const string PERVIOUS = "PERVIOUS";
        /// <summary>
        /// ADC type fields for impervious area
        /// </summary>
        public const string ADIMPERVIOUSPOINTZERO = "ADImperviousZero";    // zeroth      frost area colum in input file
        public const string ADIMPERVIOUSPOINTONE = "ADImperviousPointOne"; // first       frost area colum in input file
        public const string ADIMPERVIOUSPOINTTWO = "ADImperviousPointTwo"; // second      frost area colum in input file
        public const string ADIMPERVIOUSPOINTTHREE = "ADImperviousPointThree"; // third       frost area colum in input file
        public const string ADIMPERVIOUSPOINTFOUR = "ADImperviousPointFour";  // fourth      frost area colum in input file
        public const string ADIMPERVIOUSPOINTFIVE = "ADImperviousPointFive";  // fifth       frost area colum in input file
        public const string ADIMPERVIOUSPOINTSIX = "ADImperviousPointSix";   // sixth       frost area colum in input file 
        public const string ADIMPERVIOUSPOINTSEVEN = "ADImperviousPointSeven"; //seventh      frost area colum in input file
        public const string ADIMPERVIOUSPOINTEIGHT = "ADImperviousPointEight"; //eighth       frost area colum in input file
        public const string ADIMPERVIOUSPOINTNINE = "ADImperviousPointNine";  //ninth        frost area colum in input file

        /// <summary>
        /// ADC type fields for pervious area
        /// </summary>
        public const string ADPERVIOUSPOINTZERO = "ADPerviousZero";    // zeroth      frost area colum in input file
        public const string ADPERVIOUSPOINTONE = "ADPerviousPointOne"; // first       frost area colum in input file
        public const string ADPERVIOUSPOINTTWO = "ADPerviousPointTwo"; // second      frost area colum in input file
        public const string ADPERVIOUSPOINTTHREE = "ADPerviousPointThree"; // third       frost area colum in input file
        public const string ADPERVIOUSPOINTFOUR = "ADPerviousPointFour";  // fourth      frost area colum in input file
        public const string ADPERVIOUSPOINTFIVE = "ADPerviousPointFive";  // fifth       frost area colum in input file
        public const string ADPERVIOUSPOINTSIX = "ADPerviousPointSix";   // sixth       frost area colum in input file
        public const string ADPERVIOUSPOINTSEVEN = "ADPerviousPointSeven"; //seventh      frost area colum in input file
        public const string ADPERVIOUSPOINTEIGHT = "ADPerviousPointEight"; //eighth       frost area colum in input file
        public const string ADPERVIOUSPOINTNINE = "ADPerviousPointNine";  //ninth        frost area colum in input file


        public SwmmTemperatureInputSection() :base(SwmmSectionNames.TEMPERATURE)
        {
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(TEMPERATURETYPEOROTHERRELATEDTYPE, string.Empty);
            AddField(TIME_SERIES, string.Empty);
            AddField(FILENAME, string.Empty);
            AddField(STARTDATE, string.Empty);
            // The wind speed type field carries velocity units even though it holds a keyword.
            AddField(WINDSPEED_TYPE, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            // Monthly wind speeds are in km/h for metric or mph for US.
            AddField(JANUARY, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(FEBRUARY, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(MARCH, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(APRIL, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(MAY, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(JUNE, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(JULY, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(AUGUST, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(SEPTEMBER, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(OCTOBER, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(NOVEMBER, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            AddField(DECEMBER, string.Empty, Unit.VelocityKilometersPerHour, Unit.VelocityMilePerHour);
            // The dividing temperature changes by an offset between Celsius and Fahrenheit.
            AddField(DIVIDINGTEMPERATURE, string.Empty,Unit.Celsius,Unit.Fahrenheit);
            AddField(ATIWEIGHT, string.Empty);
            AddField(NEGATIVEMELTRATIO, string.Empty);
            AddField(ELEVATIONABOVEMSL, string.Empty, Unit.Meters, Unit.Feet);
            // Latitude is in degrees and the longitude correction is in minutes, and neither is
            // converted between unit systems.
            AddField(LATITUDE, string.Empty, Unit.AngleDegrees, Unit.AngleDegrees);
            AddField(LONGITUDECORRECTION, string.Empty, Unit.AngleMinutes, Unit.AngleMinutes);
            AddField(AREATYPE, string.Empty);
            // The ten depletion points run from 0 to 100 percent of area in 10 percent steps, so
            // the fourth point is 40 percent.
            AddField(ADIMPERVIOUSPOINTZERO, string.Empty);  // 0 % area
            AddField(ADIMPERVIOUSPOINTONE, string.Empty);
            AddField(ADIMPERVIOUSPOINTTWO, string.Empty);
            AddField(ADIMPERVIOUSPOINTTHREE, string.Empty);
            AddField(ADIMPERVIOUSPOINTFOUR, string.Empty);
            AddField(ADIMPERVIOUSPOINTFIVE, string.Empty);
            AddField(ADIMPERVIOUSPOINTSIX, string.Empty);
            AddField(ADIMPERVIOUSPOINTSEVEN, string.Empty);
            AddField(ADIMPERVIOUSPOINTEIGHT, string.Empty);
            AddField(ADIMPERVIOUSPOINTNINE, string.Empty); // 100 % area
            // The pervious points follow the same 0 to 100 percent steps after the impervious
            // ones.
            AddField(ADPERVIOUSPOINTZERO, string.Empty);  // 0 % area
            AddField(ADPERVIOUSPOINTONE, string.Empty);
            AddField(ADPERVIOUSPOINTTWO, string.Empty);
            AddField(ADPERVIOUSPOINTTHREE, string.Empty);
            AddField(ADPERVIOUSPOINTFOUR, string.Empty);
            AddField(ADPERVIOUSPOINTFIVE, string.Empty);
            AddField(ADPERVIOUSPOINTSIX, string.Empty);
            AddField(ADPERVIOUSPOINTSEVEN, string.Empty);
            AddField(ADPERVIOUSPOINTEIGHT, string.Empty);
            AddField(ADPERVIOUSPOINTNINE, string.Empty); // 100 % area
        }
    }
}
