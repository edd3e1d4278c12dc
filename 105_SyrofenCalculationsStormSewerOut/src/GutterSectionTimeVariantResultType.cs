namespace Syrofen.Calculations.StormSewer.OutputReader
{
    /// <summary>
    /// Time variant results that can be gotten from the output reader.
    /// </summary>
    public enum GutterSectionTimeVariantResultType
    {
        /// <summary>
        /// Values are fixed by cast or storage elsewhere, so keep the numbers stable when adding or
        /// reordering members.
        /// </summary>
        Station = 0,
        Invert = 1,
        DepthOut = 2,
        SpreadOut = 3,
        Flow = 4,
        VelocityOut = 5,
    }
}
