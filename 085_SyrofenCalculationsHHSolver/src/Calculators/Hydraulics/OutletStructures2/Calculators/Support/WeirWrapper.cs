/*
 * Copies settings common to every weir type from a WeirStructureBase into OutletData, including
 * the optional depth-coefficient and submergence tables.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	/// <summary>
	/// A base wrapper for a Weir structure containing a parameters that are a part of underlying C++ engine.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public abstract class WeirWrapper : OutletStructureWrapper
	{
		override protected void InitializeOutletSpecific()
		{
			WeirStructureBase structure = this.SourceStructure as WeirStructureBase;

			// Each table flag is only ever set to true here, so a disabled option leaves the flag
			// and its table field as they already were; the two options are independent.
			if(structure.VaryCoefficientWithDepth)
			{
				this.OutletData.WeirTableC = true;
				this.OutletData.FormWeirCtbl = structure.WeirDepthCoeffiientTable.Clone();
			}
			if(structure.UserDefinedTable)
			{
				this.OutletData.WeirTableS = true;
				this.OutletData.FormWeirStbl = structure.WeirSubmergenceTable.Clone();
			}

			this.OutletData.InvertElevation = structure.InvertElevation;
			this.OutletData.WC = structure.WeirCoefficient;
		}

		public WeirWrapper(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}
}
