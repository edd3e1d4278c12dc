using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// A weir that has a lower section beginning at an invert elevation.
	/// </summary>
	public interface IStructureWeirIrregular : IStructureWeir, ITxyTable
	{
		/// <summary>
		/// Cross-section profile that defines the weir crest.
		/// </summary>
		IIrregularChannelCollection IrregularWeir { get; }
		/// <summary>
		/// Gets the min value in the current unit system.
		/// </summary>
		double YMin { get; }
	}
}
