/*
 * Reads fixed-size records from a contiguous block of a binary file, where the record count is
 * supplied by the caller and the record size comes from each subclass. The section's total size is
 * count times record size, which is how the next section's start is found.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public abstract class DynamicFileSection : FileSectionBase
    {
        private int m_recordCount;

        public DynamicFileSection(int recordCount, long sectionOffset, BinaryReader binaryReader)
            : base(sectionOffset, binaryReader)
        {
            m_recordCount = recordCount;
        }

        protected void SeekToRecord(int index)
        {
            if (index < 0 || index >= RecordCount)
                throw new IndexOutOfRangeException();
            // The offset is computed in long arithmetic because RecordSize is long; for example,
            // index 3 with a 20-byte record in a section at offset 100 seeks to 160.
            Stream.Seek(SectionOffset + index * RecordSize, SeekOrigin.Begin);
        }

        protected override long SectionSize
        {
            get { return RecordSize * RecordCount; }
        }
        
        protected int RecordCount
        {
            get { return m_recordCount; }
        }

        protected abstract long RecordSize { get; }
    }
}
