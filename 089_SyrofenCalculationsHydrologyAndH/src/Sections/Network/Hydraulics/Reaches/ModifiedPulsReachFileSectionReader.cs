/*
 * Reads per-reach modified Puls routing results from a binary output stream. InitializeSection
 * reads the section header and a table of (id, record offset) pairs into Offsets. Each getter then
 * finds the id, seeks to SectionOffset + record offset + a fixed field offset, and reads one value
 * or a run of rows. A record is a fixed 244-byte block of counts and scalars. Three
 * variable-length tables follow it, and their lengths come from the record's own counts, so the
 * table readers read those counts first. The count and table getters return 0 or an empty list for
 * an id with no entry, and every getter moves the shared reader's position.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Network;
using Syrofen.Support.Units;
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Hydraulics.Reaches
{
    public class ModifiedPulsReachFileSectionReader : FileSectionReaderBase
    {
        /// <summary>
        /// Byte length of the whole section, as read from its header; ReachFileSectionReader adds
        /// it to find where the next sub-section starts.
        /// </summary>
        private long m_sectionSize;

        // Offsets are relative to the section offset within this class
        private const long OFFSET_NELEVATIONS = 0;
        /// <summary>
        /// The record begins with three Int32 counts at 0, 4 and 8 (elevations,
        /// average-infiltration rows, head-depth rows), so the first double starts at 12. Each
        /// constant adds the width of the field before it: 4 after an Int32, 8 after a double.
        /// </summary>
        private const long OFFSET_NAVERAGEINFILTRATIONTABLE = OFFSET_NELEVATIONS + 4;
        private const long OFFSET_NHEADDEPTHINFILTRATIONTABLE = OFFSET_NAVERAGEINFILTRATIONTABLE + 4;
        private const long OFFSET_STARTINGVOLUME = OFFSET_NHEADDEPTHINFILTRATIONTABLE + 4;
        private const long OFFSET_STARTINGWSELEVATION = OFFSET_STARTINGVOLUME + 8;
        private const long OFFSET_STARTINGOUTFLOW = OFFSET_STARTINGWSELEVATION + 8;
        private const long OFFSET_STARTINGINFILTRATION = OFFSET_STARTINGOUTFLOW + 8;
        private const long OFFSET_STARTINGTOTALQOUT = OFFSET_STARTINGINFILTRATION + 8;
        private const long OFFSET_TIMEINCREMENT = OFFSET_STARTINGTOTALQOUT + 8;
        private const long OFFSET_INITIALVOLUME = OFFSET_TIMEINCREMENT + 8;
        private const long OFFSET_HYGVOLUMEIN = OFFSET_INITIALVOLUME + 8;
        private const long OFFSET_INFILTRATIONVOLUME = OFFSET_HYGVOLUMEIN + 8;
        private const long OFFSET_HYDROGRAPHVOLUMEOUT = OFFSET_INFILTRATIONVOLUME + 8;
        private const long OFFSET_RETAINEDVOLUME = OFFSET_HYDROGRAPHVOLUMEOUT + 8;
        private const long OFFSET_UNROUTEDVOLUME = OFFSET_RETAINEDVOLUME + 8;
        private const long OFFSET_PERCENTOFINFLOWVOLUME = OFFSET_UNROUTEDVOLUME + 8;
        private const long OFFSET_CHANNELLENGTH = OFFSET_PERCENTOFINFLOWVOLUME + 8;
        /// <summary>
        /// The section count is an Int32 at 124, so the section length after it sits at 128 rather
        /// than 132.
        /// </summary>
        private const long OFFSET_SECTIONCOUNT = OFFSET_CHANNELLENGTH + 8;
        private const long OFFSET_SECTIONLENGTH = OFFSET_SECTIONCOUNT + 4;
        private const long OFFSET_TRAVELTIME = OFFSET_SECTIONLENGTH + 8;
        private const long OFFSET_WEIGHTEDFLOW = OFFSET_TRAVELTIME + 8;
        private const long OFFSET_OVERFLOWELEVATION = OFFSET_WEIGHTEDFLOW + 8;
        private const long OFFSET_PEAKINFLOW = OFFSET_OVERFLOWELEVATION + 8;
        private const long OFFSET_PEAKINFLOWTIME = OFFSET_PEAKINFLOW + 8;
        private const long OFFSET_PEAKOUTFLOW = OFFSET_PEAKINFLOWTIME + 8;
        private const long OFFSET_PEAKOUTFLOWTIME = OFFSET_PEAKOUTFLOW + 8;
        private const long OFFSET_PEAKINFILTRATION = OFFSET_PEAKOUTFLOWTIME + 8;
        private const long OFFSET_PEAKINFILTRATIONTIME = OFFSET_PEAKINFILTRATION + 8;
        /// <summary>
        /// The infiltration method is an Int32 at 208, so the flow-rate doubles after it start at
        /// 212 and the last scalar, KEXP, sits at 236.
        /// </summary>
        private const long OFFSET_INFILTRATIONMETHOD = OFFSET_PEAKINFILTRATIONTIME + 8;
        private const long OFFSET_CONSTANTFLOWRATE = OFFSET_INFILTRATIONMETHOD + 4;
        private const long OFFSET_AVERAGEFLOWRATE = OFFSET_CONSTANTFLOWRATE + 8;
        private const long OFFSET_INFILTRATIONRATE = OFFSET_AVERAGEFLOWRATE + 8;
        private const long OFFSET_KEXP = OFFSET_INFILTRATIONRATE + 8;
        /// <summary>
        /// The fixed part ends at 244. The EVQ table starts here, the average infiltration table
        /// follows right after it, and the head-depth table follows that, with no gaps between
        /// them.
        /// </summary>
        private const long OFFSET_EVQTABLE = OFFSET_KEXP + 8;

        public ModifiedPulsReachFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Reaches, sectionOffset, reader)
        {
            // Created empty here, so a count or table getter called before InitializeSection finds
            // no id and returns 0 or an empty list instead of failing.
            Offsets = new List<KeyValuePair<int, long>>();
        }

        /// <summary>
        /// Reads the header in sequence with no Seek of its own, so the reader must already be at
        /// the section start. The layout is an Int32 version, an Int64 section size, an Int32 entry
        /// count, then that many pairs of Int32 id and Int64 record offset at 12 bytes each. For
        /// example, 3 entries make a 16 + 36 = 52-byte header.
        /// </summary>
        public override void InitializeSection()
        {
            int sectionVersion = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();

            // Read the IDs and offsets for each item in this section
            int offsetCount = Reader.ReadInt32();
            for (int i = 0; i < offsetCount; i++)
            {
                int id = Reader.ReadInt32();
                long offset = Reader.ReadInt64();
                // Entries keep file order. FindIndex in the getters returns the first match, so if
                // an id appears twice, the earlier record is the one read.
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        /// <summary>
        /// Reads the Int32 row count of the EVQ table at record offset 0. GetEVQTable uses it to
        /// size its loop, and the two infiltration table readers use it to skip past that table.
        /// </summary>
        public int GetElevationCount(int id)
        {
            int count = 0;
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                // The absolute position is section start + record offset + field offset. For
                // example, a section at 1000 and a record at 52 put this field at 1052.
                long pos = SectionOffset + Offsets[offsetIndex].Value + OFFSET_NELEVATIONS;
                Seek(pos);
                count = Reader.ReadInt32();
            }
            return count;
        }

        /// <summary>
        /// Row count of the average infiltration table, at record offset 4;
        /// GetHeadDepthInfiltrationTable also needs it to skip that table.
        /// </summary>
        public int GetAverageInfiltrationTableCount(int id)
        {
            int count = 0;
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                long pos = SectionOffset + Offsets[offsetIndex].Value + OFFSET_NAVERAGEINFILTRATIONTABLE;
                Seek(pos);
                count = Reader.ReadInt32();
            }
            return count;
        }

        /// <summary>
        /// Row count of the head-depth infiltration table, at record offset 8; it returns 0 for an
        /// unknown id.
        /// </summary>
        public int GetHeadDepthInfiltrationTableCount(int id)
        {
            int count = 0;
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                long pos = SectionOffset + Offsets[offsetIndex].Value + OFFSET_NHEADDEPTHINFILTRATIONTABLE;
                Seek(pos);
                count = Reader.ReadInt32();
            }
            return count;
        }

        public double GetChannelLength(int id)
        {
            return GetValue(id, OFFSET_CHANNELLENGTH);
        }

        public double GetTravelTime(int id)
        {
            // Rounds the stored value to a whole number with halves going away from zero before
            // conversion: 5399.5 becomes 5400, 5399.4 becomes 5399 and -0.5 becomes -1.
            double rawValue = System.Math.Round(GetValue(id, OFFSET_TRAVELTIME), 0, MidpointRounding.AwayFromZero);
            // The stored figure is treated as seconds and returned in hours. Of the time getters
            // here, only travel time is rounded first.
            return Unit.Hours.ConvertFrom(rawValue, Unit.Seconds);
        }

        /// <summary>
        /// An Int32 at record offset 124, read with its own lookup rather than through GetValue,
        /// which the double fields use. It returns 0 when the id has no entry.
        /// </summary>
        public int GetSectionCount(int id)
        {
            int count = 0;
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                long pos = SectionOffset + OFFSET_SECTIONCOUNT + Offsets[offsetIndex].Value;
                Seek(pos);
                count = Reader.ReadInt32();
            }
            return count;
        }

        public double GetOverflowElevation(int id)
        {
            return GetValue(id, OFFSET_OVERFLOWELEVATION);
        }

        public double GetSectionLength(int id)
        {
            return GetValue(id, OFFSET_SECTIONLENGTH);
        }

        public double GetWeightedFlow(int id)
        {
            return GetValue(id, OFFSET_WEIGHTEDFLOW);
        }

        public double GetStartingWSElevation(int id)
        {
            return GetValue(id, OFFSET_STARTINGWSELEVATION);
        }

        public double GetStartingVolume(int id)
        {
            return GetValue(id, OFFSET_STARTINGVOLUME);
        }

        public double GetStartingOutflow(int id)
        {
            return GetValue(id, OFFSET_STARTINGOUTFLOW);
        }

        public double GetStartingInfiltration(int id)
        {
            return GetValue(id, OFFSET_STARTINGINFILTRATION);
        }

        public double GetStartingTotalQOut(int id)
        {
            return GetValue(id, OFFSET_STARTINGTOTALQOUT);
        }

        /// <summary>
        /// Stored as seconds and returned in hours without rounding, the same as the three
        /// peak-time getters below.
        /// </summary>
        public double GetTimeIncrement(int id)
        {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_TIMEINCREMENT), Unit.Seconds);
        }

        public double GetPeakinflow(int id)
        {
            return GetValue(id, OFFSET_PEAKINFLOW);
        }

        public double GetPeakInflowTime(int id)
        {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_PEAKINFLOWTIME), Unit.Seconds);
        }

        public double GetPeakOutflow(int id)
        {
            return GetValue(id, OFFSET_PEAKOUTFLOW);
        }

        public double GetPeakOutflowTime(int id)
        {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_PEAKOUTFLOWTIME), Unit.Seconds);
        }

        public double GetPeakInfiltration(int id)
        {
            return GetValue(id, OFFSET_PEAKINFILTRATION);
        }

        public double GetPeakInfiltrationTime(int id)
        {
            return Unit.Hours.ConvertFrom(GetValue(id, OFFSET_PEAKINFILTRATIONTIME), Unit.Seconds);
        }

        /// <summary>
        /// Reads one row per elevation, each eight doubles or 64 bytes, starting at record offset
        /// 244. GetElevationCount seeks to a different field, so the Seek below has to come after
        /// it. An unknown id gives a count of 0 and an empty list.
        /// </summary>
        public IList<IEVQTableRow> GetEVQTable(int id)
        {
            int elevationCount = GetElevationCount(id);
            IList<IEVQTableRow> table = new List<IEVQTableRow>(elevationCount);
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                long pos = SectionOffset + OFFSET_EVQTABLE + Offsets[offsetIndex].Value;
                Seek(pos);
                for (int i = 0; i < elevationCount; i++)
                {
                    double elevationFt = Reader.ReadDouble();
                    double storageFt = Reader.ReadDouble();
                    double area = Reader.ReadDouble();
                    double storageIn = Reader.ReadDouble();
                    double flow = Reader.ReadDouble();
                    double infiltration = Reader.ReadDouble();
                    // All eight doubles are read so that the next row starts exactly 64 bytes
                    // later. Only seven of them go into the row object.
                    double reach = Reader.ReadDouble();
                    double total = Reader.ReadDouble();
                    table.Add(new EVQTableRow(elevationFt, storageFt, area, storageIn, flow, infiltration, total));
                }
            }
            return table;
        }

        public double GetInitialVolume(int id)
        {
            return GetValue(id, OFFSET_INITIALVOLUME);
        }

        public double GetHYGVolumeIn(int id)
        {
            return GetValue(id, OFFSET_HYGVOLUMEIN);
        }

        public double GetInfiltration(int id)
        {
            return GetValue(id, OFFSET_INFILTRATIONVOLUME);
        }

        public double GetHYGVolumeOut(int id)
        {
            return GetValue(id, OFFSET_HYDROGRAPHVOLUMEOUT);
        }

        public double GetRetainedVolume(int id)
        {
            return GetValue(id, OFFSET_RETAINEDVOLUME);
        }

        public double GetUnroutedVolume(int id)
        {
            return GetValue(id, OFFSET_UNROUTEDVOLUME);
        }

        public double GetPercentOfInflowVolume(int id)
        {
            return GetValue(id, OFFSET_PERCENTOFINFLOWVOLUME);
        }

        /// <summary>
        /// The average table starts straight after the EVQ table, at 244 + elevation count × 64.
        /// For example, 3 elevations put it at record offset 436. Each row is three doubles, 24
        /// bytes.
        /// </summary>
        public IList<IInfiltrationResultsRow> GetAverageInfiltrationTable(int id)
        {
            IList<IInfiltrationResultsRow> table = new List<IInfiltrationResultsRow>();
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                // Both counts are read before the Seek below, because each count getter seeks to
                // its own field and would otherwise move the reader off the table.
                int count = GetAverageInfiltrationTableCount(id);
                int eCount = GetElevationCount(id);
                long evqTableSize = eCount * 8 * 8;
                long pos = SectionOffset + OFFSET_EVQTABLE + Offsets[offsetIndex].Value + evqTableSize;
                Seek(pos);
                for (int i = 0; i < count; i++)
                {
                    double elevation = Reader.ReadDouble();
                    double o = Reader.ReadDouble();
                    double infRate = Reader.ReadDouble();
                    // The stored order is elevation, second value, rate, but the constructor takes
                    // elevation, rate, second value, so the last two are passed crosswise.
                    table.Add(new InfiltrationResultsRow(elevation, infRate, o));
                }
            }
            return table;
        }

        /// <summary>
        /// The head-depth table follows both earlier tables and starts at 244 + elevations × 64 +
        /// average rows × 24. For example, 3 elevations and 2 average rows give 244 + 192 + 48 =
        /// 484. Each row is seven doubles, 56 bytes.
        /// </summary>
        public IList<IInfiltrationHeadDepthResultsRow> GetHeadDepthInfiltrationTable(int id)
        {
            IList<IInfiltrationHeadDepthResultsRow> table = new List<IInfiltrationHeadDepthResultsRow>();
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                int count = GetHeadDepthInfiltrationTableCount(id);
                int eCount = GetElevationCount(id);
                long evqTableSize = eCount * 8 * 8;
                // This is the average infiltration row count, read here only to skip that table's
                // 24-byte rows.
                int headCount = GetAverageInfiltrationTableCount(id);
                long headTableSize = headCount * 3 * 8;
                long pos = SectionOffset + Offsets[offsetIndex].Value + OFFSET_EVQTABLE + evqTableSize + headTableSize;
                Seek(pos);
                for (int i = 0; i < count; i++)
                {
                    double depth = Reader.ReadDouble();
                    double infiltrationRate = Reader.ReadDouble();
                    double elevation = Reader.ReadDouble();
                    double o = Reader.ReadDouble();
                    double o1 = Reader.ReadDouble();
                    double o2 = Reader.ReadDouble();
                    double o3 = Reader.ReadDouble();
                    // The stored order is depth, rate, elevation, then four further values. The
                    // constructor receives depth, the 4th, the 6th, rate, elevation, the 5th and
                    // the 7th stored values, in that order.
                    table.Add(new InfiltrationHeadDepthResultsRow(depth, o, o2, infiltrationRate, elevation, o1, o3));
                }
            }
            return table;
        }

        /// <summary>
        /// An Int32 at record offset 208, returned as a raw code. It is 0 when the id has no entry,
        /// so a 0 alone does not show whether the reach was found.
        /// </summary>
        public int GetInfiltrationMethod(int id)
        {
            int method = 0;
            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                long pos = SectionOffset + OFFSET_INFILTRATIONMETHOD + Offsets[offsetIndex].Value;
                Seek(pos);
                method = Reader.ReadInt32();
            }
            return method;
        }

        public double GetConstantFlowRate(int id)
        {
            return GetValue(id, OFFSET_CONSTANTFLOWRATE);
        }

        public double GetAverageFlowRate(int id)
        {
            return GetValue(id, OFFSET_AVERAGEFLOWRATE);
        }

        public double GetInfiltrationRate(int id)
        {
            return GetValue(id, OFFSET_INFILTRATIONRATE);
        }

        public double GetKexp(int id)
        {
            return GetValue(id, OFFSET_KEXP);
        }

        #region Properties

        /// <summary>
        /// Set from the header in InitializeSection; it is 0 until that runs.
        /// </summary>
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }

        #endregion
    }
}
