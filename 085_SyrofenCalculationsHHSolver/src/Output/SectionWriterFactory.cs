/*
 * Maps each output section type to a newly constructed writer for that section. Every call
 * therefore yields a separate instance, and a writer derived from FileSectionWriterBase starts
 * with its own empty output list. Header and Footer map to the writers that open and close the
 * file, and NullSection has its own writer. Any section type not listed returns null, which a
 * caller has to handle before calling Write.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Sections;
using Syrofen.Calculations.HHSolver.Output.Sections.Common;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Output.Sections.Network;
using Syrofen.Calculations.HHSolver.Output.Sections.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HHSolver.Output.Sections.Network.Nodes;
using Syrofen.Calculations.HHSolver.Output.Sections.Rainfall;
using Syrofen.Calculations.HHSolver.Output.Sections.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output
{
	public static class SectionWriterFactory
	{
		#region Public Methods

		public static IFileSectionWriter NewSection(OutputSectionType sectionType)
		{
			switch (sectionType)
			{
				// The header writer also collects section definitions through
				// AddSectionDefinition, and it skips any definition typed NullSection.
				case OutputSectionType.Header:
					return new HeaderFileSectionWriter();

				case OutputSectionType.CalculationMessages:
					return new CalculationMessagesFileSectionWriter();

				case OutputSectionType.TimeVariantHeader:
					return new TimeVariantHeaderFileSectionWriter();

				case OutputSectionType.TimeVariantResults:
					return new TimeVariantFileSectionWriter();

				case OutputSectionType.StormEvents:
					return new StormEventFileSectionWriter();

				case OutputSectionType.Hydrographs:
					return new HydrographsFileSectionWriter();

                case OutputSectionType.Network:
                    return new NetworkFileSectionWriter();

                case OutputSectionType.Nodes:
                    return new NodesFileSectionWriter();

                case OutputSectionType.Reaches:
                    return new ReachesFileSectionWriter();

				case OutputSectionType.ReportBuilder:
					return new ReportBuilderFileSectionWriter();

				case OutputSectionType.Catchments:
					return new CatchmentsFileSectionWriter();

				case OutputSectionType.Ponds:
					return new PondFileSectionWriter();

				case OutputSectionType.Channels:
					return new ChannelsFileSectionWriter();

				case OutputSectionType.OutletStructures:
					return new CompositeOutletStructuresFileSectionWriter();

				case OutputSectionType.Volumes:
					return new VolumesFileSectionWriter();

                case OutputSectionType.Worksheets:
                    return new WorksheetsFileSectionWriter();

				case OutputSectionType.NullSection:
					return new NullFileSectionWriter();

				case OutputSectionType.Footer:
					return new FooterFileSectionWriter();

				// Any enum value without a case ends here, including integers cast to
				// OutputSectionType that name no member.
				default:
					return null;
			}
		}

		#endregion
	}
}
