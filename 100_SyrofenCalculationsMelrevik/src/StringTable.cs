/*
 * Holds only string constants and no state; a caller indexes TextManager.Current with one to fetch
 * a label's text, and since they are const, a changed key reaches a caller only after it is
 * rebuilt.
 */
namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// The text keys the storm conduit reader, their only caller, looks its labels up under
    /// (TextManager.Current[...]). Each constant is the key itself, as the other readers pass such keys literally.
    /// </summary>
    public static class StringTable
    {
        public const string ConduitInfiltration = "ConduitInfiltration";
        public const string ControlInDiversionLink = "ControlInDiversionLink";
        /// <summary>
        /// Equal to ConduitFieldEnum.DiversionRatingCurve, which names a field; here the string
        /// serves only as a text key, and editing one constant leaves the other unchanged.
        /// </summary>
        public const string DiversionRatingCurve = "DiversionRatingCurve";
        public const string DivertedFlow = "DivertedFlow";
        /// <summary>
        /// These two repeat the field-name strings of the same names in StormStructureFieldNames,
        /// used here as text keys.
        /// </summary>
        public const string IrregularChannelType_LeftBankStation = "IrregularChannelType_LeftBankStation";
        public const string IrregularChannelType_RightBankStation = "IrregularChannelType_RightBankStation";
        public const string MaxNumOfBarrels = "MaxNumOfBarrels";
        public const string MaximumCover = "MaximumCover";
        public const string MaximumRise = "MaximumRise";
        public const string MaximumSlope = "MaximumSlope";
        public const string MaximumVelocity = "MaximumVelocity";
        public const string MinumumCover = "MinumumCover";
        public const string MinumumSlope = "MinumumSlope";
        public const string MinumumVelocity = "MinumumVelocity";
        public const string PercentageFull = "PercentageFull";
        public const string Start = "Start";
        public const string Station = "Station";
        public const string StationElevation = "StationElevation";
        public const string Stop = "Stop";
        public const string StormCAD = "StormCAD";
        public const string TrapezoidalBottomWidth = "TrapezoidalBottomWidth";
        public const string UpstreamFlow = "UpstreamFlow";
    }
}
