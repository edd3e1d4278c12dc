/*
 * Defines the POLLUTANTS table section, with ten fields per pollutant, string defaults and no
 * header text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmPollutantsInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string NAME = "Name";
        public const string MASS_UNITS = "MassUnits";
        /// <summary>
        /// Mass unit values; the field defaults to MG/L.
        /// </summary>
        public const string MASS_UNITS_MGPL = "MG/L";
        public const string MASS_UNITS_UGPL = "UG/L";
        public const string RAIN_CONC = "RainConc";  
        public const string GW_CONC = "GwConc";
        public const string I_AND_I = "IandIConc";
        public const string DECAY_COEFF = "DecayCoeff";
        public const string SNOW_ONLY = "SnowOnly";
        public const string COPOLLUTANT = "CoPollutant";
        public const string COPOLLUTANT_FRACTION = "CoPollutantFraction";
        public const string DWF_CONC = "DwfConc";
        #endregion Constants

        public SwmmPollutantsInputSection()
            : base("POLLUTANTS")
        {
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            AddField(MASS_UNITS, MASS_UNITS_MGPL);
            // RainConc, GwConc, IandIConc and DwfConc default to "0" with no unit pair passed.
            AddField(RAIN_CONC, "0");
            AddField(GW_CONC, "0");
            AddField(I_AND_I, "0");
            // The decay coefficient uses a per-day unit in both unit systems.
            AddField(DECAY_COEFF, "0", Unit.PerDay, Unit.PerDay);
            // Snow-only defaults to NO.
            AddField(SNOW_ONLY, "NO");
            // Co-pollutant defaults to "*", and its fraction defaults to "0" as a unitless
            // percent.
            AddField(COPOLLUTANT, "*");
            AddField(COPOLLUTANT_FRACTION, "0", Unit.UnitlessPercent, Unit.UnitlessPercent);
            AddField(DWF_CONC, "0");
        }        
    }
}
