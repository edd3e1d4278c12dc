/*
 * Holds settings for a pond estimated-storage worksheet: a peak storage collection and pond
 * dimensions created at construction. It also has caller-set switches that choose which estimate
 * methods apply, plus a curvilinear stretch value.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;

namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public class PeakFlowEstimatedStorageWorksheet : WorksheetHHElementBase, IPeakFlowEstimatedStorageWorksheet
    {
        public PeakFlowEstimatedStorageWorksheet(int id) : base(DataType.FRMESTPNDSTOR, WorksheetType.PondEstimatedStorage, id)
        {
            PeakEstimatedStorageCollection = new PeakEstimatedStorageCollection();
            PondDimensions = new PondDimensions();
        }

        public IPeakEstimatedStorageCollection PeakEstimatedStorageCollection { get; private set; }

        public bool UseLowerBoundary { get; set; }

        public bool UseLinearOutflow { get; set; }

        public bool UseCurvilinearOutflowEstimate { get; set; }

        public bool UseUpperBoundary { get; set; }

        public bool UseTotalInflowVolume { get; set; }

        /// <summary>
        /// Starts at 0 until set, unlike the overlay worksheet, which always reports NaN.
        /// </summary>
        public double CurvilinearStretch { get; set; }

        public IPondDimensions PondDimensions { get; private set; }
    }
}
