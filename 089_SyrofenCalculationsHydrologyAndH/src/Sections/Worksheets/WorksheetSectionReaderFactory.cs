/*
 * Maps a worksheet type to the reader that parses that kind of worksheet section. Each new reader
 * gets the section's absolute offset and the shared BinaryReader, so all readers move one stream
 * position. WorksheetFileSectionReader calls InitializeSection on each result right after creating
 * it.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets
{
    public static class WorksheetSectionReaderFactory
    {
        public static IFileSectionReader NewWorksheetFileSection(WorksheetType worksheetType, long sectionOffset, BinaryReader reader)
        {
            switch (worksheetType)
            {
                case WorksheetType.FirstFlush:
                    return new FirstFlushFileSectionReader(sectionOffset, reader);
                case WorksheetType.MinimumDrainTime:
                    return new MinimumDrainTimeFileSectionReader(sectionOffset, reader);
                case WorksheetType.OverlayHydrographs:
                    return new OverlayHydrographFileSectionReader(sectionOffset, reader);
                case WorksheetType.PondEstimatedStorage:
                    return new PeakFlowEstimatedStorageFileSectionReader(sectionOffset, reader);
                case WorksheetType.RationalMethodQPeak:
                    return new RationalMethodQPeakFileSectionReader(sectionOffset, reader);
                case WorksheetType.SCSCNVolume:
                    return new SCSCNVolumeFileSectionReader(sectionOffset, reader);
                case WorksheetType.TR55GraphicalPeakAndStorage:
                    return new TR55GraphicalPeakAndStorageFileSectionReader(sectionOffset, reader);
                case WorksheetType.TR55TabularHydrograph:
                    return new TR55TabularHydrographFileSectionReader(sectionOffset, reader);
                // A value outside the eight handled types returns null rather than throwing, so a
                // caller that uses the result directly must pass only one of these types.
                default:
                    return null;
            }
        }
    }
}
