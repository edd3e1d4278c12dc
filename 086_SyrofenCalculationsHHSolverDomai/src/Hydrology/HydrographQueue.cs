namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    /// <summary>
    /// A catchment's queued hydrograph: the header of the hydrograph to take.
    /// </summary>
    public class HydrographQueue : HHElementBase, IHydrographQueue
    {
        public HydrographQueue(int id, string label)
            : base(DataType.FRMHYDQUE, id, id)
        {
            Label = label;
        }

        public IDataHeader Hydrograph { get; set; }
    }
}
