using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// A base interface for an Orifice.
	/// </summary>
	public interface IStructureOrifice : IOutletStructure
	{
    /// <summary>
    /// Gets the type of the orifice.
    /// </summary>
    OrificeType OrificeType{get;}
		/// <summary>
		/// Elevation of the bottom of the opening.
		/// </summary>
		double InvertElevation{get;}
		/// <summary>
		/// Count of identical openings. Flow is scaled by this count.
		/// </summary>
		int NumberOfOpenings{get;}
    /// <summary>
    /// Discharge coefficient used in the orifice equation.
    /// </summary>
    double OrificeCoefficient { get; }
  }
}
