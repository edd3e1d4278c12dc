/*
 * Describes the SOIL layer of an LID control. After the base adds Label and Layer, it registers
 * seven numeric soil fields, each defaulting to "0". Thickness, suction head and conductivity get
 * an SI and a US unit so they can be converted. Field capacity, wilting point and conductivity
 * slope are added with no unit pair.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLIDControlSoilSubsection : SwmmLIDControlSubsectionBase
    {
        #region Constants
        public const string THICKNESS = "Thickness";
        public const string POROSITY = "Porosity";
        public const string FIELD_CAPACITY = "FieldCapacity";
        public const string WILTING_POINT = "WiltingPoint";
        public const string CONDUCTIVITY = "Conductivity";
        public const string CONDUCTIVITY_SLOPE = "ConductivitySlope";
        public const string SUCTION_HEAD = "SuctionHead";
        #endregion Constants

        protected override string Layer { get { return "SOIL"; } }

        protected override void InitializeFields()
        {
            // Runs first so Label and Layer come before the soil fields; without it those two
            // fields would be missing.
            base.InitializeFields();
            AddField(THICKNESS, "0", Unit.Millimeters, Unit.Inches);
            AddField(POROSITY, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(FIELD_CAPACITY, "0");
            AddField(WILTING_POINT, "0");
            AddField(CONDUCTIVITY, "0", Unit.InfiltrationRateMillimetersPerHour, Unit.InfiltrationRateInchesPerHour);
            AddField(CONDUCTIVITY_SLOPE, "0");
            AddField(SUCTION_HEAD, "0", Unit.Millimeters, Unit.Inches);
        }
    }   
}
