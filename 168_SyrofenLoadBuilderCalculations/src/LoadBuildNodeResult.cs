/*
 * Holds one node's ID, its array of demand result pairs and a build result, exposing the ID and
 * the array through read-only properties.
 */
namespace Syrofen.LoadBuilder.Calculations
{
    public class LoadBuildNodeResult
    {
        private LoadBuildDemandResultPair[] m_demandResults;
        private int m_nodeId;
        private LoadBuildResult m_buildResult;

        public LoadBuildNodeResult(int nodeID, LoadBuildDemandResultPair[] demandResults, LoadBuildResult buildResult)
        {
            // The array reference is stored as passed, so later changes to its elements by the
            // caller show through DemandResults.
            m_demandResults = demandResults;
            this.m_nodeId = nodeID;
			m_buildResult = buildResult;
        }

		public LoadBuildDemandResultPair[] DemandResults
		{
			get
			{
				return m_demandResults;
			}
		}

		public int NodeID
		{
			get
			{
				return m_nodeId;
			}
		}
	}
}
