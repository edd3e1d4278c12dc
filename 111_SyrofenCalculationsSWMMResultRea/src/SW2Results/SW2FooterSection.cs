/*
 * Reads the fixed-size block at the very end of an SW2 result file as soon as the shared stream is
 * handed in, and keeps its values so the other sections can be located. SetStream must be called
 * before any property is read; until then every offset and count is zero and ByteBeginOffset is 0.
 * The section's start is not known in advance but is found from the file's length.
 */
using System.IO;

namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    /// <summary>
    /// The closing block of an SW2 result file, nine 4-byte integers at its end: the offsets of
    /// the dynamic, node statistics, link statistics, pump statistics, catchment statistics,
    /// storage statistics and summary sections, the number of time steps and the magic number.
    /// </summary>
    public class SW2FooterSection : ResultReaderBase, ISW2FooterSection
    {
        public SW2FooterSection(int version)
            : base(0)
        {
        }

        public override void SetStream(Stream fileStream)
        {
            base.SetStream(fileStream);

            // The block's position is counted back from the end. For a file of 1000 bytes the
            // reader seeks to 964, ByteBeginOffset becomes 964, and ByteEndOffSet then gives 1000.
            m_BinaryReader.BaseStream.Seek(-BYTE_SIZE, SeekOrigin.End);
            m_ByteBeginOffset = m_BinaryReader.BaseStream.Position;
            // The nine integers are read in file order, so the order of these reads must match the
            // layout. The magic number is last, in the final four bytes of the file.
            _OffsetToDynamicSection = m_BinaryReader.ReadInt32();
            _OffsetToNodeStatisticsSection = m_BinaryReader.ReadInt32();
            _OffsetToLinkStatisticsSection = m_BinaryReader.ReadInt32();
            _OffsetToPumpStatisticsSection = m_BinaryReader.ReadInt32();
            _OffsetToCatchmentStatisticsSection = m_BinaryReader.ReadInt32();
            _OffsetToStorageStatisticsSection = m_BinaryReader.ReadInt32();
            _OffsetToSummarySection = m_BinaryReader.ReadInt32();
            _NumberOfTimeSteps = m_BinaryReader.ReadInt32();
            _MagicNumberFooter = m_BinaryReader.ReadInt32();
        }

        public override long ByteSize
        {
            get { return BYTE_SIZE; }
        }

        public int NumberOfTimeSteps { get { return _NumberOfTimeSteps; } }
        public int MagicNumberFooter { get { return _MagicNumberFooter; } }
        public int OffsetToDynamicSection { get { return _OffsetToDynamicSection; } }
        public int OffsetToNodeStatisticsSection { get { return _OffsetToNodeStatisticsSection; } }
        public int OffsetToLinkStatisticsSection { get { return _OffsetToLinkStatisticsSection; } }
        public int OffsetToPumpStatisticsSection { get { return _OffsetToPumpStatisticsSection; } }
        public int OffsetToCatchmentStatisticsSection { get { return _OffsetToCatchmentStatisticsSection; } }
        public int OffsetToStorageStatisticsSection { get { return _OffsetToStorageStatisticsSection; } }
        public int OffsetToSummarySection { get { return _OffsetToSummarySection; } }

        int _NumberOfTimeSteps;
        int _MagicNumberFooter;
        int _OffsetToDynamicSection;
        int _OffsetToNodeStatisticsSection;
        int _OffsetToLinkStatisticsSection;
        int _OffsetToPumpStatisticsSection;
        int _OffsetToCatchmentStatisticsSection;
        int _OffsetToStorageStatisticsSection;
        int _OffsetToSummarySection;

        /// <summary>
        /// Nine 4-byte integers make the 36 bytes that SetStream steps back from the end.
        /// </summary>
        const int BYTE_SIZE = 9 * 4;
    }
}
