/*
 * Report filter values; both are negative, Summary at -2 and Default at -1.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
	public enum FactoryReportFilterType
	{
		Summary = -2,
		Default = -1
	}
}
