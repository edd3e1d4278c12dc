/*
 * Pond node of kind POND holding an infiltration object, starting water surface type and
 * elevation, detention time type, outflow averaging flag, volume type and a volume header.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Nodes
{
    public class PondNode : NetworkNodeBase, INetworkNodePond
    {
        #region Constructors

        public PondNode(int ownerID, int id)
			:base(DataType.FRMNODEPOND, ownerID, id, NodeType.POND)
		{
			// Infiltration gets a fresh PondInfiltration here and has a private setter, so after
			// construction it is not null and each pond owns its own instance.
			Infiltration = new PondInfiltration();
		}

		#endregion //Constructors

		#region Properties

		public IPondInfiltration Infiltration { get; private set; }

		public StartingWSElevationType StartingWSElevationType { get; set; }

		public double StartingWSElevation { get; set; }

		public DetentionTimeEnum DetentionTimeType { get; set; }

		public bool UseOutflowAveraging { get; set; }

		public VolumeType VolumeType { get; set; }

		public IDataHeader VolumeHeader { get; set; }

		#endregion //Properties
    }
}
