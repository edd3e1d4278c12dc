/*
 * Declares the column layout of the "H2S_Pipe" table section. A name column is followed by five
 * numeric columns, each defaulting to "0" and given the same unit in both unit positions, so no
 * change of unit is requested for them.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class H2SLinkSwmmInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string H2S_TEMP = "H2STemperature";//Celsius
        public const string H2S_FLUXCOE = "H2SFluxCoe";//no units
        public const string H2S_LOSSFACTOR = "H2SLossFactor";//no units
        public const string BEND_ANGLE = "BendAngle";//degrees
        public const string MIN_TRACTIVE = "MinTractiveStress";//pounds per square foot
        #endregion

        public H2SLinkSwmmInputSection()
            : base("H2S_Pipe")
        {
        }

        #region SwmmInputTableSectionRegular Implementation
        protected override void InitializeHeader()
        {
            //SwmmInputDataManager will write it out automatically
        }

        protected override void InitializeFields()
        {
            // The name column uses the single-argument overload, and no default or units are given
            // here.
            AddField(NAME);
            AddField(H2S_TEMP, "0", Unit.Celsius, Unit.Celsius);
            AddField(H2S_FLUXCOE, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(H2S_LOSSFACTOR, "0", Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(BEND_ANGLE, "0", Unit.AngleDegrees, Unit.AngleDegrees);
            AddField(MIN_TRACTIVE, "0", Unit.PoundsPerSquareFoot, Unit.PoundsPerSquareFoot); 
        }
        #endregion
    }
}
