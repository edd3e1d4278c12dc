/*
 * Gathers a composite outlet's results. AddStructure creates and registers one child output per
 * structure, and the Store*Input methods append each structure's input record taken from the array
 * at the given index. AddConnectivity records the links between structures, and
 * StoreCompositeOutflowSummary keeps the convergence figures. FinalizeInput only raises a flag
 * once the inputs are in.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Output.Hydraulics.OutletStructures
{
    /// <summary>
    /// Results of a composite outlet structure: its own rating tables (flow of all structures
    /// against pond elevation, one table per tailwater), one output per structure in the order
    /// they were added, the connectivity between them, the structures' input records and the
    /// convergence summary.
    /// </summary>
    public class CompositeOutletStructureOutput : StructureOutputBase, ICompositeOutletStructureOutput
    {
        public CompositeOutletStructureOutput(DataType fType, object uid, int ownerId, int id)
            : base(fType, uid, ownerId, id)
        {
            // All four collections start empty; the summary values stay zero and FlowPath stays
            // empty until StoreCompositeOutflowSummary runs.
            OutletStructures = new List<IOutletStructureOutput>();
            OutletStructureIDs = new Dictionary<int, int>();
            OutletConnectivity = new List<IOutletStructureConnectivity>();
            StructureInputs = new List<CalcOutletType>();
        }

        public IOutletStructureOutput AddStructure(CalcOutletType structure, OutletOutputType outletOutputType)
        {
            // The child takes the structure's own fType and ID but this composite's OwnerID and
            // ID, so its owner and id fields match the composite's.
            IOutletStructureOutput output = new OutletStructureOutput(structure.fType, structure.ID, OwnerID, ID);
            // Key and value are both the position the new output takes in OutletStructures, read
            // before the Add; for the third structure added, both are 2.
            OutletStructureIDs.Add(OutletStructures.Count, OutletStructures.Count);
            OutletStructures.Add(output);
            return output;
        }

        public void AddConnectivity(DataType structureType, string outletID, int landaVioion, string downstreamOutletID, double E1, double E2)
        {
            OutletConnectivity.Add(new OutletStructureConnectivity(structureType, outletID, landaVioion, downstreamOutletID, E1, E2));
        }

        public void StoreCulvertInput(int S, CalcOutletType[] OutletX)
        {
            // Each store appends what OutletX[S].Clone() returns, so StructureInputs follows call
            // order, not S; an S outside the array throws IndexOutOfRangeException.
            StructureInputs.Add(OutletX[S].Clone());
        }

        public void StoreOrificeInput(int S, CalcOutletType[] OutletX)
        {
            StructureInputs.Add(OutletX[S].Clone());
        }

        public void StoreRiserInput(int S, CalcOutletType[] OutletX)
        {
            StructureInputs.Add(OutletX[S].Clone());
        }

        public void StoreUserDefinedTableInput(int S, CalcOutletType[] OutletX, double[,,] Txy, int[] TblNumber)
        {
            StructureInputs.Add(OutletX[S].Clone());
        }

        public void StoreWeirInput(int S, CalcOutletType[] OutletX, double[,,] Txy, int[] TblNumber)
        {
            StructureInputs.Add(OutletX[S].Clone());
        }

        /// <summary>
        /// Marks the end of the structures' input; the input records are complete from here on.
        /// </summary>
        public void FinalizeInput()
        {
            // Only sets IsInputFinal; the other methods of this class neither read it nor depend
            // on it.
            IsInputFinal = true;
        }

        public void StoreCompositeOutflowSummary(double rendatiaConvergence, double flowPathElevation, string branch)
        {
            RENDATIAConvergenceError = rendatiaConvergence;
            FlowPathElevation = flowPathElevation;
            // A null branch is stored as an empty string, so FlowPath is never null, matching its
            // initializer.
            FlowPath = branch ?? string.Empty;
        }

        public IList<IOutletStructureOutput> OutletStructures { get; private set; }
        public IDictionary<int, int> OutletStructureIDs { get; private set; }
        public IList<IOutletStructureConnectivity> OutletConnectivity { get; private set; }
        public IList<CalcOutletType> StructureInputs { get; private set; }
        public bool IsInputFinal { get; private set; }
        public double RENDATIAConvergenceError { get; private set; }
        public double FlowPathElevation { get; private set; }
        public string FlowPath { get; private set; } = string.Empty;
    }
}
