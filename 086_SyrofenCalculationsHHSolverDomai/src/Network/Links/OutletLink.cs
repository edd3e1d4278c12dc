/*
 * Pond routing link, tagged PONDrt with data type FRMLINKOTL. It holds the outlet data type, an
 * outlet structure header, an EQTW header with its UseEQTW integer, and an ICPR integer.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Links
{
    public class OutletLink : NetworkLinkBase, INetworkPondRouteLink
    {
        #region Constructors 

        public OutletLink(int ownerId, int id)
			:base(DataType.FRMLINKOTL, ownerId, id,LinkType.PONDrt)
		{
		}
		#endregion //Constructors
		#region Properties

		public PondOutletDataTypeEnum PondOutletDataType { get; set; }

		public IDataHeader OutletStructure { get; set; }

		public int UseEQTW { get; set; }

		public IDataHeader EQTW { get; set; }

		public int ICPR { get; set; }

		#endregion //Properties
	}     
}
