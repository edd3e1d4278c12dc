/*
 * Holds the inputs for a ModifiedPuls reach: length, subreach settings, and the channel and
 * overflow channel as data header references. The constructor fixes the data type to FRMCHNPULS
 * and the reach kind to ModifiedPuls. No routing is computed here.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches
{
    public class ModifiedPuls : ReachBase, INetworkReachModifiedPuls
    {
        #region Constructors 

        public ModifiedPuls(int ownerID, int id)
			:base(DataType.FRMCHNPULS, ownerID, id, ReachTypeEnum.ModifiedPuls)
		{
		}

		#endregion //Constructors

		#region Properties

		public double Length { get; set; }

		public RoutingSubreachesTypeEnum RoutingSubreaches { get; set; }

		public int nSubreaches { get; set; }

		public IDataHeader Channel { get; set; }

		public OverflowChannelTypeEnum OverflowChannelType { get; set; }

		public double OverflowHeight { get; set; }

		public IDataHeader OverflowChannel { get; set; }

		#endregion //Properties
	}
}
