/*
 * Values for one pump at one time step, extended by the Vspb detail interface. It parallels the
 * turbine detail, with pumped, used and cost in place of passed, generated and benefit,
 * WireToWaterEfficiency for WaterToWireEfficiency, and MotorEfficiency for GeneratorEfficiency.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostPumpTimeDetailRecord
    {
        int TimeStepIndex { get; set; }
        double IncrementalVolumePumped { get; set; }
        double IncrementalEnergyUsed { get; set; }
        double TimeInSeconds { get; set; }
        double TimeDelta { get; set; }
        double Discharge { get; set; }
        double Head { get; set; }
        int Status { get; set; }
        double Speed { get; set; }
        double CumulativeEnergyUsed { get; set; }
        double CumulativeVolumePumped { get; set; }
        double WaterPower { get; set; }

        double PumpEfficiency { get; set; }
        double WireToWaterEfficiency { get; set; }
        double WirePower { get; set; }
        double EnergyPrice { get; set; }
        double IncrementalEnergyCost { get; set; }
        double CumulativeEnergyCost { get; set; }
        double CostPerUnitVolume { get; set; }

        double MotorEfficiency { get; set; }
    }
}
