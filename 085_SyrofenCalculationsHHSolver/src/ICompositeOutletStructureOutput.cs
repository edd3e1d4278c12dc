using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Interface for Composite Outlet Structure output.
    /// </summary>
    public interface ICompositeOutletStructureOutput : IStructureOutput
    {
        /// <summary>
        /// Adds a new derived structure to the composite structure.
        /// </summary>
        /// <param name="structure">Enum of the desired structure.</param>
        /// <param name="outletOutputType">The type of outlet (Used, Not Used, Not Checked).</param>
        /// <returns>A new IOutletStructureOutput structure.</returns>
        IOutletStructureOutput AddStructure(CalcOutletType structure, OutletOutputType outletOutputType);

        /// <summary>
        /// Records one link between outlets. E1 and E2 are stored as given, and landaVioion is an
        /// integer code.
        /// </summary>
        void AddConnectivity(DataType structureType, string outletID, int landaVioion, string downstreamOutletID, double E1, double E2);

        /// <summary>
        /// The Store*Input methods take S with the outlet array. FinalizeInput follows once all
        /// inputs are stored.
        /// </summary>
        void StoreCulvertInput(int S, CalcOutletType[] OutletX);
        void StoreOrificeInput(int S, CalcOutletType[] OutletX);
        void StoreRiserInput(int S, CalcOutletType[] OutletX);
        /// <summary>
        /// Txy is a three-dimensional table array. TblNumber selects tables per outlet.
        /// </summary>
        void StoreUserDefinedTableInput(int S, CalcOutletType[] OutletX, double[,,] Txy, Int32[] TblNumber);
        void StoreWeirInput(int S, CalcOutletType[] OutletX, double[,,] Txy, Int32[] TblNumber);
        /// <summary>
        /// Call after all Store*Input calls, before results are read.
        /// </summary>
        void FinalizeInput();
        /// <summary>
        /// Supplies the values later read from RENDATIAConvergenceError, FlowPathElevation and FlowPath.
        /// </summary>
        void StoreCompositeOutflowSummary(double rendatiaConvergence, double flowPathElevation, string branch);

        IList<IOutletStructureOutput> OutletStructures { get; }
        /// <summary>
        /// Maps integer structure IDs to integer values.
        /// </summary>
        IDictionary<int, int> OutletStructureIDs { get; }
        IList<IOutletStructureConnectivity> OutletConnectivity { get; }
        double RENDATIAConvergenceError { get; }
        double FlowPathElevation { get; }
        string FlowPath { get; }
    }
}
