/*
 * Holds pond storage estimate results for worksheet output: graphs built from sampled hydrograph
 * flows, cloned pond estimate rows, a stretch factor and one set of pond dimensions. Two concrete
 * worksheets reuse it and differ only in DataType and WorksheetType; the overlay variant also
 * carries inflow and outflow hydrograph IDs. Dimension values start as NaN and stay that way until
 * the dimension StoreResults overload is called. The two StoreResults overloads and the two
 * AddHydrograph overloads are independent of one another.
 */
namespace Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage
{
    using System.Collections.Generic;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Hydrology;
    using Syrofen.Calculations.HHSolver.Domain.Support;
    using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
    using Syrofen.Calculations.HHSolver.Support;
    using Syrofen.Domain;
    using Syrofen.Support.Support;

    public abstract class EstimatedStorageOutputBase : WorksheetOutputBase
    {
        public EstimatedStorageOutputBase(
            DataType dataType,
            object uid,
            int id,
            SupportElementType elementType)
            : base(dataType, uid, 4, (int)elementType, id)
        {
            // NaN marks dimensions that have not been computed, so output read before the
            // dimension StoreResults call sees NaN rather than zero.
            Graphs = new List<PeakFlowEstimatedStorageGraph>();
            PondEstimates = new List<PondEstimate>();
            MaximumComputedStorage = double.NaN;
            EstimatedLength = double.NaN;
            EstimatedDiameter = double.NaN;
            VolumeBelowFreeboard = double.NaN;
            VolumeAboveFreeboard = double.NaN;
            TotalPondVolume = double.NaN;
            PondDepth = double.NaN;
            TotalPondDepth = double.NaN;
            TopPondElevation = double.NaN;
            FreeboardElevation = double.NaN;
            BottomElevation = double.NaN;
            TopSurfaceArea = double.NaN;
            FreeboardSurfaceArea = double.NaN;
            BottomSurfaceArea = double.NaN;
        }

        /// <summary>
        /// Turns a 1-based flow array into a time series: q[0] is skipped, and q must hold at least
        /// nHYGpts + 1 items. With tHYGstart 0, tHYGstep 0.5 and nHYGpts 3, the points are (0,
        /// q[1]), (0.5, q[2]) and (1.0, q[3]). The same id is passed as both of the first two
        /// Hydrograph arguments.
        /// </summary>
        public void AddHydrograph(int identifier, int[] ids, string label, string tag, PeakEstimateType peakEstType, CalcDataType HYGdata, int id, double[] q)
        {
            IHydrograph hydrograph = new Hydrograph(id, id, HYGdata.tHYGstart, HYGdata.tHYGstep, HYGdata.tHYGend, tag);
            hydrograph.Label = label;
            double tm = HYGdata.tHYGstart;
            for (int i = 1; i <= HYGdata.nHYGpts; ++i)
            {
                hydrograph.Series.Add(tm, q[i]);
                tm += HYGdata.tHYGstep;
            }
            PeakFlowEstimatedStorageGraph graph = new PeakFlowEstimatedStorageGraph(identifier, label, tag, peakEstType)
                {
                    Hydrograph = hydrograph,
                    IDs = ids
                };
            Graphs.Add(graph);
        }

        /// <summary>
        /// Works the same as the overload above, except that the graph's IDs property is left
        /// unset.
        /// </summary>
        public void AddHydrograph(int identifier, string label, string tag, PeakEstimateType peakEstType, CalcDataType HYGdata, int id, double[] q)
        {
            IHydrograph hydrograph = new Hydrograph(id, id, HYGdata.tHYGstart, HYGdata.tHYGstep, HYGdata.tHYGend, tag);
            hydrograph.Label = label;
            double tm = HYGdata.tHYGstart;
            for (int i = 1; i <= HYGdata.nHYGpts; ++i)
            {
                hydrograph.Series.Add(tm, q[i]);
                tm += HYGdata.tHYGstep;
            }
            PeakFlowEstimatedStorageGraph graph = new PeakFlowEstimatedStorageGraph(identifier, label, tag, peakEstType)
                {
                    Hydrograph = hydrograph
                };
            Graphs.Add(graph);
        }

        public void StoreResults(int nEstTypes, IList<PondEstimate> pondEstimateResults, double stretchFactor, int nPondEst)
        {
            // pondEstimateResults is read as 1-based up to nPondEst, so it needs at least nPondEst
            // + 1 items. Null entries are skipped, so PondEstimates can end up with fewer than
            // nPondEst rows.
            for (int i = 1; i <= nPondEst; i++)
            {
                if (pondEstimateResults[i] != null)
                {
                    PondEstimates.Add(pondEstimateResults[i].Clone());
                    // Drops the first PondEst entry of the clone that was just appended.
                    PondEstimates[PondEstimates.Count - 1].PondEst.RemoveAt(0);
                }
            }

            // StretchFactor is set even when no estimates were added.
            StretchFactor = stretchFactor;
        }

        public void StoreResults(int pondDimensionType, double maximumComputedStorage, double estimatedLength, double estimatedDiameter, double volumeBelowFreeboard,
            double volumeAboveFreeboard, double totalPondVolume, double pondDepth, double totalPondDepth, double topPondElevation, double freeboardElevation,
            double bottomElevation, double topSurfaceArea, double freeboardSurfaceArea, double bottomSurfaceArea)
        {
            // Overwrites every dimension value at once; a later call replaces them all, including
            // the NaN defaults.
            PondDimensionType = pondDimensionType;
            MaximumComputedStorage = maximumComputedStorage;
            EstimatedLength = estimatedLength;
            EstimatedDiameter = estimatedDiameter;
            VolumeBelowFreeboard = volumeBelowFreeboard;
            VolumeAboveFreeboard = volumeAboveFreeboard;
            TotalPondVolume = totalPondVolume;
            PondDepth = pondDepth;
            TotalPondDepth = totalPondDepth;
            TopPondElevation = topPondElevation;
            FreeboardElevation = freeboardElevation;
            BottomElevation = bottomElevation;
            TopSurfaceArea = topSurfaceArea;
            FreeboardSurfaceArea = freeboardSurfaceArea;
            BottomSurfaceArea = bottomSurfaceArea;
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Worksheets; }
        }

        public IList<PeakFlowEstimatedStorageGraph> Graphs { get; private set; }

        public IList<PondEstimate> PondEstimates { get; private set; }

        public double StretchFactor { get; private set; }

        public int PondDimensionType { get; private set; }

        public double MaximumComputedStorage { get; private set; }

        public double EstimatedLength { get; private set; }

        public double EstimatedDiameter { get; private set; }

        public double VolumeBelowFreeboard { get; private set; }

        public double VolumeAboveFreeboard { get; private set; }

        public double TotalPondVolume { get; private set; }

        public double PondDepth { get; private set; }

        public double TotalPondDepth { get; private set; }

        public double TopPondElevation { get; private set; }

        public double FreeboardElevation { get; private set; }

        public double BottomElevation { get; private set; }

        public double TopSurfaceArea { get; private set; }

        public double FreeboardSurfaceArea { get; private set; }

        public double BottomSurfaceArea { get; private set; }
    }

    /// <summary>
    /// Uses the same SupportElementType as the peak flow worksheet and differs by DataType and
    /// WorksheetType. InflowHydrographID and OutflowHydrographID have public setters and default to
    /// 0.
    /// </summary>
    public class OverlayHydrographStorageEstimateOutput : EstimatedStorageOutputBase
    {
        public OverlayHydrographStorageEstimateOutput(object uid, int id)
            : base(DataType.OverlayHydrographStorageEstimate, uid, id, SupportElementType.PeakFlowEstimatedStorage)
        {
        }

        public int InflowHydrographID { get; set; }

        public int OutflowHydrographID { get; set; }

        public override WorksheetType WorksheetType
        {
            get { return WorksheetType.OverlayHydrographs; }
        }
    }

    /// <summary>
    /// Peak flow variant that adds no state beyond the base class.
    /// </summary>
    public class PeakFlowEstimatedStorageOutput : EstimatedStorageOutputBase
    {
        public PeakFlowEstimatedStorageOutput(object uid, int id)
            : base(DataType.PeakFlowEstimatedStorage, uid, id, SupportElementType.PeakFlowEstimatedStorage)
        {
        }

        public override WorksheetType WorksheetType
        {
            get { return WorksheetType.PondEstimatedStorage; }
        }
    }
}
