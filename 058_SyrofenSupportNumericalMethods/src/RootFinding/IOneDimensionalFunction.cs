namespace Syrofen.Support.NumericalMethods.RootFinding
{
	/// <summary>
	/// Summary description for IOneDimensionalFunction.
	/// </summary>
	public interface IOneDimensionalFunction
	{
        /// <summary>
        /// Type of IBracket.Function, evaluated at x by the bracket and solvers.
        /// </summary>
        double FGivenX(double x);
    }
}
