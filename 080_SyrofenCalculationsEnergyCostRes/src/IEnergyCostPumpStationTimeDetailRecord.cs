/*
 * Values for one pump station at one time step; TimeStepIndex and Status are ints and the rest
 * doubles. Unlike the pump detail it has no Head, Speed or MotorEfficiency, and its efficiency is
 * PumpStationEfficiency.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostPumpStationTimeDetailRecord
    {
        int TimeStepIndex { get; set; }
        double IncrementalVolumePumped { get; set; }
        double IncrementalEnergyUsed { get; set; }
        double TimeInSeconds { get; set; }
        double TimeDelta { get; set; }
        double Discharge { get; set; }

        int Status { get; set; }

        double CumulativeEnergyUsed { get; set; }
        double CumulativeVolumePumped { get; set; }
        double WaterPower { get; set; }

        double PumpStationEfficiency { get; set; }
        double WireToWaterEfficiency { get; set; }
        double WirePower { get; set; }
        double EnergyPrice { get; set; }
        double IncrementalEnergyCost { get; set; }
        double CumulativeEnergyCost { get; set; }
        double CostPerUnitVolume { get; set; }
    }
}
