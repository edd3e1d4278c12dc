namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IILSAXPerviousAndSupplementalSubarea : ISubarea
	{
		/// <summary>
		/// Units are part of each method name: areas in hectares, storage in millimetres, times in
		/// hours.
		/// </summary>
		double GetAreaHectares();
		double GetSupplementalTimeOfConcentrationHours();
		double GetSupplementalAreaHectares();
		double GetSupplementalDepressionStorageMillimeters();
		double GetDepressionStorageMillimeters();
		double GetLagTimeHours();
	}
}
