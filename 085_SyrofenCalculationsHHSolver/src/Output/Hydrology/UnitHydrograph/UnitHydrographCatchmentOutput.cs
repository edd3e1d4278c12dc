/*
 * Records one unit hydrograph catchment's results as the calculator hands them over. The Store
 * methods keep single values or references and overwrite them on a repeated call, while the Add
 * methods append rows to three lists in call order. The computation-row method is the only one
 * that reads from the calculation data itself, taking eight of its members into a new row at the
 * moment of the call.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.UnitHydrograph
{
    /// <summary>
    /// Results of a unit hydrograph catchment: its Tc and curve number tables, the rainfall it ran
    /// under, one row per computation step, the unit hydrograph's coordinates and the summary
    /// values of the computed hydrograph. Every Store and Add only records what the calculator
    /// passes.
    /// </summary>
    public class UnitHydrographCatchmentOutput : HydrographCatchmentOutputBase, IScsUnitHydrographCatchmentOutput
    {
        /// <summary>
        /// Registered as a catchment domain element under the same element type id that
        /// CatchmentObjectType.Rational uses.
        /// </summary>
        public UnitHydrographCatchmentOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, (int)Syrofen.Domain.ModelingElementType.DomainElement, (int)Syrofen.Domain.DomainElementType.CatchmentElementManager, ownerId, id)
        {
            // The three row lists start empty; the Tc, curve number and rainfall references stay
            // null until their Store methods run.
            UnitHydrographCoordinates = new List<UnitHydrographCoordinate>();
            AdjustedUnitHydrographCoordinates = new List<UnitHydrographAdjustedCoordinate>();
            UnitHydrographCalculationResults = new List<UnitHydrographCalculationResult>();
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Catchments; }
        }

        public void StoreTcResults(ITimeOfConcentrationCollection tOfC)
        {
            // Keeps the reference passed; a later call replaces it.
            TimeOfConcentration = tOfC;
        }

        public void StoreScsCnResults(IScsCnCollection scs)
        {
            ScsCn = scs;
        }

        public void StoreRainfall(bool isLocal, IRainfallCurve rainfall)
        {
            IsLocalRainfall = isLocal;
            RainfallCurve = rainfall;
        }

        /// <summary>
        /// R is the step's weighted runoff depth and Qrqi its runoff ordinate; the depths come from
        /// the calculation data as they stand at Stormt.
        /// </summary>
        public void AddUnitHydrographComputationRow(double R, double Qrqi, CalcDataType h, double Stormt)
        {
            // The row holds Stormt, then Pfract, Pi, Pa, Rap, Rip, Rai and Rii from h, then R and
            // Qrqi. Because h is read at the call, a caller must add the row before moving h on to
            // the next step.
            UnitHydrographCalculationResults.Add(new UnitHydrographCalculationResult(Stormt, h.Pfract, h.Pi, h.Pa,
                h.Rap, h.Rip, h.Rai, h.Rii, R, Qrqi));
        }

        public void AddUnitHydrographCoordinateRow(double timeRatio, double time, double massCurveRatio, double dischargeRatio, double discharge)
        {
            // One coordinate per call; the list keeps call order and is not sorted by time.
            UnitHydrographCoordinates.Add(new UnitHydrographCoordinate(timeRatio, time, massCurveRatio, dischargeRatio, discharge));
        }

        public void AddAdjustedUnitHydrographCoordinateRow(double time, double originalQ, double adjustedQ)
        {
            // Each row pairs the original and adjusted discharge at one time, appended in call
            // order.
            AdjustedUnitHydrographCoordinates.Add(new UnitHydrographAdjustedCoordinate(time, originalQ, adjustedQ));
        }

        public void StoreComputationalHydrographResults(double timeIncrement, double peakTime, double peakRunoff,
            double peakPlusBaseFlow, double Vp, double Vri, double Vrp, double Vi)
        {
            // All eight values are replaced together, so a second call overwrites the first; Vp,
            // Vri, Vrp and Vi keep the names they are passed under.
            ComputationalTimeIncrement = timeIncrement;
            ComputedPeakTime = peakTime;
            ComputedPeakRunoff = peakRunoff;
            PeakPlusBaseFlow = peakPlusBaseFlow;
            this.Vp = Vp;
            this.Vri = Vri;
            this.Vrp = Vrp;
            this.Vi = Vi;
        }

        public void StoreSCSUnitHydrographParameters(double shapeFactor, double percentUnderRisingLimb, double Kfactor,
            double TrTp, double unitPeak, double unitPeakTime, double unitRecedingLimb, double totalUnitTime)
        {
            // Like the hydrograph results, these eight are stored as given and overwritten on a
            // repeated call; they stay zero until the first call.
            ShapeFactor = shapeFactor;
            PercentUnderRisingLimb = percentUnderRisingLimb;
            this.Kfactor = Kfactor;
            this.TrTp = TrTp;
            UnitPeak = unitPeak;
            UnitPeakTime = unitPeakTime;
            UnitRecedingLimb = unitRecedingLimb;
            TotalUnitTime = totalUnitTime;
        }

        public ITimeOfConcentrationCollection TimeOfConcentration { get; private set; }
        public IScsCnCollection ScsCn { get; private set; }
        public bool IsLocalRainfall { get; private set; }
        public IRainfallCurve RainfallCurve { get; private set; }

        public double ComputationalTimeIncrement { get; private set; }
        public double ComputedPeakTime { get; private set; }
        public double ComputedPeakRunoff { get; private set; }
        public double PeakPlusBaseFlow { get; private set; }
        public double Vp { get; private set; }
        public double Vri { get; private set; }
        public double Vrp { get; private set; }
        public double Vi { get; private set; }

        public double ShapeFactor { get; private set; }
        public double PercentUnderRisingLimb { get; private set; }
        public double Kfactor { get; private set; }
        public double TrTp { get; private set; }
        public double UnitPeak { get; private set; }
        public double UnitPeakTime { get; private set; }
        public double UnitRecedingLimb { get; private set; }
        public double TotalUnitTime { get; private set; }

        public IList<UnitHydrographCoordinate> UnitHydrographCoordinates { get; private set; }
        public IList<UnitHydrographAdjustedCoordinate> AdjustedUnitHydrographCoordinates { get; private set; }
        public IList<UnitHydrographCalculationResult> UnitHydrographCalculationResults { get; private set; }
    }
}
