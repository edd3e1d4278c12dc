using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.Channels;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections
{
    /// <summary>
    /// Maps each output section type to the reader that parses it, starting at the given file
    /// offset.
    /// </summary>
    public static class SectionReaderFactory
    {
        /// <summary>
        /// The args array is only read for ReportBuilderSection, which needs an IDomainDataSet, and
        /// TimeVariantSection, which needs an ITimeVariantHeader; both take args[0], so omitting it
        /// throws IndexOutOfRangeException and passing the wrong type throws InvalidCastException.
        /// </summary>
        public static IFileSectionReader NewFileSection(OutputSectionType sectionType, long sectionOffset, BinaryReader reader, params object[] args)
        {
            switch (sectionType)
            {
                case OutputSectionType.CalculationMessagesSection:
                    return new CalculationMessagesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.CatchmentsSection:
                    return new CatchmentsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.ChannelsSection:
                    return new ChannelsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.FooterSection:
                    return new FooterFileSectionReader(sectionOffset, reader);

                case OutputSectionType.HeaderSection:
                    // The header reader is built without the offset, so sectionOffset is ignored
                    // for this type.
                    return new HeaderFileSectionReader(reader);

                case OutputSectionType.NetworkSection:
                    return new NetworkFileSectionReader(sectionOffset, reader);

                case OutputSectionType.NodesSection:
                    return new NodesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.OutletStructuresSection:
                    return new OutletStructuresFileSectionReader(sectionOffset, reader);

                case OutputSectionType.ReportBuilderSection:
                    return new ReportBuilderFileSectionReader(sectionOffset, reader, (IDomainDataSet)args[0]);

                case OutputSectionType.TimeVariantHeaderSection:
                    return new TimeVariantHeaderFileSectionReader(sectionOffset, reader);

                case OutputSectionType.TimeVariantSection:
                    return new TimeVariantFileSectionReader(sectionOffset, reader, (ITimeVariantHeader)args[0]);

                case OutputSectionType.HydrographsSection:
                    return new HydrographsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.VolumesSection:
                    return new VolumesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.WorksheetsSection:
                    return new WorksheetFileSectionReader(sectionOffset, reader);

                case OutputSectionType.ReachesSection:
                    return new ReachFileSectionReader(sectionOffset, reader);

                case OutputSectionType.PondsSection:
                    return new PondFileSectionReader(sectionOffset, reader);

                case OutputSectionType.StormEventSection:
                    return new StormEventFileSectionReader(sectionOffset, reader);

                // Unlisted section types give null rather than an exception, so callers must check
                // the result.
                default:
                    return null;
            }
        }
    }
}
