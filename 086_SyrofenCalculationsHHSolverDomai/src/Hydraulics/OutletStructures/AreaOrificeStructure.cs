using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Orifice described by its opening area rather than by a shape dimension.
	/// </summary>
	public class AreaOrificeStructure : OrificeStructureBase, IStructureOrificeArea
	{
		public AreaOrificeStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTORFAR, ownerId, id, counter, H.OrificeType.Area )
		{
		}

		/// <summary>
		/// Gets or sets the orifice area of the FRMOTORFAR to a double.
		/// </summary>
		/// <value>The orifice area of the FRMOTORFAR to a double.</value>
		public double OrificeArea
		{
			// Total area of one opening. NumberOfOpenings on the base multiplies the count, not
			// this value.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		/// <value>The orientation.</value>
		public int Orientation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the top elevation.
		/// </summary>
		/// <value>The top elevation.</value>
		public double TopElevation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the datum elevation.
		/// </summary>
		/// <value>The datum elevation.</value>
		public double DatumElevation
		{
			get;
			set;
		}
	}
}
