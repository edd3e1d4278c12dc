/*
 * Output for a unit hydrograph catchment, which is both catchment output and rainfall output. It
 * stores the SCS curve number collection and builds three row lists through separate Add methods.
 * The first list holds unit hydrograph coordinates in ratio form, the second holds adjusted
 * coordinates pairing each original discharge with its adjusted value, and the third holds
 * per-step computation rows. StoreComputationalHydrographResults records the computed peak and the
 * four volumes Vp, Vri, Vrp and Vi, and the scalar properties return them.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Generic;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Support.Support;


    public interface IUnitHydrographCatchmentOutput : ICatchmentOutput, IRainfallOutput
    {
        void StoreScsCnResults(IScsCnCollection scs);

        IScsCnCollection ScsCn
        {
            get;
        }

        /// <summary>
        /// Each computation row takes R, Qrqi, a CalcDataType value h and a storm time.
        /// </summary>
        void AddUnitHydrographComputationRow(double R,
                                             double Qrqi,
                                             CalcDataType h,
                                             double Stormt);

        /// <summary>
        /// A coordinate row gives both the time ratio and the actual time, and both the discharge
        /// ratio and the actual discharge, plus the mass curve ratio.
        /// </summary>
        void AddUnitHydrographCoordinateRow(double timeRatio,
                                            double time,
                                            double massCurveRatio,
                                            double dischargeRatio,
                                            double discharge);

        void AddAdjustedUnitHydrographCoordinateRow(double time,
                                                   double originalQ,
                                                   double adjustedQ);

        /// <summary>
        /// Separates the peak runoff from the peak that includes base flow, so both values are kept
        /// next to the time increment and peak time.
        /// </summary>
        void StoreComputationalHydrographResults(
                double timeIncrement,
                double peakTime,
                double peakRunoff,
                double peakPlusBaseFlow,
                double Vp,
                double Vri,
                double Vrp,
                double Vi);

        double ComputationalTimeIncrement { get; }

        double ComputedPeakTime { get; }

        double ComputedPeakRunoff { get; }

        double PeakPlusBaseFlow 
            { get; }

        double Vp 
            { get; }

        double Vri 
            { get; }

        double Vrp 
            { get; }

        double Vi 
            { get; }

        IList<UnitHydrographCoordinate> UnitHydrographCoordinates { get; }

        IList<UnitHydrographAdjustedCoordinate> AdjustedUnitHydrographCoordinates { get; }

        IList<UnitHydrographCalculationResult> UnitHydrographCalculationResults { get; }
    }
}
