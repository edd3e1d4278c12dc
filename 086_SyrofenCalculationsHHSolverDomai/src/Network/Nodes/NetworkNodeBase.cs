/*
 * Shared base that records the node kind, fixed in the constructor. HHNetworkConfiguration.Node
 * matches on both ID and this kind, so nodes of different kinds can share an id.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public abstract class NetworkNodeBase : NetworkElementBase, INetworkNode
    {
        #region Constructors

        public NetworkNodeBase(DataType fType, int ownerID, int id, NodeType nodeType)
            : base(fType, ownerID, id)
        {
            NodeType = nodeType;
        }

        #endregion //Constructors

        #region Properties

        public NodeType NodeType { get; private set; }

        #endregion //Properties
    }
}
