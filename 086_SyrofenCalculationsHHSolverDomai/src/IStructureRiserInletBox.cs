namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// An intake riser.
	/// </summary>
	public interface IStructureRiserInletBox : IStructureRiser
	{
		/// <summary>
		/// Crest length used for weir flow.
		/// </summary>
		double WeirLength{get;}
		/// <summary>
		/// Opening area used for orifice flow.
		/// </summary>
		double OrificeArea{get;}
	}
}
