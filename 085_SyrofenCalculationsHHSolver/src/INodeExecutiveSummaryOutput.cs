/*
 * Collects one executive summary row per node from AddNode: node ID, direction, node type, return
 * event, hydrograph volume, truncation type, peak time and flow, maximum elevation and maximum
 * pond storage, exposed through NodeExecutiveSummary.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface INodeExecutiveSummaryOutput : IHHOutputElement
    {
        void AddNode(int nodeID,
                    NodeDirection direction,
                    NodeType nodeType,
                    double returnEvent,
                    double hydrographVolume,
                    TruncationType truncationType,
                    double peakTime,
                    double peakFlow,
                    double maximumMSElevation,
                    double maximumPondStorage);

        IList<INodeExecutiveSummary> NodeExecutiveSummary { get; }

    }
}
