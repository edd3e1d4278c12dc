using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Orifice base. The orifice type is fixed at construction and the structure type is always
	/// Orifice.
	/// </summary>
	public abstract class OrificeStructureBase : OutletStructureBase, IStructureOrifice
	{
		public OrificeStructureBase( DataType fType, int ownerId, int id, int counter, H.OrificeType orificeType )
			: base( fType, ownerId, id, counter, H.OutletStructureType.Orifice )
		{
			this.OrificeType = orificeType;
		}

		public H.OrificeType OrificeType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the height of the invert of the FRMOTORF to a double.
		/// </summary>
		/// <value>The height of the invert of the FRMOTORF to a double.</value>
		public double InvertElevation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the number of openings of the FRMOTORF.
		/// </summary>
		/// <value>The number of openings of the FRMOTORF.</value>
		public int NumberOfOpenings
		{
			// Count of identical openings. Nothing here checks the value, so zero or negative
			// input is kept as given.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the orifice coefficient.
		/// </summary>
		/// <value>The orifice coefficient.</value>
		public double OrificeCoefficient
		{
			get;
			set;
		}
	}
}
