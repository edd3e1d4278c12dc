public enum TariffType
{
    /// <summary>
    /// None is -1 so the others keep their explicit values 0 to 3.
    /// </summary>
    None = -1,
    ConstantType = 0,
    TimeOfDayType = 1,
    BlockRateType = 2,
    BlockRateBasedOnDemandType = 3
}
