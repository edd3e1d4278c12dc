using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Used to supply vertex points for curved conduits.
    /// </summary>
    public class SwmmVerticesInputSection : SwmmInputTableSectionRegular
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmVerticesInputSection" /> class.
        /// </summary>
        public SwmmVerticesInputSection()
            : base("VERTICES")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string LINK = "Link"; //Link name
        public const string X_COORD = "X-Coord";  //X-coordinate of interior vertex point
        public const string Y_COORD = "Y-Coord";  //Y-coordinate of interior vertex point

        #endregion Field properties

        #region Protected/Private Methods
        protected override void InitializeHeader()
        {
            SectionHeader = ";;Link             X-Coord          Y-Coord\n";
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(LINK);
            // The coordinates default to 0 and are converted from meters to feet with the rest of
            // the lengths.
            AddField(X_COORD, "0", Unit.Meters, Unit.Feet);
            AddField(Y_COORD, "0", Unit.Meters, Unit.Feet);
        }
        #endregion Protected/Private Methods
    }
}
