/*
 * Reads the run summary block of a binary result file by seeking to fixed byte offsets and reading
 * one 4-byte value per call. The block starts at the footer's summary offset. It holds one Int32
 * status per section, then one per gutter, then a system record of status codes, an iteration
 * count and single-precision volume totals. The constructor fixes both block offsets once from the
 * owning reader's footer and header. Every getter seeks the stream again, so no read depends on
 * where an earlier one left the position.
 */
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWSummary : DWOutputReaderItemBase
	{
        public DWSummary(FileStream fileStream, DWOutputReader reader)
			:base(fileStream, reader)
		{
            SummarySectionOffset = OutputReader.Footer.SummarySectionOffset;
            // The system record follows the two status arrays, 4 bytes per entry; with 5 sections,
            // 2 gutters and a summary offset of 1000 it starts at 1000 + 20 + 8 = 1028.
            AccumulativeSectionSystemStatusOffset = SummarySectionOffset + OutputReader.Header.NumberOfSections * 4 + OutputReader.Header.NumberOfGutters * 4;
		}

        /// <summary>
        /// Section statuses come first in the block, so index 3 reads the Int32 at summary offset +
        /// 12.
        /// </summary>
        public int GetAccumulatedSectionStatus(int sectionIndex)
        {
            long offsetPosition = SummarySectionOffset + sectionIndex * 4;
            FileStream.Seek(offsetPosition, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Gutter statuses follow all section statuses; with 5 sections, gutter 1 is read at
        /// summary offset + 20 + 4.
        /// </summary>
        public int GetAccumulatedGutterStatus(int gutterIndex)
        {
            long offsetPosition = SummarySectionOffset + OutputReader.Header.NumberOfSections * 4 + gutterIndex * 4;
            FileStream.Seek(offsetPosition, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Offsets within the system record are 0 for section status, 4 for gutter status, 8 for
        /// continuity error, 12 for iteration count, then five 4-byte volumes at 16 through 32.
        /// </summary>
        public int AccumulatedSectionSystemStatus
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 0;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }

        public int AccumulatedGutterSystemStatus
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 4;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// Stored as a 4-byte float and widened to double, so the precision is that of a float.
        /// </summary>
        public double ContinuityError
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 8;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        /// <summary>
        /// The only Int32 in the record after the two status codes; the values around it are
        /// floats.
        /// </summary>
        public int TotalNRIterations
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 12;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }

        public double TotalInflowVolume
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 16;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        public double TotalOutflowVolume
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 20;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        public double TotalVolumeChange
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 24;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        public double TotalOverflowVolume
        {
            get
            {
                long offsetPosition = AccumulativeSectionSystemStatusOffset + 28;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        public double TotalInfiltrationVolume
        {
            get
            {
                long offsetPosition = accumulativeSectionSystemStatusOffset + 32;
                FileStream.Seek(offsetPosition, SeekOrigin.Begin);
                return BinaryReader.ReadSingle();
            }
        }

        #region PrivateProperties

        /// <summary>
        /// Set once in the constructor; the getters only read it.
        /// </summary>
        private long SummarySectionOffset
        {
            get { return summarySectionOffset; }
            set { summarySectionOffset = value; }
        }

        private long AccumulativeSectionSystemStatusOffset
        {
            get { return accumulativeSectionSystemStatusOffset; }
            set { accumulativeSectionSystemStatusOffset = value; }
        }
        #endregion

        #region PrivateFields
        private long summarySectionOffset;
        private long accumulativeSectionSystemStatusOffset;
        #endregion
    }
}
