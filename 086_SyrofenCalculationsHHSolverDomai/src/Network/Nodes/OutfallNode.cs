/*
 * Outfall node with data type FRMNODEOUT. Unlike the other node classes here, the caller supplies
 * the node kind. It holds an ICPR integer plus time-table and EQTW header references.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public class OutfallNode : NetworkNodeBase, INetworkNodeOutfall
    {
        #region Constructors 

        public OutfallNode(int ownerID, int id, NodeType nodeType)
            : base(DataType.FRMNODEOUT, ownerID, id, nodeType)
        {
        }

        #endregion //Constructors

        #region Properties

        public int ICPR { get; set; }

        public IDataHeader FormTblTime { get; set; }

        public IDataHeader FormEQTW { get; set; }

        #endregion //Properties
    }
}
