namespace Syrofen.SwmmInputBuilder
{
    public class SwmmTransectsNCSubSection : SwmmInputTableSubSection
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmTransectsNCSubSection" /> class.
        /// </summary>
        public SwmmTransectsNCSubSection()
            : base("NC")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string CARD_LABEL = "CardLabel";

        /// <summary>
        /// Manning’s roughness for overbank area on the left side of cross section
        /// </summary>
        public const string LOB_N = "LobN";
        /// <summary>
        /// Manning’s roughness for overbank area on the right side of cross section
        /// </summary>
        public const string ROB_N = "RobN";
        /// <summary>
        /// Manning’s roughness for main channel of cross section
        /// </summary>
        public const string CHAN_N = "ChanN";

        #endregion Field properties

        #region Protected/Private Methods
        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // The order of the fields fixes the column order on the NC line: left overbank, then
            // right overbank, then channel.
            AddField(CARD_LABEL, "NC");
            AddField(LOB_N);    
            AddField(ROB_N);
            AddField(CHAN_N);
        }
        #endregion Protected/Private Methods
    }
}
