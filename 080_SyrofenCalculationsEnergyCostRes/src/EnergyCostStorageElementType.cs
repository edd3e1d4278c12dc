/*
 * Names each kind of energy cost result record in storage; the turbine reader/writers report
 * theirs through StorageElementType.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public enum EnergyCostStorageElementType
    {
        PumpRecord,
        PeakDemandRecord,
        PumpUsageRecord,
        SystemTimeDetailRecord,
        StorageRecord,
        TimestepsRecord,
        SystemRecord,
        VspbRecord,
        PumpStationRecord,
        PumpStationUsageRecord,
        TurbineRecord, 
        TurbineUsageRecord
    }
}
