using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Circular orifice sized by Diameter. Invert, coefficient and opening count come from the
	/// base.
	/// </summary>
	public class CircularOrificeStructure : OrificeStructureBase, IStructureOrificeCircular
	{
		public CircularOrificeStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTORFVC, ownerId, id, counter, H.OrificeType.Circular )
		{
		}

		/// <summary>
		/// Gets or sets the diameter of the FRMOTORFVC to a double.
		/// </summary>
		/// <value>The diameter of the FRMOTORFVC to a double.</value>
		public double Diameter
		{
			get;
			set;
		}
	}
}
