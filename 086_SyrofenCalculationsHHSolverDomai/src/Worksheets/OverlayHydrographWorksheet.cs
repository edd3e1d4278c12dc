/*
 * Holds the inflow and outflow hydrograph headers of an overlay hydrograph worksheet, plus a peak
 * estimated storage collection and pond dimensions, both created at construction.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;

namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public class OverlayHydrographWorksheet : WorksheetHHElementBase, IOverlayHydrographWorksheet
    {
        public OverlayHydrographWorksheet(int id) : base(DataType.FRMVOLEST2, WorksheetType.OverlayHydrographs, id)
        {
            PeakEstimatedStorageCollection = new PeakEstimatedStorageCollection();
            PondDimensions = new PondDimensions();
        }

        public IDataHeader InflowHydrograph { get; set; }

        public IDataHeader OutflowHydrograph { get; set; }

        public IPeakEstimatedStorageCollection PeakEstimatedStorageCollection { get; private set; }

        /// <summary>
        /// The boundary, outflow-estimate and total-volume options are fixed to false and the
        /// curvilinear stretch is NaN. So this worksheet never turns those estimate methods on, and
        /// the stretch is not a usable number.
        /// </summary>
        public bool UseLowerBoundary { get { return false; } }

        public bool UseLinearOutflow { get { return false; } }

        public bool UseCurvilinearOutflowEstimate { get { return false; } }

        public bool UseUpperBoundary { get { return false; } }

        public bool UseTotalInflowVolume { get { return false; } }

        public double CurvilinearStretch { get { return double.NaN; } }

        public IPondDimensions PondDimensions { get; private set; }
    }
}
