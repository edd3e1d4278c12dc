namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// The task a sewer engine notification comes from; the pressure pipe invert validator raises
    /// its notifications as hydraulic ones.
    /// </summary>
    internal enum SubNetworkTaskType
    {
        Hydraulic
    }

    /// <summary>
    /// The source key of the sewer engine's notifications (the network validator gives the same
    /// text as a literal).
    /// </summary>
    internal static class KeyStrings
    {
        public const string HydraulicResults = "HydraulicResults";
    }

    /// <summary>
    /// The string table keys of the texts the validators put in their messages
    /// (src/Resources/SyrofenStrings.resx).
    /// </summary>
    internal static class TextIDs
    {
        public const string Start = "Start";
        public const string Stop = "Stop";
        public const string WetWellBaseElevation = "WetWellBaseElevation";
        public const string GravityNodeInvertElevation = "GravityNodeInvertElevation";
    }

    /// <summary>
    /// How the network validator names the elements it lists in a message (its
    /// ElementIdentifierFormat).
    /// </summary>
    public enum ValidationElementIdentifierFlagEnum
    {
        LabelAndId,
        IdOnly,
        LabelOnly
    }
}
