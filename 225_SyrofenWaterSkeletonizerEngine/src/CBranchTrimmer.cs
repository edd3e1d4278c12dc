using NativeStandard;
using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Network.Algorithm;


namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CBranchTrimmer : CToleranceBasedWorker
	{
		private unsafe CBranchTrimOperation* m_pBranchTrimOperation;

		//standard
		private unsafe NativeElementMap* m_CandidateList;

		// contains deaded nodes
		private HmIDCollection deadEndNodes;

		public unsafe CBranchTrimmer()
		{
			m_CandidateList = null;
		}

		private void GetBranchFinderAndWalker()
		{
		}

		/// <summary>
		/// The first node must be a dead end, so its only edge, index 0, is the branch pipe; the
		/// second node is that pipe's other end.
		/// </summary>
		private unsafe void GetPipeAndVertices(int* first_node, int* second_node, int* branch_edge)
		{
#region DeadendCalc

			// match the demand node's connecting pipe to the dead end node
			int pipeID = network.GetAllEdgesOfVertex(*first_node)[0];  

			*branch_edge = pipeID;

			// get the start and stop node for the pipe id given
			int startNodeID = network.GetEdgeStartId(pipeID);
			int stopNodeID = network.GetEdgeStopId(*branch_edge);

			*second_node = (*first_node != startNodeID) ? startNodeID : stopNodeID;

#endregion DeadendCalc

		}


	}
}
