/*
 * Defines two LID control layer tables, DRAIN and DRAINMAT. Each calls the base InitializeFields
 * first, so the base's columns come before the layer's own, then adds its columns with zero
 * defaults. Each Layer string matches the layer constant that SwmmLIDControlInputSection switches
 * on.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControDrainSubsection : SwmmLIDControlSubsectionBase
    {
        public const string DRAIN_COEFFICIENT = "DrainCoefficient";
        public const string DRAIN_EXPONENT = "DrainExponent";
        public const string DRAIN_OFFSET_HEIGHT = "DrainOffsetHeight";
        public const string DRAIN_DELAY = "Delay";

        protected override string Layer
        {
            get { return "DRAIN"; }
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            
            AddField(DRAIN_COEFFICIENT, ZERO, Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            // A plain field with no units, so the numeric SetValue, which casts to
            // SwmmUnitizedField, cannot be used on it.
            AddField(DRAIN_EXPONENT, ZERO);
            AddField(DRAIN_OFFSET_HEIGHT, ZERO, Unit.Millimeters, Unit.Inches);
            // The same unit for SI and US, so the output unit system does not change this column's
            // unit.
            AddField(DRAIN_DELAY, ZERO, Unit.Hours, Unit.Hours);
        }

        public SwmmLIDControDrainSubsection()
        {
        }
    }

    public class SwmmLIDControlDrainageMatSubsection : SwmmLIDControlSubsectionBase
    {
        public const string MAT_THICKNESS = "Thickness";
        public const string VOID_FRACTION = "VoidFraction";
        public const string ROUGHNESS = "Roughness";

        protected override string Layer
        {
            get { return "DRAINMAT"; }
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            AddField(MAT_THICKNESS, ZERO, Unit.Millimeters, Unit.Inches);
            // Void fraction and roughness are unitless plain fields and take text values only.
            AddField(VOID_FRACTION, ZERO);
            AddField(ROUGHNESS, ZERO);
        }

        public SwmmLIDControlDrainageMatSubsection()
        {
        }
    }
}
