/*
 * Reads the time of concentration and the peak flow results of a rational method peak flow
 * worksheet.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWorksheetRationalMethodQPeakSection : IFileSectionReader {
		double GetTimeOfConcentration();
		IRationalMethodQPeakResultsCollection GetRationalMethodQPeakResults();
	}
}
