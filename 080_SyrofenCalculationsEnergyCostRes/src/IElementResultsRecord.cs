/*
 * Each interface pairs an element id with its array of per-time-step detail records, for pumps,
 * Vspb elements, turbines and pump stations.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostPumpRecord
    {
        int PumpId { get; set; }
        IEnergyCostPumpTimeDetailRecord[] PumpTimeDetailRecords { get; set; }
    }

    public interface IEnergyCostVspbRecord
    {
        int VspbId { get; set; }
        IEnergyCostVspbTimeDetailRecord[] VspbTimeDetailRecords { get; set; }
    }

    /// <summary>
    /// EnergyCostTurbineRecordReaderWriter fills this array and indexes it by time index.
    /// </summary>
    public interface IEnergyCostTurbineRecord
    {
        int TurbineId { get; set; }
        IEnergyCostTurbineTimeDetailRecord[] TurbineTimeDetailRecords { get; set; }
    }

    public interface IEnergyCostPumpStationRecord
    {
        int PumpStationId { get; set; }
        IEnergyCostPumpStationTimeDetailRecord[] PumpStationTimeDetailRecords { get; set; }
    }
}
