/*
 * Supplies the overlay-hydrograph variant of the estimated-storage calculation through the
 * EstimatedStorageCalculatorBase overrides. The worksheet's inflow and outflow hydrographs are set
 * on both calculation data sets. The outflow table is then read into time and flow arrays, and its
 * volume is computed. It sets up one labelled pond estimate and copies both hydrograph IDs into
 * the output.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets.EstimatedStorage
{
    public class OverlayHydrographCalculator : EstimatedStorageCalculatorBase
    {
        public OverlayHydrographCalculator()
        {
        }

        protected override bool LoadSettings(IHHElement element, IDataHeader dataHeader, CalcDataType oData, ref double[,,] Txy, ref ReadOnlyType ReadData, IPeakEstimatedStorage estimatedStorage, ref double[] h2time, ref double[] h2q, CalcDataType o2Data)
        {
            // The table read takes ReadData by ref, so a clone is taken first and restored at the
            // end. This leaves the caller's read state unchanged.
            ReadOnlyType Read2 = ReadData.Clone();
            IOverlayHydrographWorksheet worksheet = element as IOverlayHydrographWorksheet;

            oData.FormHYG = worksheet.InflowHydrograph;
            oData.FormHYGoverlay = worksheet.OutflowHydrograph;

            o2Data.FormHYG = worksheet.InflowHydrograph;
            o2Data.FormHYGoverlay = worksheet.OutflowHydrograph;

            TableLibrary.ReadFormXyTable(1, ref Txy, dataHeader, ref ReadData, o2Data);

            // Both arrays get nHYGpts + 2 entries, so 10 points give length 12. SetHygTIMEandQ
            // fills them from Txy, and GetHYGvolume then works on the flows with o2Data.
            h2time = new double[o2Data.nHYGpts + 1 + 1];
            h2q = new double[o2Data.nHYGpts + 1 + 1];
            HydrographLibrary.SetHygTIMEandQ(h2time, h2q, o2Data, Txy);
            HydrographLibrary.GetHYGvolume(h2q, o2Data);

            // Only o2Data went through the table read, so its overlay hydrograph is copied back to
            // keep oData in step.
            oData.FormHYGoverlay = o2Data.FormHYGoverlay;

            ReadData = Read2;

            // Always reports success; there is no validation step here.
            return true;
        }

        protected override void LoadPondEst(IList<PondStorageType> PondEst, IPeakFlowEstimatedStorageWorksheet worksheet)
        {
            // do nothing
        }

        protected override IList<PondStorageType> InitializePondEst()
        {
            IList<PondStorageType> pondEst = new List<PondStorageType>();

            // Entry 0 is left at its defaults. Only entry 1 gets the overlay label and is made
            // active.
            pondEst.Add(new PondStorageType());
            pondEst.Add(new PondStorageType());
            pondEst[1].Label = Engine.Current.FastGetResourceStringForKey("PondEst_OverlayHYG");
            pondEst[1].Active = 1;

            return pondEst;
        }

        protected override IList<PondEstimate> InitializePondEstimates()
        {
            // Capacity is 2, but only one estimate is added.
            IList<PondEstimate> pondEstimates = new List<PondEstimate>(2);

            pondEstimates.Add(new PondEstimate());

            return pondEstimates;
        }

        protected override EstimatedStorageOutputBase NewEstimatedStorageOutput(object uid, int id)
        {
            return new OverlayHydrographStorageEstimateOutput(uid, id);
        }

        protected override void FinalizeOutput(IHHElement element, EstimatedStorageOutputBase output)
        {
            IOverlayHydrographWorksheet worksheet = element as IOverlayHydrographWorksheet;
            OverlayHydrographStorageEstimateOutput overlayOutput = output as OverlayHydrographStorageEstimateOutput;

            overlayOutput.InflowHydrographID = worksheet.InflowHydrograph.ID;
            overlayOutput.OutflowHydrographID = worksheet.OutflowHydrograph.ID;
        }

        protected override int EstimateType
        {
            get
            {
                return (int)EstimateTypes.OverlayHydrograph;
            }
        }
    }
}
