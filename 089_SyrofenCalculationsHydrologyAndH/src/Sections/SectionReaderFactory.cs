/*
 * Maps an OutputSectionType to a new reader for that part of a binary output file, giving each
 * reader the section's start offset and the shared BinaryReader. The caller picks the type and
 * then works through the returned IFileSectionReader. Two section types also need an object passed
 * in through args. A type with no case yields null rather than an exception.
 */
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
    public static class SectionReaderFactory
    {
        /// <summary>
        /// sectionOffset is an absolute position in the stream behind reader. The same reader
        /// object goes to every section reader built here, so they all move one shared stream
        /// position.
        /// </summary>
        public static IFileSectionReader NewFileSection(OutputSectionType sectionType, long sectionOffset, BinaryReader reader, params object[] args)
        {
            switch (sectionType)
            {
                case OutputSectionType.CalculationMessages:
                    return new CalculationMessagesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Catchments:
                    return new CatchmentsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Channels:
                    return new ChannelsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Footer:
                    return new FooterFileSectionReader(sectionOffset, reader);

                // The header reader is built from the reader alone, so any sectionOffset passed
                // for Header is ignored.
                case OutputSectionType.Header:
                    return new HeaderFileSectionReader(reader);

                case OutputSectionType.Network:
                    return new NetworkFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Nodes:
                    return new NodesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.OutletStructures:
                    return new OutletStructuresFileSectionReader(sectionOffset, reader);

                case OutputSectionType.ReportBuilder:
                    // ReportBuilder needs an IDomainDataSet in args[0]. An empty args throws
                    // IndexOutOfRangeException, and an object of another type throws
                    // InvalidCastException.
                    return new ReportBuilderFileSectionReader(sectionOffset, reader, (IDomainDataSet)args[0]);

                case OutputSectionType.TimeVariantHeader:
                    return new TimeVariantHeaderFileSectionReader(sectionOffset, reader);

                case OutputSectionType.TimeVariantResults:
                    // TimeVariantResults needs an ITimeVariantHeader in args[0], so a header
                    // object must be obtained before this section can be built. The same index and
                    // cast failures apply as for ReportBuilder.
                    return new TimeVariantFileSectionReader(sectionOffset, reader, (ITimeVariantHeader)args[0]);

                case OutputSectionType.Hydrographs:
                    return new HydrographsFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Volumes:
                    return new VolumesFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Worksheets:
                    return new WorksheetFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Reaches:
                    return new ReachFileSectionReader(sectionOffset, reader);

                case OutputSectionType.Ponds:
                    return new PondFileSectionReader(sectionOffset, reader);

                case OutputSectionType.StormEvents:
                    return new StormEventFileSectionReader(sectionOffset, reader);

                // Any section type not listed here returns null, including an enum member added
                // later, so callers must check the result before using it.
                default:
                    return null;
            }
        }
    }
}
