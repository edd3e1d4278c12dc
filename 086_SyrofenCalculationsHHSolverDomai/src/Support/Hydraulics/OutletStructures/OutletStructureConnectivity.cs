/*
 * Describes how one outlet structure links to the next one downstream. It holds a structure type
 * and outlet id, a LandaVioion number, the downstream outlet id, and the values E1 and E2. All of
 * these are set once through the constructor, and the private setters keep them fixed afterwards.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	/// <summary>
	/// Summary description for OutletStructureConnectivity.
	/// </summary>
	public class OutletStructureConnectivity : IOutletStructureConnectivity
	{
		// ************************************************************************
		#region Autoproperties

		public DataType StructureType { get; private set; }
		public string OutletID { get; private set; }

		public int LandaVioion { get; private set; }
		public string DownstreamOutletID { get; private set; }

		public double E1 { get; private set; }
		public double E2 { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public OutletStructureConnectivity(DataType structureType, string outletID, int landaVioion, string downstreamOutletID, double E1, double E2)
		{
			StructureType = structureType;
			OutletID = outletID;

			LandaVioion = landaVioion;
			DownstreamOutletID = downstreamOutletID;

			// The this qualifier is needed because these parameters have the same names as the
			// properties.
			this.E1 = E1;
			this.E2 = E2;
		}

		#endregion
	}
}
