// The rest of CBranchTrimmer, the native half's branch trimming: dead-end junctions and the pipes
// that reach them are removed, pass after pass, until no removable dead end is left; each
// removed junction's demands and emitter go to the node at the other end of its pipe.
using NativeStandard;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CBranchTrimmer
	{
		public override unsafe void Run()
		{
			OperationComplete(false);
			m_pBranchTrimOperation = (CBranchTrimOperation*)m_pOperation;
			if (m_CandidateList == null)
				m_CandidateList = NativeElementMap.Create();
			EXECUTION_RESULT* execution_result = m_pProcessRunManager.ExecutionResult;

			bool trimmed = true;
			while (trimmed)
			{
				trimmed = false;
				BuildCandidateList();
				foreach (int node in m_CandidateList->keys())
				{
					// An earlier trim in this pass may have changed the node's branch.
					if (!IsTrimmable(node))
						continue;
					ExecuteAction(node, execution_result);
					trimmed = true;
				}
			}

			if (!m_PreviewMode)
				dataMan.RefreshDictionary();
			OperationComplete(true);
		}

		/// <summary>
		/// Trims the dead-end junction ActionID and its pipe.
		/// </summary>
		public override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result)
		{
			int first_node = ActionID;
			int second_node;
			int branch_edge;
			GetPipeAndVertices(&first_node, &second_node, &branch_edge);

			MoveDemands(first_node, second_node, 1.0);
			MoveEmitterCoefficient(first_node, second_node, 1.0);
			if (!m_PreviewMode)
				dataMan.AddBranchTrimmingJunctionGISIDs(second_node, first_node);

			DeletePipe(branch_edge, execution_result);
			DeleteNode(first_node, execution_result);
			execution_result->AddUpdatedNode(second_node);
		}

		/// <summary>
		/// The dead-end nodes of the network that may be trimmed.
		/// </summary>
		private unsafe void BuildCandidateList()
		{
			m_CandidateList->clear();
			deadEndNodes = network.GetDeadEndNodes();
			foreach (int node in deadEndNodes)
				if (IsTrimmable(node))
					m_CandidateList->insert(node, 1);
		}

		/// <summary>
		/// A junction or hydrant with a single pipe to a demand node, where both it and its pipe
		/// are candidates.
		/// </summary>
		private unsafe bool IsTrimmable(int node)
		{
			int count;
			GetAdjacentEdgeCount(node, &count);
			if (count != 1)
				return false;
			int nodeType = GetNodeType(node);
			if (nodeType != 0 && nodeType != 8)
				return false;
			if (!m_pCandidateElementManager.IsNodeCandidate(node))
				return false;
			// The branch's loads go to the node at the pipe's other end, which must take them.
			int pipe = GetAdjacentEdgeID(node, 0);
			int start, stop;
			GetEdgeVertices(pipe, &start, &stop);
			if (!IsDemandNode(start == node ? stop : start))
				return false;
			return m_pCandidateElementManager.IsPipeCandidate(pipe);
		}
	}
}
