/*
 * Defines the result container for a modified rational catchment, extending the rational method
 * output with per-duration storm trials, predeveloped peak discharges and the values behind one
 * storage graph. A solver appends rows through the Add methods and records the graph result in one
 * StoreModRatGraphResults call; the read-only properties such as Frequency, RequiredStorage and
 * FirstOutflowBreakPoint take their names from that call's parameters. Predeveloped C-area and
 * time of concentration collections are stored apart from the developed C-area inherited from the
 * base interface.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Generic;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Support.Support;

    public interface IModifiedRationalCatchmentOutput : IRationalMethodCatchmentOutput
    {
        /// <summary>
        /// Takes one storm trial: weighted and adjusted C, duration, intensity, area, peak flow,
        /// inflow and storage volumes, with isMaximum flagging the row the caller marks as the
        /// maximum.
        /// </summary>
        void AddModRatStormCalculation(double weightedC,
            double adjustedC,
            double duration,
            double intensity,
            double area,
            double peakFlow,
            double inflowVolume,
            double storageVolume,
            bool isMaximum);

        void AddPredevelopedPeakDischarge(double frequency,
            double C,
            double cAdj,
            double cFinal,
            double intensity,
            double area,
            double peakFlow);

        /// <summary>
        /// Parameter order is positional and not grouped by meaning: outflowBreakpoint2 comes
        /// before tdIntensity and tdFlow, and outflowBreakpoint1 is last, so callers must match
        /// each argument by position.
        /// </summary>
        void StoreModRatGraphResults(double frequency,
            double cAdj,
            double allowableOutflow,
            double requiredStorage,
            double Td,
            double Tc,
            double intensity,
            double flow,
            double area,
            double weightedC,
            double adjustedC,
            double outflowBreakpoint2,
            double tdIntensity,
            double tdFlow,
            double outflowBreakpoint1);

        void StorePreCAreaResults(ICAreaDataCollection CArea);

        void StorePreTcResults(ITimeOfConcentrationCollection tOfC);

        IList<IModifiedRationalStormCalculation> ModRatStormCalculations { get; }

        IList<IPeakDischarge> PrePeakDischarge { get; }

        ICAreaDataCollection PreCArea { get; }

        ITimeOfConcentrationCollection PreTimeOfConcentration { get; }

        double Frequency { get; }

        double CAdjustment { get; }

        double AllowableOutflow { get; }

        double RequiredStorage { get; }

        double Td { get; }

        double Tc { get; }

        double Intensity { get; }

        double Flow { get; }

        double Area { get; }

        double WeightedC { get; }

        double AdjustedC { get; }

        double TotalTime { get; }

        double TdIntensity { get; }

        double TdFlow { get; }

        double FirstOutflowBreakPoint { get; }

        ITimeSeries TrapezoidalHydrograph { get; }
    }
}
