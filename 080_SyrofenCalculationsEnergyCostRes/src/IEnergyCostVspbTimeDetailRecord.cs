/*
 * Pump time-step detail plus a count of running lag pumps.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostVspbTimeDetailRecord : IEnergyCostPumpTimeDetailRecord
    {
        int NumberOfRunningLagPumps { get; set; }
    }
}
