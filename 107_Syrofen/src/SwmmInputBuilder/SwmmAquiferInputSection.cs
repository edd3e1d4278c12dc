/*
 * Defines the aquifers table with no header: a name plus twelve numeric properties, each
 * defaulting to "0" and given a unit pair.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmAquiferInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string POROSITY = "Porosity";
        public const string WILT_POINT = "WiltPoint";
        public const string FIELD_CAPACITY = "FieldCapacity";
        public const string HYD_COND = "HydCond";
        public const string COND_SLOPE = "CondSlope";
        public const string TENS_SLOPE = "TensSlope";
        public const string UPPER_EVAP = "UpperEvap";
        public const string LOWER_EVAP = "LowerEvap";
        public const string LOWER_LOSS = "LowerLoss";
        public const string BOTTOM_ELEV = "BottomElev";
        public const string LOWER_DEPTH = "LowerDepth";
        public const string UPPER_MOIST = "UpperMoist";

        public SwmmAquiferInputSection() : base(SwmmSectionNames.AQUIFERS) {}

        protected override void InitializeHeader() {  }

        /// <summary>
        /// Percent fields use unitless percent on both sides. Conductivity and loss pair mm/h with
        /// in/h, and LOWER_EVAP, elevation and depth pair metres with feet. NAME has no default.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(POROSITY, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(WILT_POINT, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(FIELD_CAPACITY, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(HYD_COND, "0", Unit.MilliMetersPerHour, Unit.InchesPerHour);
            AddField(COND_SLOPE, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(TENS_SLOPE, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(UPPER_EVAP, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(LOWER_EVAP, "0", Unit.Meters, Unit.Feet);
            AddField(LOWER_LOSS, "0", Unit.MilliMetersPerHour, Unit.InchesPerHour);
            AddField(BOTTOM_ELEV, "0", Unit.Meters, Unit.Feet);
            AddField(LOWER_DEPTH, "0", Unit.Meters, Unit.Feet);
            AddField(UPPER_MOIST, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
        }
    }
}
