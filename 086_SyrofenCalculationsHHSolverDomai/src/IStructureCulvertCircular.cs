namespace Syrofen.Calculations.HHSolver.Domain 
{
	/// <summary>
	/// A circular barrel sized by a single diameter.
	/// </summary>
	public interface IStructureCulvertCircular : IStructureCulvert
	{
		/// <summary>
		/// EDiameter - Diameter of the culvert. (ft or meters)
		/// </summary>
		double Diameter{get;}
	}
}
