namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// How a storm event's rainfall is adjusted for climate: not at all, or by a multiplier that
    /// the calculation defines.
    /// </summary>
    public enum ClimateAdjustmentType
    {
        None = 0,
        CalculationDefined = 1,
        // Kinds the SWMM input builder (107) names.
        Constant = 10701, Monthly = 10702,
        // The FAA adjustment that 100's rainfall validation warns about.
        FAA = 101000,
        // The annual adjustment 090's climate multiplier loader leaves rainfall unchanged for.
        Annual = 90001
    }
}
