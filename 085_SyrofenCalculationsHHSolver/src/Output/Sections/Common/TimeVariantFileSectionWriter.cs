using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// The time-variant results: version and section size, then for each time step the values (as
    /// floats) of junctions, outfalls, pond routes, conduits, catchments, ponds and LIDs, each
    /// element type field by field and, within a field, element by element in the header's id
    /// order. An element or field with no series is written as zero.
    /// </summary>
    public class TimeVariantFileSectionWriter : FileSectionWriterBase
    {
        private static readonly DomainElementType[] ElementTypes =
        {
            DomainElementType.Junction, DomainElementType.Outfall, DomainElementType.PondRoute, DomainElementType.Conduit,
            DomainElementType.Catchment, DomainElementType.Pond, DomainElementType.LID
        };

        public TimeVariantFileSectionWriter()
            : base(OutputSectionType.TimeVariantResults)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(Version);
            writer.Write(0L);

            TimeVariantOutput output = Output.Count > 0 ? Output[0] as TimeVariantOutput : null;
            if (output != null)
            {
                ITimeVariantHeader header = output.Header;
                for (int step = 1; step <= header.NumberOfTimeSteps; step++)
                {
                    foreach (DomainElementType elementType in ElementTypes)
                    {
                        int elementTypeId = (int)elementType;
                        IList<int> ids = header.ElementIDsFor(elementTypeId);
                        IDictionary<int, IList<OutputHydrograph>> series;
                        output.TimeSeriesMap.TryGetValue(elementTypeId, out series);
                        for (int field = 0; field < header.FieldCountFor(elementTypeId); field++)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                IList<OutputHydrograph> elementSeries;
                                float value = 0f;
                                if (series != null && series.TryGetValue(ids[i], out elementSeries) && field < elementSeries.Count)
                                    value = elementSeries[field].FlowAt(step);
                                writer.Write(value);
                            }
                        }
                    }
                }
            }

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 4, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
