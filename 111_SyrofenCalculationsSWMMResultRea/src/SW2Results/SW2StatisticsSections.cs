namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    /// <summary>
    /// A block of statistics: one record of 4-byte floats per element, its values in the order of
    /// the section's statistics enum, read when asked for. A record index outside the block reads
    /// as NaN.
    /// </summary>
    public abstract class SW2StatisticsSectionBase : ResultReaderBase
    {
        protected SW2StatisticsSectionBase(long startOffset, int recordCount, int valuesPerRecord)
            : base(startOffset)
        {
            _RecordCount = recordCount;
            _ValuesPerRecord = valuesPerRecord;
        }

        protected float GetValue(int recordIndex, int valueIndex)
        {
            if (recordIndex < 0 || recordIndex >= _RecordCount)
            {
                return float.NaN;
            }
            Seek(m_ByteBeginOffset + 4L * (_ValuesPerRecord * recordIndex + valueIndex));
            return m_BinaryReader.ReadSingle();
        }

        public override long ByteSize
        {
            get { return 4L * _ValuesPerRecord * _RecordCount; }
        }

        int _RecordCount;
        int _ValuesPerRecord;
    }

    public class SW2NodeStatisticsSection : SW2StatisticsSectionBase, ISW2NodeStatisticsSection
    {
        public SW2NodeStatisticsSection(long startOffset, int nodeCount, int version)
            : base(startOffset, nodeCount, 23)
        {
        }

        public float GetResult(NodeStatistics property, int nodeIndex)
        {
            return GetValue(nodeIndex, (int)property);
        }
    }

    public class SW2LinkStatisticsSection : SW2StatisticsSectionBase, ISW2LinkStatisticsSection
    {
        public SW2LinkStatisticsSection(long startOffset, int linkCount, int version)
            : base(startOffset, linkCount, 26)
        {
        }

        public float GetResult(LinkStatistics property, int linkIndex)
        {
            return GetValue(linkIndex, (int)property);
        }
    }

    public class SW2CatchmentStatisticsSection : SW2StatisticsSectionBase, ISW2CatchmentStatisticsSection
    {
        public SW2CatchmentStatisticsSection(long startOffset, int catchmentCount, int version)
            : base(startOffset, catchmentCount, 7)
        {
        }

        public float GetResult(CatchmentStatistics property, int catIndex)
        {
            return GetValue(catIndex, (int)property);
        }
    }

    /// <summary>
    /// One record per pump. Pumps follow the conduits in the link numbering, so a pump's record is
    /// its link index less the number of conduits.
    /// </summary>
    public class SW2PumpStatisticsSection : SW2StatisticsSectionBase, ISW2PumpStatisticsSection
    {
        public SW2PumpStatisticsSection(long startOffset, int pumpCount, int conduitCount, int version)
            : base(startOffset, pumpCount, 8)
        {
            _ConduitCount = conduitCount;
        }

        public float GetResult(SW2PumpStatistics property, int pumpLinkIndex)
        {
            return GetValue(pumpLinkIndex - _ConduitCount, (int)property);
        }

        int _ConduitCount;
    }

    /// <summary>
    /// One record per storage unit, from version 107 on (older files have no such block and read
    /// as NaN). Storage units close the node numbering, so a unit's record is its node index less
    /// the number of other nodes.
    /// </summary>
    public class SW2StorageStatisticsSection : SW2StatisticsSectionBase, ISW2StorageStatisticsSection
    {
        public SW2StorageStatisticsSection(long startOffset, int storageCount, int nodeCount, int version)
            : base(startOffset, storageCount, 7)
        {
            _FirstStorageNodeIndex = nodeCount - storageCount;
            _Version = version;
        }

        public float GetResult(SW2StorageStatistics property, int nodeIndex)
        {
            if (_Version < 107)
            {
                return float.NaN;
            }
            return GetValue(nodeIndex - _FirstStorageNodeIndex, (int)property);
        }

        int _FirstStorageNodeIndex;
        int _Version;
    }
}
