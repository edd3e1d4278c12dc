/*
 * Holds a section's start offset and the shared reader that all sections of one file read through.
 * Subclasses supply SectionSize, and SectionEnd exposes where the next section begins.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public abstract class FileSectionBase
    {
        protected const int MAGIC_NUMBER = 1562145;

        private long m_sectionOffset;
        private BinaryReader m_binaryReader;
        private Stream m_stream;
        protected abstract long SectionSize { get; }

        public FileSectionBase(long sectionOffset, BinaryReader binaryReader)
        {
            m_sectionOffset = sectionOffset;
            m_binaryReader = binaryReader;
        }

        public long SectionEnd
        {
            // Callers chain sections by passing this value as the next section's offset, so an
            // incorrect SectionSize shifts every later section.
            get { return SectionOffset + SectionSize; }
        }

        protected long SectionOffset
        {
            get { return m_sectionOffset; }
        }

        protected long Position
        {
            get { return Stream.Position; }
        }

        protected BinaryReader Reader
        {
            get { return m_binaryReader; }
        }

        protected Stream Stream
        {
            get
            {
                // The stream is cached on first use and is the reader's own base stream, so
                // seeking it moves the position for every section that shares the reader.
                if (m_stream == null)
                    m_stream = Reader.BaseStream;
                return m_stream;
            }
        }
    }
}
