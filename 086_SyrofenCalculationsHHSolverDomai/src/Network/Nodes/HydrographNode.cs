/*
 * Node of kind HYG whose constructor uses its single id as both owner id and id; it adds a
 * FormHYGque data header reference.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public class HydrographNode : NetworkNodeBase, INetworkNodeHydrograph
    {
        #region Constructors
        public HydrographNode(int id)
            : base(DataType.FRMNODEHYD, id, id, NodeType.HYG)
        {
        }

        #endregion //Constructors

        #region Properties

        public IDataHeader FormHYGque { get; set; }

        #endregion //Properties
    }
}
