/*
 * Defines the EVAPORATION section, built on the irregular table base, whose fields cover a type, a
 * constant rate, a time series name, a pattern, twelve monthly rates and twelve monthly pan
 * values. It also keeps a private options subsection whose only use here is to supply dry-only
 * rows. GetNewDryOnlyRow builds a row from that subsection and appends it to this section's own
 * rows, so that row is kept with the evaporation rows rather than with the subsection. There is no
 * header text.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Evaporation Input Section
    /// </summary>
    public class SwmmEvaporationInputSection : SwmmInputTableSectionIrregular
    {
        public const string TYPE = "Type";
        public const string PATTERN = "Pattern";
        public const string RECOVERY = "RECOVERY";

        /// <summary>
        /// Type-like constants; none of them is used as a default here, since Type starts empty.
        /// </summary>
        public const string TYPE_CONSTANT = "CONSTANT";
        public const string TYPE_MONTHLY = "MONTHLY";
        public const string TYPE_TIMESERIES = "TIMESERIES";
        public const string TYPE_TEMPERATURE = "TEMPERATURE";
        public const string FILE = "FILE";

        public const string EVAPORATION_RATE = "EvaporationRate";
        public const string TIME_SERIES = "TimeSeries";

        public const string JANUARY = "January";
        public const string FEBURARY = "February";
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
        /// Pan values for each month, registered below without a unit pair.
        /// </summary>
        public const string PANJan = "PanJan";
        public const string PANFeb = "PanFeb";
        public const string PANMar = "PanMar";
        public const string PANApr = "PanApr";
        public const string PANMay = "PanMay";
        public const string PANJun = "PanJun";
        public const string PANJul = "PanJul";
        public const string PANAug = "PanAug";
        public const string PANSep = "PanSep";
        public const string PANOct = "PanOct";
        public const string PANNov = "PanNov";
        public const string PANDec = "PanDec";

        #region private fields
        /// <summary>
        /// Created together with the section; its only use here is supplying rows through
        /// NewInputRow in GetNewDryOnlyRow.
        /// </summary>
        private SwmmEvaporationOptionsInputSubSection _EvaporationOptionsSection = new SwmmEvaporationOptionsInputSubSection();
        #endregion

        public SwmmEvaporationInputSection()
            : base(SwmmSectionNames.EVAPORATION.ToString())
        {
        }

        /// <summary>
        /// Gets a new DryOnly Row from the subsection related to Evaporation. Useful if you need to set a Dry Only value.
        /// </summary>
        /// <returns>New SwmmInputRow</returns>
        public SwmmInputRow GetNewDryOnlyRow()
        {
            // The row is made by the subsection but added to this section's InputRows, so it sits
            // among the evaporation rows. Each call appends one more row, and the caller sets its
            // values through the returned reference.
            SwmmInputRow dryOnlyRow = _EvaporationOptionsSection.NewInputRow();
            InputRows.Add(dryOnlyRow);
            return dryOnlyRow;
        }

        protected override void InitializeHeader()
        { }
        protected override void InitializeFields()
        {
            // Every field starts as an empty string, so only the fields a caller sets hold values.
            AddField(TYPE, String.Empty);
            // The constant rate and the twelve monthly fields share the millimeters-per-day and
            // inches-per-day unit pair.
            AddField(EVAPORATION_RATE, String.Empty , Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(TIME_SERIES, String.Empty);
            AddField(PATTERN, String.Empty);
            // Monthly fields are registered from January to December in order.
            AddField(JANUARY, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(FEBURARY, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(MARCH, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(APRIL, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(MAY, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(JUNE, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(JULY, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(AUGUST, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(SEPTEMBER, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(OCTOBER, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(NOVEMBER, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            AddField(DECEMBER, String.Empty, Unit.InfiltrationRateMillimetersPerDay, Unit.InfiltrationRateInchesPerDay);
            // Pan fields get no unit pair, unlike the monthly rates above.
            AddField(PANJan, String.Empty);
            AddField(PANFeb, String.Empty);
            AddField(PANMar, String.Empty);
            AddField(PANApr, String.Empty);
            AddField(PANMay, String.Empty);
            AddField(PANJun, String.Empty);
            AddField(PANJul, String.Empty);
            AddField(PANAug, String.Empty);
            AddField(PANSep, String.Empty);
            AddField(PANOct, String.Empty);
            AddField(PANNov, String.Empty);
            AddField(PANDec, String.Empty);
        }
    } 
}
