namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// Orifice with a circular shape.
	/// </summary>
	public interface IStructureOrificeCircular : IStructureOrifice
	{
		/// <summary>
		/// EDIamete - Opening diameter.(ft or meters)
		/// </summary>
		double Diameter{get;}
	}
}
