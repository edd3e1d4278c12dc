using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Common
{
    /// <summary>
    /// The header of the time-variant results: version, number of time steps, start, increment and
    /// end (long seconds), the ordered element type ids, the element counts and ids of junctions,
    /// outfalls, pond routes, conduits, catchments, ponds and LIDs in that order, then for each
    /// ordered element type and each of its fields the minimum and maximum as floats. The section
    /// carries no size; a reader measures it.
    /// </summary>
    public class TimeVariantHeaderFileSectionWriter : FileSectionWriterBase
    {
        public TimeVariantHeaderFileSectionWriter()
            : base(OutputSectionType.TimeVariantHeader)
        {
        }

        public override void Write(BinaryWriter writer)
        {
            ITimeVariantHeader header = Output.Count > 0
                ? ((TimeVariantHeaderOutput)Output[0]).TimeVariantHeader
                : new Syrofen.Calculations.HHSolver.Domain.Support.Common.TimeVariantHeader();

            writer.Write(Version);
            writer.Write(header.NumberOfTimeSteps);
            writer.Write(header.StartTime);
            writer.Write(header.Increment);
            writer.Write(header.EndTime);

            writer.Write(header.OrderedElementTypeIDs.Length);
            for (int i = 0; i < header.OrderedElementTypeIDs.Length; i++)
                writer.Write(header.OrderedElementTypeIDs[i]);

            IList<int>[] ids = { header.JunctionIDs, header.OutfallIDs, header.PondRouteIDs, header.ConduitIDs,
                                 header.CatchmentIDs, header.PondIDs, header.LIDIDs };
            for (int i = 0; i < ids.Length; i++)
                writer.Write(ids[i].Count);
            for (int i = 0; i < ids.Length; i++)
                for (int j = 0; j < ids[i].Count; j++)
                    writer.Write(ids[i][j]);

            for (int i = 0; i < header.OrderedElementTypeIDs.Length; i++)
            {
                int elementTypeId = header.OrderedElementTypeIDs[i];
                IList<TimeVariantFieldType> fields = header.GetFieldTypesFor(elementTypeId);
                for (int j = 0; j < fields.Count; j++)
                {
                    writer.Write((float)header.StatisticFor(elementTypeId, StatisticType.Lower, fields[j]));
                    writer.Write((float)header.StatisticFor(elementTypeId, StatisticType.Upper, fields[j]));
                }
            }
        }

        public override int Version
        {
            get { return 1; }
        }
    }
}
