/*
 * Describes a pump's peak demand result: a get-only pump id plus settable peak power, timing and
 * charge figures.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostPeakDemandRecord
    {
        int PumpId { get; }
        double PeakPower { get; set; }
        double TimeOfPeak { get; set; }
        double DemandCharge { get; set; }
        double DemandChargePeriod { get; set; }
        double PeakPowerCost { get; set; }
        double DailyPeakPowerCost { get; set; }
    }
}
