using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Weir base with coefficient and submergence options. The weir type is fixed at construction.
	/// </summary>
	public abstract class WeirStructureBase : OutletStructureBase, IStructureWeir
	{
		public WeirStructureBase( DataType fType, int ownerId, int id, int counter, H.WeirType weirType )
			: base( fType, ownerId, id, counter, H.OutletStructureType.Weir )
		{
			this.WeirType = weirType;
		}

		public H.WeirType WeirType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the flag inidicating whether or not to vary the coefficient with depth.
		/// </summary>
		/// <value>The flag inidicating whether or not to vary the coefficient with depth.</value>
		public bool VaryCoefficientWithDepth
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the weir coeffiient table DataHeader, if any.
		/// </summary>
		/// <value>The weir coeffiient table DataHeader, if any.</value>
		public IDataHeader WeirDepthCoeffiientTable
		{
			// Read when VaryCoefficientWithDepth is set. It may be null otherwise.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the flag inidicating whether or not to use a user-defined submergence 
		/// table.
		/// </summary>
		/// <value>The flag inidicating whether or not to use a user-defined submergence table.</value>
		public bool UserDefinedTable
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the weir submergence table data header, if any.
		/// </summary>
		/// <value>The weir submergence table data header, if any.</value>
		public IDataHeader WeirSubmergenceTable
		{
			// Read when UserDefinedTable is set. It may be null otherwise.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the height of the invert of the FRMOTWR to a double.
		/// </summary>
		/// <value>The height of the invert of the FRMOTWR to a double.</value>
		public double InvertElevation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the weir coefficient.
		/// </summary>
		/// <value>The weir coefficient.</value>
		public double WeirCoefficient
		{
			get;
			set;
		}
	}
}
