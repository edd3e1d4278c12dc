/*
 * Names the EPS hydrologic result fields for each element kind: conduit, boundary node, gravity
 * node and diversion link.
 */
namespace Syrofen.Calculations.GVFSolver.OutputReader
{
	public enum ConduitResultFields_EPS_Hydrologic {
		ExitFlowVolume,
		TotalFlow,
        EPSFixedFlow,
        EPSFlowUp,
        EPSFlowDown
    }

    public enum BoundaryNodeResultFields_EPS_Hydrologic {
        TotalHydrographVolume,
        TotalFlow,
        LocalInflows,
        EPSRendatia
    }

    public enum GravityNodeResultFields_EPS_Hydrologic {
        EPSDivOutFlow,
        EPSSystemFlow,
        EPSFixedFlow,
        EPSInflow,
        /// <summary>
        /// TotalFlow is 4 here but 1 or 0 in the other enums, so its value means something only
        /// with its own enum.
        /// </summary>
        TotalFlow,
        TotalFlowIn
	}

    public enum DiversionLinkResultFields_EPS_Hydrologic {
        TotalFlow
    }

    public enum HydrographElementResultType {
        GravityNode, Conduit, Boundary, DiversionLink
    }
}
