/*
 * Gives the computed results of nodes through the record and lookup helpers of ResultFacadeBase.
 * It can return all variables of one node at one period, one variable of one node over all
 * periods, or one variable of every node at one period. Each variable is asked for by its
 * NodeResultsType code. A variable reads as NaN when the node attribute map holds no position for
 * it.
 */
namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// Node results, the same in SWMM 5.0 and 5.1 (NodeResultsType).
    /// </summary>
    public class NodeResultFacade : ResultFacadeBase
    {
        public NodeResultFacade(DynamicResults dynamicResults)
            : base(dynamicResults, dynamicResults.nodeAttributeMap, dynamicResults.nodeWQAttributeIndices,
                   dynamicResults.NodeValuesOffset, dynamicResults.Header.NumberOfNodeResults)
        {
        }

        public void GetValues(int nodeIndex, int timeStep, out float depth, out float head, out float volume,
                              out float lateralInflow, out float totalInflow, out float flooding, out float[] waterQualities)
        {
            // A single read gives every variable of the node, so all six outputs and the water
            // qualities come from the same period.
            float[] record = GetRecord(nodeIndex, timeStep);
            depth = GetValue(record, (int)NodeResultsType.Depth);
            head = GetValue(record, (int)NodeResultsType.Head);
            volume = GetValue(record, (int)NodeResultsType.Volume);
            lateralInflow = GetValue(record, (int)NodeResultsType.LateralInflow);
            totalInflow = GetValue(record, (int)NodeResultsType.Inflow);
            flooding = GetValue(record, (int)NodeResultsType.Flooding);
            waterQualities = GetWaterQualities(record);
        }

        /// <summary>
        /// Each series call reads one whole record per reporting period, so it makes
        /// NumberOfPeriods reads to get a single variable.
        /// </summary>
        public float[] GetDepthOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.Depth);
        }

        public float[] GetHeadOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.Head);
        }

        public float[] GetVolumeOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.Volume);
        }

        public float[] GetLateralInflowsOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.LateralInflow);
        }

        public float[] GetInflowOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.Inflow);
        }

        public float[] GetFloodingOverTime(int nodeIndex)
        {
            return GetValueOverTime(nodeIndex, (int)NodeResultsType.Flooding);
        }

        /// <summary>
        /// The total inflow of every node at one reporting period, by node index.
        /// </summary>
        public float[] GetAllInflows(int timeStep)
        {
            return GetAllNodeValues(timeStep, (int)NodeResultsType.Inflow);
        }

        public float[] GetAllFloodings(int timeStep)
        {
            return GetAllNodeValues(timeStep, (int)NodeResultsType.Flooding);
        }

        /// <summary>
        /// Reads the records of all nodes for the period in one call, starting at m_ValuesOffset
        /// and covering NumberOfNodes times the values per node. It then takes the wanted variable
        /// out of each node's slice. With 3 nodes of 6 values, the read gives 18 floats and node
        /// 2's record is elements 12 to 17.
        /// </summary>
        private float[] GetAllNodeValues(int timeStep, int attribute)
        {
            int numberOfNodes = m_DynamicResults.Header.NumberOfNodes;
            float[] all = m_DynamicResults.ReadValues(timeStep, m_ValuesOffset, numberOfNodes * m_NumberOfAttributes);
            float[] values = new float[numberOfNodes];
            // One buffer serves every node. GetValue only reads from it, and each copy fully
            // replaces the previous node's values before they are looked up.
            float[] record = new float[m_NumberOfAttributes];
            for (int i = 0; i < numberOfNodes; i++)
            {
                System.Array.Copy(all, i * m_NumberOfAttributes, record, 0, m_NumberOfAttributes);
                values[i] = GetValue(record, attribute);
            }
            return values;
        }
    }
}
