using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// V-notch weir sized by its notch angle.
	/// </summary>
	public class VNotchWeirStructure : WeirStructureBase, IStructureWeirVNotch
	{
		public VNotchWeirStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTWRVN, ownerId, id, counter, H.WeirType.VNotch )
		{
		}

		/// <summary>
		/// Gets or sets the angle of the FRMOTWR to a double.
		/// </summary>
		/// <value>The angle of the FRMOTWR to a double.</value>
		public double VNotchAngle
		{
			// Stored as entered. The unit of the angle is not converted here.
			get;
			set;
		}
	}
}
