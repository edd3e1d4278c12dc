/*
 * Copies only the invert elevation from a VortexValveStructure into OutletData. The as-cast yields
 * null for any other structure type, which makes the property read throw a NullReferenceException.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
	public class VortexValveWrapper : OutletStructureWrapper
	{
		protected override void InitializeOutletSpecific()
		{
			VortexValveStructure structure = this.SourceStructure as VortexValveStructure;

			OutletData.InvertElevation = structure.InvertElevation;
		}
		
		public VortexValveWrapper(IOutletStructure structure, IDataHeader header) :
			base(structure, header)
		{
		}
	}
}
