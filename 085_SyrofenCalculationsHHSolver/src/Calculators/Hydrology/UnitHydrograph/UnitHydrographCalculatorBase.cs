/*
 * Runs a unit-hydrograph calculation for one catchment on a shared CalcDataType record.
 * PrepForCalcHYG reads the catchment through the engine's data loader and LoadCatchmentData turns
 * its options into integer flags and values on that record. It then builds the
 * RunoffDepthCalculator. CalculateImpl resets the running depths, loads the rainfall distribution,
 * has the derived class build the hydrograph and registers it in the engine's hydrograph table.
 * The protected helpers serve a derived class's time-stepping loop and share state through the
 * record and RunoffDepthOutput. RunoffDepthOutput is not assigned in this class, and the
 * hydrograph and rainfall arrays are 1-based with element 0 unused.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.RunoffDepth;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph
{
    /// <summary>
    /// Represents Dynamic Hydrograph calculation.
    /// </summary>
    public abstract class UnitHydrographCalculatorBase : HydrologyCalculatorBase 
    {
        #region Abstract Methods
        /// <summary>
        /// Called by CalculateImpl after the running depths are reset and before rainfall is
        /// loaded.
        /// </summary>
        protected abstract void StoreComputationalNotes(IDataHeader header);
        /// <summary>
        /// The returned array goes to StoreCatchmentResults and then into the hydrograph table
        /// under HYGnum.
        /// </summary>
        protected abstract double[] CalculateHydrograph(CalcDataType InputData, double[] f_rfd, int HYGnum);
        /// <summary>
        /// StoreCatchmentResults passes only QplusBase on to the output.
        /// </summary>
        protected abstract void GetQplusBase(CalcDataType h, out double Qrunoff, out double QplusBase);
        #endregion

        #region Constructors
        public UnitHydrographCalculatorBase()
        {}

        #endregion

        #region Protected Methods
        /// <summary>
        /// Empty hook that derived classes may override.
        /// </summary>
        protected virtual void ComputeRainfallDepthAfterLIDTreatment(CalcDataType h, int Qi, double tSCS, int numbTimeSteps) { }
        /// <summary>
        /// Catchment data is copied into InputData before the runoff-depth calculator is built from
        /// the same catchment. If the loaded data is not an IUnitHydrographCatchment, the as-cast
        /// yields null and LoadCatchmentData fails on it.
        /// </summary>
        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
        {

            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(header);
            IUnitHydrographCatchment catchment = ((IDataInput)loader).ReadData() as IUnitHydrographCatchment;

            LoadCatchmentData(catchment, InputData);

            // Initialize RunoffDepthCalculator
            RunoffDepthCalculator = new RunoffDepthCalculator(catchment, catchment.AdvancedOptions.ImperviousArea);

            return catchment;
        }

        /// <summary>
        /// Calculates the catchment hydrograph and adds it to the hydrograph table.
        /// </summary>
        /// <param name="header">Data header of the catchment.</param>
        /// <param name="catchment">The catchment.</param>
        /// <param name="hData">Calculation data.</param>
        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType hData)  
        {
            // Zeroing these stops values from an earlier catchment carrying over.
            // ComputeRunoffDepth copies Pa, Rap and Rai into the previous-step fields, so the
            // first step starts from zero.
            hData.Pa = 0.0;
            hData.Pa1 = 0.0;
            hData.Pfract = 0.0;
            hData.Rap = 0.0;
            hData.Rai = 0.0;
            hData.Rip = 0.0;
            hData.Rii = 0.0;

            //Put Computational Notes to Output
            this.StoreComputationalNotes(header);

            hData.P = 1.0;

            // GetRainDistrValue later reads this distribution at indices 1 to nRainPts.
            double[] f_rfd = Engine.Current.StormEventBuilder.LoadRainfall(catchment.IsLocalRainfall, catchment.LocalStormEvent, hData);

            double[] Q = CalculateHydrograph(hData, f_rfd, header.HYGnum);

            StoreCatchmentResults(Q, hData);

            //Form output hydrograph
            bool FormOut = (Engine.Current.Network.ComputeNet.FormHYGout != null);
            bool FormEnd = false;
            bool FormMax = false;
            // The output header reuses the owner, ID and labels of the engine's current header.
            hData.FormHYGout = new DataHeader(DataType.CATCHMENT_INFO_1, Engine.Current.CurrentHeader.OwnerID, Engine.Current.CurrentHeader.ID, Engine.Current.CurrentHeader.Label, Engine.Current.CurrentHeader.Sublabel);

            // Example: tHYGstart 0, tHYGstep 300 and nHYGpts 5 give 0 + 4 × 300 = 1200.
            hData.tHYGend = hData.tHYGstart + ((hData.nHYGpts - 1) * hData.tHYGstep);

            // In network mode the pointer is added before the array under the same HYGnum;
            // otherwise the hydrograph is appended to the table in one call.
            if (Engine.Current.ComputeNetwork)
            {
                Engine.Current.HygTableData.AddHYGpointer(header.HYGnum, FormOut, FormEnd, FormMax, hData);
                Engine.Current.HygTableData.AddArraytoTable(header.HYGnum, hData, Q);
            }
            else
            {
                Engine.Current.HygTableData.AddtoHYGtable(FormOut, FormEnd, FormMax, hData, Q);
            }

        }

        /// <summary>
        /// Maps the catchment's enums to numeric flags. Infiltration is 0 for SCS, 1 for
        /// user-defined, 2 for Green-Ampt and 3 for Horton, and each stores the pervious area in
        /// its own field. ContinuousInfiltration, FactorReduction and unknown methods leave
        /// HYGinfiltration as it was.
        /// </summary>
        protected virtual void LoadCatchmentData(IUnitHydrographCatchment catchment, CalcDataType InputData)
        {

            LossMethodTypeEnum infiltrationMethodType = catchment.InfiltrationMethod.LossMethod;

            switch (infiltrationMethodType)
            {

                case LossMethodTypeEnum.ScsCurveNumber:
                    InputData.HYGinfiltration = 0;
                    InputData.CNp = ((IScsCnInfiltrationMethod)catchment.InfiltrationMethod).CNp;
                    InputData.Ap = catchment.PerviousArea;

                    // The as-cast gives null if the current output is not a unit-hydrograph
                    // output, and the call then fails.
                    IUnitHydrographCatchmentOutput unitHydOutputSCS = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;
                    unitHydOutputSCS.StoreScsCnResults(((IScsCnInfiltrationMethod)catchment.InfiltrationMethod).ScsCollection); 
                    break;


                case LossMethodTypeEnum.UserDefined:
                    InputData.HYGinfiltration = 1;
                    InputData.UsrDefApF = catchment.PerviousArea;
                    break;


                case LossMethodTypeEnum.GreenAndAmpt:
                    InputData.HYGinfiltration = 2;
                    InputData.gaArea = catchment.PerviousArea;
                    break;


                case LossMethodTypeEnum.Horton:
                    InputData.HYGinfiltration = 3;
                    InputData.hiArea = catchment.PerviousArea;
                    break;

                case LossMethodTypeEnum.ContinuousInfiltration:
                    break;

                case LossMethodTypeEnum.FactorReduction:
                    break;

                default:
                    break;
            }

            // Tc computation

            TCInputTypeEnum tcInputType = catchment.TcInputType;

            // HYGtc is 0 for Advanced and 1 for UserDefined, and other values leave it unchanged.
            switch (tcInputType)
            {
                case TCInputTypeEnum.Advanced:

                    InputData.HYGtc = 0;
                    break;

                case TCInputTypeEnum.UserDefined:

                    InputData.HYGtc = 1;
                    break;

                default:
                    break;
            }

            UnitHydrographMethodTypeEnum unitHydrographMethodType = catchment.UnitHydrographMethod;

            // The numbering runs against the enum order: Generic is 1 and Scs is 0.
            switch (unitHydrographMethodType)
            {
                case UnitHydrographMethodTypeEnum.Generic:

                    InputData.UHMethodType = 1;
                    break;

                case UnitHydrographMethodTypeEnum.Scs:

                    InputData.UHMethodType = 0;
                    break;

                default:
                    break;
            }

            // For every method except the generic (dimensional) unit hydrograph, the composite Tc
            // is computed here, with the network minimum Tc converted from seconds to hours as the
            // lower bound.
            if (catchment.UnitHydrographMethod !=
                UnitHydrographMethodTypeEnum.Generic)
            {

                // Tc must be computed before UnitHydrograph Method.
                catchment.TimeOfConcentration.Compute(Unit.Hours.ConvertFrom(Engine.Current.Network.ComputeNet.MinimumTc, Unit.Seconds));
                // CompositeTc is valid only after the Compute call above.
                InputData.Tc = catchment.TimeOfConcentration.CompositeTc;
                ICatchmentOutput catchmentOutput = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as ICatchmentOutput;
                catchmentOutput.StoreTcResults(catchment.TimeOfConcentration);

            }

            // tSCSud takes the user's calculation increment whatever the unit-hydrograph method.
            InputData.tSCSud = catchment.AdvancedOptions.CalculationIncrement;

            // If the impervious loss method is neither SCS nor UserDefined, HYGinfiltrationImp and
            // its parameter stay as they were. Depression storage is read only when an impervious
            // area is used.
            if (catchment.AdvancedOptions.ImperviousArea.UseImperviousArea)
            {

                InputData.UseImpervArea = 1;
                InputData.Ai = catchment.AdvancedOptions.ImperviousArea.ImperviousArea;
                if (catchment.AdvancedOptions.ImperviousArea.ImperviousInfiltrationMethod.LossMethod == LossMethodTypeEnum.ScsCurveNumber)
                {
                    InputData.HYGinfiltrationImp = 0;
                    InputData.CNi = ((IScsCnInfiltrationMethod)catchment.AdvancedOptions.ImperviousArea.ImperviousInfiltrationMethod).CNi;
                }
                else if (catchment.AdvancedOptions.ImperviousArea.ImperviousInfiltrationMethod.LossMethod == LossMethodTypeEnum.UserDefined)
                {
                    InputData.HYGinfiltrationImp = 1;
                    InputData.fLossI = ((IfLossInfiltrationMethod)catchment.AdvancedOptions.ImperviousArea.ImperviousInfiltrationMethod).fLoss;
                }
                if (catchment.AdvancedOptions.ImperviousArea.UseDepressionStorage)
                {
                    InputData.UseDepression = 1;
                    InputData.Ds = catchment.AdvancedOptions.ImperviousArea.DepressionStorage;
                }
            }

            // SCS-specific settings: UHflag is 0 for Rulebook, 1 for a shape factor (kept in KsUD)
            // and 2 for a user dimensionless hydrograph (kept in FormDUH).
            if (catchment is IScsUnitHydrographCatchment)
            {
                InputData.FormGUH = ((IScsUnitHydrographCatchment)catchment).GenericUnitHydrograph;
                IScsUnitHydrographCatchmentAdvancedOptions options = catchment.AdvancedOptions as IScsUnitHydrographCatchmentAdvancedOptions;

                switch (options.ScsUnitHydrographMethod)
                {
                    case ScsUnitHydrographMethodTypeEnum.Rulebook:
                        InputData.UHflag = 0;
                        break;

                    case ScsUnitHydrographMethodTypeEnum.ShapeFactor:
                        InputData.UHflag = 1;
                        InputData.KsUD = options.ShapeFactor;
                        break;

                    case ScsUnitHydrographMethodTypeEnum.UserDefined:
                        InputData.UHflag = 2;
                        InputData.FormDUH = options.DimensionlessUnitHydrograph; ;
                        break;

                    default:
                        break;
                }
            }

            // Area and base-flow inputs are copied for every catchment type.
            InputData.At = catchment.TotalArea;
            InputData.ReachBaseFlow = catchment.AdvancedOptions.BaseFlow;
            InputData.BaseflowHydrograph = catchment.AdvancedOptions.BaseflowHydrograph;
        }


        /// <summary>
        /// Applies S = 1000 / CN − 10, so CN 80 gives 12.5 − 10 = 2.5. The Eps guard leaves S
        /// unchanged when CN is zero or tiny, which avoids dividing by it.
        /// </summary>
        protected void ComputeMaxS(CalcDataType h) 
        {

            if (h.CNi > h.Eps) h.Si = 1000.0 / h.CNi - 10;
            if (h.CNp > h.Eps) h.Sp = 1000.0 / h.CNp - 10;
        }

        /// <summary>
        /// GetRainDistrValue
        /// </summary>
        /// <param name="h"></param>
        protected void GetRainDistrValue(double[] f_rfd, CalcDataType h, double Stormt, double tRainStart, double tRainStep) 
        {
            // At or past the last rainfall time, the last distribution value is used. Below that,
            // the scan starts from the cursor h.UHd1, which only moves forward. Stormt must
            // therefore not decrease between calls, and UHd1 must be at least 1.
            if (Stormt >= tRainStart + (h.nRainPts - 1) * tRainStep)
            {
                h.Pfract = f_rfd[h.nRainPts];
                return;
            }

            // Finds the first point whose time is not earlier than Stormt (within Eps). If none is
            // found, Pfract keeps its previous value.
            for (int j = h.UHd1; j <= h.nRainPts; j++)
            {
                double t = tRainStart + (j - 1) * tRainStep;
                h.dtRain = Stormt - t;
                if (h.dtRain <= h.Eps)
                {
                    if (j == 1)
                    {
                        // Before the first point the value is held at f_rfd[1] and the cursor
                        // moves to 2.
                        h.Pfract = f_rfd[1];
                        h.UHd1 = 2;
                    }
                    else
                    {
                        double RainTstart = t - tRainStep;
                        double RainTend = t;
                        double RainValStart = f_rfd[j - 1];
                        double RainValEnd = f_rfd[j];

                        // Linear interpolation between points j−1 and j. Example: start 0, step
                        // 10, f_rfd[2] 0.1, f_rfd[3] 0.3 and Stormt 15. Then j is 3 and t is 20,
                        // and the result is 0.1 + 0.2 × (5/10) = 0.2 with UHd1 set to 3.
                        h.Pfract = RainValStart + (RainValEnd - RainValStart) * ((Stormt - RainTstart) / (RainTend - RainTstart));
                        h.UHd1 = j;
                    }
                    // Pushing j past nRainPts ends the loop once a value is found.
                    j = h.nRainPts + 1;
                }
            }
        }
        /// <summary>
        /// Adds the base flow and the base flow hydrograph to the runoff hydrograph.
        /// </summary>
        /// <param name="ReachBaseFlow"></param>
        protected virtual void AddRunoffBaseFlow(double ReachBaseFlow, IHydrograph baseflowHydrograph, ref int nHYGpts, ref double tStart, ref double Tstep, ref double[] Q, ref double QpH)
        {
            // A constant base flow is added to Q[1..nHYGpts] and to the peak.
            if (ReachBaseFlow > 0)
            {
                for (int i = 1; i <= nHYGpts; i++)
                {
                    Q[i] = Q[i] + ReachBaseFlow;
                }
                QpH = QpH + ReachBaseFlow;
            }
            if (baseflowHydrograph != null)
            {
                double[] timeValues;
                double[] flowValues;

                // The series is copied into arrays shifted by one so that they match the 1-based
                // Q.
                baseflowHydrograph.Series.ToArray(out timeValues, out flowValues);

                // both timeValues and flowValues are 0 based one dimensional array
                // which fits perfectly with the existing 1 based HYG array, but still need to initialize new space for the extra 1 indexed element.
                double[] addHYGtm = new double[timeValues.Length + 1];
                double[] addHYGq = new double[flowValues.Length + 1];
                // now copy from old 0 based arrray
                Array.Copy(timeValues, 0, addHYGtm, 1, timeValues.Length);
                Array.Copy(flowValues, 0, addHYGq, 1, flowValues.Length);

                double addIncrementSec = baseflowHydrograph.Increment;
                double addStartSec = baseflowHydrograph.StartTime;
                int addnPoints = baseflowHydrograph.Series.Count;

                // Zeroed counters passed by reference because the summing call requires them.
                int nPtsY = 0;
                int nPtsX = 0;
                int itd1 = 0;
                int itd2 = 0;

                // The base-flow hydrograph is summed into Q, and the call may change nHYGpts,
                // tStart, Tstep and Q itself.
                HydrographLibrary.SumHYG1intoHYG2(addStartSec, addIncrementSec, addnPoints, 0.0, addHYGq,
                  ref nHYGpts, ref tStart, ref Tstep, ref Q, ref nPtsY, ref itd1, ref nPtsX, ref itd2);

                // Get HYGpeak
                CalcDataType hYGrun = CalcDataType.New();
                // A temporary record describes the merged time axis so that GetHYGvolume can find
                // the new peak.
                hYGrun.tHYGstart = tStart;
                hYGrun.tHYGstep = Tstep;
                hYGrun.tHYGend = tStart + (nHYGpts - 1) * Tstep;
                hYGrun.nHYGpts = nHYGpts;

                HydrographLibrary.GetHYGvolume(Q, hYGrun);
                // QpH is replaced by the merged peak, which already contains any constant base
                // flow added above.
                QpH = hYGrun.HYGpeak;
            }
        }

        /// <summary>
        /// Qi is 1-based and the calculator's arrays are 0-based, hence Qi − 1. The previous-step
        /// values are saved first. If the calculator returns false, the current values stay and
        /// equal the saved ones.
        /// </summary>
        protected void ComputeRunoffDepth(CalcDataType h, int Qi, double tSCS)
        {
            h.Pa1 = h.Pa;
            h.Rap1 = h.Rap;
            h.Rai1 = h.Rai;

            if (RunoffDepthCalculator.ComputeRunoffDepth(this.RunoffDepthOutput, Qi - 1, tSCS, h.Pfract))
            {
                h.Pa = this.RunoffDepthOutput.RainfallDepthAccumulative[Qi - 1];
                h.Pi = this.RunoffDepthOutput.RainfallDepthIncremental[Qi - 1];
                h.Rap = this.RunoffDepthOutput.PerviousAccumulativeRunoffDepth[Qi - 1];
                h.Rip = this.RunoffDepthOutput.PerviousIncrementalRunoffDepth[Qi - 1];
                h.Rai = this.RunoffDepthOutput.ImperviousConnectedAccumulativeRunoffDepth[Qi - 1];
                h.Rii = this.RunoffDepthOutput.ImperviousConnectedIncrementalRunoffDepth[Qi - 1];
            }

        }
        /// <summary>
        /// The weighted depth is stored 1-based in R and also kept in h.Rwt.
        /// </summary>
        protected void ComputeRunoffWtd(CalcDataType h, double[] R, int Qi, double tSCS) 
        {
            R[Qi] = RunoffDepthCalculator.ComputeRunoffWtd(this.RunoffDepthOutput, Qi - 1, h.Rip, h.Rii);
            h.Rwt = R[Qi];
        }

        /// <summary>
        /// StoreCatchmentResults
        /// </summary>
        /// <param name="Q"></param>
        /// <param name="h"></param>
        protected virtual void StoreCatchmentResults(double[] Q, CalcDataType h) 
        {
            double Qrunoff = 0;
            double QplusBase = 0;

            GetQplusBase(h, out Qrunoff, out QplusBase);

            // Each volume is area times depth times the 3630 factor.
            h.Vrp = h.Ap * h.Vp * 3630.0;
            h.Vri = h.Ai * h.Vi * 3630.0;
            IUnitHydrographCatchmentOutput unitHydrographCatchmentOutput = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;
            unitHydrographCatchmentOutput.StoreComputationalHydrographResults(h.tSCS, h.TP, h.Qp, QplusBase, h.Vp, h.Vri, h.Vrp, h.Vi);
            IScsUnitHydrographCatchmentOutput scsUnitHydrographCatchmentOutput = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IScsUnitHydrographCatchmentOutput;
            // The second value is Kp/2 as a percentage, so Kp 0.5 gives 25. A null result from the
            // as-cast makes this call fail.
            scsUnitHydrographCatchmentOutput.StoreSCSUnitHydrographParameters(h.Ks, ((h.Kp / 2.0) * 100), h.Kp, h.TrRatio, h.QpUH, h.TpUH, h.TrUH, h.TbUH);
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Assigned only in PrepForCalcHYG and used by ComputeRunoffDepth and ComputeRunoffWtd.
        /// </summary>
        protected IRunoffDepthCalculator RunoffDepthCalculator { get; private set; }

        /// <summary>
        /// Read by ComputeRunoffDepth and ComputeRunoffWtd but never assigned here, so a derived
        /// class must set it before those run.
        /// </summary>
        protected IRunoffDepthOutput RunoffDepthOutput { get; set; }
        #endregion
    }
}
