/*
 * Caches node statistics per element ID: a maximum value with the time step where it occurs, and
 * whether the node was ever flooded. Each entry carries a bit mask of SWMMCachedDataTypes flags
 * recording which parts were filled, so callers check HasCachedData before using the getters. The
 * setters create an entry on first use and OR in their own flag, leaving the other part intact.
 */
using System.Collections.Generic;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class NodeStatisticsData
    {
        public double MaxRENDATIA;
        public int TimeStepToMaxRENDATIA;
        public bool IsFloodedEver;
        /// <summary>
        /// Bit mask of SWMMCachedDataTypes values; a part counts as cached only when its bit is
        /// set, because unset fields keep their defaults of 0 and false.
        /// </summary>
        public int CachedDataTypes;
    }

    public class NodeStatisticsMap
    {
        private IDictionary<int, NodeStatisticsData> m_ElementIdToMaxRENDATIADataMap = 
            new Dictionary<int, NodeStatisticsData>();

        /// <summary>
        /// False for an unknown ID; otherwise tests the flag bits, so a flag combining several bits
        /// gives true if any one of them is set.
        /// </summary>
        public bool HasCachedData( int elementId, SWMMCachedDataTypes dataType )
        {
            if ( !m_ElementIdToMaxRENDATIADataMap.ContainsKey( elementId ) )
            {
                return false;
            }

            return ( m_ElementIdToMaxRENDATIADataMap[elementId].CachedDataTypes & (int)dataType ) != 0;
        }

        public void SetCachedRENDATIAData( int elementId, double maxRENDATIA, int timeStepAtMaxRENDATIA )
        {
            NodeStatisticsData nodeStatisticsData = GetNodeStatistics( elementId );
            nodeStatisticsData.MaxRENDATIA = maxRENDATIA;
            nodeStatisticsData.TimeStepToMaxRENDATIA = timeStepAtMaxRENDATIA;
            // The flag is ORed in, so setting RENDATIA data keeps an earlier Flooded flag.
            nodeStatisticsData.CachedDataTypes |= (int)SWMMCachedDataTypes.MaxRENDATIA;
            m_ElementIdToMaxRENDATIADataMap[elementId] = nodeStatisticsData;
        }

        public void SetCachedFloodedData(int elementId, bool isFloodedEver)
        {
            NodeStatisticsData nodeStatisticsData = GetNodeStatistics(elementId);
            nodeStatisticsData.IsFloodedEver = isFloodedEver;
            nodeStatisticsData.CachedDataTypes |= (int)SWMMCachedDataTypes.EverFlooded;
            m_ElementIdToMaxRENDATIADataMap[elementId] = nodeStatisticsData;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID with no entry; an entry without the MaxRENDATIA
        /// flag returns 0.
        /// </summary>
        public double GetCachedMaxRENDATIA( int elementId )
        {
            return m_ElementIdToMaxRENDATIADataMap[elementId].MaxRENDATIA;
        }

        public int GetCachedTimeStepForMaxRENDATIA( int elementId )
        {
            return m_ElementIdToMaxRENDATIADataMap[elementId].TimeStepToMaxRENDATIA;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID with no entry; an entry without the EverFlooded
        /// flag returns false.
        /// </summary>
        public bool GetCachedIsEverFlooded(int elementId)
        {
            return m_ElementIdToMaxRENDATIADataMap[elementId].IsFloodedEver;
        }

        /// <summary>
        /// Creates and stores a default entry on first access; because NodeStatisticsData is a
        /// class, the setters change the stored object itself.
        /// </summary>
        private NodeStatisticsData GetNodeStatistics( int elementId )
        {
            if ( !m_ElementIdToMaxRENDATIADataMap.ContainsKey( elementId ) )
            {
                m_ElementIdToMaxRENDATIADataMap[elementId] = new NodeStatisticsData();
            }
            return m_ElementIdToMaxRENDATIADataMap[elementId];
        }
    }
}
