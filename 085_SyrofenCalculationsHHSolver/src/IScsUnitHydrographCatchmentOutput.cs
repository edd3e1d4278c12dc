/*
 * Adds SCS unit hydrograph parameters to unit hydrograph output. These are shape factor, percent
 * under the rising limb, K factor, TrTp, unit peak and its time, receding limb, and total unit
 * time. StoreSCSUnitHydrographParameters takes all eight values, in the same order as the
 * properties that return them.
 */
namespace Syrofen.Calculations.HHSolver
{
    using Syrofen.Support.Support;

    public interface IScsUnitHydrographCatchmentOutput : IUnitHydrographCatchmentOutput
    {
        void StoreSCSUnitHydrographParameters(double shapeFactor,
            double percentUnderRisingLimb,
            double Kfactor,
            double TrTp,
            double unitPeak,
            double unitPeakTime,
            double unitRecedingLimb,
            double totalUnitTime);

        double ShapeFactor { get; }

        double PercentUnderRisingLimb { get; }

        double Kfactor { get; }

        double TrTp { get; }

        double UnitPeak { get; }

        double UnitPeakTime { get; }

        double UnitRecedingLimb { get; }

        double TotalUnitTime { get; }
    }
}
