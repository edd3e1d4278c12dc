using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// One overlay hydrograph storage estimate, always the same size: version, the estimated
    /// storage, the times (seconds) between which the two hydrographs were overlaid, and the
    /// inflow and outflow hydrographs' ids (zeros with no worksheet).
    /// </summary>
    public class OverlayHydrographFileSectionWriter : FileSectionWriterBase
    {
        public OverlayHydrographFileSectionWriter()
            : base(OutputSectionType.Worksheets)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Version);
            OverlayHydrographStorageEstimateOutput output = Output.Count > 0 ? Output[0] as OverlayHydrographStorageEstimateOutput : null;
            PondStorageType estimate = null;
            if (output != null && output.PondEstimates != null && output.PondEstimates.Count > 0 && output.PondEstimates[0].PondEst.Count > 1)
                estimate = output.PondEstimates[0].PondEst[1];
            writer.Write(estimate == null ? 0.0 : estimate.VolEst);
            writer.Write(estimate == null ? 0.0 : estimate.TimeFrom);
            writer.Write(estimate == null ? 0.0 : estimate.TimeTo);
            writer.Write(output == null ? 0 : output.InflowHydrographID);
            writer.Write(output == null ? 0 : output.OutflowHydrographID);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
