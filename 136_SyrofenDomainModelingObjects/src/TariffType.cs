public enum TariffType
{
    /// <summary>
    /// None is -1 so the others keep their explicit values 0 to 3.
    /// </summary>
    None = -1,
    ConstantType = 0,
    TimeOfDayType = 1,
    BlockRateType = 2,
    BlockRateBasedOnDemandType = 3,
    // The two-part tariff that the energy pricing editor (217) takes when no tariff type is set.
    TwoPart = 21701
}
