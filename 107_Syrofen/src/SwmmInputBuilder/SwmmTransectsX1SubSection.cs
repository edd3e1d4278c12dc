using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmTransectsX1SubSection : SwmmInputTableSubSection
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SwmmTransectsX1SubSection" /> class.
        /// </summary>
        public SwmmTransectsX1SubSection()
            : base("X1")
        {
        }
        #endregion Constructors

        #region Field properties
        public const string CARD_LABEL = "CardLabel";
        /// <summary>
        /// Unique reference
        /// </summary>
        public const string CX_LABEL = "CxLabel";
        /// <summary>
        /// Number of pairs (Station, Elevation) in the transect
        /// </summary>
        public const string POINT_NUM = "PointNum";
        /// <summary>
        /// Station defining start of main channel
        /// </summary>
        public const string LEFT_STATION = "LeftStation";
        /// <summary>
        /// Station defining end of main channel
        /// </summary>
        public const string RIGHT_STATION = "RightStation";
        /// <summary>
        /// Downstream length of left overbank
        /// </summary>
        public const string LOB_LENGTH = "LOBLength";
        /// <summary>
        /// Downstream length of main channel
        /// </summary>
        public const string CHAN_LENGTH = "ChannelLength";
        /// <summary>
        /// Downstream length of right overbank
        /// </summary>
        public const string ROB_LENGTH = "ROBLength";
        /// <summary>
        /// Modifier for stations
        /// </summary>
        public const string STATIONS = "Stations";
        /// <summary>
        /// Modifier for elevations
        /// </summary>
        public const string ELEVATIONS = "Elevations";
        /// <summary>
        /// Meander modifier (ratio of reach length to cross channel distance)
        /// </summary>
        public const string MEANDER = "Meander";
        #endregion Field properties

        #region Protected/Private Methods
        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // The length columns default to "0". CHAN_LENGTH is written between the two
            // overbank lengths.
            AddField(CARD_LABEL, "X1");
            AddField(CX_LABEL);
            AddField(POINT_NUM);
            AddField(LEFT_STATION, "0", Unit.Meters, Unit.Feet);
            AddField(RIGHT_STATION, "0", Unit.Meters, Unit.Feet);
            AddField(LOB_LENGTH, "0");
            AddField(CHAN_LENGTH, "0");
            AddField(ROB_LENGTH, "0");
            AddField(MEANDER, "0");
            AddField(STATIONS, "0");
            // The elevation modifier is a length and gets converted to feet. The station and
            // meander modifiers are written as plain numbers.
            AddField(ELEVATIONS, "0", Unit.Meters, Unit.Feet);
        }
        #endregion Protected/Private Methods

      
    }
}
