/*
 * Describes a search interval for a one-dimensional function. It exposes the current and absolute
 * bounds, the function values at the current bounds, a membership test, and methods that assign
 * the bounds, each returning a bool.
 */
namespace Syrofen.Support.NumericalMethods.RootFinding
{
	/// <summary>
	/// Summary description for IBracket.
	/// </summary>
	public interface IBracket
    {
        double Minimum {get; }
        double Maximum {get; }
        double AbsoluteMinimum {get; }
        double AbsoluteMaximum {get; }

        double FunctionAtMinimum {get; }
        double FunctionAtMaximum {get; }

        IOneDimensionalFunction Function {get; set;}

        bool IsWithin(double x);

        bool AssignMinMax(double minimum, double maximum);
        bool AssignMinMaxAbsMin(double minimum, double maximum, double absoluteMinimum);
        bool AssignGuessOfLowerAndUpperBoundDivisions(double guess, double absoluteMinimum, double absoluteMaximum);
	}
}
