/*
 * How TR-55 outflows are set: by graphical peak discharge or by user-defined outflows.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum Tr55OutflowCriteriaType
	{
		GraphicalPeakDischarge = 0,
		UserDefinedOutflows
	}
}
