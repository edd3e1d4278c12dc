namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInitialAndRateInfiltrationMethod: IConstantRateInfiltrationMethod
	{
		/// <summary>
		/// Initial loss applied together with the constant rate of the base method.
		/// </summary>
		double InitialLoss { get; set; }
	}
}
