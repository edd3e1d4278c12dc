/*
 * Reads flushing event records of 20 bytes each by seeking to a record and then to a fixed byte
 * offset inside it. The getters for fields this record layout lacks return 0, and subclasses
 * override them when their longer records carry those fields. Event IDs are mapped to record
 * indexes on first lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingEventFileSection : DynamicFileSection
    {
        private IDictionary m_eventIDs;

        /// <summary>
        /// Construct event section 
        /// </summary>
        /// <param name="recordCount">number of events this section contains</param>
        public FlushingEventFileSection(int recordCount, long sectionOffset, BinaryReader binaryReader)
            : base(recordCount, sectionOffset, binaryReader) { }

        public int GetEventID(int index)
        {
            SeekToRecord(index);
            return Reader.ReadInt32();
        }

        public float GetMaxVelocity(int index)
        {
            SeekToRecord(index);
            // Record layout: int event ID at byte 0, then floats at 4 and 8, an int node ID at 12
            // and a float at 16, for a record length of 20.
            Stream.Seek(4, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        public float GetPipeLengthMetTarget(int index)
        {
            SeekToRecord(index);
            Stream.Seek(8, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        public int GetMinPressureNodeID(int index)
        {
            SeekToRecord(index);
            Stream.Seek(12, SeekOrigin.Current);
            return Reader.ReadInt32();
        }

        public float GetMinPressure(int index)
        {
            SeekToRecord(index);
            Stream.Seek(16, SeekOrigin.Current);
            return Reader.ReadSingle();
        }

        /// <summary>
        /// These six getters return 0 for every index and never touch the stream, because the
        /// 20-byte record has no bytes for these values.
        /// </summary>
        public virtual float GetMaxShearForEvent(int index)
        {
            return 0;
        }

        public virtual float GetCulmutativeFlushingPipeLength(int index)
        {
            return 0;
        }

        public virtual float GetIncrementalFlushingPipeLength(int index)
        {
            return 0;
        }

        public virtual float GetTravelTimePipeRun(int index)
        {
            return 0;
        }

        public virtual float GetMinFlushingVolume(int index)
        {
            return 0;
        }

        public virtual float GetFlushingFlow(int index)
        {
            return 0;
        }

        public bool ContainsEvent(int id)
        {
            return EventIDs.Contains(id);
        }

        /// <summary>
        /// Hashtable returns null for an unknown key, so the unboxing cast throws unless
        /// ContainsEvent has confirmed the ID first.
        /// </summary>
        public int IndexOfEvent(int id)
        {
            return (int)EventIDs[id];
        }

        protected override long RecordSize
        {
            get
            {
                return 20;
            }
        }

        private IDictionary EventIDs
        {
            get
            {
                if (m_eventIDs == null)
                {
                    m_eventIDs = new Hashtable();
                    // Building the map reads every record once and moves the shared stream
                    // position. A repeated event ID makes Hashtable.Add throw.
                    for (int i = 0; i < RecordCount; i++)
                        m_eventIDs.Add(GetEventID(i), i);
                }
                return m_eventIDs;
            }
        }
    }
}
