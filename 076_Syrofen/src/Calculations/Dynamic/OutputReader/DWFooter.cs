/*
 * Locates and reads the fixed-size footer of a dynamic output file and reports how the run ended.
 * The constructor reads the file's last 4-byte integer. If that integer is the map marker, the
 * footer ends where the trailing section recorded by OutputReader.Mapper begins; otherwise it
 * occupies the last FooterSize bytes of the file. Fields are then read on demand by seeking from
 * footerOffset, and the time step count and section offsets are cached after their first read.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWFooter : DWOutputReaderItemBase
    {
        #region Constructors

        internal DWFooter(FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {
            // An empty file gets -1 for both values. The status properties below test the file
            // length first and report false for an empty file.
            if (FileStream.Length > 0)
            {
                long lastIntOffset = FileStream.Length - 4;
                FileStream.Seek(lastIntOffset, SeekOrigin.Begin);
                lastIntNumber = BinaryReader.ReadInt32();
                if (lastIntNumber == MAPMAGICNUMBER)
                {
                    long startOfSection = 0;
                    // From version 107, the section after the footer is the catalog inlet results
                    // section; earlier versions go straight to the map section. In both cases the
                    // footer is the FooterSize bytes before that section. OutputReader.Header and
                    // Mapper are used here, so they must be readable when the footer is built.
                    if (outputReader.Header.Version >= 107)
                        startOfSection = outputReader.Mapper.StartOfCatalogInletResultsSection;
                    else
                        startOfSection = outputReader.Mapper.StartOfMapSection;

                    footerOffset = startOfSection - FooterSize;
                }
                else
                    footerOffset = FileStream.Length - FooterSize;

            }
            else
            {
                lastIntNumber = -1;
                footerOffset = -1;
            }
        }

        #endregion //Constructors

        #region Fields

        private long footerOffset;
        private int numberOfTimeStep = -1;
        private long m_DynamicResultOffset = -1;
        private long m_StatisticsResultOffset = -1;
        private long m_SummaryResultOffset = -1;
        /// <summary>
        /// Compared against the header magic number and the three markers below by the status
        /// properties.
        /// </summary>
        private int lastIntNumber;
        private const int MAPMAGICNUMBER = 6666;
        private const int CALCULATIONCANCELEDMAGICNUMBER = 34567;
        private const int CALCULATIONNOTCONVERGEMAGICNUMBER = 12345; 
        #endregion //Fields

        #region Methods

        #endregion //Methods

        #region Properties

        public int NumberOfTimeSteps
        {
            get
            {
                // A value of -1 means the count has not been read yet; after the first read it is
                // cached.
                if (numberOfTimeStep == -1)
                {
                    FileStream.Seek(footerOffset, SeekOrigin.Begin);
                    numberOfTimeStep = BinaryReader.ReadInt32();
                }
                return numberOfTimeStep;
            }
        }
        public long DynamicResultOffset
        {
            get
            {
                if (m_DynamicResultOffset < 0)
                {
                    // The three offsets follow the 4-byte time step count in the order dynamic,
                    // statistics, summary. Each offset is OffsetSize bytes wide and is cached once
                    // it is non-negative.
                    FileStream.Seek(footerOffset + 4, SeekOrigin.Begin);
                    m_DynamicResultOffset = ReadOffset();
                }
                return m_DynamicResultOffset;
            }
        }

        public long StatisticsSectionOffset
        {
            get
            {
                if (m_StatisticsResultOffset < 0)
                {
                    FileStream.Seek(footerOffset + 4 + OffsetSize, SeekOrigin.Begin);
                    m_StatisticsResultOffset = ReadOffset();
                }
                return m_StatisticsResultOffset;
            }
        }

        public long SummarySectionOffset
        {
            get
            {
                if (m_SummaryResultOffset < 0)
                {
                    FileStream.Seek(footerOffset + 4 + 2 * OffsetSize, SeekOrigin.Begin);
                    m_SummaryResultOffset = ReadOffset();
                }
                return m_SummaryResultOffset;
            }
        }

        public int ErrorCode
        {
            get
            {
                // ErrorCode and FooterMagicNumber are re-read on every access. With an OffsetSize
                // of 8, they sit at footerOffset + 28 and footerOffset + 32.
                FileStream.Seek(footerOffset + 4 + 3 * OffsetSize, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }

        public int FooterMagicNumber
        {
            get
            {
                FileStream.Seek(footerOffset + 8 + 3 * OffsetSize, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }


        public bool IsResultValid
        {
            get
            {
                // The result is valid only for a non-empty file that meets two conditions. Its
                // last integer must be the header's magic number or the map marker, and its header
                // version must be known.
                return FileStream.Length > 0 && (lastIntNumber == OutputReader.Header.HeaderMagicNumber || lastIntNumber == MAPMAGICNUMBER) && OutputReader.Header.IsValidVersion;
            }
        }

        public bool IsCalculationCanceled
        {
            get
            {
                return (FileStream.Length > 0) && (lastIntNumber == CALCULATIONCANCELEDMAGICNUMBER) && OutputReader.Header.IsValidVersion;
            }
        }
        public bool IsCalculationNotConverge
        {
            get
            {
                return (FileStream.Length > 0) && (lastIntNumber == CALCULATIONNOTCONVERGEMAGICNUMBER) && OutputReader.Header.IsValidVersion;
            }
        }

        protected int FooterSize
        {
            // The time step count, error code and footer magic number take 4 bytes each, plus
            // three offsets. For example, an OffsetSize of 8 gives 12 + 3 * 8 = 36 bytes.
            get { return 12 + 3 * OffsetSize; }
        }
        #endregion //Properties
    }
}
