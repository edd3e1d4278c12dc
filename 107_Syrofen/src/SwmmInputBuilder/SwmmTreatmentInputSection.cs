using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Treatment functions for pollutants at nodes.
    /// </summary>
    public class SwmmTreatmentInputSection : SwmmInputTableSectionRegular
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmTreatmentInputSection" /> class.
        /// </summary>
        public SwmmTreatmentInputSection()
            : base("TREATMENT")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string NODE = "Node";
        public const string POLLUTANT = "Pollutant";
        public const string FUNCTION = "Function";

        #endregion Field properties

        #region Protected/Private Methods
        /// <summary>
        /// Writes no column header line for this section.
        /// </summary>
        protected override void InitializeHeader()
        {
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // The column order here fixes the order of the fields on each line written.
            AddField(NODE);
            AddField(POLLUTANT);
            AddField(FUNCTION);
        }
        #endregion Protected/Private Methods

    }
}
