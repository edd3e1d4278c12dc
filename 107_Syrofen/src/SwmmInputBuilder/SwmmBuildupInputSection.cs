/*
 * Defines the pollutant buildup table with no header: land use, pollutant, buildup function, three
 * coefficients and a normalizer.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmBuildupInputSection : SwmmInputTableSectionRegular
    {
        public const string LANDUSE = "LandUse";
        public const string POLLUTANT = "Pollutant";
        public const string FUNCTION = "Function";
        public const string FUNCTION_NONE = "NONE";
        public const string FUNCTION_POWER = "POW";
        public const string FUNCTION_EXPONENTIAL = "EXP";
        public const string FUNCTION_SATURATION = "SAT";
        public const string FUNCTION_EXT = "EXT";
        public const string COEFF1 = "Coeff1";
        public const string COEFF2 = "Coeff2";
        public const string COEFF3 = "Coeff3";
        public const string NORMALIZER = "Normalizer";
        public const string NORMALIZER_CURB = "CURB";
        public const string NORMALIZER_AREA = "AREA";

        public SwmmBuildupInputSection() : base(SwmmSectionNames.BUILDUP) {}

        protected override void InitializeHeader() {  }

        /// <summary>
        /// FUNCTION defaults to NONE and NORMALIZER to AREA, with the FUNCTION_* and NORMALIZER_*
        /// constants defining the values for those columns. The coefficients default to "0", and
        /// land use and pollutant have no default.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(LANDUSE);
            AddField(POLLUTANT);
            AddField(FUNCTION, FUNCTION_NONE);
            AddField(COEFF1, "0");
            AddField(COEFF2, "0");
            AddField(COEFF3, "0");
            AddField(NORMALIZER, NORMALIZER_AREA);
        }
    }
}
