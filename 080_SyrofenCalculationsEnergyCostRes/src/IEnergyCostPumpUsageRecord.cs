/*
 * Declares the summary result shapes for pumps, tanks, the whole system, system time steps,
 * turbines and pump stations. Element summaries expose a get-only id and settable figures; the
 * system record has no id. The system interfaces carry pump figures and turbine figures side by
 * side, the turbine ones using generated, passed and benefit where the pump ones use used, pumped
 * and cost. EnergyCostTurbineUsageRecord implements the turbine summary and
 * EnergyCostTurbineUsageRecordReaderWriter stores it.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    /// <summary>
    /// One pump's summary; the id has no setter here, unlike IEnergyCostPumpRecord's.
    /// </summary>
    public interface IEnergyCostPumpUsageRecord
    {
        int PumpId { get; }
        double TimeOfUse { get; set; }
        double Utilization { get; set; }
        double CostPerUnitVolume { get; set; }
        double TotalVolumePumped { get; set; }
        double AverageWaterPower { get; set; }
        double AveragePumpEfficiency { get; set; }
        double AverageWireToWaterEfficiency { get; set; }
        double AverageWirePower { get; set; }
        double TotalEnergyUsed { get; set; }
        double TotalEnergyUseCost { get; set; }
        double DailyEnergyUsage { get; set; }
        double DailyEnergyUseCost { get; set; }
        double CarbonEmission { get; set; }
    }

    /// <summary>
    /// One tank's summary, with beginning and end values, volume change, cost and energy stored;
    /// TankId has no setter.
    /// </summary>
    public interface IEnergyCostStorageRecord
    {
        int TankId { get; }

        double BeginningRENDATIA { get; set; }
        double EndRENDATIA { get; set; }
        double BeginningVolume { get; set; }
        double EndVolume { get; set; }
        double VolumeChange { get; set; }
        double CostPerUnitVolume { get; set; }
        double Cost { get; set; }
        double DailyCost { get; set; }
        double EnergyStoredPerUnitVolume { get; set; }
        double EnergyStored { get; set; }
        double EnergyStoredDaily { get; set; }
        double CarbonEmission { get; set; }
    }

    /// <summary>
    /// Totals for the whole system; it has no id, unlike the element summaries.
    /// </summary>
    public interface IEnergyCostSystemRecord
    {
        double Duration { get; set; }
        double PumpEnergyUsed { get; set; }
        double VolumePumped { get; set; }
        double VolumeStored { get; set; }
        double VolumeUnitPrice { get; set; }
        double PumpCost { get; set; }
        double StorageCost { get; set; }
        double UsageCost { get; set; }
        double EnergyUsageDailyCost { get; set; }
        double PeakDemandDailyCost { get; set; }
        double DailyCost { get; set; }
        double DailyUsageCost { get; set; }
        double UnitCost { get; set; }
        double EnergyUse { get; set; }
        double TotalCarbonEmission { get; set; }

        //Turbine properties
        double TurbinesEnergyGenerated { get; set; }
        double VolumePassed { get; set; }
        double TotalTurbinesBenefit { get; set; }
        double DailyTurbinesBenefit { get; set; }
        double UnitEnergyGenerated { get; set; }
        double OverallUnitBenefit { get; set; }
        double TotalCarbonBonus { get; set; }
    }

    /// <summary>
    /// System values at one time step: pump figures first, then turbine flow, volume, power, energy
    /// and benefit.
    /// </summary>
    public interface IEnergyCostSystemTimeDetailRecord
    {
        int TimeStepIndex { get; set; }
        double TimeInSeconds { get; set; }
        double TimeDelta { get; set; }

        double Discharge { get; set; }
        double IncrementalVolumePumped { get; set; }
        double CumulativeVolumePumped { get; set; }
        double WirePower { get; set; }
        double IncrementalEnergyUsed { get; set; }
        double CumulativeEnergyUsed { get; set; }
        double IncrementalEnergyCost { get; set; }
        double CumulativeEnergyCost { get; set; }

        //Turbine time detail
        double TurbinesFlow { get; set; }
        double IncrementalVolumePassed { get; set; }
        double CumulativeVolumePassed { get; set; }
        double TurbineWirePower { get; set; }
        double IncrementalEnergyGenerated { get; set; }
        double CumulativeEnergyGenerated { get; set; }
        double IncrementalEnergyBenefit { get; set; }
        double CumulativeEnergyBenefit { get; set; }
    }

    /// <summary>
    /// Turbine summary implemented by EnergyCostTurbineUsageRecord, which takes TurbineId in its
    /// constructor.
    /// </summary>
    public interface IEnergyCostTurbineUsageRecord
    {
        int TurbineId { get; }
        /// <summary>
        /// After a store and reload through EnergyCostTurbineUsageRecordReaderWriter this holds
        /// hours, since that class converts from seconds on write.
        /// </summary>
        double TimeOfUse { get; set; }
        double Utilization { get; set; }
        double BenefitPerUnitVolume { get; set; }
        double TotalVolumePassed { get; set; }
        double AverageWaterPower { get; set; }
        double AverageTurbineEfficiency { get; set; }
        double AverageWaterToWireEfficiency { get; set; }
        double AverageWirePower { get; set; }
        double TotalEnergyGenerated { get; set; }
        double TotalEnergyBenefit { get; set; }
        double DailyEnergyGenerated { get; set; }
        double DailyEnergyBenefit { get; set; }
        double CarbonBonus { get; set; }
    }

    /// <summary>
    /// Pump station summary; it keeps totals of water and wire power where the pump summary keeps
    /// averages, and has no Utilization or CarbonEmission.
    /// </summary>
    public interface IEnergyCostPumpStationUsageRecord
    {
        int PumpStationId { get; }
        double TimeOfUse { get; set; }
        double CostPerUnitVolume { get; set; }
        double TotalVolumePumped { get; set; }
        double TotalWaterPower { get; set; }
        double AveragePumpStationEfficiency { get; set; }
        double AverageWireToWaterEfficiency { get; set; }
        double TotalWirePower { get; set; }
        double TotalEnergyUsed { get; set; }
        double TotalEnergyUseCost { get; set; }
        double DailyEnergyUsage { get; set; }
        double DailyEnergyUseCost { get; set; }
    }
}
