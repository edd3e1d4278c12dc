/*
 * Reads the hydrographs section, where each hydrograph is identified by an owner id and its own
 * id. InitializeSection must run first: it reads the section header and a directory mapping each
 * (owner, id) pair to an offset relative to the section start. Every getter looks the pair up in
 * that directory, seeks to the hydrograph's record plus a fixed field offset and reads from there.
 * A record holds six 8-byte doubles (start time, increment, end time, peak flow, time to peak,
 * volume), followed by an int32 flow count and that many doubles.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common
{
    public class HydrographsFileSectionReader : FileSectionReaderBase, IHydrographFileSectionReader
    {
        /// <summary>
        /// Set by InitializeSection from the header; zero before that.
        /// </summary>
        private long m_sectionSize;
        /// <summary>
        /// Number of 8-byte scalar fields before the flow series, so the series count sits 6 * 8 =
        /// 48 bytes into a record.
        /// </summary>
        private const int FIELDCOUNT = 6;
        private const int STARTTIMEFIELDINDEX = 0;
        private const int INCREMENTFIELDINDEX = 1;
        private const int ENDTIMEFIELDINDEX = 2;
        private const int QPFIELDINDEX = 3;
        private const int TPHFIELDINDEX = 4;
        private const int VHFIELDINDEX = 5;
        public HydrographsFileSectionReader(long sectionOffset, System.IO.BinaryReader reader)
        :base(OutputSectionType.Hydrographs, sectionOffset, reader)
        {
            HydrographOffsets = new List<KeyValuePair<KeyValuePair<int, int>, long>>();
        }
        public override void InitializeSection()
        {
            // Seeks explicitly, so this works wherever the reader was left. The header is an int32
            // version, an int32 hydrograph count and an int64 size, followed by 16-byte directory
            // entries.
            Seek(SectionOffset);
            int version = Reader.ReadInt32();
            int numHydrographs = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            Offsets = new List<KeyValuePair<int, long>>(numHydrographs);
            for (int i = 0; i < numHydrographs; i++)
            {
                int hydOwnerID = Reader.ReadInt32();
                int hydID = Reader.ReadInt32();
                long offset = Reader.ReadInt64();
                // Directory entries keep file order and duplicate pairs are not merged, so the
                // lookups below find the first matching entry.
                HydrographOffsets.Add(new KeyValuePair<KeyValuePair<int, int>, long>(new KeyValuePair<int, int>(hydOwnerID, hydID), offset));
            }
        }
        #region IHydrographFileSectionReader Members
        public double GetQp(int ownerID, int id)
        {
            // Linear search over the directory on every call, so each lookup costs time in
            // proportion to the number of hydrographs.
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            // NaN is the not-found result. Callers must test it with double.IsNaN, because NaN
            // never compares equal to itself.
            double Qp = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                // Record offset plus field offset. For a record at 200, peak flow is field 3 and
                // is read at SectionOffset + 200 + 24.
                offset = offset + FieldTypeOffset(QPFIELDINDEX);
                Seek(SectionOffset + offset);
                Qp = Reader.ReadDouble();
            }
            return Qp;
        }
        public double GetTpH(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            double Tp = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                offset = offset + FieldTypeOffset(TPHFIELDINDEX);
                Seek(SectionOffset + offset);
                // The stored time to peak is read as seconds and converted into hours, so 5400
                // becomes 1.5.
                Tp = (Unit.Hours).ConvertFrom(Reader.ReadDouble(), Unit.Seconds);
            }
            return Tp;
        }
        public double GetVh(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            double V = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                offset = offset + FieldTypeOffset(VHFIELDINDEX);
                Seek(SectionOffset + offset);
                V = Reader.ReadDouble();
            }
            return V;
        }
        public double GetStartTime(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            double startTime = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                offset = offset + FieldTypeOffset(STARTTIMEFIELDINDEX);
                Seek(SectionOffset + offset);
                startTime = Reader.ReadDouble();
            }
            return startTime;
        }
        public double GetIncrement(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            double timeStep = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                offset = offset + FieldTypeOffset(INCREMENTFIELDINDEX);
                Seek(SectionOffset + offset);
                timeStep = Reader.ReadDouble();
            }
            return timeStep;
        }
        public double GetEndTime(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            double endTime = double.NaN;
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                offset = offset + FieldTypeOffset(ENDTIMEFIELDINDEX);
                Seek(SectionOffset + offset);
                endTime = Reader.ReadDouble();
            }
            return endTime;
        }
        public double[] GetFlows(int ownerID, int id)
        {
            int hydIndex = HydrographOffsets.FindIndex(kv => kv.Key.Key == ownerID && kv.Key.Value == id);
            // An unknown hydrograph yields an empty array rather than null, so callers can iterate
            // over the result without a check.
            double[] flows = new double[0];
            if (hydIndex > -1)
            {
                long offset = HydrographOffsets[hydIndex].Value;
                // Passing FIELDCOUNT skips all six scalar fields and lands on the int32 flow
                // count, which is followed by that many doubles.
                offset = offset + FieldTypeOffset(FIELDCOUNT);
                Seek(SectionOffset + offset);
                int numFlows = Reader.ReadInt32();
                flows = new double[numFlows];
                for (int i = 0; i < numFlows; i++)
                {
                    flows[i] = Reader.ReadDouble();
                }
            }
            return flows;
        }
        #endregion
        #region IFileSection Members
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Maps a field index to its byte position inside a record. Every scalar field is one
        /// 8-byte double, so index 4 lands at byte 32.
        /// </summary>
        private long FieldTypeOffset(int field)
        {
            // Theres 8 bytes associated with each type of data
            return 8 * field;
        }
        /// <summary>
        /// Directory built by InitializeSection. The key is (owner id, hydrograph id) and the value
        /// is the record offset from the section start. It stays empty until InitializeSection
        /// runs.
        /// </summary>
        private List<KeyValuePair<KeyValuePair<int, int>, long>> HydrographOffsets
        {
            get;
            set;
        }
        #endregion
    }
}
