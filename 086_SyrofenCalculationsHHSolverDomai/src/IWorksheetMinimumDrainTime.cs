/*
 * A minimum drain time worksheet: an elevation, a start time, an increment and an end time, and
 * the pond and outlet structure headers it refers to.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWorksheetMinimumDrainTime : IWorksheet {
		double Elevation { get; }
		double StartTime { get; }
		double Increment { get; }
		double EndTime { get; }
		IDataHeader Pond { get; }
		IDataHeader OutletStructure { get; }
	}
}
