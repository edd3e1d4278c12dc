/*
 * Carries the K and X coefficients and the subreach settings for a Muskingum reach. The
 * constructor fixes the data type to FRMCHNMUSK and the reach kind to Muskingum, and no routing is
 * performed here.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches
{
    public class Muskingum : ReachBase, INetworkReachMuskingum
    {
        #region Constructors 

        public Muskingum(int ownerId, int id)
			:base(DataType.FRMCHNMUSK, ownerId, id, ReachTypeEnum.Muskingum)
		{
		}
        #endregion //Constructors
        #region Properties

        public double KCoefficient { get; set; }

		public double XCoefficient { get; set; }

		public RoutingSubreachesEnum RoutingSubreaches { get; set; }

		public int nSubreaches { get; set; }

		#endregion //Properties
	}
}
