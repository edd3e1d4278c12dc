/*
 * Reads per-scenario network results from one section of a binary output file through a
 * BinaryReader. InitializeSection parses the section header and a scenario index of (id, position)
 * pairs into Offsets. It also measures where the first scenario's label strings lie, so the string
 * getters can use those distances as field offsets. Scalar getters pass an id and a fixed field
 * offset to the base helpers. The three summary tables are reached through a stored position,
 * relative to SectionOffset, that leads to a count and then fixed-size records. Every call moves
 * the reader's position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Network;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network {
    public class NetworkFileSectionReader : FileSectionReaderBase, INetworkSummaryFileSectionReader {
        /// <summary>
        /// Section byte size as read from the header; SectionSize reports 0 until InitializeSection
        /// has run.
        /// </summary>
        private long m_sectionSize;
        /// <summary>
        /// Field offsets within a scenario's record are packed without padding, so each gap is the
        /// width of the field before it. 0 to 40 are 8-byte slots, 48 is a 4-byte network type, 76
        /// a one-byte flag, 85 a 4-byte loop count and 97 a 4-byte value, and the rest are 8-byte
        /// doubles.
        /// </summary>
        private const long OFFSET_LINKSUMMARY = 0;
        private const long OFFSET_NODESUMMARY = 8;
        private const long OFFSET_GRANDSUMMARY = 16;
        private const long OFFSET_LABELS = 24;
        private const long OFFSET_RUNCOMPLETED = 32;
        private const long OFFSET_RUNTIME = 40;
        private const long OFFSET_NETWORKTYPE = 48;
        private const long OFFSET_TOTALDEPTH = 52;
        private const long OFFSET_OUTPUTINCREMENT = 60;
        private const long OFFSET_DURATION = 68;
        private const long OFFSET_HASICPRRESULTS = 76;
        private const long OFFSET_ICPRCONVERGENCE = 77;
        private const long OFFSET_ICPRLOOPS = 85;
        private const long OFFSET_ICPRTIMESTEP = 89;
        private const long OFFSET_GLOBALSTORMID = 97;
        /// <summary>
        /// These three label offsets stay 0 unless InitializeSection finds at least one scenario
        /// and measures them.
        /// </summary>
        private long OFFSET_RAINFALLTYPE;
        private long OFFSET_SCENARIOLABEL;
        private long OFFSET_STORMEVENTLABEL;
        /// <summary>
        /// 101 is the first byte after the 4-byte slot at 97; InitializeSection overwrites it with
        /// a measured value whenever the index is non-empty.
        /// </summary>
        private long OFFSET_RETURNEVENTTAG = 101;

        public NetworkFileSectionReader(long sectionOffset, BinaryReader reader) : base(OutputSectionType.Network, sectionOffset, reader) { }

        public override void InitializeSection() {
            // Header order is type, size, scenario count, then one 12-byte entry per scenario
            // (4-byte id, 8-byte position); reading starts wherever the reader stands, with no
            // seek here.
            int type = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            int numScenarios = Reader.ReadInt32();

            Offsets = new List<KeyValuePair<int, long>>(numScenarios);
            int id = 0;
            for(int i = 0; i < numScenarios; i++) {
                id = Reader.ReadInt32();
                long position = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, position));
            }

            if(numScenarios > 0) {
                // Uses the first scenario in the index, and takes each relative position from
                // Offsets[0]. The label block is expected to start with four strings in a fixed
                // order.
                long pos = GetOffsetValue(Offsets[0].Key, OFFSET_LABELS);
                // With SectionOffset 1000, Offsets[0].Value 200 and a label position of 500, the
                // reader lands on 1500 and the return-event offset becomes 1500 - 1000 - 200 =
                // 300. Each later offset is taken the same way after the previous string is
                // consumed, so this read order decides which offset belongs to which label.
                Seek(SectionOffset + pos);
                this.OFFSET_RETURNEVENTTAG = Reader.BaseStream.Position - SectionOffset - Offsets[0].Value;
                string returnEvent = ReadString();
                this.OFFSET_RAINFALLTYPE = Reader.BaseStream.Position - SectionOffset - Offsets[0].Value;
                string rainfallType = ReadString();
                this.OFFSET_SCENARIOLABEL = Reader.BaseStream.Position - SectionOffset - Offsets[0].Value;
                string scenarioLabel = ReadString();
                this.OFFSET_STORMEVENTLABEL = Reader.BaseStream.Position - SectionOffset - Offsets[0].Value;
            }
        }

        /// <summary>
        /// The stored long is taken as DateTime ticks (100-nanosecond units).
        /// </summary>
        public DateTime GetRunCompleted(int id) {
            long value = GetOffsetValue(id, OFFSET_RUNCOMPLETED);
            return new DateTime(value);
        }

        public string GetReturnEventTag(int id) {
            return GetStringValue(id, OFFSET_RETURNEVENTTAG);
        }

        public double GetTotalDepth(int id) {
            return GetValue(id, OFFSET_TOTALDEPTH);
        }

        public string GetRainfallType(int id) {
            return GetStringValue(id, OFFSET_RAINFALLTYPE);
        }

        public string GetStormEventLabel(int id) {
            return GetStringValue(id, OFFSET_STORMEVENTLABEL);
        }

        public string GetScenarioLabel(int id) {
            return GetStringValue(id, OFFSET_SCENARIOLABEL);
        }
        
        /// <summary>
        /// Output increment and duration are stored in seconds and returned in hours, e.g. 900
        /// becomes 0.25.
        /// </summary>
        public double GetOutputIncrement(int id) {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_OUTPUTINCREMENT), Unit.Seconds);
        }

        public double GetDuration(int id) {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_DURATION), Unit.Seconds);
        }

        /// <summary>
        /// Reads a 4-byte count, then that many 64-byte records. The file order (id, direction,
        /// type, peak time, max Q, truncation, flooding time, max inflow, total inflow, max rate)
        /// differs from the constructor's argument order, so the reads and the constructor call
        /// must be kept in step.
        /// </summary>
        public IList<INodeExecutiveSummary> GetNodeExecutiveSummary(int id) {
            long position = GetOffsetValue(id, OFFSET_NODESUMMARY);
            Seek(SectionOffset + position);

            int count = Reader.ReadInt32();
            IList<INodeExecutiveSummary> returnValue = new List<INodeExecutiveSummary>(count);
            for(int i = 0; i < count; i++) {
                int nodeId = Reader.ReadInt32();
                NodeDirection direction = (NodeDirection)Reader.ReadInt32();
                NodeType type = (NodeType)Reader.ReadInt32();
                double timePeakFlow = Reader.ReadDouble();
                double maxQ = Reader.ReadDouble();
                TruncationType maxTruncation = (TruncationType)Reader.ReadInt32();
                // Only the flooding time is converted from seconds to hours; the peak-flow time
                // read above is passed on as stored.
                double hoursFlooding = Unit.Hours.ConvertFrom(Reader.ReadDouble(), Unit.Seconds);
                double maxInflow = Reader.ReadDouble();
                double totalInflow = Reader.ReadDouble();
                double maxRate = Reader.ReadDouble();

                returnValue.Add(new NodeExecutiveSummary(nodeId, maxQ, maxTruncation, hoursFlooding, maxInflow, type, direction, timePeakFlow, totalInflow, maxRate));
            }
            return returnValue;
        }

        /// <summary>
        /// Same pattern as the node table: a count, then 48-byte records. Each holds three 4-byte
        /// codes, a double, a truncation code, the max-condition time converted to hours, the max
        /// depth and two more 4-byte codes.
        /// </summary>
        public IList<ILinkExecutiveSummary> GetLinkExecutiveSummary(int id) {
            long position = GetOffsetValue(id, OFFSET_LINKSUMMARY);
            Seek(SectionOffset + position);

            int count = Reader.ReadInt32();
            IList<ILinkExecutiveSummary> returnValue = new List<ILinkExecutiveSummary>(count);
            for(int i = 0; i < count; i++) {
                int linkId = Reader.ReadInt32();
                LinkType type = (LinkType)Reader.ReadInt32();
                LinkLocationType location = (LinkLocationType)Reader.ReadInt32();
                double value = Reader.ReadDouble();
                TruncationType maxTruncation = (TruncationType)Reader.ReadInt32();
                double hoursMaxCondition = Unit.Hours.ConvertFrom(Reader.ReadDouble(), Unit.Seconds);
                double maxDepth = Reader.ReadDouble();
                int maxConditionCode = Reader.ReadInt32();
                NodeDirection maxDirection = (NodeDirection)Reader.ReadInt32();
                returnValue.Add(new LinkExecutiveSummary(linkId, value, maxTruncation, hoursMaxCondition, maxDepth, type, location, maxConditionCode, maxDirection));
            }
            return returnValue;
        }

        /// <summary>
        /// A count followed by records of ten doubles, 80 bytes each, read in constructor order.
        /// </summary>
        public IList<IModifiedRationalSummary> GetModifiedRationalGrandSummary(int id) {
            long pos = GetOffsetValue(id, OFFSET_GRANDSUMMARY);
            Seek(SectionOffset + pos);
            int numRecords = Reader.ReadInt32();
            IList<IModifiedRationalSummary> returnValue = new List<IModifiedRationalSummary>(numRecords);
            for(int i = 0; i < numRecords; i++) {
                double maxQ = Reader.ReadDouble();
                double pipeQ = Reader.ReadDouble();
                double discharge = Reader.ReadDouble();
                double beforeQ = Reader.ReadDouble();
                double totalQ = Reader.ReadDouble();
                double maxFluxQ = Reader.ReadDouble();
                double currentQ = Reader.ReadDouble();
                double backwaterQ = Reader.ReadDouble();
                double outflowQ = Reader.ReadDouble();
                double networkFlux = Reader.ReadDouble();
                returnValue.Add(new ModifiedRationalSummary(maxQ, pipeQ, discharge, beforeQ, totalQ, maxFluxQ, currentQ, backwaterQ, outflowQ, networkFlux));
            }
            return returnValue;
        }

        /// <summary>
        /// The ICPR getters below read their fields without consulting this flag.
        /// </summary>
        public bool GetHasICPRMResults(int id) {
            return GetBoolValue(id, OFFSET_HASICPRRESULTS);
        }

        public double GetICPRConvergenceTolerance(int id) {
            return GetValue(id, OFFSET_ICPRCONVERGENCE);
        }

        public int GetMaximumIterations(int id) {
            return GetInt32Value(id, OFFSET_ICPRLOOPS);
        }

        /// <summary>
        /// Stored in seconds and returned in hours, like the output increment.
        /// </summary>
        public double GetICPRTimeStep(int id) {
            double seconds = GetValue(id, OFFSET_ICPRTIMESTEP);
            return Unit.Hours.ConvertFrom(seconds, Unit.Seconds);
        }

        public int GetNetworkType(int id) {
            return GetInt32Value(id, OFFSET_NETWORKTYPE);
        }

        /// <summary>
        /// Unlike the other time values, run time is returned as stored, without conversion to
        /// hours.
        /// </summary>
        public double GetRunTime(int id) {
            return GetValue(id, OFFSET_RUNTIME);
        }

        public override long SectionSize {
            get { return this.m_sectionSize; }
        }
    }
}
