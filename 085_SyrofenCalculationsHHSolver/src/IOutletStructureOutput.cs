/*
 * Extends structure output with the summary of one outlet structure: its ID, data type, maximum
 * capacity and the IDs on each side. StoreSingleStructureSummary supplies every value that the
 * read-only properties return.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Specialized;
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface IOutletStructureOutput : IStructureOutput
    {
        /// <summary>
        /// Upstream and downstream IDs arrive as collections, but each side has only one type
        /// string, so every ID on a side shares a single type label.
        /// </summary>
        void StoreSingleStructureSummary(string structureID,
                                         DataType structureType,
                                         double manningsMaximumCapacity,
                                         StringCollection upstreamIDs,
                                         string upstreamIDType,
                                         StringCollection downstreamIDs,
                                         string downstreamIDType);


        string StructureID { get; }

        DataType StructureType { get; }

        double MaximumCapacity { get; }

        StringCollection UpstreamIDs { get; }

        StringCollection DownstreamIDs { get; }

        string UpstreamStructureType { get; }

        string DownstreamStructureType { get; }
    }
}
