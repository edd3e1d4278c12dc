/*
 * Holds one structure's summary within a composite outlet, while the base class supplies its
 * rating tables. StoreSingleStructureSummary sets every summary value at once, replacing any
 * earlier set.
 */
using System.Collections.Specialized;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures
{
    /// <summary>
    /// One structure of a composite outlet: its rating tables and its summary (capacity and the
    /// structures upstream and downstream of it).
    /// </summary>
    public class OutletStructureOutput : StructureOutputBase, IOutletStructureOutput
    {
        public OutletStructureOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, ownerId, id)
        {
            // These stay empty until the summary is stored, so readers see no neighbors rather
            // than null.
            UpstreamIDs = new StringCollection();
            DownstreamIDs = new StringCollection();
        }

        public void StoreSingleStructureSummary(string structureID, DataType structureType, double manningsMaximumCapacity,
            StringCollection upstreamIDs, string upstreamIDType, StringCollection downstreamIDs, string downstreamIDType)
        {
            StructureID = structureID;
            StructureType = structureType;
            MaximumCapacity = manningsMaximumCapacity;
            // The caller's collections are kept as passed, replacing the empty ones from the
            // constructor; the capacity argument named manningsMaximumCapacity lands in
            // MaximumCapacity.
            UpstreamIDs = upstreamIDs;
            UpstreamStructureType = upstreamIDType;
            DownstreamIDs = downstreamIDs;
            DownstreamStructureType = downstreamIDType;
        }

        public string StructureID { get; private set; }
        public DataType StructureType { get; private set; }
        public double MaximumCapacity { get; private set; }
        public StringCollection UpstreamIDs { get; private set; }
        public StringCollection DownstreamIDs { get; private set; }
        public string UpstreamStructureType { get; private set; }
        public string DownstreamStructureType { get; private set; }
    }
}
