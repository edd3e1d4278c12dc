using System;

using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Elliptical culvert sized by Rise and Span.
	/// </summary>
	public class EllipseCulvertStructure : CulvertStructureBase, IStructureCulvertEllipse
	{
		/// <summary>
		/// The culvert type is always Ellipse. The geometry fields hold whatever is set, with no
		/// check that Rise differs from Span.
		/// </summary>
		public EllipseCulvertStructure( int ownerId, int id, int counter )
			: base( DataType.FRMCULVERTELLIPSE, ownerId, id, counter, H.CulvertType.Ellipse )
		{
		}

		/// <summary>
		/// Gets or sets the height of the FRMCULVERTELLIPSE to a double.
		/// </summary>
		/// <value>The height of the FRMCULVERTELLIPSE to a double.</value>
		public double Rise
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the width of the FRMCULVERTELLIPSE to a double.
		/// </summary>
		/// <value>The width of the FRMCULVERTELLIPSE to a double.</value>
		public double Span
		{
			get;
			set;
		}
	}
}
