using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Network.Nodes;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Nodes {
    /// <summary>
    /// Reads per-node summaries. The index keys here are node ids, even though the header count is
    /// named as scenarios.
    /// </summary>
    public class NodesFileSectionReader : FileSectionReaderBase, INodesFileSectionReader {
        private long m_sectionSize;
        private const long OFFSET_ADDITIONSUMMARY = 0;
        private const long OFFSET_FLOWSUMMARY = 8;

        public NodesFileSectionReader(long sectionOffset, BinaryReader reader) : base(OutputSectionType.NodesNetwork, sectionOffset, reader) {
            // The list is created in the constructor, so InitializeSection appends to it. Calling
            // it twice would leave duplicate entries.
            Offsets = new List<KeyValuePair<int, long>>();
        }

        public override void InitializeSection() {
            // Reading starts at the current stream position, which must already be this section's
            // header.
            int type = ReadInt32();
            m_sectionSize = ReadInt64();
            int numScenarios = this.ReadInt32();
            for(int i = 0; i < numScenarios; i++) {
                int nodeId = this.ReadInt32();
                long position = this.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(nodeId, position));
            }
        }

        public IList<INodeAdditionSummary> ReadNodeAdditionSummary(int id) {
            IList<INodeAdditionSummary> returnValue = new List<INodeAdditionSummary>();
            long pos = GetOffsetValue(id, OFFSET_ADDITIONSUMMARY);
            // A position of zero or less means the node has no addition summary, and an empty list
            // is returned.
            if(pos > 0) {
                Seek(SectionOffset + pos);
                int numRecords = this.ReadInt32();
                for(int i = 0; i < numRecords; i++) {
                    int linkId = ReadInt32();
                    int simulationTime = ReadInt32();
                    returnValue.Add(new NodeAdditionSummary(linkId, simulationTime));
                }
            }
            return returnValue;
        }

        public IList<INodeFlowSummary> ReadNodeFlowSummary(int id) {
            IList<INodeFlowSummary> returnValue = new List<INodeFlowSummary>();
            long pos = GetOffsetValue(id, OFFSET_FLOWSUMMARY);
            // A position of zero or less returns an empty list.
            if(pos > 0) {
                Seek(SectionOffset + pos);
                int numRecords = this.ReadInt32();
                for(int i = 0; i < numRecords; i++) {
                    InflowType inflowType = (InflowType)ReadInt32();
                    int size = ReadInt32();
                    double value = ReadDouble();
                    // Only the time is converted from seconds to hours. The flooding time stays as
                    // stored.
                    double time = Unit.Hours.ConvertFrom(ReadDouble(), Unit.Seconds);
                    double timeInFlooding = ReadDouble();
                    returnValue.Add(new NodeFlowSummary(inflowType, size, value, time, timeInFlooding));
                }
            }
            return returnValue;
        }

        public override long SectionSize {
            get { return this.m_sectionSize; }
        }
    }
}
