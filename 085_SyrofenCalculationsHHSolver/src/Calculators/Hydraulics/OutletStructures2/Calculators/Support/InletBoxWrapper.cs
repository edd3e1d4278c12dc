using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	/// <summary>
	/// A wrapper for an InletBox structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class InletBoxWrapper : RiserWrapper
	{
		/// <summary>
		/// Area and Lw must be set before the base call, which reads them through
		/// ComputeFullFlowData.
		/// </summary>
		override protected void InitializeOutletSpecific()
		{
			InletBoxRiserStructure structure = this.SourceStructure as InletBoxRiserStructure;

			OutletData.Area = structure.OrificeArea;
			OutletData.Lw = structure.WeirLength;

			base.InitializeOutletSpecific();
		}

		/// <summary>
		/// The orifice area serves as full-flow area and the weir length as perimeter. A zero weir
		/// length makes Rfull non-finite.
		/// </summary>
		protected override void ComputeFullFlowData(out double fullArea, out double fullWP)
		{
			fullWP = OutletData.Lw;
			fullArea = OutletData.Area;
		}

		public InletBoxWrapper(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}
}
