using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	/// <summary>
	/// A wrapper for a V-notch Weir structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class VNotchWeir : WeirWrapper
	{
		/// <summary>
		/// The base call runs first. The V-notch coefficient ends up in both WC and VC.
		/// </summary>
		override protected void InitializeOutletSpecific()
		{
			base.InitializeOutletSpecific();
			VNotchWeirStructure structure = this.SourceStructure as VNotchWeirStructure;
			OutletData.ANGD = structure.VNotchAngle;
			OutletData.VC = structure.WeirCoefficient;
		}

		public VNotchWeir(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}

	/// <summary>
	/// A wrapper for a rectangular Weir structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class RectangularWeir : WeirWrapper
	{
		override protected void InitializeOutletSpecific()
		{
			base.InitializeOutletSpecific();
			RectangularWeirStructure structure = this.SourceStructure as RectangularWeirStructure;
			// An explicit enum cast does no range check, so an unmatched number passes through as
			// is.
			OutletData.RectWeirType = (RectangularWeirType) structure.RectangularWeirType;
			OutletData.Lw = structure.WeirLength;
		}

		public RectangularWeir(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}

	/// <summary>
	/// A wrapper for an irregular Weir structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class IrregularWeir : WeirWrapper
	{
		/// <summary>
		/// Replaces InitializeImpl without calling base. The coefficient goes to Cxy, not WC.
		/// </summary>
		protected override void InitializeImpl()
		{
			IrregularWeirStructure structure = this.SourceStructure as IrregularWeirStructure;
			// mcElev takes the structure's InvertElevation, while InvertElevation takes YMin.
			this.OutletData.mcElev = structure.InvertElevation;
			this.OutletData.Cxy = structure.WeirCoefficient;
			this.OutletData.InvertElevation = structure.YMin;
		}

		public IrregularWeir(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}
}
