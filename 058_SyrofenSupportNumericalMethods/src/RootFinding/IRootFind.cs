namespace Syrofen.Support.NumericalMethods.RootFinding
{
	/// <summary>
	/// Summary description for IRootFind.
	/// </summary>
	public interface IRootFind
	{
        double Solve(ZeroBracket aZeroBracket, double aAccuracy);
        double Solve(ZeroBracket aZeroBracket, double aAccuracy, int internalIterations);
	}
}
