/*
 * Maps a worksheet type to a new section writer, creating a fresh instance on each call.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// The section writer of each kind of worksheet.
    /// </summary>
    public static class WorksheetSectionWriterFactory
    {
        public static IFileSectionWriter NewSection(WorksheetType worksheetType)
        {
            // Any worksheet type not listed returns null, so a caller must check the result before
            // using it. The first flush, minimum drain time and overlay hydrograph writers all
            // report the Worksheets section type, so the section type alone does not tell them
            // apart.
            switch (worksheetType)
            {
                case WorksheetType.FirstFlush:
                    return new FirstFlushFileSectionWriter();
                case WorksheetType.MinimumDrainTime:
                    return new MinimumDrainTimeFileSectionWriter();
                case WorksheetType.OverlayHydrographs:
                    return new OverlayHydrographFileSectionWriter();
                case WorksheetType.PondEstimatedStorage:
                    return new PeakFlowEstimatedStorageFileSectionWriter();
                case WorksheetType.RationalMethodQPeak:
                    return new RationalMethodQPeakFileSectionWriter();
                case WorksheetType.SCSCNVolume:
                    return new SCSCNVolumeFileSectionWriter();
                case WorksheetType.TR55GraphicalPeakAndStorage:
                    return new TR55GraphicalPeakAndStorageFileSectionWriter();
                case WorksheetType.TR55TabularHydrograph:
                    return new TR55TabularHydrographFileSectionWriter();
                default:
                    return null;
            }
        }
    }
}
