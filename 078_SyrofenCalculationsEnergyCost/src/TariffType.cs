namespace Syrofen.Calculations.EnergyCost
{
    /// <summary>
    /// How an energy pricing prices the energy of a pump or turbine (the EnergyPricing support
    /// element's TariffType field): a constant price, a time-of-day price curve, one unit of money
    /// per kilowatt-hour, or energy use alone. Unknown marks a pump or turbine without pricing.
    /// </summary>
    public enum TariffType
    {
        Unknown = -1,
        UseConstantMoneyCost = 0,
        UseTimeOfDayCurve = 1,
        UseConstantElectricityCost = 2,
        UseComputedElectricityCost = 3,
        ComputeEnergyUseOnly = 4
    }
}
