using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Rectangular box culvert described only by Height and Width.
	/// </summary>
	public class BoxCulvertStructure : CulvertStructureBase, IStructureCulvertBox
	{
		/// <summary>
		/// The culvert type is always Box and the structure type is always Culvert.
		/// </summary>
		public BoxCulvertStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTCLVBX, ownerId, id, counter, H.CulvertType.Box )
		{
		}

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public double Height
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double Width
		{
			get;
			set;
		}
	}
}
