/// <summary>
/// Declares an enum that tells clock time apart from simulation time for peak charges.
/// </summary>
public enum PeakChargeType
{
    ClockTimeType,
    SimulationTimeType
}
