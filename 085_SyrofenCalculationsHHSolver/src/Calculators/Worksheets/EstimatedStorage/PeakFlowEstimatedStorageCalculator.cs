/*
 * Supplies the peak-flow variant of the estimated-storage calculation to
 * EstimatedStorageCalculatorBase. The worksheet target becomes the maximum outflow and the second
 * data set's peak. A target above the inflow peak stops the run with a fatal error. Five
 * pond-estimate methods are switched on from worksheet flags, with the curvilinear one as the
 * default when none is chosen, and the output needs no finishing step.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets.EstimatedStorage
{
    public class PeakFlowEstimatedStorageCalculator : EstimatedStorageCalculatorBase
    {
        public PeakFlowEstimatedStorageCalculator()
        {
        }

        protected override bool LoadSettings(IHHElement element, IDataHeader dataHeader, CalcDataType oData, ref double[,,] Txy, ref ReadOnlyType ReadData, IPeakEstimatedStorage estimatedStorage, ref double[] h2time, ref double[] h2q, CalcDataType o2Data)
        {
            oData.HYGmaxOutflow = estimatedStorage.Target;
            o2Data.HYGpeak = oData.HYGmaxOutflow;

            // Equal peaks pass. A target of 12 against an inflow peak of 10 marks the engine's
            // data as failed, sets the fatal flag, records PeakEstimateTooBig with both peaks and
            // returns false.
            if (o2Data.HYGpeak > oData.HYGpeak)
            {
                Engine.Current.DataOK = -1;
                Engine.Current.IsDataOK = false;
                Engine.Current.ppk.FatalError = -1;
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.PeakEstimateTooBig, Engine.Current.CurrentHeader.Clone(), o2Data.HYGpeak, oData.HYGpeak);
                return false;
            }

            return true;
        }

        protected override void LoadPondEst(IList<PondStorageType> PondEst, IPeakFlowEstimatedStorageWorksheet worksheet)
        {
            // Indexes 1 to 5 match the labels set in InitializePondEst; entry 0 is not touched.
            PondEst[1].Active = worksheet.UseLowerBoundary ? 1 : 0;
            PondEst[2].Active = worksheet.UseLinearOutflow ? 1 : 0;
            PondEst[3].Active = worksheet.UseCurvilinearOutflowEstimate ? 1 : 0;
            PondEst[4].Active = worksheet.UseUpperBoundary ? 1 : 0;
            PondEst[5].Active = worksheet.UseTotalInflowVolume ? 1 : 0;

            // When all five flags are off, the curvilinear estimate at index 3 is switched on, so
            // at least one method is active.
            if (!worksheet.UseLowerBoundary && !worksheet.UseLinearOutflow && !worksheet.UseCurvilinearOutflowEstimate && !worksheet.UseUpperBoundary && !worksheet.UseTotalInflowVolume)
            {
                PondEst[3].Active = 1;  // default
            }
        }

        protected override IList<PondStorageType> InitializePondEst()
        {
            IList<PondStorageType> pondEst = new List<PondStorageType>();

            // Six entries are created so that indexes 1 to 5 can be used directly; entry 0 stays
            // unlabelled.
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());

            pondEst[1].Label = Engine.Current.FastGetResourceStringForKey("PondEst_LowerBoundary");
            pondEst[2].Label = Engine.Current.FastGetResourceStringForKey("PondEst_Linear");
            pondEst[3].Label = Engine.Current.FastGetResourceStringForKey("PondEst_Curvilinear");
            pondEst[4].Label = Engine.Current.FastGetResourceStringForKey("PondEst_UpperBoundary");
            pondEst[5].Label = Engine.Current.FastGetResourceStringForKey("PondEst_TotalInflow");

            return pondEst;
        }

        protected override IList<PondEstimate> InitializePondEstimates()
        {
            // Capacity is 6, but only one estimate is added.
            IList<PondEstimate> pondEstimates = new List<PondEstimate>(6);

            pondEstimates.Add(new PondEstimate());

            return pondEstimates;
        }

        protected override EstimatedStorageOutputBase NewEstimatedStorageOutput(object uid, int id)
        {
            return new PeakFlowEstimatedStorageOutput(uid, id);
        }

        protected override void FinalizeOutput(IHHElement element, EstimatedStorageOutputBase output)
        {
            // no action
        }

        protected override int EstimateType
        {
            get
            {
                return (int)EstimateTypes.PeakFlow;
            }
        }
    }
}
