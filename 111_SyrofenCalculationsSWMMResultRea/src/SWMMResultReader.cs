/*
 * Opens a SWMM binary result file and exposes its parsed sections. Open keeps one read-only stream
 * and reads the version to choose between the 5.0 and 5.1 header classes. It then checks the magic
 * numbers and the version, builds the subcatchment, node and link prolog sections, and builds the
 * dynamic results, passing each of them the same stream. The header has to be read first because
 * every later section is sized and positioned from its counts and offsets. The static IsValid runs
 * the same magic-number and version checks on its own short-lived stream without building any
 * sections.
 */
using System;
using System.IO;

using Syrofen.Calculations.SWMMResultReader.Swmm51;
using Syrofen.Calculations.SWMMResultReader.Swmm50;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.SWMMResultReader
{
    public class SWMMResultReader : IDisposable
    {
        #region Constructors

        public SWMMResultReader()
        {

        }

        #region Destructors

        ~SWMMResultReader()
        {
            Dispose(false);
        }

        #endregion

        #endregion // Constructors

        #region Methods

        #region I/O

        /// <summary>
        /// The stream is stored before any check runs, so if InitializeHeader throws, Close or
        /// Dispose can still release it.
        /// </summary>
        public void Open(string filePath)
        {
            m_FilePath = filePath;
            // FileShare.Read lets other readers open the file at the same time but refuses writers
            // while this stream is open.
            m_Stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

            InitializeHeader(filePath);

            // Element counts and byte offsets come from the header just read, and all sections
            // share one stream object and therefore one position.
            m_SubcatchmentPrologInputDataSection = new SubcatchmentPrologInputDataSection(m_HeaderSection.NumberOfSubcatchments,
                                                                                          (int)m_HeaderSection.SubcatchmentPrologInputSectionOffset);
            m_SubcatchmentPrologInputDataSection.SetStream(m_Stream);
            m_NodePrologInputDataSection = new NodePrologInputDataSection(m_HeaderSection.NumberOfNodes,
                                                                          m_HeaderSection.NumberOfNodePrologInputAttributes,
                                                                          (int)m_HeaderSection.NodePrologInputSectionOffset);
            m_NodePrologInputDataSection.SetStream(m_Stream);
            m_LinkPrologInputDataSection = new LinkPrologInputDataSection(m_HeaderSection.NumberOfLinks,
                                                                          (int)m_HeaderSection.LinkPrologInputSectionOffset);
            m_LinkPrologInputDataSection.SetStream(m_Stream);

            InitializeDynamicResults();
        }

        /// <summary>
        /// Picks the header class from the raw version: 51011 or 51000 gives Header51, and 50022
        /// gives Header50. Values are checked only after the header has the stream, so a version
        /// such as 51005 still selects Header51 here, then fails IsValidHeaderVersion and throws.
        /// </summary>
        private void InitializeHeader(string filePath)
        {
            // ReadVersion seeks back to offset 0, so the header is handed a stream positioned at
            // the file's start.
            int version = ReadVersion(new BinaryReader(m_Stream));

            if (version >= EXPECTED_VERSION_51000)
            {
                m_HeaderSection = new Header51();
            }
            else
            {
                m_HeaderSection = new Header50();
            }

            m_HeaderSection.SetStream(m_Stream);

            if (HeaderSection.MagicNumber != HeaderSection.MagicNumberFooter || HeaderSection.MagicNumber != MAGIC_NUMBER)
            {
                throw new Exception(TextManager.Current["hcs.error.SWMMResultReaderOpenFilePathIsInvalidOrCorruptFile", filePath]);
            }
            if (!(IsValidHeaderVersion(HeaderSection.Version)))
            {
                throw new Exception(TextManager.Current["hcs.error.SWMMResultReaderOpenFilePathHasUnexpectedVersionNumber", filePath]);
            }
        }

        /// <summary>
        /// Uses the same 51000 threshold as InitializeHeader, so the results class lines up with
        /// the header class; both variants get EndOfHeaderOffset as their starting byte offset.
        /// </summary>
        private void InitializeDynamicResults()
        {
            if (m_HeaderSection.Version >= EXPECTED_VERSION_51000)
            {
                m_DynamicResults = new DynamicResults51(m_HeaderSection, (int)m_HeaderSection.EndOfHeaderOffset);
            }
            else
            {
                m_DynamicResults = new DynamicResults50(m_HeaderSection, (int)m_HeaderSection.EndOfHeaderOffset);
            }

            m_DynamicResults.SetStream(m_Stream);
        }

        /// <summary>
        /// Setting the field to null is what makes IsOpen report false, and a second call skips the
        /// close because of the null check.
        /// </summary>
        public void Close()
        {
            if (m_Stream != null)
            {
                m_Stream.Close();
            }
            m_Stream = null;
        }

        public bool IsOpen()
        {
            return (m_Stream != null);
        }

        /// <summary>
        /// The using block closes the stream on every path. Wrong magic numbers or an unlisted
        /// version give false. A missing file throws from FileStream, and a file shorter than eight
        /// bytes throws from one of the reads instead of returning false.
        /// </summary>
        public static bool IsValid(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryReader br = new BinaryReader(stream);

                int headerMagicNumber = ReadHeaderMagicNumber(br);
                int footerMagicNumber = ReadFooterMagicNumber(br);
                int version = ReadVersion(br);

                return ((headerMagicNumber == SWMMResultReader.MAGIC_NUMBER)
                     && (footerMagicNumber == SWMMResultReader.MAGIC_NUMBER)
                     && (IsValidHeaderVersion(version)));
            }
        }
        private static int ReadHeaderMagicNumber(BinaryReader br)
        {
            br.BaseStream.Seek(MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);
            return br.ReadInt32();
        }
        
        /// <summary>
        /// Reads the four bytes at offset 4 as the version, then rewinds to offset 0 so the caller
        /// gets the stream back at the file's start.
        /// </summary>
        private static int ReadVersion(BinaryReader br)
        {
            br.BaseStream.Seek(VERSION_OFFSET, SeekOrigin.Begin);
            int version = br.ReadInt32();
            br.BaseStream.Seek(MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);

            return version;
        }
        
        private static int ReadFooterMagicNumber(BinaryReader br)
        {
            br.BaseStream.Seek(MAGIC_NUMBER_OFFSET_FROM_EOF, SeekOrigin.End);
            return br.ReadInt32();
        }
        
        /// <summary>
        /// Only these eight exact values pass; 50007 or 51010 are rejected even though they lie
        /// between listed versions.
        /// </summary>
        private static bool IsValidHeaderVersion(int version)
        {
            return (version == SWMMResultReader.EXPECTED_VERSION_50005)
                || (version == SWMMResultReader.EXPECTED_VERSION_50006)
                || (version == SWMMResultReader.EXPECTED_VERSION_50010)
                || (version == SWMMResultReader.EXPECTED_VERSION_50018)
                || (version == SWMMResultReader.EXPECTED_VERSION_50021)
                || (version == SWMMResultReader.EXPECTED_VERSION_50022)
                || (version == SWMMResultReader.EXPECTED_VERSION_51000)
                || (version == SWMMResultReader.EXPECTED_VERSION_51011);
        }

        #endregion // I/O

        #region IDisposable

        /// <summary>
        /// Called with true from Dispose and with false from the finalizer; either way, any held
        /// stream is closed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (m_Stream != null)
            {
                m_Stream.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer no longer runs, so the close is not
            // repeated.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable

        #endregion // Methods

        #region Properties

        public string FilePath
        {
            get { return m_FilePath; }
        }

        /// <summary>
        /// This and the other section properties return null until Open has built the matching
        /// section.
        /// </summary>
        public HeaderSection HeaderSection
        {
            get { return m_HeaderSection; }
        }

        public NodePrologInputDataSection NodePrologInputDataSection
        {
            get { return m_NodePrologInputDataSection; }
        }

        public LinkPrologInputDataSection LinkPrologInputDataSection
        {
            get { return m_LinkPrologInputDataSection; }
        }

        public DynamicResults DynamicResults
        {
            get { return m_DynamicResults; }
        }
        #endregion // Properties

        #region Fields

        protected string m_FilePath;

        /// <summary>
        /// Every section below is built by Open over m_Stream, which this reader alone opens and
        /// closes.
        /// </summary>
        private HeaderSection m_HeaderSection = null;
        private SubcatchmentPrologInputDataSection m_SubcatchmentPrologInputDataSection = null;
        private NodePrologInputDataSection m_NodePrologInputDataSection = null;
        private LinkPrologInputDataSection m_LinkPrologInputDataSection = null;
        private DynamicResults m_DynamicResults = null;
        private Stream m_Stream = null;

        private const int MAGIC_NUMBER = 516114522; // SWMM Result files start and end with this number
        private const int EXPECTED_VERSION_50005 = 50005;
        private const int EXPECTED_VERSION_50006 = 50006;
        private const int EXPECTED_VERSION_50010 = 50010;
        private const int EXPECTED_VERSION_50018 = 50018;
        private const int EXPECTED_VERSION_50021 = 50021;
        private const int EXPECTED_VERSION_50022 = 50022;
        private const int EXPECTED_VERSION_51000 = 51000;
        private const int EXPECTED_VERSION_51011 = 51011;
        
        /// <summary>
        /// The header magic number occupies bytes 0 to 3 and the version bytes 4 to 7; the footer
        /// copy of the magic number is read from 4 bytes before the end via SeekOrigin.End.
        /// </summary>
        private const int MAGIC_NUMBER_OFFSET = 0;
        private const int VERSION_OFFSET = 4;
        private const int MAGIC_NUMBER_OFFSET_FROM_EOF = -4;

        #endregion // Fields
    }
}
