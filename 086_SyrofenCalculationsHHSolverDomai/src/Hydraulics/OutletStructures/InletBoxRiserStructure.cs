using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Inlet box riser with a weir crest length and an orifice area.
	/// </summary>
	public class InletBoxRiserStructure : RiserStructureBase, IStructureRiserInletBox
	{
		/// <summary>
		/// The riser type is always InletBox. The shared riser coefficients and elevations live on
		/// the base.
		/// </summary>
		public InletBoxRiserStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTINLBX, ownerId, id, counter, H.RiserType.InletBox )
		{
		}

		/// <summary>
		/// Gets or sets the weir length.
		/// </summary>
		/// <value>The weir length.</value>
		public double WeirLength
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the orifice area.
		/// </summary>
		/// <value>The orifice area.</value>
		public double OrificeArea
		{
			get;
			set;
		}
	}
}
