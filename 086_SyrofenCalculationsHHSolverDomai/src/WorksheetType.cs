/*
 * Worksheet kinds numbered 0 to 7 in declaration order, so inserting a member shifts every later
 * value.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public enum WorksheetType
    {
        FirstFlush = 0,
        MinimumDrainTime,
        PondEstimatedStorage,
		OverlayHydrographs,
        RationalMethodQPeak,
        SCSCNVolume,
        TR55GraphicalPeakAndStorage,
        TR55TabularHydrograph
    }
}
