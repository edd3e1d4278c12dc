/*
 * Values for one turbine at one time step, filled by EnergyCostTurbineRecordReaderWriter.
 * TimeStepIndex and Status are stored as ints and the other eighteen as doubles; the stored order
 * is set by that class, not by the order declared here.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
    public interface IEnergyCostTurbineTimeDetailRecord
    {
        int TimeStepIndex { get; set; }
        double IncrementalVolumePassed { get; set; }
        double IncrementalEnergyGenerated { get; set; }
        double TimeInSeconds { get; set; }
        double TimeDelta { get; set; }
        double Discharge { get; set; }
        double Head { get; set; }
        int Status { get; set; }
        double Speed { get; set; }
        double CumulativeEnergyGenerated { get; set; }
        double CumulativeVolumePassed { get; set; }
        double WaterPower { get; set; }

        double TurbineEfficiency { get; set; }
        double WaterToWireEfficiency { get; set; }
        double WirePower { get; set; }
        double EnergyPrice { get; set; }
        double IncrementalEnergyBenefit { get; set; }
        double CumulativeEnergyBenefit { get; set; }
        double BenefitPerUnitVolume { get; set; }
        double GeneratorEfficiency { get; set; }
    }
}
