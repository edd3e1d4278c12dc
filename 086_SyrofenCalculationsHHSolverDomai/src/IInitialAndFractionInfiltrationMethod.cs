namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInitialAndFractionInfiltrationMethod: IConstantFractionInfiltrationMethod
	{
		/// <summary>
		/// Initial loss applied together with the constant fraction of the base method.
		/// </summary>
		double InitialLoss { get; set; }
	}
}
