/*
 * Reads the channel section of a binary output file and serves per-channel hydraulic tables from
 * it. ChannelsFileSectionReader.InitializeSection reads a header and a list of channel
 * definitions, then builds and initializes two nested readers. The standard reader covers rating
 * tables and cross sections. The irregular reader covers lowest elevation, ground elevation,
 * subsections and other n values, and each nested reader starts at the parent SectionOffset plus a
 * stored relative offset. Outer lookups first confirm the id in the definition list (and, for
 * irregular data, the irregular type), then delegate to a nested reader that seeks to an element
 * offset and parses the record. All readers share one BinaryReader, so every read repositions the
 * stream, and InitializeSection must run before any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels.CrossSections;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels;
using IChannelCrossSection = Syrofen.Calculations.HHSolver.Domain.IChannelCrossSection;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.Channels
{
    /// <summary>
    /// Entry point for channel data; it implements both the standard and irregular reader
    /// interfaces by forwarding to the nested readers built in InitializeSection.
    /// </summary>
    public class ChannelsFileSectionReader : FileSectionReaderBase, IChannelFileSectionReader, IChannelIrregularFileSectionReader
    {
        /// <summary>
        /// Byte total built up in InitializeSection from the header, the definition records and
        /// both nested sections' reported sizes.
        /// </summary>
        long m_sectionSize;

        /// <summary>
        /// Relative to this section's SectionOffset; it is read from the header only when at least
        /// one definition exists.
        /// </summary>
        private long StandardChannelSectionOffset { get; set; }
        private long IrregularChannelSectionOffset { get; set; }
        /// <summary>
        /// Keyed by the internal counter; Dictionary.Add throws on a duplicate counter, so the file
        /// must hold unique counters. Lookups use the Channels list instead.
        /// </summary>
        private IDictionary<int, IChannelSectionDefinition> ChannelDefinitions { get; set; }
        /// <summary>
        /// Same definitions in file order; every lookup searches it linearly by OwnerID.
        /// </summary>
        private List<IChannelSectionDefinition> Channels { get; set; }
        private StandardChannelFileSectionReader StandardChannelSectionReader { get; set; }
        private IrregularChannelFileSectionReader IrregularChannelSectionReader { get; set; }

        public ChannelsFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Channels, sectionOffset, reader)
        {
        }

        /// <summary>
        /// Returns null when no definition has this OwnerID; otherwise the standard reader must
        /// hold an entry for the same id or its dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public IChannelRatingTable ReadChannelRatingTableFor(int id)
        {
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id);
            IChannelRatingTable table = null;
            if (channel != null)
            {
                table = StandardChannelSectionReader.ReadChannelRatingTableFor(id);
            }
            return table;
        }

        public IChannelCrossSection ReadCrossSectionFor(int id)
        {
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id);
            IChannelCrossSection table = null;
            if (channel != null)
            {
                table = StandardChannelSectionReader.ReadCrossSectionFor(id);
            }
            return table;
        }


        /// <summary>
        /// Only irregular channels qualify: an unknown id or another channel type yields NaN
        /// without touching the stream.
        /// </summary>
        public double ReadLowestElevationFor(int id)
        {
            double lowElev = double.NaN;
            // When the section had zero definitions the nested readers are never created, but Find
            // returns null first, so they are never dereferenced.
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id && d.mChanType == Constants.Glo_CHNirregular);
            if (channel != null)
            {
                lowElev = IrregularChannelSectionReader.ReadLowestElevationFor(id);
            }
            return lowElev;
        }

        /// <summary>
        /// Null for unknown or non-irregular ids, using the same type guard as
        /// ReadLowestElevationFor.
        /// </summary>
        public IGroundElevationTable ReadGroundElevationTableFor(int id)
        {
            IGroundElevationTable table = null;
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id && d.mChanType == Constants.Glo_CHNirregular);
            if (channel != null)
            {
                table = IrregularChannelSectionReader.ReadGroundElevationTableFor(id);
            }
            return table;
        }

        public IList<IChannelSubsection> ReadSubsectionsFor(int id)
        {
            IList<IChannelSubsection> subsections = null;
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id && d.mChanType == Constants.Glo_CHNirregular);
            if (channel != null)
            {
                subsections = IrregularChannelSectionReader.ReadSubsectionsFor(id);
            }
            return subsections;
        }

        /// <summary>
        /// Returns the irregular reader's flat list of other-n entries, or null when the id is
        /// unknown or not irregular.
        /// </summary>
        public IList<IChannelOtherSubsection> ReadOthernFor(int id)
        {
            IList<IChannelOtherSubsection> otherNs = null;
            IChannelSectionDefinition channel = Channels.Find(d => d.OwnerID == id && d.mChanType == Constants.Glo_CHNirregular);
            if (channel != null)
            {
                otherNs = IrregularChannelSectionReader.ReadOthernFor(id);
            }
            return otherNs;
        }

        /// <summary>
        /// Layout: two Int32 counts, then, only if the second count is positive, two Int64 offsets
        /// and five Int32 fields per definition. Example: 3 definitions give 8 + 16 + 3×20 = 84
        /// bytes here, before the nested section sizes are added.
        /// </summary>
        public override void InitializeSection()
        {
            // The first count is read so the stream moves past it; only the second count sizes the
            // collections and drives the loop.
            int sectionCount = Reader.ReadInt32();
            int id2SectionCount = Reader.ReadInt32();
            ChannelDefinitions = new Dictionary<int, IChannelSectionDefinition>(id2SectionCount);
            Channels = new List<IChannelSectionDefinition>(id2SectionCount);
            m_sectionSize = 2 * sizeof(Int32);
            // With zero definitions the offsets and nested readers stay unset, and lookups still
            // return their null or NaN defaults because Find matches nothing.
            if (id2SectionCount > 0)
            {
                StandardChannelSectionOffset = Reader.ReadInt64();
                m_sectionSize += sizeof(Int64);
                IrregularChannelSectionOffset = Reader.ReadInt64();
                m_sectionSize += sizeof(Int64);

                for (int i = 0; i < id2SectionCount; ++i)
                {
                    int userLabel = Reader.ReadInt32();
                    int revLabel = Reader.ReadInt32();
                    int typeNum = Reader.ReadInt32();
                    int internalCounter = Reader.ReadInt32();
                    int internalOwnerCounter = Reader.ReadInt32();

                    IChannelSectionDefinition channel = new ChannelSectionDefinition(userLabel, revLabel, typeNum, internalCounter, internalOwnerCounter);
                    ChannelDefinitions.Add(internalCounter, channel);
                    Channels.Add(channel);
                    m_sectionSize += (5 * sizeof(Int32));
                }

                // The nested offsets are relative, so they are added to this section's absolute
                // SectionOffset. Each nested InitializeSection moves the shared reader, which is
                // why the definition loop must finish before this point.
                StandardChannelSectionReader = new StandardChannelFileSectionReader(SectionOffset + StandardChannelSectionOffset, Reader);
                StandardChannelSectionReader.InitializeSection();
                m_sectionSize += StandardChannelSectionReader.SectionSize;

                IrregularChannelSectionReader = new IrregularChannelFileSectionReader(SectionOffset + IrregularChannelSectionOffset, Reader);
                IrregularChannelSectionReader.InitializeSection();
                m_sectionSize += IrregularChannelSectionReader.SectionSize;
            }
        }

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }

    /// <summary>
    /// Serves irregular-channel records. Each element id maps to four offsets relative to
    /// SectionOffset, indexed by the constants below.
    /// </summary>
    public class IrregularChannelFileSectionReader : FileSectionReaderBase, IChannelIrregularFileSectionReader
    {
        long m_sectionSize;

        private const int LOWEST_ELEVATION_OFFSET = 0;
        private const int GROUND_ELEVATION_OFFSET = 1;
        private const int SUBSEC_OFFSET = 2;
        private const int OTHERN_OFFSET = 3;

        /// <summary>
        /// Key is the element id from the file; the value holds four offsets in the order lowest
        /// elevation, ground elevation, subsections, other n.
        /// </summary>
        private IDictionary<int, long[]> ElementOffsetMs { get; set; }

        public IrregularChannelFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Channels, sectionOffset, reader)
        {
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id absent from the offset table; the callers in
        /// ChannelsFileSectionReader check the channel type first.
        /// </summary>
        public double ReadLowestElevationFor(int id)
        {
            long[] offsets = ElementOffsetMs[id];
            long position = offsets[LOWEST_ELEVATION_OFFSET];
            Seek(SectionOffset + position);
            return ReadDouble();
        }

        /// <summary>
        /// Seeks to the lowest-elevation slot and reads that value. It then reads the point count
        /// that follows, then count pairs of percent-of-reach and elevation.
        /// </summary>
        public IGroundElevationTable ReadGroundElevationTableFor(int id)
        {
            long[] offsets = ElementOffsetMs[id];
            long position = offsets[LOWEST_ELEVATION_OFFSET];
            Seek(SectionOffset + position);
            double lowestElevation = ReadDouble();
            int count = ReadInt32();
            IGroundElevationTable gdTable = new GroundElevationTable(count);
            for (int i = 0; i < count; i++)
            {
                double percentReach = ReadDouble();
                double elev = ReadDouble();
                // Each point keeps both its absolute elevation and its height above the lowest
                // elevation; for example, lowest 100.0 and elev 102.5 give 2.5.
                double relElevation = elev - lowestElevation;

                gdTable.Add(percentReach, relElevation, elev);
            }
            return gdTable;
        }

        /// <summary>
        /// Record: an Int32 count, then per subsection an Int32 segment position, three doubles and
        /// a string. The string is read last but passed to ChannelSubsection second.
        /// </summary>
        public IList<IChannelSubsection> ReadSubsectionsFor(int id)
        {
            long[] offsets = ElementOffsetMs[id];
            long position = offsets[SUBSEC_OFFSET];
            Seek(SectionOffset + position);
            int count = ReadInt32();
            IList<IChannelSubsection> subsections = new List<IChannelSubsection>(count);
            for (int i = 0; i < count; i++)
            {
                int segpos = ReadInt32();
                double mann = ReadDouble();
                double percent = ReadDouble();
                double elev = ReadDouble();
                string desc = ReadString();
                subsections.Add(new ChannelSubsection(segpos, desc, mann, percent, elev));
            }
            return subsections;
        }

        /// <summary>
        /// Reads two counts, then count × count2 triples into one flat list in row-major order; for
        /// example, counts 2 and 3 yield 6 entries.
        /// </summary>
        public IList<IChannelOtherSubsection> ReadOthernFor(int id)
        {
            long[] offsets = ElementOffsetMs[id];
            long position = offsets[OTHERN_OFFSET];
            Seek(SectionOffset + position);
            int count = ReadInt32();
            int count2 = ReadInt32();
            IList<IChannelOtherSubsection> otherNs = new List<IChannelOtherSubsection>(count);
            for (int i = 0; i < count; i++)
            {
                for (int x = 0; x < count2; x++)
                {
                    double percen2 = ReadDouble();
                    double otherN = ReadDouble();
                    double segLen = ReadDouble();

                    otherNs.Add(new ChannelOtherSubsection(percen2, otherN, segLen));
                }
            }

            return otherNs;
        }

        /// <summary>
        /// Layout: Int64 section size, two Int32 counts, then per element an Int32 key and four
        /// Int64 offsets (36 bytes each). A duplicate key makes Dictionary.Add throw.
        /// </summary>
        public override void InitializeSection()
        {
            m_sectionSize = ReadInt64();

            int sectionCount = ReadInt32();
            int id2SectionCount = ReadInt32();
            ElementOffsetMs = new Dictionary<int, long[]>(id2SectionCount);
            if (id2SectionCount > 0)
            {
                for (int i = 0; i < id2SectionCount; ++i)
                {
                    int elemkey1 = ReadInt32();
                    long tableOffset1 = ReadInt64();//read LongInt
                    long tableOffset2 = ReadInt64();
                    long tableOffset3 = ReadInt64();
                    long tableOffset4 = ReadInt64();

                    ElementOffsetMs.Add(elemkey1, new long[] { tableOffset1, tableOffset2, tableOffset3, tableOffset4 });
                }
            }

        }

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }

    /// <summary>
    /// Serves rating tables and cross sections. Each element id maps to two offsets relative to
    /// SectionOffset: index 0 for the rating table, index 1 for the cross section.
    /// </summary>
    public class StandardChannelFileSectionReader : FileSectionReaderBase
    {
        long m_sectionSize;

        private IDictionary<int, long[]> ElementOffsets { get; set; }

        public StandardChannelFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Channels, sectionOffset, reader)
        {
        }

        /// <summary>
        /// Each row is an Int32 label, a bool and eleven doubles read in fixed order. The read
        /// order must match the file exactly, or every later field shifts.
        /// </summary>
        public IChannelRatingTable ReadChannelRatingTableFor(int id)
        {
            long[] offsets = ElementOffsets[id];
            long position = offsets[0];
            Seek(SectionOffset + position);
            
            int count = ReadInt32();

            IChannelRatingTable table = new ChannelRatingTable(count);
            for (int i = 0; i < count; i++)
            {
                int id2Label = ReadInt32();
                bool hasVelocityHead = ReadBool();
                double flow = ReadDouble();
                double wsTimeAvgVel = ReadDouble();
                double time = ReadDouble();
                double wsElev = ReadDouble();
                double wsFlow = ReadDouble();
                double wsFlowAvgVel = ReadDouble();
                double wsArea = ReadDouble();
                double top = ReadDouble();
                double wsHydDepth = ReadDouble();
                double wsDepth = ReadDouble();
                double wsElevAlt = ReadDouble();
                
                table.Add(id2Label, hasVelocityHead, flow, wsTimeAvgVel, time, 
                    wsElev, wsFlow, wsFlowAvgVel, wsArea, top, wsHydDepth, wsDepth, wsElevAlt);
            }

            return table;
        }

        /// <summary>
        /// Builds a GenericCrossSection and calls GenerateCrossSection(null) on it before any point
        /// is added. It then appends count distance/elevation pairs in file order.
        /// </summary>
        public IChannelCrossSection ReadCrossSectionFor(int id)
        {
            long[] offsets = ElementOffsets[id];
            long position = offsets[1];
            Seek(SectionOffset + position);
            int count = ReadInt32();

            IChannelCrossSection xs = new GenericCrossSection();
            xs.GenerateCrossSection(null);
            for (int i = 0; i < count; i++)
            {
                double distance = ReadDouble();
                double elevation = ReadDouble();
                xs.Add(new CrossSectionPoint(distance, elevation));
            }

            return xs;
        }

        /// <summary>
        /// Layout: Int64 section size, two Int32 counts, then per element an Int32 key and two
        /// Int64 offsets (20 bytes each). A zero count leaves an empty table, so any lookup then
        /// throws KeyNotFoundException.
        /// </summary>
        public override void InitializeSection()
        {
            m_sectionSize = ReadInt64();
            int sectionCount = ReadInt32();
            
            int id2SectionCount = ReadInt32();
            ElementOffsets = new Dictionary<int, long[]>(id2SectionCount);
            for (int i = 0; i < id2SectionCount; ++i)
            {
                int elemkey1 = ReadInt32();
                long tableOffset1 = ReadInt64();//read LongInt
                long tableOffset2 = ReadInt64();

                ElementOffsets.Add(elemkey1, new long[] { tableOffset1, tableOffset2 });
            }
        }

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
