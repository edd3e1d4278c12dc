/*
 * Describes the WASHOFF section, where each row gives a land use, a pollutant, the washoff
 * function type, two coefficients and two efficiencies, and the section has no header text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Pollutant washoff functions for land uses.
    /// </summary>
    public class SwmmWashoffInputSection : SwmmInputTableSectionRegular
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmWashoffInputSection" /> class.
        /// </summary>
        public SwmmWashoffInputSection()
            : base("WASHOFF")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string LANDUSE = "Landuse";
        public const string POLLUTANT = "Pollutant";
        public const string FUNCTION = "Function";
        /// <summary>
        /// Values for the FUNCTION column; EXP is the default set in InitializeFields.
        /// </summary>
        public const string FUNCTION_EXPONENTIAL = "EXP";
        public const string FUNCTION_RATING_CURVE = "RC";
        public const string FUNCTION_EMC = "EMC";
        public const string COEFF1 = "Coeff1";
        public const string COEFF2 = "Coeff2";
        public const string CLEAN_EFFIC = "CleanEffic"; // (%)
        public const string BMP_EFFIC = "BmpEffic"; // (%)

        #endregion Field properties

        #region Protected/Private Methods
        /// <summary>
        /// Sets no SectionHeader, unlike sections that fill one with column titles.
        /// </summary>
        protected override void InitializeHeader()
        {
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(LANDUSE);
            AddField(POLLUTANT);
            AddField(FUNCTION, FUNCTION_EXPONENTIAL);
            // Both coefficients default to "0" and are declared without units.
            AddField(COEFF1, "0");
            AddField(COEFF2, "0");
            // Both efficiencies are declared with percent as both units and default to "0".
            AddField(CLEAN_EFFIC, "0", Unit.PercentPercent, Unit.PercentPercent);
            AddField(BMP_EFFIC, "0", Unit.PercentPercent, Unit.PercentPercent);
        }
        #endregion Protected/Private Methods
    }
}
