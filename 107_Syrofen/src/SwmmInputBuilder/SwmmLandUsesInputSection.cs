/*
 * Defines the LANDUSES table: a name column and three numeric columns defaulting to ZERO, with no
 * header text.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLandUsesInputSection : SwmmInputTableSectionRegular
    {
        public const string NAME = "Name";
        public const string CLEANING_INTERVAL = "CleaningInterval";
        public const string FRACTION_AVAILABLE = "FractionAvailable";
        public const string LAST_CLEANED = "LastCleaned";

        #region Constructors

        public SwmmLandUsesInputSection()
            : base("LANDUSES")
        {
        }

        #endregion Constructors

        #region Methods

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(NAME);
            // This column and the two below have the same unit for SI and US, so the output unit
            // system never changes their units. They are still unitized, so the numeric SetValue
            // accepts them.
            AddField(CLEANING_INTERVAL, ZERO, Unit.Days, Unit.Days);//this is in days
            AddField(FRACTION_AVAILABLE, ZERO, Unit.UnitlessUnit, Unit.UnitlessUnit);
            AddField(LAST_CLEANED, ZERO, Unit.Days, Unit.Days);//this is in days
        }

        #endregion Methods
    }
}
