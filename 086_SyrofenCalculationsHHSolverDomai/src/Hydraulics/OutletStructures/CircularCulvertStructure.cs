using Syrofen.Support.Support;
using Syrofen.Support.Units;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Circular culvert whose only shape dimension is Diameter.
	/// </summary>
	public class CircularCulvertStructure : CulvertStructureBase, IStructureCulvertCircular
	{
		/// <summary>
		/// The culvert type is always Circular. The other culvert inputs live on the base.
		/// </summary>
		public CircularCulvertStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTCLVCR, ownerId, id, counter, H.CulvertType.Circular )
		{
		}

		/// <summary>
		/// Gets or sets the diameter of the FRMOTCLVCR to a double.
		/// </summary>
		/// <value>The diameter of the FRMOTCLVCR to a double.</value>
		public double Diameter
		{
			get;
			set;
		}
	}
}
