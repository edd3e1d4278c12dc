namespace Syrofen.Calculations.HandH.Calculations.Hydrology
{
    /// <summary>
    /// The id that the catchment calculator's engine warnings carry (PpkStormSewerCatchmentCalculator
    /// names it).
    /// </summary>
    public enum EngineWarningCode
    {
        WarningCode = 1,
    }
}
