namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// A stand pipe riser.
	/// </summary>
	public interface IStructureRiserStandPipe : IStructureRiser
	{
		/// <summary>
		/// Pipe diameter. It sets both the crest perimeter and the orifice area.
		/// </summary>
		double Diameter{get;}
	}
}
