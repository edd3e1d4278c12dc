using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Rectangular weir with a crest length. RectangularWeirType is stored as a plain integer code.
	/// </summary>
	public class RectangularWeirStructure : WeirStructureBase, IStructureWeirRectangular
	{
		/// <summary>
		/// The weir type is always Rectangular. The invert and coefficient come from the weir base.
		/// </summary>
		public RectangularWeirStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTWRVR, ownerId, id, counter, H.WeirType.Rectangular )
		{
		}

		/// <summary>
		/// Gets or sets the length of the FRMOTWR to a double.
		/// </summary>
		/// <value>The length of the FRMOTWR to a double.</value>
		public double WeirLength
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type of the rectangular weir.
		/// </summary>
		/// <value>The type of the rectangular weir.</value>
		public int RectangularWeirType
		{
			get;
			set;
		}
	}
}
