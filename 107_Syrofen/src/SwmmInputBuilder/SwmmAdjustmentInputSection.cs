/*
 * Defines the adjustments table: a type column followed by twelve monthly columns, all unitless
 * with empty defaults and no header. The TYPE_* constants are values for the type column.
 * GetMonthLabels returns the month field names in calendar order, the same order in which
 * InitializeFields adds them after TYPE.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    //This class is an irregular input section because the 
    //field values may be arranged in an illogical order (eg InitVolume * 5 vs. 5 * InitVolume)
    //Please modify this section with care.

    public class SwmmAdjustmentInputSection : SwmmInputTableSectionIrregular
    {
        public const string TYPE = "TYPE";
        public const string TYPE_TEMP = "TEMPERATURE";
        public const string TYPE_EVAP = "EVAPORATION";
        public const string TYPE_RAIN = "RAINFALL";
        public const string TYPE_COND = "CONDUCTIVITY";
        public const string JAN = "PanJan";
        public const string FEB = "FebADJ";
        public const string MARCH = "MarADJ";
        public const string APRIL = "AprADJ";
        public const string MAY = "MayADJ";
        public const string JUNE = "JuneADJ";
        public const string JULY = "JulADJ";
        public const string AUG = "AugADJ";
        public const string SEPT = "SepADJ";
        public const string OCT = "OctADJ";
        public const string NOV = "NovADJ";
        public const string DEC = "DecADJ";

        public SwmmAdjustmentInputSection() : base(SwmmSectionNames.ADJUSTMENTS) {}

        protected override void InitializeHeader() {  }

        protected override void InitializeFields()
        {
            AddField(TYPE, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(JAN, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(FEB, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(MARCH, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(APRIL, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(MAY, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(JUNE, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(JULY, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(AUG, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(SEPT, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(OCT, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(NOV, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(DEC, "", Unit.UnitlessUnit, Unit.UnitlessUnit);
        }

        /// <summary>
        /// Builds a new array on every call, so callers may change it freely. Index 0 is January,
        /// which matches a 0-based month number.
        /// </summary>
        public static string[] GetMonthLabels()
        {
            return new[] { JAN, FEB, MARCH, APRIL, MAY, JUNE, JULY, AUG, SEPT, OCT, NOV, DEC };
        }
    }
}
