using System.IO;

namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// The parts of a SWMM 5 binary output file that come before and after the computed results,
    /// as the published layout gives them: the opening records (magic number, version, flow units,
    /// numbers of subcatchments, nodes, links and pollutants), the object IDs, the input properties
    /// (a count of properties, their codes, then the values of each object), the reporting
    /// variables (a count and the codes, for subcatchments, nodes, links and the system), the start
    /// date and reporting step, and the closing records (byte positions of the IDs, the properties
    /// and the results, the number of reporting periods, the error code and the magic number).
    /// </summary>
    public abstract class HeaderSection : ResultReaderBase
    {
        protected HeaderSection()
            : base(0)
        {
        }

        public override void SetStream(Stream fileStream)
        {
            base.SetStream(fileStream);

            Seek(0);
            m_MagicNumber = m_BinaryReader.ReadInt32();
            m_Version = m_BinaryReader.ReadInt32();
            m_BinaryReader.ReadInt32(); // flow units
            m_NumberOfSubcatchments = m_BinaryReader.ReadInt32();
            m_NumberOfNodes = m_BinaryReader.ReadInt32();
            m_NumberOfLinks = m_BinaryReader.ReadInt32();

            m_BinaryReader.BaseStream.Seek(-CLOSING_RECORDS_SIZE, SeekOrigin.End);
            m_BinaryReader.ReadInt32(); // position of the object IDs
            long propertiesOffset = m_BinaryReader.ReadInt32();
            m_EndOfHeaderOffset = m_BinaryReader.ReadInt32();
            m_NumberOfPeriods = m_BinaryReader.ReadInt32();
            m_BinaryReader.ReadInt32(); // error code
            m_MagicNumberFooter = m_BinaryReader.ReadInt32();

            // The positions of a file that is not a result file, or was cut short, point anywhere.
            if (m_MagicNumber != m_MagicNumberFooter)
            {
                return;
            }

            Seek(propertiesOffset);
            m_SubcatchmentPrologInputSectionOffset = SkipPropertyCodes();
            SkipPropertyValues(m_NumberOfSubcatchments);
            m_NodePrologInputSectionOffset = SkipPropertyCodes();
            m_NumberOfNodePrologInputAttributes = SkipPropertyValues(m_NumberOfNodes);
            m_LinkPrologInputSectionOffset = SkipPropertyCodes();
            SkipPropertyValues(m_NumberOfLinks);

            m_SubcatchmentResultCodes = ReadCodes();
            m_NodeResultsType = ReadCodes();
            m_LinkResultCodes = ReadCodes();
            m_SystemResultsType = ReadCodes();

            m_StartDate = m_BinaryReader.ReadDouble();
            m_ReportStep = m_BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Reads a property count and its codes, leaving the stream at the first value; returns
        /// that offset. The count is kept for SkipPropertyValues.
        /// </summary>
        private long SkipPropertyCodes()
        {
            m_PropertyCount = m_BinaryReader.ReadInt32();
            m_BinaryReader.BaseStream.Seek(4L * m_PropertyCount, SeekOrigin.Current);
            return m_BinaryReader.BaseStream.Position;
        }

        private int SkipPropertyValues(int numberOfObjects)
        {
            m_BinaryReader.BaseStream.Seek(4L * m_PropertyCount * numberOfObjects, SeekOrigin.Current);
            return m_PropertyCount;
        }

        private int[] ReadCodes()
        {
            int[] codes = new int[m_BinaryReader.ReadInt32()];
            for (int i = 0; i < codes.Length; i++)
            {
                codes[i] = m_BinaryReader.ReadInt32();
            }
            return codes;
        }

        public int MagicNumber
        {
            get { return m_MagicNumber; }
        }

        public int MagicNumberFooter
        {
            get { return m_MagicNumberFooter; }
        }

        public int Version
        {
            get { return m_Version; }
        }

        public int NumberOfSubcatchments
        {
            get { return m_NumberOfSubcatchments; }
        }

        public int NumberOfNodes
        {
            get { return m_NumberOfNodes; }
        }

        public int NumberOfLinks
        {
            get { return m_NumberOfLinks; }
        }

        public long SubcatchmentPrologInputSectionOffset
        {
            get { return m_SubcatchmentPrologInputSectionOffset; }
        }

        public long NodePrologInputSectionOffset
        {
            get { return m_NodePrologInputSectionOffset; }
        }

        public int NumberOfNodePrologInputAttributes
        {
            get { return m_NumberOfNodePrologInputAttributes; }
        }

        public long LinkPrologInputSectionOffset
        {
            get { return m_LinkPrologInputSectionOffset; }
        }

        /// <summary>
        /// The codes of the node variables that each reporting period holds, in their order.
        /// </summary>
        public int[] NodeResultsType
        {
            get { return m_NodeResultsType; }
        }

        public int[] SystemResultsType
        {
            get { return m_SystemResultsType; }
        }

        /// <summary>
        /// The codes of the subcatchment variables that each reporting period holds; what a code
        /// means depends on the version (SubcatchmentResultsType or SubcatchmentResultsType51).
        /// </summary>
        public int[] SubcatchmentResultsType
        {
            get { return m_SubcatchmentResultCodes; }
        }

        /// <summary>
        /// The codes of the link variables (LinkResultsType or LinkResultsType51).
        /// </summary>
        public int[] LinkResultsType
        {
            get { return m_LinkResultCodes; }
        }

        public int NumberOfSubcatchmentResults
        {
            get { return m_SubcatchmentResultCodes.Length; }
        }

        public int NumberOfNodeResults
        {
            get { return m_NodeResultsType.Length; }
        }

        public int NumberOfLinkResults
        {
            get { return m_LinkResultCodes.Length; }
        }

        public int NumberOfSystemResults
        {
            get { return m_SystemResultsType.Length; }
        }

        /// <summary>
        /// The start of the simulation, in days since 30 December 1899.
        /// </summary>
        public double StartDate
        {
            get { return m_StartDate; }
        }

        /// <summary>
        /// The reporting time step, in seconds.
        /// </summary>
        public int ReportStep
        {
            get { return m_ReportStep; }
        }

        public int NumberOfPeriods
        {
            get { return m_NumberOfPeriods; }
        }

        /// <summary>
        /// The byte position at which the computed results begin.
        /// </summary>
        public long EndOfHeaderOffset
        {
            get { return m_EndOfHeaderOffset; }
        }

        public override long ByteSize
        {
            get { return m_EndOfHeaderOffset; }
        }

        private int[] m_SubcatchmentResultCodes = new int[0];
        private int[] m_LinkResultCodes = new int[0];

        private int m_MagicNumber;
        private int m_MagicNumberFooter;
        private int m_Version;
        private int m_NumberOfSubcatchments;
        private int m_NumberOfNodes;
        private int m_NumberOfLinks;
        private int m_PropertyCount;
        private long m_SubcatchmentPrologInputSectionOffset;
        private long m_NodePrologInputSectionOffset;
        private int m_NumberOfNodePrologInputAttributes;
        private long m_LinkPrologInputSectionOffset;
        private int[] m_NodeResultsType = new int[0];
        private int[] m_SystemResultsType = new int[0];
        private double m_StartDate;
        private int m_ReportStep;
        private int m_NumberOfPeriods;
        private long m_EndOfHeaderOffset;

        /// <summary>
        /// Six 4-byte integers close the file.
        /// </summary>
        private const int CLOSING_RECORDS_SIZE = 24;
    }
}
