namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// The storm-sewer support element type ids that 202's editors name under this name; each is
    /// the id of the same kind in 122's SupportElementType. Kept as int constants, as the callers
    /// pass them both cast and uncast where an element type id (int) is taken.
    /// </summary>
    public static class StormSewerSupportElementTypeEnum
    {
        public const int DimensionlessUnitHydrograph = (int)SupportElementType.DimensionlessUnitHydrographElementManager;
        public const int CulvertInletCoefficients = (int)SupportElementType.CulvertInletCoefficients;
    }
}
