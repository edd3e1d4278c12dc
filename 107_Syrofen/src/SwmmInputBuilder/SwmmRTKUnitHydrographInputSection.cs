/*
 * Describes one row of the unit hydrograph table. The constructor binds it to
 * SwmmSectionNames.RTKUnitHydrographs, InitializeHeader sets nothing, and InitializeFields
 * registers nine columns in order. Depth and rate columns carry a metric and an imperial unit,
 * while R and K carry none.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmRTKUnitHydrographInputSection : SwmmInputTableSectionRegular
    {

        public const string HYDROGRAPHLABEL     = "HydrographLabel";
        /// <summary>
        /// Holds either a rain gage name or one of the month codes JAN to DEC declared below.
        /// </summary>
        public const string RAINGAGEORMONTH     = "RainGageOrMonth";
        public const string RESPONSE            = "Response";
        public const string R                   = "R";
        public const string T                   = "T";
        public const string K                   = "K";
        public const string MAXDEPTH            = "MaxDepth";
        public const string RECOVERYRATE        = "RecoveryRate";
        public const string STARTINGDEPTH       = "StartDepth";

        /// <summary>
        /// Values for the Response column, declared as constants next to the month codes.
        /// </summary>
        public const string SHORT               = "Short";
        public const string MEDIUM              = "Medium";
        public const string LONG                = "Long";
        public const string ALL                 = "All";

        public const string JAN                 = "JAN";
        public const string FEB                 = "FEB";
        public const string MAR                 = "MAR";
        public const string APR                 = "APR";
        public const string MAY                 = "MAY";
        public const string JUN                 = "JUN";
        public const string JUL                 = "JUL";
        public const string AUG                 = "AUG";
        public const string SEP                 = "SEP";
        public const string OCT                 = "OCT";
        public const string NOV                 = "NOV";
        public const string DEC                 = "DEC";


        public SwmmRTKUnitHydrographInputSection()
            : base(SwmmSectionNames.RTKUnitHydrographs)
        {
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(HYDROGRAPHLABEL, string.Empty);
            AddField(RAINGAGEORMONTH, string.Empty);
            AddField(RESPONSE, string.Empty);
            AddField(R, string.Empty);
            // T is given Hours for both units of its pair, so switching unit systems leaves its
            // number unscaled.
            AddField(T, string.Empty, Unit.Hours, Unit.Hours);
            AddField(K, string.Empty);
            // Maximum, recovery and starting depths all pair a millimetre-based unit with an
            // inch-based one, the recovery rate being per day.
            AddField(MAXDEPTH, string.Empty,Unit.Millimeters,Unit.Inches);
            AddField(RECOVERYRATE, string.Empty,Unit.InfiltrationRateMillimetersPerDay,Unit.InfiltrationRateInchesPerDay);
            AddField(STARTINGDEPTH, string.Empty,Unit.Millimeters,Unit.Inches);		
                                         
        }
    }
}
