/*
 * Node of kind JCT with data type FRMNODEJCT; the single id serves as both owner id and id.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public class JunctionNode : NetworkNodeBase
    {
        #region Constructors

        public JunctionNode(int id)
            : base(DataType.FRMNODEJCT, id, id, NodeType.JCT)
        {
        }

        #endregion //Constructors
    }
}
