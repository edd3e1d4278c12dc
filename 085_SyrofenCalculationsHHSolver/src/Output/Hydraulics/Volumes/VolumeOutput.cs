using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Output.Hydraulics.Volumes
{
    /// <summary>
    /// Results of one pond volume: its elevation-volume table (rows 1..nElevTable), the volumes
    /// before pond voids were applied, and the pipe rows of a pipe volume. The tables are kept by
    /// reference, so a change the calculator makes to a row after storing it shows here.
    /// </summary>
    public class VolumeOutput : HHOutputElementBase
    {
        public VolumeOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, (int)Syrofen.Domain.ModelingElementType.SupportElement, 0, ownerId, id)
        {
            ElevTable = new PondVolumeType[0];
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Volumes; }
        }

        public void SetVolumeTable(int nElevTable, PondVolumeType[] elevTable)
        {
            this.nElevTable = nElevTable;
            ElevTable = elevTable;
        }

        public void SetOriginalVolume(double[] volumes)
        {
            Volumes = volumes;
        }

        public void SetPipeVolumeTable(PipeVolumeType[] elevPipe)
        {
            ElevPipe = elevPipe;
        }

        public int nElevTable { get; private set; }
        public PondVolumeType[] ElevTable { get; private set; }
        public double[] Volumes { get; private set; }
        public PipeVolumeType[] ElevPipe { get; private set; }
    }
}
