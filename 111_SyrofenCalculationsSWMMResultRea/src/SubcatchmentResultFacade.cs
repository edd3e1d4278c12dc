/*
 * Reads subcatchment results, leaving it to each subclass constructor to say which record slots
 * hold runoff, groundwater flow and elevation, and evaporation, and which slots add up to the loss
 * rate. Rainfall and snow depth use fixed SubcatchmentResultsType slots for both versions.
 * GetValues fetches one record for a subcatchment and time step and reads every output from it.
 * The over-time methods hand the base helpers either a slot or GetLosses as a per-record function.
 */
namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// Subcatchment results. SWMM 5.0 gives one loss rate where 5.1 gives evaporation and
    /// infiltration apart (and moves runoff and groundwater one slot on), so each version's facade
    /// names the codes; the loss rate is the sum of its loss variables.
    /// </summary>
    public abstract class SubcatchmentResultFacade : ResultFacadeBase
    {
        /// <summary>
        /// The base gets the subcatchment map, water-quality indices, value offset and result count
        /// from dynamicResults. The trailing loss slots are gathered by params, so a call that
        /// passes none leaves an empty array and losses of 0.
        /// </summary>
        protected SubcatchmentResultFacade(DynamicResults dynamicResults, int runoffAttribute, int gwFlowAttribute,
                                           int gwElevationAttribute, int evaporationAttribute, params int[] lossAttributes)
            : base(dynamicResults, dynamicResults.subcatchmentAttributeMap, dynamicResults.subcatchmentWQAttributeIndices,
                   dynamicResults.SubcatchmentValuesOffset, dynamicResults.Header.NumberOfSubcatchmentResults)
        {
            m_RunoffAttribute = runoffAttribute;
            m_GWFlowAttribute = gwFlowAttribute;
            m_GWElevationAttribute = gwElevationAttribute;
            m_EvaporationAttribute = evaporationAttribute;
            m_LossAttributes = lossAttributes;
        }

        public void GetValues(int subcatchmentIndex, int timeStep, out float rainfall, out float snowDepth,
                              out float losses, out float evaporation, out float runoff, out float gwFlow,
                              out float gwElevation, out float[] waterQualities)
        {
            // One record serves all eight outputs, so they all belong to the same time step.
            float[] record = GetRecord(subcatchmentIndex, timeStep);
            rainfall = GetValue(record, (int)SubcatchmentResultsType.Rainfall);
            snowDepth = GetValue(record, (int)SubcatchmentResultsType.SnowDepth);
            losses = GetLosses(record);
            evaporation = GetValue(record, m_EvaporationAttribute);
            runoff = GetValue(record, m_RunoffAttribute);
            gwFlow = GetValue(record, m_GWFlowAttribute);
            gwElevation = GetValue(record, m_GWElevationAttribute);
            waterQualities = GetWaterQualities(record);
        }

        public float[] GetRainfallOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, (int)SubcatchmentResultsType.Rainfall);
        }

        public float[] GetSnowDepthsOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, (int)SubcatchmentResultsType.SnowDepth);
        }

        public float[] GetLossesOverTime(int subcatchmentIndex)
        {
            // GetLosses is passed as a function, so the sum is taken from each time step's record
            // in turn.
            return GetOverTime(subcatchmentIndex, GetLosses);
        }

        public float[] GetEvapRatesOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, m_EvaporationAttribute);
        }

        public float[] GetRunoffOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, m_RunoffAttribute);
        }

        public float[] GetGWFlowOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, m_GWFlowAttribute);
        }

        public float[] GetGWElevationOverTime(int subcatchmentIndex)
        {
            return GetValueOverTime(subcatchmentIndex, m_GWElevationAttribute);
        }

        /// <summary>
        /// Adds the record's value at each loss slot. For the 5.1 facade, evaporation 0.2 and
        /// infiltration 1.3 give 1.5, while the 5.0 facade reads its single loss slot as it is.
        /// </summary>
        private float GetLosses(float[] record)
        {
            float losses = 0;
            foreach (int attribute in m_LossAttributes)
            {
                losses += GetValue(record, attribute);
            }
            return losses;
        }

        private int m_RunoffAttribute;
        private int m_GWFlowAttribute;
        private int m_GWElevationAttribute;
        private int m_EvaporationAttribute;
        private int[] m_LossAttributes;
    }
}
