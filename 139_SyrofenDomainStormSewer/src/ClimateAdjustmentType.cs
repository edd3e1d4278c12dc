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
        // The FAA adjustment that 100's rainfall validation warns about; numbered away from the others.
        FAA = 101000
    }
}
