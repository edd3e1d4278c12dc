using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain.Network
{
    /// <summary>
    ///    implemets for FRMCOMPUTE
    /// </summary>
    public class HHNetworkConfiguration : HHElementBase, INetwork
    {
        #region Constructors

        /// <summary>
        /// The id is used as both owner id and id. Hydrograph output is set up with fixed type
        /// parameters 4 and 113.
        /// </summary>
        public HHNetworkConfiguration(int id)
            : base(DataType.FRMCOMPUTE, id, id)
        {
            Links = new List<INetworkLink>();
            Nodes = new List<INetworkNode>();

            StoreNetworkSummary = true;
            FormHYGout = new DataHeader(DataType.FRMHYDTBL, 4, 113, OwnerID, ID);
        }

        #endregion //Constructors

        #region INetwork Members

        /// <summary>
        /// Returns null when no node matches both id and type.
        /// </summary>
        public INetworkNode Node(int id, NodeType nodeType)
        {
            // The cast requires Nodes to remain a List.
            return ((List<INetworkNode>)Nodes).Find(n => (n.ID == id) && (n.NodeType == nodeType));
        }

        /// <summary>
        /// A link is keyed by its owner id as the upstream node and its id as the downstream node.
        /// </summary>
        public INetworkLink Link(int upstreamNodeID, int downstreamNodeID, LinkType linkType)
        {
            // The cast requires Links to remain a List. Returns null when there is no match.
            return ((List<INetworkLink>)Links).Find(l => (l.OwnerID == upstreamNodeID) && (l.ID == downstreamNodeID) && (l.LinkType == linkType));
        }

        #endregion //INetwork Members

        #region Properties

        public IList<INetworkLink> Links { get; private set; }

        public IList<INetworkNode> Nodes { get; private set; }

        public double tHYGstep { get; set; }

        /// <summary>
        /// Flag indicating whether hydrographs should be stored.
        /// </summary>
        public bool StoreHydrographs { get; set; }

        /// <summary>
        /// Beginning of time series for ICPR data
        /// </summary>
        public double ICPRtimeStart { get; set; }

        /// <summary>
        /// Length of time step for ICPR data
        /// </summary>
        public double ICPRtimeStep { get; set; }

        /// <summary>
        /// End of time series for ICPR data
        /// </summary>
        public double ICPRtimeEnd { get; set; }

        /// <summary>
        /// convergence tolerance for elevation in ICPR modeling      
        /// </summary>
        public double ICPRtolE { get; set; }

        /// <summary>
        /// convergence tolerance for discharge in ICPR modeling
        /// </summary>
        public double ICPRtolQ { get; set; }

        /// <summary>
        /// convergence tolerance for max discharge in ICPR modeling
        /// </summary>
        public double ICPRtolQmax { get; set; }
        /// <summary>
        /// number of iterations in ICPR modeling
        /// </summary>
        public int ICPRloops { get; set; }

        /// <summary>
        ///   *TcMinimum is the minimum time that can be used 
        ///                  for a drainage area time of concentration, and the minimum 
        ///                  time used for a hydrograph time step.
        /// </summary>
        public double MinimumTc { get; set; }

        public bool UseTruncation { get; set; }

        public IDataHeader FormHYGout { get; private set; }

        /// <summary>
        /// Whether to Store the Network Step Summary table.  The default value is true.
        /// </summary>
        public bool StoreNetworkSummary { get; set; }

        #endregion //Properties
    }
}
