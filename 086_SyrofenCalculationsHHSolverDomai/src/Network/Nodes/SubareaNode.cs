/*
 * Node of kind AREA with data type FRMNODESUBAREA that points to its subarea data through a
 * header; owner id and id are separate arguments.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public class SubareaNode : NetworkNodeBase, INetworkNodeSubarea
    {
        #region Constructors

        public SubareaNode(int ownerID, int id)
			: base(DataType.FRMNODESUBAREA, ownerID, id, NodeType.AREA)
		{
		}

		#endregion //Constructors

		#region Properties

		public IDataHeader Subarea { get; set; }

		#endregion //Properties
    }
}
