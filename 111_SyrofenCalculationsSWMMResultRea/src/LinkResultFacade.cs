/*
 * Gives the computed results of one link, either all variables at one reporting period or one
 * variable across all periods, through the record and lookup helpers of ResultFacadeBase. The
 * subclass for each SWMM version passes the variable codes to use for the Froude number and the
 * volume. Whichever code the link attribute map holds no position for comes back as NaN, so
 * callers get the same outputs for both versions.
 */
namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// Link results. Slot 3 of a link's variables is the Froude number in SWMM 5.0 and the volume
    /// in 5.1, so each version's facade names the code of each; the other reads as NaN.
    /// </summary>
    public abstract class LinkResultFacade : ResultFacadeBase
    {
        /// <summary>
        /// The base is given the link attribute map, the positions of the link water quality
        /// values, the offset of link values within a period and the number of values per link,
        /// which together fix where each link's record lies.
        /// </summary>
        protected LinkResultFacade(DynamicResults dynamicResults, int froudeNumberAttribute, int volumeAttribute)
            : base(dynamicResults, dynamicResults.linkAttributeMap, dynamicResults.linkWQAttributeIndices,
                   dynamicResults.LinkValuesOffset, dynamicResults.Header.NumberOfLinkResults)
        {
            m_FroudeNumberAttribute = froudeNumberAttribute;
            m_VolumeAttribute = volumeAttribute;
        }

        public void GetValues(int linkIndex, int timeStep, out float depth, out float flow, out float velocity,
                              out float froudeNumber, out float volume, out float capacity, out float[] waterQualities)
        {
            // A single read gives the whole record, so every output below comes from the same
            // period without seeking again.
            float[] record = GetRecord(linkIndex, timeStep);
            depth = GetValue(record, (int)LinkResultsType.Depth);
            flow = GetValue(record, (int)LinkResultsType.Flow);
            velocity = GetValue(record, (int)LinkResultsType.Velocity);
            froudeNumber = GetValue(record, m_FroudeNumberAttribute);
            volume = GetValue(record, m_VolumeAttribute);
            capacity = GetValue(record, (int)LinkResultsType.Capacity);
            waterQualities = GetWaterQualities(record);
        }

        public float[] GetFlowOverTime(int linkIndex)
        {
            return GetValueOverTime(linkIndex, (int)LinkResultsType.Flow);
        }

        public float[] GetDepthOverTime(int linkIndex)
        {
            return GetValueOverTime(linkIndex, (int)LinkResultsType.Depth);
        }

        public float[] GetVelocityOverTime(int linkIndex)
        {
            return GetValueOverTime(linkIndex, (int)LinkResultsType.Velocity);
        }

        public float[] GetFroudeNumberOverTime(int linkIndex)
        {
            return GetValueOverTime(linkIndex, m_FroudeNumberAttribute);
        }

        public float[] GetVolumesOverTime(int linkIndex)
        {
            return GetValueOverTime(linkIndex, m_VolumeAttribute);
        }

        private int m_FroudeNumberAttribute;
        private int m_VolumeAttribute;
    }
}
