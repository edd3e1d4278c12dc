/*
 * Reads per-reach Muskingum routing results from a binary output stream. InitializeSection reads
 * the header (version, section size, id/offset table) into Offsets. Each getter then passes its id
 * and a fixed field offset to the base class's GetValue or GetInt32Value. A record holds sixteen
 * doubles followed by three Int32 values, with no variable-length tables, and every field is
 * returned as stored.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Units;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Network.Hydraulics.Reaches
{
    public class MuskingumReachFileSectionReader : FileSectionReaderBase
    {
        /// <summary>
        /// Byte length of the section from its header; the parent reader adds it to find the next
        /// sub-section.
        /// </summary>
        private long m_sectionSize;

        // Offsets are relative to the section offset within this class
        private const long OFFSET_INFLOWSTARTTIME = 0;
        /// <summary>
        /// Sixteen consecutive doubles, each 8 bytes apart, run from offset 0 to 120. The three
        /// Int32 fields then sit at 128, 132 and 136, so a record spans at least 140 bytes.
        /// </summary>
        private const long OFFSET_INFLOWINCREMENT = OFFSET_INFLOWSTARTTIME + 8;
        private const long OFFSET_INFLOWENDTIME = OFFSET_INFLOWINCREMENT + 8;
        private const long OFFSET_INFLOWTP = OFFSET_INFLOWENDTIME + 8;
        private const long OFFSET_INFLOWQP = OFFSET_INFLOWTP + 8;
        private const long OFFSET_OUTFLOWSTARTTIME = OFFSET_INFLOWQP + 8;
        private const long OFFSET_OUTFLOWINCREMENT = OFFSET_OUTFLOWSTARTTIME + 8;
        private const long OFFSET_OUTFLOWENDTIME = OFFSET_OUTFLOWINCREMENT + 8;
        private const long OFFSET_OUTFLOWTP = OFFSET_OUTFLOWENDTIME + 8;
        private const long OFFSET_OUTFLOWQP = OFFSET_OUTFLOWTP + 8;
        private const long OFFSET_INFLOWVH = OFFSET_OUTFLOWQP + 8;
        private const long OFFSET_UNROUTEDVH = OFFSET_INFLOWVH + 8;
        private const long OFFSET_BASEFLOWVH = OFFSET_UNROUTEDVH + 8;
        private const long OFFSET_INFILTRATIONVH = OFFSET_BASEFLOWVH + 8;
        private const long OFFSET_OUTFLOWVH = OFFSET_INFILTRATIONVH + 8;
        private const long OFFSET_KPERSUBREACH = OFFSET_OUTFLOWVH + 8;
        private const long OFFSET_NUMBERSUBREACHES = OFFSET_KPERSUBREACH + 8;
        /// <summary>
        /// The step here is 4 because the subreach count before it is an Int32.
        /// </summary>
        private const long OFFSET_UPPERINCREMENT = OFFSET_NUMBERSUBREACHES + 4;
        private const long OFFSET_LOWERINCREMENT = OFFSET_UPPERINCREMENT + 4;

        public MuskingumReachFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Reaches, sectionOffset, reader)
        {
        }

        /// <summary>
        /// Uses the same header layout as the modified Puls section and reads it with no Seek, so
        /// the reader must already be at this section's start. Offsets is only created here, not in
        /// the constructor, so no getter may be called before this method runs.
        /// </summary>
        public override void InitializeSection()
        {
            int sectionVersion = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();

            // Read the IDs and offsets for each item in this section
            int offsetCount = Reader.ReadInt32();
            // A new list on each call, so running InitializeSection again replaces the entries
            // rather than appending to them.
            Offsets = new List<KeyValuePair<int, long>>();
            for (int i = 0; i < offsetCount; i++)
            {
                int id = Reader.ReadInt32();
                long offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(id, offset));
            }
        }

        /// <summary>
        /// Unlike the modified Puls time getters, no field in this class is converted or rounded.
        /// </summary>
        public double GetInflowStartTime(int id)
        {
            return GetValue(id, OFFSET_INFLOWSTARTTIME);
        }

        public double GetInflowIncrementTime(int id)
        {
            return GetValue(id, OFFSET_INFLOWINCREMENT);
        }

        public double GetInflowEndTime(int id)
        {
            return GetValue(id, OFFSET_INFLOWENDTIME);
        }

        public double GetInflowTp(int id)
        {
            return GetValue(id, OFFSET_INFLOWTP);
        }

        public double GetInflowQp(int id)
        {
            return GetValue(id, OFFSET_INFLOWQP);
        }

        public double GetOutflowStartTime(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWSTARTTIME);
        }

        public double GetOutflowIncrement(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWINCREMENT);
        }

        public double GetOutflowEndTime(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWENDTIME);
        }

        public double GetOutflowTp(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWTP);
        }

        public double GetOutflowQp(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWQP);
        }

        public double GetInflowVh(int id)
        {
            return GetValue(id, OFFSET_INFLOWVH);
        }

        public double GetUnroutedVh(int id)
        {
            return GetValue(id, OFFSET_UNROUTEDVH);
        }

        public double GetBaseFlowVh(int id)
        {
            return GetValue(id, OFFSET_BASEFLOWVH);
        }

        public double GetInfiltrationVh(int id)
        {
            return GetValue(id, OFFSET_INFILTRATIONVH);
        }

        public double GetOutflowVh(int id)
        {
            return GetValue(id, OFFSET_OUTFLOWVH);
        }

        public double GetKPerSubreach(int id)
        {
            return GetValue(id, OFFSET_KPERSUBREACH);
        }

        /// <summary>
        /// The last three fields are Int32 and go through GetInt32Value, because a double read at
        /// 128 would take the bytes of two adjacent fields.
        /// </summary>
        public int GetNumberOfSubreaches(int id)
        {
            return GetInt32Value(id, OFFSET_NUMBERSUBREACHES);
        }

        public int GetUpperIncrement(int id)
        {
            return GetInt32Value(id, OFFSET_UPPERINCREMENT);
        }

        public int GetLowerIncrement(int id)
        {
            return GetInt32Value(id, OFFSET_LOWERINCREMENT);
        }

        #region Properties

        /// <summary>
        /// It is 0 until InitializeSection has run.
        /// </summary>
        public override long SectionSize
        {
            get { return m_sectionSize; }
        }

        #endregion
    }
}
