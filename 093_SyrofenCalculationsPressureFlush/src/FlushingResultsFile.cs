/*
 * Opens a flushing results file for shared reading and lays out its sections back to back. The
 * header sits at offset 0, the event section starts where the header ends, and the target pipe
 * section starts where the events end. Both counts come from the header. The file, stream and
 * reader are created lazily and shared by all sections, and subclasses override InitializeSections
 * to substitute section types.
 */
using System.IO;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingResultsFile
    {
        protected HeaderFileSection m_headerFileSection;
        protected FlushingEventFileSection m_flushingEventFileSection;
        protected TargetPipeFileSection m_targetPipeFileSection;
        private BinaryReader m_reader;
        private FileStream m_stream;
        private string m_fileName;

        public FlushingResultsFile(string fileName)
        {
            m_fileName = fileName;
            // This virtual call runs inside the base constructor, so overrides execute before
            // derived constructor bodies and can rely only on m_fileName.
            InitializeSections();
        }

        public void Close()
        {
            // Closing the reader also closes its FileStream. Clearing the fields makes a later
            // Reader access reopen the file, but the existing sections keep their cached stream
            // reference.
            Reader.Close();
            m_reader = null;
            m_stream = null;
        }

        /// <summary>
        /// Initialize all the data sections
        /// </summary>
        protected virtual void InitializeSections()
        {
            m_headerFileSection = new HeaderFileSection(0, Reader);
            // The header must be built first because the event count and the event section's
            // offset both come from it.
            m_flushingEventFileSection = new FlushingEventFileSection(m_headerFileSection.GetNumberOfFlushingEvents(),
                m_headerFileSection.SectionEnd, Reader);
            m_targetPipeFileSection = new TargetPipeFileSection(m_headerFileSection.GetNumberOfTargetPipes(),
                m_flushingEventFileSection.SectionEnd, Reader);
        }

        public HeaderFileSection HeaderFileSection
        {
            get { return m_headerFileSection; }
        }

        public FlushingEventFileSection FlushingEventFileSection
        {
            get { return m_flushingEventFileSection; }
        }

        public TargetPipeFileSection TargetPipeFileSection
        {
            get { return m_targetPipeFileSection; }
        }

        protected BinaryReader Reader
        {
            get
            {
                if (m_reader == null)
                    m_reader = new BinaryReader(Stream);
                return m_reader;
            }
        }

        private FileStream Stream
        {
            get
            {
                // FileShare.Read lets other readers open the file while it is held, but blocks
                // writers.
                if (m_stream == null)
                    m_stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                return m_stream;
            }
        }

        private string FileName
        {
            get { return m_fileName; }
        }
    }
}
