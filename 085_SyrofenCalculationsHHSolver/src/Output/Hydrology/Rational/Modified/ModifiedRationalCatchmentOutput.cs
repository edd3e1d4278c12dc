#region Dependencies

using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational.Modified;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.Rational.Modified
{
    /// <summary>
    /// Holds one catchment's modified rational results: the per-duration storm rows, the
    /// predeveloped peak discharges, and a single set of graph values for the governing storm.
    /// </summary>
    public class ModifiedRationalCatchmentOutput : RationalMethodCatchmentOutputBase, IModifiedRationalCatchmentOutput
    {
        #region Construction

        public ModifiedRationalCatchmentOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, (int)ModelingElementType.Catchment, (int)CatchmentObjectType.Rational, ownerId, id)
        {
            // Both lists start empty and are never replaced, so callers can add to them and read
            // them without null checks.
            ModRatStormCalculations = new List<IModifiedRationalStormCalculation>();
            PrePeakDischarge = new List<IPeakDischarge>();
        }

        #endregion

        #region Methods

        public void AddModRatStormCalculation(double weightedC, double adjustedC, double duration, double intensity,
                            double area, double peakFlow, double inflowVolume,
                            double storageVolume, bool isMaximum)
        {
            // A negative storage means the trial duration needs no detention; both volumes become
            // NaN so the row shows as having no value instead of a negative volume.
            if (storageVolume < 0)
            {
                inflowVolume = double.NaN;
                storageVolume = double.NaN;
            }
            // Rows are kept in the order they are added, which is expected to follow increasing
            // duration; isMaximum marks the governing row.
            ModRatStormCalculations.Add(new ModifiedRationalStormCalculation(weightedC, adjustedC, duration, intensity, area,
                peakFlow, inflowVolume, storageVolume, isMaximum));
        }

        /// <summary>
        /// Adds one predeveloped peak discharge row per call; nothing stops the same frequency from
        /// being added twice.
        /// </summary>
        public void AddPredevelopedPeakDischarge(double frequency, double C, double cAdj,
                                                     double cFinal, double intensity,
                                                     double area, double peakFlow)
        {
            PrePeakDischarge.Add(new PeakDischarge(frequency, C, cAdj, cFinal, intensity, area, peakFlow));
        }

        /// <summary>
        /// Each call overwrites every graph value, so only the last storm stored stays on the
        /// object.
        /// </summary>
        public void StoreModRatGraphResults(double frequency,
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
                                            double totalTime,
                                            double tdIntensity,
                                            double tdFlow,
                                            double outflowBreakpoint1
                                            )
        {
            Frequency = frequency;
            CAdjustment = cAdj;
            AllowableOutflow = allowableOutflow;
            RequiredStorage = requiredStorage;
            this.Td = Td;
            this.Tc = Tc;
            Intensity = intensity;
            Flow = flow;
            Area = area;
            WeightedC = weightedC;
            AdjustedC = adjustedC;
            TotalTime = totalTime;
            FirstOutflowBreakPoint = outflowBreakpoint1;
            TdIntensity = tdIntensity;
            TdFlow = tdFlow;
        }

        /// <summary>
        /// Keeps the caller's collection reference, not a copy.
        /// </summary>
        public void StorePreCAreaResults(ICAreaDataCollection CArea)
        {
            PreCArea = CArea;
        }

        public void StorePreTcResults(ITimeOfConcentrationCollection tOfC)
        {
            PreTimeOfConcentration = tOfC;
        }

        /// <summary>
        /// Replaces any hydrograph stored earlier.
        /// </summary>
        public void StoreTrapezoidalHydrograph(ITimeSeries trapezoidalHydrograph)
        {
            TrapezoidalHydrograph = trapezoidalHydrograph;
        }


        /// <summary>
        /// Stores the design storm RatMod calculations (a list) that occur throughout the range
        /// of RatMod for this catchment
        /// </summary>
        /// <remarks>
        /// Storm will be the entire duration of RatMod compute
        /// </remarks>
        public IList<IModifiedRationalStormCalculation> ModRatStormCalculations { get; private set; }

        public IList<IPeakDischarge> PrePeakDischarge { get; private set; }

        public ICAreaDataCollection PreCArea { get; private set; }

        public ITimeOfConcentrationCollection PreTimeOfConcentration { get; private set; }

        public double Frequency { get; private set; }

        public double CAdjustment { get; private set; }

        public double AllowableOutflow { get; private set; }

        public double RequiredStorage { get; private set; }

        public double Td { get; private set; }

        public double Tc { get; private set; }

        public double Intensity { get; private set; }

        public double Flow { get; private set; }

        public double Area { get; private set; }

        public double WeightedC { get; private set; }

        public double AdjustedC { get; private set; }

        public double TotalTime { get; private set; }

        public double TdIntensity { get; private set; }

        public double TdFlow { get; private set; }

        public double FirstOutflowBreakPoint { get; private set; }

        public ITimeSeries TrapezoidalHydrograph { get; private set; }


        #endregion
    }
}
