// The rest of CSeriesPipeRemover, the native half's series pipe removal: a junction with exactly
// two pipes whose properties lie within the operation's tolerances is removed and its pipes are
// merged into one, pass after pass, until no such junction is left.
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CSeriesPipeRemover
	{
		/// <summary>
		/// The operation's options (by name): DominantPipeCriteria (an EDominantPipeCriteria,
		/// by default LargestDiameter), UseEquivalentPipes, IgnoreMinorLosses and
		/// AllowRemovalOfTCVs (0 or 1).
		/// </summary>
		public override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, Syrofen.Network.HmiIdahoNetwork network,
			bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			InitializeToleranceBasedOperation(pProcessRunManager, pOperation, pCandidateElementManager, dataMan, network,
				PreviewMode, pPropertyCache);

			m_pSeriesPipeOperation = (CSeriesPipeOperation*)pOperation;
			m_dominant_pipe_criteria = (EDominantPipeCriteria)(int)pOperation->get_option("DominantPipeCriteria", (int)EDominantPipeCriteria.LargestDiameter);
			m_use_equivalent_pipes = pOperation->get_option("UseEquivalentPipes", 0) != 0;
			m_ignore_minor_losses = pOperation->get_option("IgnoreMinorLosses", 0) != 0;
			m_allow_removal_of_tcvs = pOperation->get_option("AllowRemovalOfTCVs", 0) != 0;

			m_CandidateList = NativeElementMap.Create();
			m_networkDataHelper = new CNetworkDataHelper(network);
			m_candidateListBuilder = new CCandidateListBuilder(m_networkDataHelper, m_CandidateList, IsSeriesCandidate);
		}

		public override unsafe void Run()
		{
			OperationComplete(false);
			EXECUTION_RESULT* execution_result = m_pProcessRunManager.ExecutionResult;

			bool merged = true;
			while (merged)
			{
				merged = false;
				BuildCandidateList();
				foreach (int node in m_CandidateList->keys())
				{
					// An earlier merge in this pass may have changed the node's pipes.
					if (!IsSeriesCandidate(node))
						continue;
					int pipesBefore = network.NumberOfEdges;
					ExecuteAction(node, execution_result);
					merged |= network.NumberOfEdges != pipesBefore;
				}
			}

			if (!m_PreviewMode)
				dataMan.RefreshDictionary();
			OperationComplete(true);
		}

		/// <summary>
		/// Merges the two pipes at the series node ActionID.
		/// </summary>
		public override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result)
		{
			int[] pipes = GetAdjacentEdgeIDs(ActionID);
			if (pipes.Length != 2)
				return;
			int newPipeID;
			MergeSeriesPipes(pipes[0], pipes[1], execution_result, 2, m_dominant_pipe_criteria,
				m_ignore_minor_losses, m_use_equivalent_pipes, m_pEquivalentPipeCalculator, &newPipeID);
		}

		/// <summary>
		/// A junction that may be removed, with two different candidate pipes to two different
		/// nodes, whose pipes lie within the operation's tolerances.
		/// </summary>
		private unsafe bool IsSeriesCandidate(int node)
		{
			if (GetNodeType(node) != 0 || !m_pCandidateElementManager.IsNodeCandidate(node))
				return false;
			int[] pipes = GetAdjacentEdgeIDs(node);
			if (pipes.Length != 2 || pipes[0] == pipes[1])
				return false;
			if (!m_pCandidateElementManager.IsPipeCandidate(pipes[0]) || !m_pCandidateElementManager.IsPipeCandidate(pipes[1]))
				return false;
			int start, stop, otherStart, otherStop;
			GetEdgeVertices(pipes[0], &start, &stop);
			GetEdgeVertices(pipes[1], &otherStart, &otherStop);
			if ((start == node ? stop : start) == (otherStart == node ? otherStop : otherStart))
				return false;
			CPipeData one, two;
			if (!GetPipeComparisonDataByID(pipes[0], pipes[1], &one, &two))
				return false;
			return ComparePipeTolerances(&one, &two);
		}
	}
}
